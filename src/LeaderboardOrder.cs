/// <summary>
/// Two orders, Lowest and Highest; an unset field reads as Lowest, value zero.
/// </summary>
public enum LeaderboardOrder
{
	Lowest,
	Highest
}
