using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Owns the platform's billing service: fetches the store products, pairs them with the game's
/// StoreProducts and grants each successful purchase exactly once.
/// </summary>
public class StoreController : MonoBehaviour
{
	/// <summary>
	/// A store product as the device's store offers it, paired with the game's product.
	/// </summary>
	public class ProductEntry
	{
		public IAPProduct iapProduct;
		public StoreProduct storeProduct;
	}

	/// <summary>
	/// Drives the simulated store of EditorBillingService.
	/// </summary>
	[Serializable]
	public class EditorBillingSettings
	{
		public bool fetched;
		public bool error;
		public int activePurchases;
		public int activeFetches;
		public float purchaseTime = 1f;
		public float fetchTime = 1f;
		public List<EditorBillingService.IAPProductData> iapProducts = new List<EditorBillingService.IAPProductData>();
	}

	public static StoreController Instance { get; private set; }

	public EditorBillingSettings editorSettings = new EditorBillingSettings();

	private IBillingService billing;

	// Null until a fetch has succeeded.
	private List<ProductEntry> products;

	private List<Action<bool>> fetchWaiters = new List<Action<bool>>();

	// The purchase this controller started and has not yet finished; the service reports it by
	// both its event and its callback, and only the first report counts.
	private ProductEntry pending;
	private Action<bool, StoreProduct> pendingCallback;

	public bool isFetching { get; private set; }

	public bool hasProductData
	{
		get { return products != null; }
	}

	void Awake()
	{
		if (Instance != null)
		{
			Destroy(gameObject);
			return;
		}

		Instance = this;

#if UNITY_EDITOR
		billing = new EditorBillingService();
#elif UNITY_ANDROID
		billing = new AndroidBillingService();
#elif UNITY_IPHONE
		billing = new iOSBillingService();
#else
		billing = new SteamBillingService();
#endif
		billing.onPurchaseComplete += OnPurchaseComplete;
		billing.Init();
	}

	void Start()
	{
		if (!isFetching && !hasProductData)
			Fetch();
	}

	void OnDestroy()
	{
		if (Instance != this)
			return;

		billing.onPurchaseComplete -= OnPurchaseComplete;
		Instance = null;
	}

	public void Fetch()
	{
		if (isFetching)
			return;

		isFetching = true;
		billing.Fetch(ServiceManager.Settings.GetDeviceStoreItemIds(), OnFetched);
	}

	/// <summary>
	/// Answers at once when the product data is there, otherwise when the current or a new fetch
	/// ends.
	/// </summary>
	public void FetchOrWait(Action<bool> onFetched)
	{
		if (hasProductData)
		{
			onFetched(true);
			return;
		}

		fetchWaiters.Add(onFetched);
		Fetch();
	}

	private void OnFetched(bool success, List<IAPProduct> iapProducts)
	{
		isFetching = false;

		if (success && iapProducts != null)
		{
			products = new List<ProductEntry>();
			foreach (IAPProduct iapProduct in iapProducts)
			{
				StoreProduct storeProduct = GetStoreProductByStoreId(iapProduct.productId);
				if (storeProduct != null)
					products.Add(new ProductEntry { iapProduct = iapProduct, storeProduct = storeProduct });
			}
		}
		else
		{
			Debug.LogWarning("Store product data could not be fetched");
		}

		List<Action<bool>> waiters = fetchWaiters;
		fetchWaiters = new List<Action<bool>>();
		foreach (Action<bool> waiter in waiters)
			waiter(hasProductData);
	}

	public StoreProduct GetStoreProductByStoreId(string storeProductId)
	{
		return AllProducts().FirstOrDefault(p => p.deviceProductId == storeProductId);
	}

	public ProductEntry GetProduct(StoreProduct product)
	{
		if (products == null)
			return null;

		return products.FirstOrDefault(e => e.storeProduct == product);
	}

	private IEnumerable<StoreProduct> AllProducts()
	{
		GameSettings settings = ServiceManager.Settings;
		IEnumerable<StoreProduct> all = settings.storeItems ?? new List<StoreProduct>();
		if (settings.coinPacks != null)
			all = all.Concat(settings.coinPacks);
		return all.Where(p => p != null);
	}

	/// <summary>
	/// The callback gets the result and the product; a success has been applied to the profile
	/// before it runs.
	/// </summary>
	public void Purchase(ProductEntry entry, Action<bool, StoreProduct> callback)
	{
		if (entry == null || entry.iapProduct == null)
		{
			Debug.LogError("Purchase of a product with no store data");
			if (callback != null)
				callback(false, entry != null ? entry.storeProduct : null);
			return;
		}

		// A new purchase replaces one that never answered, as the services do.
		if (pending != null)
			Finish(pending, false);

		AnalyticsController.Instance.AskIAP(entry);
		AnalyticsController.Instance.StartIAP(entry);

		pending = entry;
		pendingCallback = callback;
		billing.Purchase(entry.iapProduct, entry.storeProduct.isConsumable, (success, product) => Finish(entry, success));
	}

	public void RestorePurchases(Action<bool> callback)
	{
		billing.RestorePurchases(callback);
	}

	/// <summary>
	/// Finishes the pending purchase it reports on; any other success (a consumable left from an
	/// earlier run, a restored purchase) is granted on its own.
	/// </summary>
	private void OnPurchaseComplete(bool success, IAPProduct product)
	{
		if (pending != null && (product == null || product.productId == pending.iapProduct.productId))
		{
			Finish(pending, success);
			return;
		}

		if (!success || product == null)
			return;

		StoreProduct storeProduct = GetStoreProductByStoreId(product.productId);
		if (storeProduct == null)
		{
			Debug.LogError("Purchased product " + product.productId + " is not in the store data");
			return;
		}

		Grant(new ProductEntry { iapProduct = product, storeProduct = storeProduct });
	}

	private void Finish(ProductEntry entry, bool success)
	{
		if (pending != entry)
			return;

		Action<bool, StoreProduct> callback = pendingCallback;
		pending = null;
		pendingCallback = null;

		if (success)
			Grant(entry);
		else
			AnalyticsController.Instance.FailIAP(entry);

		if (callback != null)
			callback(success, entry.storeProduct);
	}

	private void Grant(ProductEntry entry)
	{
		Debug.Log("Purchase of " + entry.storeProduct.productId + " complete");
		bool hadDoubler = ProfileManager.doubleUnlocked;
		ServiceManager.Apply(entry.storeProduct);

		// A doubler bought while a race result is on show doubles that result's payout too.
		EventResult result = PlayState.current.activeEventResult;
		if (!hadDoubler && ProfileManager.doubleUnlocked && result != null && !result.wasQuit)
			ProfileManager.ApplyDoublerPurchaseAtSummary(result);

		ProfileManager.Commit();
		AnalyticsController.Instance.CompleteIAP(entry);
	}
}
