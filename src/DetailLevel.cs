// The level of detail asked of a mesh build.
public enum DetailLevel
{
	Low,
	Medium,
	High
}
