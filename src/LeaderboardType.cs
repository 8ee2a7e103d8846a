/// <summary>
/// Two kinds, Time and Distance; an unset field reads as Time, value zero.
/// </summary>
public enum LeaderboardType
{
	Time,
	Distance
}
