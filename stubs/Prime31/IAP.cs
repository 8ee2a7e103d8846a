// Stand-in for Prime31's IAP combo (the iOS store plugin): product requests answer with the requested iOS ids, every purchase fails as unpaid unless a test has set testPurchasesSucceed, and nothing is restored.
using System;
using System.Collections.Generic;
using System.Linq;

public static class IAP
{
	// Only tests set this, to make a purchase pay; nothing else may.
	public static bool testPurchasesSucceed;

	public static void init(string androidPublicKey) { }

	public static void requestProductData(string[] iosProductIdentifiers, string[] androidSkus, Action<List<IAPProduct>> completionHandler)
	{
		List<IAPProduct> found = iosProductIdentifiers.Select(id => new IAPProduct(id, id, "0.99", id, "USD", "$")).ToList();
		PluginHost.Later(() => completionHandler(found));
	}

	public static void purchaseConsumableProduct(string productId, Action<bool, string> completionHandler)
	{
		Purchase(productId, completionHandler);
	}

	public static void purchaseNonconsumableProduct(string productId, Action<bool, string> completionHandler)
	{
		Purchase(productId, completionHandler);
	}

	public static void restoreCompletedTransactions(Action<string> completionHandler)
	{
		PluginHost.Later(() =>
		{
			PluginHost.Report("[billing] restore found no purchases");
			completionHandler("no purchases to restore");
		});
	}

	static void Purchase(string productId, Action<bool, string> completionHandler)
	{
		bool paid = testPurchasesSucceed;
		PluginHost.Later(() =>
		{
			PluginHost.Report("[billing] purchase of " + productId + (paid ? " paid (test)" : " refused (unpaid)"));
			completionHandler(paid, paid ? null : "Purchase of " + productId + " refused: unpaid");
		});
	}
}
