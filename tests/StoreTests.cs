using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// The store and the shop as the service singletons hold them, over the billing and ads stand-ins.
public class StoreTests : EngineTest
{
	readonly StoreProduct doubler, coinPack;
	readonly Vehicle hawk;
	readonly League league;

	public StoreTests()
	{
		// Statics that outlive the engine's reset: the services' one-time flag, the billing
		// plugin's events that earlier tests' services still listen to, and the session's result.
		typeof(ServiceManager).GetField("loaded", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		foreach (FieldInfo f in typeof(GoogleIABManager).GetFields(BindingFlags.NonPublic | BindingFlags.Static))
			if (typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);

		doubler = Product("doubler", false, 0, ProfileManager.UNLOCK_DOUBLER);
		coinPack = Product("coins", true, 1000, null);
		hawk = ScriptableObject.CreateInstance<Vehicle>();
		hawk.id = "hawk";
		hawk.price = Price(0);
		hawk.refuelPrice = Price(50);
		hawk.skins = new List<Vehicle.Skin>();
		var jets = ScriptableObject.CreateInstance<VehicleClass>();
		jets.id = "jets";
		jets.vehicles = new List<Vehicle> { hawk };
		league = ScriptableObject.CreateInstance<League>();
		league.id = "one";
		league.unlocked = league.isDefault = true;
		league.vehicleClass = jets;
		var settings = ScriptableObject.CreateInstance<GameSettings>();
		settings.leagues = new List<League> { league };
		settings.defaultLeague = league;
		settings.vehicleClasses = new List<VehicleClass> { jets };
		settings.startingCoins = 100;
		settings.storeItems = new List<StoreProduct> { doubler, coinPack };
		settings.coinPacks = new List<StoreProduct> { coinPack };

		Runtime.BeginBuild();
		GameObject singletons = Runtime.Prefab("Singletons");
		singletons.AddComponent<AnalyticsController>();
		singletons.AddComponent<MyUpsightManager>();
		singletons.AddComponent<StoreController>();
		singletons.AddComponent<MyFyberManager>();
		singletons.AddComponent<AdController>();
		singletons.AddComponent<ChartboostController>();
		var services = new GameObject("Services").AddComponent<ServiceManager>();
		services.settings = settings;
		services.loadGlobalUI = false;
		services.singletons.Add(singletons);
		Runtime.EndBuild();
		Frames(0.2f);
		PlayState.current.ClearRaceResult();
	}

	static PricingTier Price(int coins)
	{
		var tier = ScriptableObject.CreateInstance<PricingTier>();
		tier.pricingId = "p" + coins;
		tier.androidDefaultValue = coins;
		return tier;
	}

	static StoreProduct Product(string id, bool consumable, int coins, string unlockKey)
	{
		var p = ScriptableObject.CreateInstance<StoreProduct>();
		p.productId = id;
		p.androidProductId = "android." + id;
		p.isConsumable = consumable;
		p.softCurrency = coins;
		p.unlockKey = unlockKey;
		return p;
	}

	List<bool> Buy(StoreProduct product)
	{
		var results = new List<bool>();
		StoreController.Instance.Purchase(StoreController.Instance.GetProduct(product), (ok, p) =>
		{
			Assert.Same(product, p);
			results.Add(ok);
		});
		Frames(0.3f);
		return results;
	}

	/// The global dialog menu as the global UI scene holds it.
	static DialogManager BuildDialogs()
	{
		Runtime.BeginBuild();
		var root = new GameObject("GlobalRoot").AddComponent<UIMenuRoot>();
		var go = new GameObject("Dialog");
		go.transform.parent = root.transform;
		var dialogs = go.AddComponent<DialogManager>();
		go.GetComponent<UIMenuController>().type = MenuType.Dialog;
		Func<string, GameObject> part = name =>
		{
			var p = new GameObject(name);
			p.transform.parent = go.transform;
			return p;
		};
		dialogs.windowTween = part("Window").AddComponent<TweenToggle>();
		dialogs.backpanelTween = part("Backpanel").AddComponent<TweenToggle>();
		dialogs.actionSingle = part("Single").AddComponent<ControlButton>();
		dialogs.actionDouble1 = part("Double1").AddComponent<ControlButton>();
		dialogs.actionDouble2 = part("Double2").AddComponent<ControlButton>();
		dialogs.actionSingleText = part("SingleText").AddComponent<ControlLabel>();
		dialogs.actionDouble1Text = part("Double1Text").AddComponent<ControlLabel>();
		dialogs.actionDouble2Text = part("Double2Text").AddComponent<ControlLabel>();
		dialogs.titleLabel = part("Title").AddComponent<ControlLabel>();
		dialogs.textLabel = part("Text").AddComponent<ControlLabel>();
		new GameObject("Audio").AddComponent<AudioManager>();
		Runtime.EndBuild();
		root.Attach(go.GetComponent<UIMenuController>());
		Frames(0.1f);
		return dialogs;
	}

	static void Answer(DialogManager dialogs, string title, bool second)
	{
		Assert.Equal(title, dialogs.titleLabel.text);
		if (second) dialogs.OnClick_DoubleAction2();
		else dialogs.OnClick_DoubleAction1();
		Frames(0.3f);
	}

	[Fact]
	public void ProductsFetchedAtStartArePairedAndARefusedPurchaseChangesNothing()
	{
		Assert.True(StoreController.Instance.hasProductData);
		Assert.Same(coinPack, StoreController.Instance.GetStoreProductByStoreId("android.coins"));
		bool? fetched = null;
		StoreController.Instance.FetchOrWait(ok => fetched = ok);
		Assert.True(fetched);

		Assert.Equal(new[] { false }, Buy(doubler));
		Assert.Equal(new[] { false }, Buy(coinPack));

		Assert.Equal(100, ProfileManager.GetSoftCurrency());
		Assert.False(ProfileManager.doubleUnlocked);
		Assert.False(PlayerPrefs.HasKey("PROFILE_UNLOCK_HAS_PURCHASED"));
		Assert.Contains("iap:fail:coins", log.ToString());
		Assert.DoesNotContain("iap:complete", log.ToString());
	}

	[Fact]
	public void APaidPurchaseUnlocksAndCreditsOnce()
	{
		GoogleIAB.testPurchasesSucceed = true;
		try
		{
			Assert.Equal(new[] { true }, Buy(doubler));
			Assert.Equal(new[] { true }, Buy(coinPack));
			// The pack was consumed, so it can be bought again.
			Assert.Equal(new[] { true }, Buy(coinPack));
		}
		finally
		{
			GoogleIAB.testPurchasesSucceed = false;
		}
		Frames(0.3f);

		Assert.True(ProfileManager.doubleUnlocked);
		Assert.Equal(1, PlayerPrefs.GetInt("PROFILE_UNLOCK_HAS_PURCHASED"));
		Assert.Equal(2100, ProfileManager.GetSoftCurrency());
		Assert.Equal(2000, PlayerPrefs.GetInt("UpDiIap"));
	}

	[Fact]
	public void ADoublerBoughtAtTheSummaryDoublesThatRaceOnce()
	{
		var race = ScriptableObject.CreateInstance<ClassicRaceEvent>();
		race.id = "race";
		race.victory = ScriptableObject.CreateInstance<VictoryCondition>();
		race.victory.resultTiers.Add(new VictoryCondition.ResultTier { value = 0f, result = EventResultType.OneStar, defaultAndroidCoins = 40 });
		PlayState.current.SetEventResult(new EventResult { league = league, leagueEvent = race, normal = 1f });
		try
		{
			GoogleIAB.testPurchasesSucceed = true;
			Assert.Equal(new[] { true }, Buy(doubler));
			// Already owned: the store answers success again, but the race is not paid twice.
			Assert.Equal(new[] { true }, Buy(doubler));
		}
		finally
		{
			GoogleIAB.testPurchasesSucceed = false;
			PlayState.current.ClearRaceResult();
		}
		Assert.Equal(140, ProfileManager.GetSoftCurrency());
	}

	[Fact]
	public void AProductWithNoStoreDataIsRefusedAtOnce()
	{
		var unknown = Product("unknown", true, 500, null);
		bool? result = null;
		StoreController.Instance.Purchase(StoreController.Instance.GetProduct(unknown), (ok, p) => result = ok);
		Assert.False(result);
		Assert.Null(StoreController.Instance.GetStoreProductByStoreId("android.unknown"));
		Assert.Equal(100, ProfileManager.GetSoftCurrency());
	}

	[Fact]
	public void ARewardCreditsItsCoinsAndUnlocksItsKey()
	{
		var reward = ScriptableObject.CreateInstance<Reward>();
		reward.rewardId = "chest";
		reward.defaultAndroidSoftCurrency = 250;
		reward.unlockKey = "adfree";

		ServiceManager.Apply(reward);

		Assert.Equal(350, ProfileManager.GetSoftCurrency());
		Assert.True(ProfileManager.adFreeUnlocked);
	}

	[Fact]
	public void AdFreeStopsInterstitials()
	{
		AdController.Instance.ShowChartboost(AdController.Locations.Landing);
		Assert.Contains("Showing Interstital Landing", log.ToString());

		ProfileManager.adFreeUnlocked = true;
		AdController.Instance.ShowChartboost(AdController.Locations.League);
		Assert.DoesNotContain("Showing Interstital League", log.ToString());
	}

	[Fact]
	public void ARefuelWithEnoughCoinsFillsTheTankForItsPrice()
	{
		DialogManager dialogs = BuildDialogs();
		ProfileManager.SetVehicleFuel(hawk, 3);
		bool? refuelled = null;
		FuelManager.Refuel(hawk, ok => refuelled = ok);
		Frames(0.3f);

		// The video is declined, so the coins are asked for.
		Answer(dialogs, "Refuel", false);
		Answer(dialogs, "Refuel", true);

		Assert.True(refuelled);
		Assert.Equal(hawk.maxFuel, ProfileManager.GetVehicleFuel(hawk));
		Assert.Equal(50, ProfileManager.GetSoftCurrency());
		Assert.Contains("shop:success:Refuel:hawk", log.ToString());
		Assert.False(DialogManager.isOpen);
	}

	[Fact]
	public void ARefuelShortOfCoinsLeavesTheTankAndOffersCoins()
	{
		DialogManager dialogs = BuildDialogs();
		ProfileManager.SetSoftCurrency(20);
		ProfileManager.SetVehicleFuel(hawk, 3);
		bool? refuelled = null;
		FuelManager.Refuel(hawk, ok => refuelled = ok);
		Frames(0.3f);
		Answer(dialogs, "Refuel", false);
		Answer(dialogs, "Refuel", true);

		Assert.False(refuelled);
		Assert.Equal(3, ProfileManager.GetVehicleFuel(hawk));
		Assert.Equal(20, ProfileManager.GetSoftCurrency());
		Assert.Contains("shop:fail:Refuel:hawk", log.ToString());

		// Buying more coins goes to the store, which refuses.
		Answer(dialogs, "Not enough coins", true);
		Assert.Equal("Purchasing Failed", dialogs.titleLabel.text);
		Assert.Equal(20, ProfileManager.GetSoftCurrency());
	}
}
