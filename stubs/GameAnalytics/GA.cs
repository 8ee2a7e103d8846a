// Stand-in for GameAnalytics (GA v1): design and business events are written to the host's output instead of being sent.
using System.Globalization;
using UnityEngine;

public static class GA
{
	public static readonly ApiAccess API = new ApiAccess();

	public class ApiAccess
	{
		public readonly DesignEvents Design = new DesignEvents();
		public readonly BusinessEvents Business = new BusinessEvents();
	}

	public class DesignEvents
	{
		public void NewEvent(string eventName) { Runtime.Out.WriteLine("[analytics] design " + eventName); }

		public void NewEvent(string eventName, float eventValue)
		{
			Runtime.Out.WriteLine("[analytics] design " + eventName + " " + eventValue.ToString(CultureInfo.InvariantCulture));
		}
	}

	public class BusinessEvents
	{
		public void NewEvent(string eventName, string currency, int amount)
		{
			Runtime.Out.WriteLine("[analytics] business " + eventName + " " + amount + " " + currency);
		}
	}
}
