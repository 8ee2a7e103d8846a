// Stand-in for the SponsorPay SDK's MonoBehaviour: hands out the one plugin and, as a hidden object, raises the plugin's answers on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SponsorPay
{
	public class SponsorPayPluginMonoBehaviour : MonoBehaviour
	{
		static SponsorPayPlugin plugin;

		public static SponsorPayPlugin PluginInstance
		{
			get
			{
				if (plugin == null) plugin = new SponsorPayPlugin();
				return plugin;
			}
		}

		internal static void Later(Action raise) { Runtime.Later(raise); }
	}
}
