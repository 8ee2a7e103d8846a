/*
 * Flags enum; each state is a distinct bit, and None is 0x40, not zero.
 */
using System;

[Flags]
public enum RaceControllerState
{
	Loading = 0x1,
	PreStart = 0x2,
	Countdown = 0x4,
	Racing = 0x8,
	Finished = 0x10,
	PostRace = 0x20,
	None = 0x40
}
