// Stand-in for Prime31's Facebook graph helper: a friends request answers on a later frame with no error and no friends.
using System;

namespace Prime31
{
	public class Facebook
	{
		public static readonly Facebook instance = new Facebook();

		public void getFriends(Action<string, FacebookFriendsResult> completionHandler)
		{
			PluginHost.Later(() => completionHandler(null, new FacebookFriendsResult()));
		}
	}
}
