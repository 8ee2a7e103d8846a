// Stand-in for Prime31's GPGLeaderboardTimeScope: the span of scores a Play Games leaderboard request covers.
public enum GPGLeaderboardTimeScope
{
	AllTime
}
