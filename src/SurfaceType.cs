/// <summary>
/// Four surface kinds numbered implicitly from 0, so default is Solid.
/// </summary>
public enum SurfaceType
{
	Solid,
	Tunnel,
	Flat,
	Transition
}
