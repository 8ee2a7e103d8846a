/*
 * Flags enum with three single-bit race kinds that can be OR-combined.
 */
using System;

[Flags]
public enum RaceEventType
{
	ClassicRace = 0x1,
	TimeExtension = 0x2,
	TimeTrial = 0x4
}
