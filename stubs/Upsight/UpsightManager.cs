// Stand-in for Upsight's UpsightManager: the plugin's events; as a hidden object it raises content shown on a later frame, and never raises purchase or reward events.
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

		static UpsightManager host;
		readonly List<KeyValuePair<int, Action>> pending = new List<KeyValuePair<int, Action>>();

		internal static void ContentWillDisplay(string placement)
		{
			Later(() =>
			{
				if (contentWillDisplayEvent != null) contentWillDisplayEvent(placement);
			});
		}

		static void Later(Action raise)
		{
			if (!host)
			{
				var go = new GameObject("UpsightManager");
				go.hideFlags = HideFlags.HideAndDontSave;
				DontDestroyOnLoad(go);
				host = go.AddComponent<UpsightManager>();
			}
			host.pending.Add(new KeyValuePair<int, Action>(Time.frameCount, raise));
		}

		void Update()
		{
			while (pending.Count > 0 && pending[0].Key < Time.frameCount)
			{
				Action raise = pending[0].Value;
				pending.RemoveAt(0);
				raise();
			}
		}
	}
}
