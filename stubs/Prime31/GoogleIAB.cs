// Stand-in for Prime31's GoogleIAB: queries answer with the requested ids and no owned purchases; every purchase is refused as unpaid unless a test has set testPurchasesSucceed.
using System.Collections.Generic;
using System.Linq;

public static class GoogleIAB
{
	// Only tests set this, to make a purchase pay; nothing else may.
	public static bool testPurchasesSucceed;

	class Session
	{
		// Paid by a test and not yet consumed: sku -> developer payload.
		public readonly Dictionary<string, string> unconsumed = new Dictionary<string, string>();
	}

	static Session session { get { return PluginHost.Session<Session>(); } }

	public static void init(string publicKey)
	{
		PluginHost.Later(GoogleIABManager.OnBillingSupported);
	}

	public static void queryInventory(string[] skus)
	{
		List<GoogleSkuInfo> found = skus.Select(id => new GoogleSkuInfo { productId = id, title = id, description = id, price = "0.99", priceCurrencyCode = "USD" }).ToList();
		PluginHost.Later(() => GoogleIABManager.OnQueryInventory(new List<GooglePurchase>(), found));
	}

	public static void purchaseProduct(string sku, string developerPayload)
	{
		bool paid = testPurchasesSucceed;
		PluginHost.Later(() =>
		{
			if (!paid)
			{
				PluginHost.Report("[billing] purchase of " + sku + " refused (unpaid)");
				GoogleIABManager.OnPurchase(null, "Purchase of " + sku + " refused: unpaid");
				return;
			}
			session.unconsumed[sku] = developerPayload;
			PluginHost.Report("[billing] purchase of " + sku + " paid (test)");
			GoogleIABManager.OnPurchase(new GooglePurchase { productId = sku, developerPayload = developerPayload }, null);
		});
	}

	public static void consumeProduct(string sku)
	{
		PluginHost.Later(() =>
		{
			string payload;
			if (!session.unconsumed.TryGetValue(sku, out payload))
			{
				GoogleIABManager.OnConsume(null, "Consume of " + sku + " failed: item not owned");
				return;
			}
			session.unconsumed.Remove(sku);
			PluginHost.Report("[billing] " + sku + " consumed");
			GoogleIABManager.OnConsume(new GooglePurchase { productId = sku, developerPayload = payload }, null);
		});
	}

	public static void consumeProducts(string[] skus)
	{
		foreach (string sku in skus) consumeProduct(sku);
	}
}
