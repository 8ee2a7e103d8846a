// Stand-in for Prime31's GoogleIABManager: the Google Play billing plugin's events, raised by the stand-in's GoogleIAB.
using System;
using System.Collections.Generic;

public static class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	/// <summary>
	/// Never raised here, and neither is queryInventoryFailedEvent: this stub only ever reports
	/// billing as supported and inventory queries as succeeding.
	/// </summary>
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	internal static void OnBillingSupported()
	{
		if (billingSupportedEvent != null) billingSupportedEvent();
	}

	internal static void OnQueryInventory(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(purchases, skus);
	}

	internal static void OnPurchase(GooglePurchase purchase, string error)
	{
		if (error == null) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase); }
		else if (purchaseFailedEvent != null) purchaseFailedEvent(error);
	}

	internal static void OnConsume(GooglePurchase purchase, string error)
	{
		if (error == null) { if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(purchase); }
		else if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(error);
	}
}
