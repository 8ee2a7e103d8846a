// Stand-in for the Google Play Games plugin: only its namespace is named by the game (a using line); an empty namespace would not reach the game's assembly, so this empty internal type makes it exist.
namespace GooglePlayGames
{
	static class PlayGamesPlatform { }
}
