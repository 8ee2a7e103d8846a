// Stand-in for the result of the Prime31 Facebook plugin's friends request: the list of friends (none here).
using System.Collections.Generic;

namespace Prime31
{
	public class FacebookFriendsResult
	{
		public List<string> data = new List<string>();
	}
}
