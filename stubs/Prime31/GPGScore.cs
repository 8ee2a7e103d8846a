// Stand-in for Prime31's GPGScore: one row of a loaded Play Games leaderboard.
public class GPGScore
{
	public string leaderboardId;
	public string playerId;
	public string displayName;
	public string avatarUrl;
	public string avatarUrlHiRes;
	public int rank;
	public long value;
}
