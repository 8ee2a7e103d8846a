// Stand-in for Prime31's TwitterManager: the Twitter plugin's events, raised by the stand-in's TwitterCombo.
using System;

public static class TwitterManager
{
	public static event Action<string> loginSucceededEvent;
	/// <summary>
	/// Neither this nor tweetSheetCompletedEvent is raised in this stub; only login success and
	/// request results are.
	/// </summary>
	public static event Action<string> loginFailedEvent;
	public static event Action<object> requestDidFinishEvent;
	public static event Action<string> requestDidFailEvent;
	public static event Action<bool> tweetSheetCompletedEvent;

	internal static void OnLogin(string username)
	{
		if (loginSucceededEvent != null) loginSucceededEvent(username);
	}

	internal static void OnRequest(object result, string error)
	{
		if (error == null) { if (requestDidFinishEvent != null) requestDidFinishEvent(result); }
		else if (requestDidFailEvent != null) requestDidFailEvent(error);
	}
}
