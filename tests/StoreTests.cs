/*
 * Boots the game to the title's landing menu in the constructor, which xUnit runs again for every
 * test. Each test then buys products or refuels through the store controller and the shop, and
 * checks coins, unlocks, PlayerPrefs and log lines. Buy collects each purchase callback's flag
 * after a short run of frames. Purchases fail unless GoogleIAB.testPurchasesSucceed is set, and
 * every test that sets it clears it in finally, so the next test starts with failing purchases.
 * Answer checks a dialog's title and clicks one of its two buttons.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using Xunit;

/// The store and the shop of the booted game (title with the landing menu open), over the billing and ads stand-ins.
public class StoreTests : EngineTest
{
	readonly StoreProduct doubler, coinPack;
	readonly Vehicle swift;

	public StoreTests()
	{
		// The billing plugin's events outlive the engine's reset, and earlier tests' services still listen.
		foreach (FieldInfo f in typeof(GoogleIABManager).GetFields(BindingFlags.NonPublic | BindingFlags.Static))
			if (typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
		doubler = GameAssets.Get<StoreProduct>("Doubler");
		coinPack = GameAssets.Get<StoreProduct>("CoinPack");
		swift = GameAssets.Get<Vehicle>("Swift");
		// Scenes are registered before the first scene loads. Eight seconds of frames let boot
		// reach the landing menu, where the product data is fetched.
		Scenes.Register();
		Application.LoadLevel(Scenes.First);
		Frames(8f);
	}

	List<bool> Buy(StoreProduct product)
	{
		var results = new List<bool>();
		// The callback also checks that it gets back the product asked for. An empty list means no
		// callback came within 0.3 s.
		StoreController.Instance.Purchase(StoreController.Instance.GetProduct(product), (ok, p) =>
		{
			Assert.Same(product, p);
			results.Add(ok);
		});
		Frames(0.3f);
		return results;
	}

	static void Answer(string title, bool second)
	{
		Assert.Equal(title, DialogManager.Instance.titleLabel.text);
		// true clicks actionDouble2 and false clicks actionDouble1. The second of frames lets the
		// next dialog or result appear.
		UICamera.Click((second ? DialogManager.Instance.actionDouble2 : DialogManager.Instance.actionDouble1).gameObject);
		Frames(1f);
	}

	[Fact]
	public void ProductsFetchedAtTheLandingArePairedAndARefusedPurchaseChangesNothing()
	{
		Assert.Equal(MenuType.Landing, UIMenuRoot.Title.activeMenu.type);
		Assert.True(StoreController.Instance.hasProductData);
		Assert.Same(coinPack, StoreController.Instance.GetStoreProductByStoreId("com.example.racer.coinpack"));
		bool? fetched = null;
		StoreController.Instance.FetchOrWait(ok => fetched = ok);
		Assert.True(fetched);

		// Purchases fail by default here, so both buys report false.
		Assert.Equal(new[] { false }, Buy(doubler));
		// On a device whose locale writes a decimal comma, the store's price still reads as 0.99.
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try { Assert.Equal(new[] { false }, Buy(coinPack)); }
		finally { CultureInfo.CurrentCulture = culture; }

		Assert.Equal(1000, ProfileManager.GetSoftCurrency());
		Assert.False(ProfileManager.doubleUnlocked);
		Assert.False(PlayerPrefs.HasKey("PROFILE_UNLOCK_HAS_PURCHASED"));
		// The 0.99 price is logged as 99 USD even under the comma culture above.
		Assert.Contains("[analytics] business iap:fail:coinpack 99 USD", log.ToString());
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
		// The frames let any late purchase handling finish before the totals are read.
		Frames(0.3f);

		Assert.True(ProfileManager.doubleUnlocked);
		Assert.Equal(1, PlayerPrefs.GetInt("PROFILE_UNLOCK_HAS_PURCHASED"));
		// 1000 + 2 × 5000 = 11000, so each pack credits 5000. UpDiIap holds the packs' 10000.
		Assert.Equal(11000, ProfileManager.GetSoftCurrency());
		Assert.Equal(10000, PlayerPrefs.GetInt("UpDiIap"));
	}

	[Fact]
	public void ADoublerBoughtAtTheSummaryDoublesThatRaceOnce()
	{
		var race = GameAssets.Get<AbstractEvent>("League1Race");
		var result = new EventResult { league = GameAssets.Get<League>("League1"), leagueEvent = race, normal = 1f };
		// A stored event result makes the doubler pay that race's tier coins once, on top of the
		// starting 1000.
		PlayState.current.SetEventResult(result);
		GoogleIAB.testPurchasesSucceed = true;
		try
		{
			Assert.Equal(new[] { true }, Buy(doubler));
			// Already owned: the store answers success again, but the race is not paid twice.
			Assert.Equal(new[] { true }, Buy(doubler));
		}
		finally
		{
			GoogleIAB.testPurchasesSucceed = false;
		}
		Assert.Equal(1000 + result.tier.coins, ProfileManager.GetSoftCurrency());
	}

	[Fact]
	public void AProductWithNoStoreDataIsRefusedAtOnce()
	{
		var unknown = ScriptableObject.CreateInstance<StoreProduct>();
		unknown.androidProductId = "unknown";
		bool? result = null;
		// The result is checked without running frames: a product with no store data is refused
		// during Purchase itself.
		StoreController.Instance.Purchase(StoreController.Instance.GetProduct(unknown), (ok, p) => result = ok);
		Assert.False(result);
		Assert.Null(StoreController.Instance.GetStoreProductByStoreId("unknown"));
	}

	[Fact]
	public void ARewardCreditsItsCoinsAndUnlocksItsKey()
	{
		ServiceManager.Apply(GameAssets.Get<Reward>("RewardFacebookLike"));

		// 1000 + 250 = 1250.
		Assert.Equal(1250, ProfileManager.GetSoftCurrency());
		Assert.Equal(1, PlayerPrefs.GetInt("PROFILE_UNLOCK_facebook_like"));
	}

	[Fact]
	public void AdFreeStopsInterstitials()
	{
		AdController.Instance.ShowChartboost(AdController.Locations.Landing);
		Assert.Contains("Showing Interstital Landing", log.ToString());

		// Set between the two calls, so the same controller shows one interstitial and then skips
		// the next.
		ProfileManager.adFreeUnlocked = true;
		AdController.Instance.ShowChartboost(AdController.Locations.League);
		Assert.DoesNotContain("Showing Interstital League", log.ToString());
	}

	[Fact]
	public void ARefuelWithEnoughCoinsFillsTheTankForItsPrice()
	{
		ProfileManager.SetVehicleFuel(swift, 3);
		bool? refuelled = null;
		FuelManager.Refuel(swift, ok => refuelled = ok);
		Frames(1f);

		// The video is declined, so the coins are asked for.
		Answer("Refuel", false);
		// Paying with coins: 1000 − 100 = 900, and the tank fills to maxFuel.
		Answer("Refuel", true);

		Assert.True(refuelled);
		Assert.Equal(swift.maxFuel, ProfileManager.GetVehicleFuel(swift));
		Assert.Equal(900, ProfileManager.GetSoftCurrency());
		Assert.Contains("shop:success:Refuel:swift", log.ToString());
		Assert.False(DialogManager.isOpen);
	}

	[Fact]
	public void ARefuelShortOfCoinsLeavesTheTankAndOffersCoins()
	{
		// 20 coins is below the 100 the refuel costs, so it fails and leaves fuel and coins as
		// they were.
		ProfileManager.SetSoftCurrency(20);
		ProfileManager.SetVehicleFuel(swift, 3);
		bool? refuelled = null;
		FuelManager.Refuel(swift, ok => refuelled = ok);
		Frames(1f);
		Answer("Refuel", false);
		Answer("Refuel", true);

		Assert.False(refuelled);
		Assert.Equal(3, ProfileManager.GetVehicleFuel(swift));
		Assert.Equal(20, ProfileManager.GetSoftCurrency());
		Assert.Contains("shop:fail:Refuel:swift", log.ToString());

		// Buying more coins goes to the store, which refuses.
		Answer("Not enough coins", true);
		// The coin offer leads to a store purchase, which fails because purchases fail by default.
		Assert.Equal("Purchasing Failed", DialogManager.Instance.titleLabel.text);
		Assert.Equal(20, ProfileManager.GetSoftCurrency());
	}
}
