// Stand-in for Prime31's GPGManager: the Play Games plugin's events, raised by the stand-in's PlayGameServices.
using System;
using System.Collections.Generic;

public static class GPGManager
{
	public static event Action<string> authenticationSucceededEvent;
	/// <summary>
	/// Never raised in this stub, where sign-in cannot fail; the real plugin raises it when
	/// authentication fails.
	/// </summary>
	public static event Action<string> authenticationFailedEvent;
	public static event Action userSignedOutEvent;
	public static event Action<List<GPGScore>> loadScoresSucceededEvent;
	public static event Action<string, string> loadScoresFailedEvent;
	public static event Action<string> profileImageLoadedAtPathEvent;

	internal static void OnAuthentication(string playerId)
	{
		if (authenticationSucceededEvent != null) authenticationSucceededEvent(playerId);
	}

	internal static void OnLoadScores(string leaderboardId, List<GPGScore> scores, string error)
	{
		if (error == null) { if (loadScoresSucceededEvent != null) loadScoresSucceededEvent(scores); }
		else if (loadScoresFailedEvent != null) loadScoresFailedEvent(leaderboardId, error);
	}
}
