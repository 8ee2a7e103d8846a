/// <summary>
/// Four stat kinds numbered 1 to 4, so default(StatType) matches no member.
/// </summary>
public enum StatType
{
	Acceleration = 1,
	Speed = 2,
	Handling = 3,
	Special = 4
}
