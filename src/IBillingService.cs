using System;
using System.Collections.Generic;

/// <summary>
/// Contract shared by the platform billing wrappers. Each raises its events and also calls the callback it was given.
/// </summary>
public interface IBillingService
{
	event Action<bool, IAPProduct> onPurchaseComplete;
	event Action<bool, List<IAPProduct>> onFetchComplete;
	event Action<bool> onRestoreComplete;

	bool isSupported { get; }

	bool hasData { get; }

	void Init();

	void Fetch(List<string> ids, Action<bool, List<IAPProduct>> callback = null);

	void Purchase(IAPProduct product, bool consumable, Action<bool, IAPProduct> callback = null);

	void RestorePurchases(Action<bool> callback = null);
}
