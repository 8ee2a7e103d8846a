// Stand-in for Prime31's TwitterCombo: the login dialog logs in a local user, and each status update is recorded to the host's output and answered as sent.
public static class TwitterCombo
{
	class Session
	{
		public bool loggedIn;
	}

	static Session session { get { return PluginHost.Session<Session>(); } }

	public static void init(string consumerKey, string consumerSecret) { }

	public static bool isLoggedIn() { return session.loggedIn; }

	public static void showLoginDialog()
	{
		PluginHost.Later(() =>
		{
			session.loggedIn = true;
			PluginHost.Report("[twitter] logged in");
			TwitterManager.OnLogin("player");
		});
	}

	public static void logout()
	{
		session.loggedIn = false;
		PluginHost.Report("[twitter] logged out");
	}

	public static void postStatusUpdate(string status)
	{
		PluginHost.Later(() =>
		{
			if (!session.loggedIn)
			{
				TwitterManager.OnRequest(null, "not logged in");
				return;
			}
			PluginHost.Report("[twitter] status posted: " + status);
			TwitterManager.OnRequest(status, null);
		});
	}
}
