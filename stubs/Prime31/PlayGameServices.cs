// Stand-in for Prime31's PlayGameServices: signs in a local player, keeps the best score sent to each board (by the order the host sets, as the Play console holds it) and the achievements in memory and answers score loads from them; no images load and no UI is shown.
using System.Collections.Generic;

public static class PlayGameServices
{
	// The boards where a lower score is better (times), as the host sets them from the game's data; any other keeps the higher.
	public static readonly HashSet<string> lowerIsBetter = new HashSet<string>();

	class Session
	{
		public GPGPlayerInfo player;
		// The best score submitted to each leaderboard.
		public readonly Dictionary<string, long> scores = new Dictionary<string, long>();
		public readonly List<string> achievements = new List<string>();
	}

	static Session session { get { return PluginHost.Session<Session>(); } }

	public static void authenticate()
	{
		PluginHost.Later(() =>
		{
			if (session.player == null)
			{
				session.player = new GPGPlayerInfo { playerId = "local-player", name = "Player", avatarUrl = "http://avatars.invalid/local-player.png", avatarUrlHiRes = "http://avatars.invalid/local-player-hires.png" };
				PluginHost.Report("[gpg] signed in as " + session.player.name);
			}
			GPGManager.OnAuthentication(session.player.playerId);
		});
	}

	public static GPGPlayerInfo getLocalPlayerInfo() { return session.player; }

	public static void loadProfileImageForUri(string uri) { }

	public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
	{
		if (session.player == null)
			PluginHost.Report("[gpg] achievement " + achievementId + " not unlocked (not signed in)");
		else if (!session.achievements.Contains(achievementId))
		{
			session.achievements.Add(achievementId);
			PluginHost.Report("[gpg] achievement " + achievementId + " unlocked");
		}
	}

	public static void showAchievements()
	{
		PluginHost.Report("[gpg] achievements shown: " + string.Join(", ", session.achievements));
	}

	public static void submitScore(string leaderboardId, long score)
	{
		if (session.player == null)
		{
			PluginHost.Report("[gpg] score " + score + " for " + leaderboardId + " not submitted (not signed in)");
			return;
		}
		long best;
		if (!session.scores.TryGetValue(leaderboardId, out best) || (lowerIsBetter.Contains(leaderboardId) ? score < best : score > best))
			session.scores[leaderboardId] = score;
		PluginHost.Report("[gpg] score " + score + " submitted to " + leaderboardId);
	}

	public static void showLeaderboard(string leaderboardId, GPGLeaderboardTimeScope timeScope)
	{
		long score;
		PluginHost.Report("[gpg] leaderboard " + leaderboardId + " shown" + (session.scores.TryGetValue(leaderboardId, out score) ? ": " + session.player.name + " " + score : " (empty)"));
	}

	public static void loadScoresForLeaderboard(string leaderboardId, GPGLeaderboardTimeScope timeScope, bool isSocial, bool personalWindow)
	{
		PluginHost.Later(() =>
		{
			GPGPlayerInfo player = session.player;
			if (player == null)
			{
				GPGManager.OnLoadScores(leaderboardId, null, "not signed in");
				return;
			}
			var scores = new List<GPGScore>();
			long score;
			if (session.scores.TryGetValue(leaderboardId, out score))
				scores.Add(new GPGScore { leaderboardId = leaderboardId, playerId = player.playerId, displayName = player.name, avatarUrl = player.avatarUrl, avatarUrlHiRes = player.avatarUrlHiRes, rank = 1, value = score });
			GPGManager.OnLoadScores(leaderboardId, scores, null);
		});
	}
}
