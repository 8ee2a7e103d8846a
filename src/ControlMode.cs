/// <summary>
/// How the player steers. Saved in PlayerPrefs as the integer value, so the numbering must stay.
/// </summary>
public enum ControlMode
{
	None = 0,
	Tap = 1,
	Tilt = 2,
	Controller = 3
}
