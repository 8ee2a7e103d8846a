// Whether a normal is kept or turned around.
public enum NormalDirection
{
	Normal,
	Flipped
}
