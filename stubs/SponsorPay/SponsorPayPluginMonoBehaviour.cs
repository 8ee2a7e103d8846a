// Stand-in for the SponsorPay SDK's MonoBehaviour: hands out the one plugin and, as a hidden object, raises the plugin's answers on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SponsorPay
{
	public class SponsorPayPluginMonoBehaviour : MonoBehaviour
	{
		static SponsorPayPlugin plugin;
		static SponsorPayPluginMonoBehaviour host;
		readonly List<KeyValuePair<int, Action>> pending = new List<KeyValuePair<int, Action>>();

		public static SponsorPayPlugin PluginInstance
		{
			get
			{
				if (plugin == null) plugin = new SponsorPayPlugin();
				return plugin;
			}
		}

		internal static void Later(Action raise)
		{
			if (!host)
			{
				var go = new GameObject("SponsorPayPlugin");
				go.hideFlags = HideFlags.HideAndDontSave;
				DontDestroyOnLoad(go);
				host = go.AddComponent<SponsorPayPluginMonoBehaviour>();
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
