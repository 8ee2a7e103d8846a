// How a value runs between its start and end: straight, or eased at both ends.
public enum InterpolationMode
{
	Linear,
	Smooth
}
