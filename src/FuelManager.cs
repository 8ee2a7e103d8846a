/*
 * Keeps each vehicle's fuel, stored through ProfileManager, between 0 and the vehicle's maxFuel.
 * Settings give the cost of one race and the seconds needed to regain one unit. Racing calls
 * ConsumeFuel, which starts the recharge clock when fuel drops from full. RecalculateFuel later
 * turns the time elapsed since that stored time into whole units, and the countdown methods derive
 * their values from the same time. Refuel offers a rewarded video when one is available and
 * otherwise falls back to buying a full tank with coins. The component only holds the singleton;
 * every fuel method is static.
 */
using UnityEngine;
using System;

public class FuelManager : MonoBehaviour
{
	public static FuelManager Instance { get; private set; }

    void Awake()
    {
        if (Instance != null)
        {
            Destroy(this);
            return;
        }

        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public static int GetVehicleFuel(Vehicle vehicle)
    {
        return ProfileManager.GetVehicleFuel(vehicle);
    }

    public static bool hasEnoughFuel(Vehicle vehicle)
    {
        // For example, with fuelPerRace 10, fuel 10 is enough and fuel 9 is not.
        return ProfileManager.GetVehicleFuel(vehicle) >= ServiceManager.Settings.fuelPerRace;
    }

    public static int GetMaxFuel(Vehicle vehicle)
    {
        return vehicle.maxFuel;
    }

    public static int GetFuelCost()
    {
		return ServiceManager.Settings.fuelPerRace;
    }

    public static float GetRechargeTime()
    {
		return ServiceManager.Settings.secondsPerFuel;
    }
    
	/// <summary>
	/// A watched video grants one race's worth of fuel, not a full tank. A declined prompt or an
	/// unwatched video falls back to the coin purchase, which fills to maxFuel on success. The
	/// callback is invoked without a null check, so it must not be null.
	/// </summary>
	public static void Refuel(Vehicle vehicle, Action<bool> callback)
	{
		Action doCoinRefuel = () =>
		{
			ShopService.RefuelWithCoins(vehicle, ok =>
			{
				if (ok)
				{
					AddFuel(vehicle, GetMaxFuel(vehicle));
				}
				
				callback(ok);
			});
		};

        if (AdController.Instance.CanShowRewardedVideo())
        {
            AnalyticsController.Instance.VideoAdvertPrompt("Refuel");
            Dialogs.RefuelWithAds(GetFuelCost(), ok =>
            {
                if (ok)
                {
                    // Waits 0.5 s behind a wait dialog before playing the video, and dismisses
                    // that dialog over 0.5 s before acting on the result.
                    Dialogs.PleaseWait(0.5f, () =>
                        AdController.Instance.ShowRewardedVideo(watchedVideo =>
                        {
                            DialogManager.Dismiss(0.5f, () =>
                            {
                                if (watchedVideo)
                                {
                                    AnalyticsController.Instance.VideoAdvertView("Refuel");
                                    AddFuel(vehicle, GetFuelCost());
                                    callback(true);
                                }
                                else
                                {
                                    AnalyticsController.Instance.VideoAdvertSkip("Refuel");
                                    doCoinRefuel();
                                }
                            });
                        }));
                }
                else
                {
                    AnalyticsController.Instance.VideoAdvertCancel("Refuel");
                    doCoinRefuel();
                }
            });
        }
        else
        {
            doCoinRefuel();
        }
    }

    public static void ConsumeFuel(Vehicle vehicle)
    {
        var curr = GetVehicleFuel(vehicle);
        // Fullness is checked before subtracting, so only a race that starts at full resets the
        // recharge time; starting below full keeps the clock already running.
        var wasMax = curr == vehicle.maxFuel;

        // For example, maxFuel 30 and fuelPerRace 10: fuel 30 becomes 20 and the clock is set to
        // now; the next race gives 10 and leaves the clock unchanged.
        curr -= ServiceManager.Settings.fuelPerRace;
        if (curr < 0)
        {
            curr = 0;
        }

        ProfileManager.SetVehicleFuel(vehicle, curr);

        if (wasMax)
        {
			ProfileManager.SetLastRefuelTime(vehicle, DateTime.UtcNow);
        }
    }

    public static void AddFuel(Vehicle vehicle, int value)
    {
        var curr = ProfileManager.GetVehicleFuel(vehicle);
        curr += value;

        // Clamping keeps the value in 0..maxFuel, so a negative value cannot go below zero and a
        // refill never overfills.
        curr = Mathf.Clamp(curr, 0, vehicle.maxFuel);

        ProfileManager.SetVehicleFuel(vehicle, curr);
    }

    public static void RecalculateFuel(Vehicle vehicle)
    {
        // At or above max, the stored value is reset to exactly maxFuel.
        if (ProfileManager.GetVehicleFuel(vehicle) < vehicle.maxFuel)
        {
            var lastRecharge = ProfileManager.GetLastFuelRechargeTimeUTC(vehicle);
            // Read before AddFuel because it depends on current fuel; once the tank is refilled to
            // max it would return 0.
            var timeRemaining = GetPointRechargeRemaining(vehicle);   

            var timeSpan = DateTime.UtcNow - lastRecharge;
            var seconds = timeSpan.TotalSeconds;
            // Whole units earned since the stored time, with the remainder truncated: with
            // secondsPerFuel 60 and 150 s elapsed, 2 units are added.
            var fuelToAdd = (int)(seconds / ServiceManager.Settings.secondsPerFuel);

            if (fuelToAdd > 0)
            {
                AddFuel(vehicle, fuelToAdd);

                // Moves the stored time so progress on the next unit carries over: now + remaining
                // - secondsPerFuel. With 150 s elapsed at 60 s per unit, 30 s is spent and 30 s
                // remains, so the time becomes now - 30 s and the next unit lands 30 s later.
                ProfileManager.SetLastRefuelTime(vehicle, DateTime.UtcNow.AddSeconds(timeRemaining - ServiceManager.Settings.secondsPerFuel));
            }
        }
        else
        {
            ProfileManager.SetVehicleFuel(vehicle, vehicle.maxFuel);
        }
    }

    public static DateTime? GetRefuelCompleteTime(Vehicle vehicle)
    {
        var currFuel = GetVehicleFuel(vehicle);
        var wasMax = currFuel == vehicle.maxFuel;

        if (wasMax)
        {
            return null;
        }

        var fuelDiff = vehicle.maxFuel - currFuel;
        // For example, maxFuel 30, fuel 27, 60 s per unit and 20 s left on the current unit give
        // (3 - 1) * 60 + 20 = 140 s. The result is in local time (DateTime.Now), while the stored
        // times are UTC.
        var seconds = ((fuelDiff - 1) * ServiceManager.Settings.secondsPerFuel) + FuelManager.GetPointRechargeRemaining(vehicle);

        return DateTime.Now.AddSeconds(seconds);
    }

    public static float GetPointRechargeRemaining(Vehicle vehicle)
    {
        var currFuel = GetVehicleFuel(vehicle);
        var wasMax = currFuel == vehicle.maxFuel;

        if (wasMax)
        {
            // A full tank has no countdown.
            return 0;
        }

		var lastRecharge = ProfileManager.GetLastFuelRechargeTimeUTC(vehicle);
        var timeSpan = DateTime.UtcNow - lastRecharge;
        var seconds = timeSpan.TotalSeconds;

        // Time already spent on the current unit: with 150 s elapsed and 60 s per unit, 30 s is
        // spent, so 30 s is returned.
        var spentOnPoint = (float)seconds % ServiceManager.Settings.secondsPerFuel;

        return ServiceManager.Settings.secondsPerFuel - spentOnPoint;
    }    
}
