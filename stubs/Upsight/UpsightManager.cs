// Stand-in for Upsight's UpsightManager: the plugin's events; it raises content shown on a later frame, and never raises purchase or reward events.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.playhaven
{
	public class UpsightManager : MonoBehaviour
	{
		public static event Action<UpsightPurchase> makePurchaseEvent;
		public static event Action<UpsightReward> unlockedRewardEvent;
		public static event Action<string> contentWillDisplayEvent;


		internal static void ContentWillDisplay(string placement)
		{
			Later(() =>
			{
				if (contentWillDisplayEvent != null) contentWillDisplayEvent(placement);
			});
		}

		static void Later(Action raise) { Runtime.Later(raise); }
	}
}
