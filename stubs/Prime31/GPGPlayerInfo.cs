// Stand-in for Prime31's GPGPlayerInfo: a Play Games player's id, name and avatar addresses.
public class GPGPlayerInfo
{
	public string playerId;
	public string name;
	public string avatarUrl;
	public string avatarUrlHiRes;
	public string avatarUri;
}
