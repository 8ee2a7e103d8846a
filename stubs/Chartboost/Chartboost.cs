// Stand-in for the Chartboost plugin: every cache request reports one ad available, and each ad shown is reported to the host's output and finished, on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Chartboost : MonoBehaviour
{
	public static event Action<string> didCacheInterstitialEvent;
	public static event Action<string> didFailToCacheInterstitialEvent;
	public static event Action<string, string> didFinishInterstitialEvent;
	public static event Action<string> didCacheMoreAppsEvent;
	public static event Action<string> didFailToCacheMoreAppsEvent;
	public static event Action<string, string> didFinishMoreAppsEvent;
	public static event Action<string> didCacheRewardedVideoEvent;
	public static event Action<string> didFailToLoadRewardedVideoEvent;
	public static event Action<string, string> didFinishRewardedVideoEvent;


	/// <summary>
	/// Empty here, so nothing is set up; the real plugin starts the Chartboost SDK with these app
	/// IDs and signatures.
	/// </summary>
	public static void init(string androidAppId, string androidAppSignature, string iosAppId, string iosAppSignature, bool shouldRequestInterstitialsInFirstSession) { }

	/// <summary>
	/// Caching always succeeds here, a frame later; the real SDK fetches an ad and can raise the
	/// fail-to-cache event instead.
	/// </summary>
	public static void cacheInterstitial(string location) { Later(() => Raise(didCacheInterstitialEvent, location)); }

	public static void showInterstitial(string location) { Show("interstitial", location, () => didFinishInterstitialEvent); }

	public static void cacheRewardedVideo(string location) { Later(() => Raise(didCacheRewardedVideoEvent, location)); }

	public static void showRewardedVideo(string location) { Show("rewarded video", location, () => didFinishRewardedVideoEvent); }

	public static void cacheMoreApps(string location) { Later(() => Raise(didCacheMoreAppsEvent, location)); }

	public static void showMoreApps(string location) { Show("more apps", location, () => didFinishMoreAppsEvent); }

	static void Show(string kind, string location, Func<Action<string, string>> finished)
	{
		Runtime.Out.WriteLine("[ads] Chartboost " + kind + " shown at " + location);
		Later(() =>
		{
			Action<string, string> handlers = finished();
			if (handlers != null) handlers(location, "completed");
		});
	}

	static void Raise(Action<string> handlers, string location)
	{
		if (handlers != null) handlers(location);
	}

	static void Later(Action raise) { Runtime.Later(raise); }
}
