/// <summary>
/// Four clip outcomes numbered implicitly from 0, so default is Culled.
/// </summary>
public enum TriangleClipResult
{
	Culled,
	Triangle,
	ConvexQuad,
	Error
}
