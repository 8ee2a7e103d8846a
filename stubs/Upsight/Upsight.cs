// Stand-in for the Upsight (PlayHaven) plugin: each content request is reported to the host's output and shown; the stand-in sells and rewards nothing.
using System.Collections.Generic;
using UnityEngine;

namespace com.playhaven
{
	public static class Upsight
	{
		public static void init(string appToken, string appSecret, string gcmProjectNumber) { }

		public static void requestAppOpen() { }

		public static void sendContentRequest(string placementId, bool showsOverlayImmediately, bool shouldAnimate, Dictionary<string, object> dimensions)
		{
			Runtime.Out.WriteLine("[ads] Upsight content " + placementId + " shown");
			UpsightManager.ContentWillDisplay(placementId);
		}
	}
}
