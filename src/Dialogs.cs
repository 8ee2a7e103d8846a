/*
 * Builds the game's localised message boxes by passing a title, text, button labels and handlers
 * to DialogManager.Open, or to OpenNative for the rating request. Most button handlers dismiss the
 * box first and then run the caller's action, so that code runs with the box already closed. The
 * purchase-confirmation, pause-menu restart and pause-menu quit handlers don't dismiss; they leave
 * closing to the caller's action. The boxes that have only a title and text have no buttons and
 * stay up until other code replaces or dismisses them.
 */
using UnityEngine;
using System;
using System.Collections;

public static class Dialogs
{
	/// <summary>
	/// Each English literal in this class is passed unchanged to ServiceManager.Localise, so
	/// editing a literal changes what Localise is asked for.
	/// </summary>
	static string Loc(string text)
	{
		return ServiceManager.Localise(text);
	}
	
	/// <summary>
	/// A translation must keep {0} and add no higher index, or string.Format throws
	/// FormatException.
	/// </summary>
	public static void RecommendRank(AbstractEvent leagueEvent)
	{
		DialogManager.Open(
			Loc("Upgrade Recommended"),
			string.Format(Loc("This event recommends a rank {0} plane. You can upgrade your plane to improve its rank."), leagueEvent.recommendedRank),
			Loc("Ok"),
			DialogManager.Dismiss
		);
	}
	
	/// <summary>
	/// Both actions must be non-null, because each handler calls its action straight after
	/// dismissing the box.
	/// </summary>
	public static void SelectInput(Action tilt, Action touch)
	{
		DialogManager.Open(
			Loc("Controls"),
			Loc("Select your control method. This can be changed in the pause menu."),
			Loc("Tilt"),
			() => {
				DialogManager.Dismiss();
				tilt();
			},
			Loc("Touch"),
			() => {
				DialogManager.Dismiss();
				touch();
			}
		);
	}
	
	public static void MoreGamesUnavailable()
	{
		DialogManager.Open(
			Loc("More Games"),
			Loc("There aren't any games available at the moment. Please try again later."),
			Loc("Ok"),
			DialogManager.Dismiss
		);
	}
	
	/// <summary>
	/// No button is given, so the player can't close this box and it stays until the purchase flow
	/// replaces or dismisses it.
	/// </summary>
	public static void PurchasingWait()
	{
		DialogManager.Open(
            Loc("Purchasing"),
			Loc("Please wait")
		);
	}
	
	public static void PurchaseFailed()
	{
		DialogManager.Open(
			Loc("Purchasing Failed"),
			Loc("Tail Drift could not complete your purchase."),
			Loc("Ok"),
			DialogManager.Dismiss
		);
    }
	
    public static void PleaseWait()
    {
        // The title is empty and the box has no buttons, so nothing here closes it.
        DialogManager.Open(string.Empty, Loc("Please Wait"));
    }

    /// <summary>
    /// Shows the wait box at once and runs callback after delay seconds. The box is not dismissed
    /// here, so the callback or later code must close it. A null callback is allowed.
    /// </summary>
    public static void PleaseWait(float delay, Action callback)
    {
        PleaseWait();
        Wait(
            delay,
            () => { if (callback != null) callback(); }
        );
    }
	
    static void Wait(float delay, Action callback)
    {
        // The coroutine runs on ServiceManager.Instance, not on the caller, so it stops only if
        // that host object is disabled or destroyed.
        ServiceManager.Instance.StartCoroutine(
            doWait(delay, callback)
        );
    }
	
    /// <summary>
    /// The callback runs after the delay in real time, so it also runs while Time.timeScale is zero.
    /// </summary>
    static IEnumerator doWait(float delay, Action callback)
    {
        // For example, with delay 2 and a realtime clock of 10.0, end is 12.0, and the loop yields
        // each frame until the clock reaches 12.0.
        float end = Time.realtimeSinceStartup + delay;
        while (Time.realtimeSinceStartup < end) yield return null;
        if (callback != null) callback();
    }
	
	public static void PlaneLockedStat(Vehicle vehicle)
	{
		DialogManager.Open(
            Loc("Locked"),
            string.Format(Loc("You must purchase the {0} before it can be upgraded."), Loc(vehicle.vehicleName)),
			Loc("OK"),
			DialogManager.Dismiss
		);
	}
	
	public static void FetchingProductData()
	{
		DialogManager.Open(
            string.Empty,
            Loc("Loading")
		);
	}
	/// <summary>
	/// The callback is optional and runs only after the box is dismissed.
	/// </summary>
	internal static void FetchProductDataFailed(Action callback = null)
	{
		DialogManager.Open(
			Loc("Shop"),
            Loc("Tail Drift could not load the shop."),
			Loc("OK"),
			() => {
				DialogManager.Dismiss();
				if (callback != null) callback();
			},
			true
		);
	}
	public static void RestoringPurchases()
	{
		DialogManager.Open(
            Loc("Restoring Purchases"),
            Loc("Please Wait")
		);
		
	}
	public static void RestoringPurchasesSuccessful()
	{
		DialogManager.Open(
            Loc("Restore Purchases"),
            Loc("Previous purchases have been restored."),
			Loc("Ok"),
			DialogManager.Dismiss,
			true
		);
	}
	public static void RestoringPurchasesFailed()
	{
		DialogManager.Open(
			Loc("Restore Purchases"),
            Loc("Tail Drift could not restore purchases at this time."),
			Loc("Ok"),
			DialogManager.Dismiss,
			true
		);
	}

    /// <summary>
    /// "No" is the first button and "Yes" the second here, the reverse of GameSocialAuth.
    /// </summary>
    public static void ConfirmQuit(Action quit)
    {
        DialogManager.Open(
            Loc("Quit"),
            Loc("Are you sure you want to quit?"),
            Loc("No"),
            DialogManager.Dismiss,
            Loc("Yes"),
            () => {
                DialogManager.Dismiss();
                quit();
            },
            true
        );
    }

    public static void PauseMenuRestart(Action restart)
    {
        DialogManager.Open(
            Loc("Restart Event"),
            Loc("Are you sure you want to restart the event?"),
            Loc("No"),
            DialogManager.Dismiss,
            Loc("Yes"),
            () => {
                // The box is not dismissed, so restart itself must close it or replace the scene.
                restart();
            },
            true
        );
    }

    /// <summary>
    /// The replay action runs after the box is dismissed, unlike the pause-menu restart.
    /// </summary>
    public static void ReplayRace(Action replay)
    {
        DialogManager.Open(
            Loc("Replay"),
            Loc("Do you want to replay this event?"),
            Loc("No"),
            DialogManager.Dismiss,
            Loc("Yes"),
            () => {
                DialogManager.Dismiss();
                replay();
            },
            true
        );
    }

    public static void PauseMenuQuit(Action quit)
	{
		DialogManager.Open(
            Loc("Quit Race"),
            Loc("Are you sure you want to quit?"),
            Loc("No"),
			DialogManager.Dismiss,
            Loc("Yes"),
			() => {
				// The box is not dismissed, so quit must handle closing it.
				quit();
			},
			true
		);
	}

	
	public static void InternetUnavailable()
	{
		DialogManager.Open(
			Loc("Internet Not Available"),
            Loc("Tail Drift cannot access the internet."),
			Loc("Ok"),
			DialogManager.Dismiss,
			true
		);
	}
	
    public static void GameSocialAuthFailed()
    {
        DialogManager.Open(
            Loc("Google Play Error"),
            Loc("Tail Drift could not connect to Google Play."),
            Loc("Ok"),
            DialogManager.Dismiss,
            true
        );
    }
    public static void TwitterFailed()
    {
        DialogManager.Open(
            Loc("Twitter"),
            Loc("Failed to post to Twitter"),
            Loc("Ok"),
            DialogManager.Dismiss
        );
    }

    public static void TwitterSuccess()
    {
        DialogManager.Open(
            Loc("Twitter"), 
            Loc("Tweet sent!"), 
            Loc("Ok"),
            DialogManager.Dismiss
        );
    }
    public static void FacebookFailed()
    {
        DialogManager.Open(
            Loc("Facebook"),
            Loc("Failed to share to Facebook."),
            Loc("Ok"),
            DialogManager.Dismiss
        );
    }

    public static void FacebookSuccess()
    {
        DialogManager.Open(
            Loc("Facebook"),
            Loc("Your post has been shared!"),
            Loc("Ok"),
            DialogManager.Dismiss
        );
    }
    /// <summary>
    /// "Yes" is the first button here; callback must be non-null and runs only after dismissal.
    /// </summary>
    public static void GameSocialAuth(Action callback)
    {
        DialogManager.Open(
            Loc("Google Play"),
            Loc("You are not authenticated with Google Play, would you like to authenticate now?"),
            Loc("Yes"),
            () => {
                DialogManager.Dismiss();
                callback();
            },
            Loc("No"),
            DialogManager.Dismiss
        );
    }
	
	/// <summary>
	/// Only Unity's NotReachable state counts as offline, and that state also opens
	/// InternetUnavailable. Any other state, such as Wi-Fi or carrier data, returns true with no
	/// dialog and no server check.
	/// </summary>
	public static bool CheckInternet()
	{
		if(Application.internetReachability == NetworkReachability.NotReachable){
            InternetUnavailable();
			return false;
		}
		return true;
	}

	/// <summary>
	/// callback gets false for No and true for Yes, both after dismissal. The price is read once
	/// when the box opens, so a later price change doesn't update the text.
	/// </summary>
	public static void RefuelWithCoins(Vehicle vehicle, Action<bool> callback)
	{
		DialogManager.Open(
			Loc("Refuel"),
			string.Format(Loc("Not enough fuel to race. Would you like to refuel for {0} coins?"), vehicle.refuelPrice.value),
			Loc("No"),
			() => {
				DialogManager.Dismiss();
				callback(false);
			},
			Loc("Yes"),
			() => {
				DialogManager.Dismiss();
				callback(true);
			}
		);
	}
	
	/// <summary>
	/// This uses the same false/true callback pattern as RefuelWithCoins, with fuelReward shown in
	/// the text.
	/// </summary>
	public static void RefuelWithAds(int fuelReward, Action<bool> callback)
	{
		DialogManager.Open(
			Loc("Refuel"),
			string.Format(Loc("Not enough fuel to race. Watch a video for {0} fuel?"), fuelReward),
			Loc("No"),
			() => {
				DialogManager.Dismiss();
				callback(false);
			},
			Loc("Yes"),
			() => {
				DialogManager.Dismiss();
				callback(true);
			}
		);
	}
	
	/// <summary>
	/// callback(true) means the player asked to buy more coins; what follows is up to the caller.
	/// </summary>
	public static void NotEnoughCoins(Action<bool> callback)
	{
        DialogManager.Open(
			Loc("Not enough coins"),
			Loc("You don't have enough coins. Would you like to purchase more?"),
			Loc("No"),
			() => {
				DialogManager.Dismiss();
				callback(false);
			},
			Loc("Yes"),
			() => {
				DialogManager.Dismiss();
				callback(true);
			}
		);
	}
	
	/// <summary>
	/// Neither button dismisses the box, so purchase must close it for both false and true.
	/// </summary>
	public static void VehiclePurchase(Vehicle vehicle, Action<bool> purchase)
	{
		DialogManager.Open(
			Loc("Buy"),
			string.Format(Loc("Do you want to buy the {0}?"), Loc(vehicle.vehicleName)),
			Loc("Cancel"),
			() => {
				purchase(false);
			},
            Loc("Buy"),
			() => {
				purchase(true);
			}
		);
	}
	
	/// <summary>
	/// title and description are shown as given, without Loc, so the caller must pass text that is
	/// already localised.
	/// </summary>
	public static void UpgradePurchase(string title, string description, Action<bool> purchase)
	{
		DialogManager.Open(
			title,
			description,
			Loc("Cancel"),
			() => {
				purchase(false);
			},
            Loc("Buy"),
			() => {
				purchase(true);
			}
		);
	}
	
	public static void PurchasePlaneComplete(Vehicle vehicle)
	{
        // The purchase is reported to MyUpsightManager and "bought_plane" content is requested
        // before the confirmation opens.
        MyUpsightManager.instance.BoughtPlane();
        MyUpsightManager.instance.RequestContent("bought_plane");
		DialogManager.Open(
            Loc("Unlock"),
			string.Format(Loc("{0} Unlocked!"), Loc(vehicle.vehicleName)),
			Loc("Ok"),
			DialogManager.Dismiss
		);
	}
	
	public static void PurchaseUpgradeComplete(StatType stat)
	{
        MyUpsightManager.instance.UpgradedPlane();
        MyUpsightManager.instance.RequestContent("bought_upgrade");
		DialogManager.Open(
			Loc("Upgrade"),
			string.Format(Loc("{0} Upgrade Unlocked! Plane Rank up!"), Loc(LanguageKeys.Get(stat))),
			Loc("Ok"),
			DialogManager.Dismiss
		);
    }

    public static void NotEnoughStarsToUnlock(int starsNeeded, int currentStars)
    {
        DialogManager.Open(
            Loc("Unlock"),
            string.Format(Loc("You only have {0} stars and need {1} stars to unlock this gate. You can get more stars by winning events."), currentStars, starsNeeded),
            Loc("Ok"),
            DialogManager.Dismiss
            );
    }

    public static void GateUnlocked()
    {
        DialogManager.Open(
            Loc("Unlock"),
            Loc("Gate unlocked!"),
            Loc("Ok"),
            DialogManager.Dismiss
            );
    }

    public static void GateAlreadyUnlocked()
    {
        DialogManager.Open(
            Loc("Unlock"),
            Loc("You've already unlocked this gate."),
            Loc("Ok"),
            DialogManager.Dismiss
            );
    }
	
	public static void RaceForCoins()
	{
		DialogManager.Open(
			Loc("Not enough coins"),
			Loc("You need more coins. Compete in events to earn more coins."),
			Loc("Ok"),
			DialogManager.Dismiss
		);
	}
	
	public static void PremiumReward(int reward)
	{
		DialogManager.Open(
			Loc("Free Coins"),
			string.Format(Loc("Thanks for supporting Tail Drift! Have {0} free coins!"), reward),
			Loc("Ok"),
			DialogManager.Dismiss
		);
	}

	public static void RatingRequest(Action<bool> callback) {
        // This opens a native dialog, not DialogManager's own box. It makes no Dismiss calls, the
        // title is not localised, and callback gets false for "Not Now" and true for "Review".
        DialogManager.OpenNative(
            "Tail Drift",
            Loc("Enjoying the game? Please give us a review."),
            Loc("Not Now"),
            () => { callback(false); },
            Loc("Review"),
            () => { callback(true); }
        );	
	}
}
