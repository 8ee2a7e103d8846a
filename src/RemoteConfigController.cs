using System.Collections.Generic;

// Values pushed by the remote config service, read with the default to use when a key was not sent.
// No remote config service is reachable in this build, so the store stays empty and the defaults hold.
public static class RemoteConfigController
{
	static readonly Dictionary<string, string> values = new Dictionary<string, string>();

	public static int Get(string key, int defaultValue)
	{
		string value;
		int result;
		return values.TryGetValue(key, out value) && int.TryParse(value, out result) ? result : defaultValue;
	}

	public static string Get(string key, string defaultValue)
	{
		string value;
		return values.TryGetValue(key, out value) ? value : defaultValue;
	}
}
