/*
 * Flags enum of three channel bits; combos OR them, e.g. All = 1|2|4 = 7.
 */
using System;

[Flags]
public enum UVChannels
{
	None = 0,
	First = 0x1,
	Second = 0x2,
	Lightmap = 0x4,
	FirstAndSecond = 0x3,
	FirstAndLightmap = 0x5,
	All = 0x7
}
