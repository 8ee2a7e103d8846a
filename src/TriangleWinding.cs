/// <summary>
/// Two windings with CounterClockwise zero, so default(TriangleWinding) is counterclockwise.
/// </summary>
public enum TriangleWinding
{
	CounterClockwise = 0,
	Clockwise = 1
}
