/// <summary>
/// Five UV modes numbered implicitly from 0, so default is Disabled.
/// </summary>
public enum UVMode
{
	Disabled,
	Implicit,
	Planar,
	Spherical,
	Box
}
