/// <summary>
/// Three states counting up from zero; an unset field reads as Locked.
/// </summary>
public enum EventState
{
	Locked,
	Unlocked,
	Complete
}
