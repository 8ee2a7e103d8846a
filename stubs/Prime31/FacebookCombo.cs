// Stand-in for Prime31's FacebookCombo: logs in at once, grants the publish permissions asked for, and records each dialog post to the host's output, answering success.
using System.Collections.Generic;
using System.Linq;

namespace Prime31
{
	public static class FacebookCombo
	{
		class Session
		{
			public bool loggedIn;
			public readonly List<object> permissions = new List<object>();
			public int posts;
		}

		static Session session { get { return PluginHost.Session<Session>(); } }

		public static void init() { }

		public static bool isSessionValid() { return session.loggedIn; }

		public static List<object> getSessionPermissions() { return session.permissions.ToList(); }

		public static void login()
		{
			PluginHost.Later(() =>
			{
				session.loggedIn = true;
				PluginHost.Report("[facebook] logged in");
				FacebookManager.OnLogin();
			});
		}

		public static void logout()
		{
			session.loggedIn = false;
			session.permissions.Clear();
			PluginHost.Report("[facebook] logged out");
		}

		/// <summary>
		/// This stub ignores defaultAudience and adds every asked permission to the session with no
		/// prompt, while the real plugin passes the audience on to Facebook's permission request.
		/// </summary>
		public static void reauthorizeWithPublishPermissions(string[] permissions, FacebookSessionDefaultAudience defaultAudience)
		{
			PluginHost.Later(() =>
			{
				if (!session.loggedIn)
				{
					FacebookManager.OnReauthorization(new P31Error("no open session"));
					return;
				}
				foreach (string p in permissions) if (!session.permissions.Contains(p)) session.permissions.Add(p);
				PluginHost.Report("[facebook] permissions granted: " + string.Join(", ", permissions));
				FacebookManager.OnReauthorization(null);
			});
		}

		public static void showDialog(string dialogType, Dictionary<string, string> options)
		{
			string fields = string.Join(", ", options.Select(o => o.Key + "=" + o.Value));
			PluginHost.Later(() =>
			{
				int id = ++session.posts;
				PluginHost.Report("[facebook] " + dialogType + " posted: " + fields);
				FacebookManager.OnDialogCompleted("fbconnect://success?post_id=" + id);
			});
		}
	}
}
