using UnityEngine;
using System;
using System.Linq;

/// <summary>
/// The coin side of the shop: credits rewards and coin products, and sells vehicles, skins,
/// upgrades and refuels for soft currency.
/// </summary>
public static class ShopService
{
	public static void Apply(Reward reward)
	{
		Debug.Log("Shop Service Applying Reward " + reward.rewardId);
		AddSoftCurrency(reward.softCurrency);
	}

	/// <summary>
	/// Credits the product's coins; its unlocks are ProfileManager's part.
	/// </summary>
	public static void Apply(StoreProduct product)
	{
		Debug.Log("Shop Service Applying Purchase " + product.productId);
		AddSoftCurrency(product.softCurrency);
	}

	public static void AddSoftCurrency(int value)
	{
		if (value == 0)
			return;

		ProfileManager.AddSoftCurrency(value);
		ProfileManager.Commit();
	}

	/// <summary>
	/// Asks to fill the tank for the vehicle's refuel price; the callback gets true only when the
	/// coins were paid. Filling the tank is the caller's part.
	/// </summary>
	public static void RefuelWithCoins(Vehicle vehicle, Action<bool> callback)
	{
		PricingTier price = vehicle.refuelPrice;
		AnalyticsController.Instance.InspectShopPurchase(price, AnalyticsController.ProductTypes.Refuel, vehicle.id);
		Dialogs.RefuelWithCoins(vehicle, confirmed =>
			Pay(price, AnalyticsController.ProductTypes.Refuel, vehicle.id, confirmed, () => { }, callback));
	}

	public static void PurchaseVehicle(Vehicle vehicle, Action<bool> callback)
	{
		PricingTier price = vehicle.price;
		AnalyticsController.Instance.InspectShopPurchase(price, AnalyticsController.ProductTypes.Vehicle, vehicle.id);
		// The purchase dialog's buttons leave closing it to the answer.
		Dialogs.VehiclePurchase(vehicle, confirmed =>
		{
			DialogManager.Dismiss();
			Pay(price, AnalyticsController.ProductTypes.Vehicle, vehicle.id, confirmed, () =>
			{
				ProfileManager.UnlockVehicle(vehicle);
				AchievementController.Instance.ReportUnlockVehicleChange(vehicle);
				Dialogs.PurchasePlaneComplete(vehicle);
			}, callback);
		});
	}

	public static void PurchaseUpgrade(Vehicle vehicle, StatType stat, Action<bool> callback)
	{
		PricingTier price = vehicle.getUpgradePriceTier(stat);
		string code = vehicle.id + "_" + stat;
		AnalyticsController.Instance.InspectShopPurchase(price, AnalyticsController.ProductTypes.Upgrade, code);
		Dialogs.UpgradePurchase(ServiceManager.Localise(LanguageKeys.Get(stat)), ServiceManager.Localise(LanguageKeys.GetDescription(stat)), confirmed =>
		{
			DialogManager.Dismiss();
			Pay(price, AnalyticsController.ProductTypes.Upgrade, code, confirmed, () =>
			{
				ProfileManager.UnlockUpgrade(vehicle, stat);
				AchievementController.Instance.ReportVehicleUpgradeChange(vehicle);
				Dialogs.PurchaseUpgradeComplete(stat);
			}, callback);
		});
	}

	/// <summary>
	/// Skins have no product type of their own in the analytics, so they are sold unreported.
	/// </summary>
	public static void PurchaseSkin(Vehicle vehicle, Vehicle.Skin skin, Action<bool> callback)
	{
		string name = ServiceManager.Localise(skin.name);
		Dialogs.UpgradePurchase(ServiceManager.Localise("Buy"), string.Format(ServiceManager.Localise("Do you want to buy the {0}?"), name), confirmed =>
		{
			DialogManager.Dismiss();
			Pay(skin.price, null, null, confirmed, () => ProfileManager.UnlockSkin(vehicle, skin), callback);
		});
	}

	/// <summary>
	/// Takes the price once the player has confirmed and grants the item; short of coins, it
	/// offers a coin pack instead and the item stays unbought.
	/// </summary>
	private static void Pay(PricingTier price, AnalyticsController.ProductTypes? type, string code, bool confirmed, Action grant, Action<bool> callback)
	{
		AnalyticsController analytics = AnalyticsController.Instance;

		if (!confirmed)
		{
			if (type.HasValue)
				analytics.CancelShopPurchase(price, type.Value, code);
			callback(false);
			return;
		}

		if (type.HasValue)
			analytics.StartShopPurchase(price, type.Value, code);

		int cost = price.value;
		int coins = ProfileManager.GetSoftCurrency();
		if (coins < cost)
		{
			if (type.HasValue)
				analytics.FailShopPurchase(price, type.Value, code);
			OfferCoins(cost - coins);
			callback(false);
			return;
		}

		ProfileManager.AddSoftCurrency(-cost);
		grant();
		ProfileManager.Commit();

		if (type.HasValue)
			analytics.CompleteShopPurchase(price, type.Value, code);
		callback(true);
	}

	/// <summary>
	/// Offers the smallest coin pack that covers the shortfall (or the largest); with no coin
	/// packs, the player is sent to race for coins.
	/// </summary>
	private static void OfferCoins(int shortfall)
	{
		StoreProduct pack = null;
		if (ServiceManager.Settings.coinPacks != null)
		{
			var packs = ServiceManager.Settings.coinPacks.Where(p => p != null).OrderBy(p => p.softCurrency).ToList();
			pack = packs.FirstOrDefault(p => p.softCurrency >= shortfall) ?? packs.LastOrDefault();
		}

		if (pack == null)
		{
			Dialogs.RaceForCoins();
			return;
		}

		Dialogs.NotEnoughCoins(buy =>
		{
			if (buy)
				BuyCoins(pack);
		});
	}

	private static void BuyCoins(StoreProduct pack)
	{
		if (!Dialogs.CheckInternet())
			return;

		bool waiting = !StoreController.Instance.hasProductData;
		if (waiting)
			Dialogs.FetchingProductData();
		StoreController.Instance.FetchOrWait(fetched =>
		{
			if (waiting)
				DialogManager.Dismiss();
			StoreController.ProductEntry entry = fetched ? StoreController.Instance.GetProduct(pack) : null;
			if (entry == null)
			{
				Dialogs.FetchProductDataFailed();
				return;
			}

			Dialogs.PurchasingWait();
			StoreController.Instance.Purchase(entry, (success, product) =>
			{
				DialogManager.Dismiss();
				if (!success)
					Dialogs.PurchaseFailed();
			});
		});
	}
}
