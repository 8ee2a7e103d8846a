// Stand-in for the SponsorPay (Fyber) SDK plugin: each offers request reports one video available, and each video started is reported to the host's output and finished, on a later frame.
using System;
using UnityEngine;

namespace SponsorPay
{
	public class SponsorPayPlugin
	{
		public event Action<string> OnNativeExceptionReceived;
		public event Action<bool> OnBrandEngageRequestResponseReceived;
		public event Action<string> OnBrandEngageRequestErrorReceived;
		public event Action<string> OnBrandEngageResultReceived;

		public void EnableLogging(bool shouldEnableLogging) { }

		public void Start(string appId, string userId, string securityToken) { }

		public void RequestBrandEngageOffers(string currencyName, bool queryVCS)
		{
			SponsorPayPluginMonoBehaviour.Later(() =>
			{
				if (OnBrandEngageRequestResponseReceived != null) OnBrandEngageRequestResponseReceived(true);
			});
		}

		public void StartBrandEngage()
		{
			Runtime.Out.WriteLine("[ads] Fyber video shown");
			SponsorPayPluginMonoBehaviour.Later(() =>
			{
				if (OnBrandEngageResultReceived != null) OnBrandEngageResultReceived("CLOSE_FINISHED");
			});
		}
	}
}
