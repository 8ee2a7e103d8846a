// Stand-in for the Google Play Games plugin: only its namespace is named by the game (a using line), so this empty type makes it exist.
namespace GooglePlayGames
{
	public static class PlayGamesPlatform
	{
	}
}
