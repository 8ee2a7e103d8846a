/*
 * Central configuration asset holding default values, URLs, leagues, vehicle classes, store items
 * and per-position ability lists. The fuel and rating-prompt getters read RemoteConfigController,
 * passing the serialized defaults. The URL and store-id accessors return the Android fields.
 * GetPositionAbilityList picks the front, middle or back ability pool for a racer's position and
 * can strip bomb abilities for an event.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class GameSettings : ScriptableObject
{
    /// <summary>
    /// Keys that the remote-config getters below look up.
    /// </summary>
    private static readonly string FUEL_PER_RACE = "CONFIG_FUEL_PER_RACE";
    private static readonly string SECONDS_PER_FUEL = "CONFIG_SECONDS_PER_FUEL";
    private static readonly string RATING_PROMPT_FREQUENCY = "RATING_PROMPT_FREQUENCY";
	


    [Range(0f,1f)]
	public float fun;

    public int premiumRewardCoins = 100000;

    public int defaultFuelPerRace = 5;
    public int defaultSecondsPerFuel = 300;
    public int defaultRatingPromptFrequency = 10;

    public string reviewUrl
    {
        get {
            return androidReviewUrl;
        }
    }

    public string appUrl
    {
        get {
            return androidAppUrl;
        }
    }

	public string iosAppUrl;

	public string iosReviewUrl;

    public int fuelPerRace
    {
        get
        {
            return RemoteConfigController.Get(FUEL_PER_RACE, defaultFuelPerRace);
        }
    }

    public int secondsPerFuel
    {
        get
        {
            return RemoteConfigController.Get(SECONDS_PER_FUEL, defaultSecondsPerFuel);
        }
    }

    public int ratingPromptFrequency
    {
        get
        {
            return RemoteConfigController.Get(RATING_PROMPT_FREQUENCY, defaultRatingPromptFrequency);
        }
    }


	public string androidAppUrl;
	public string androidReviewUrl;

    public int ratingVersion = 1;
    public int dataVersion = 1;
	public float scorePerMeter = 0.5f;

	public string languageContactUrl;

	public List<League> leagues;
	public League defaultLeague;

    public RaceBoost videoBoost;
    public Material upgradeHighlight;

	public string facebookLikeUrl;

	public string twitterFollowUrl;

    public Reward facebookLikeReward;
    public Reward twitterFollowReward;

	public float contrailHangarOpacity = 0.3f;
    public List<VehicleClass> vehicleClasses;

	public LanguageDatabase languageDatabase;

	public int startingCoins;
    public List<StoreProduct> storeItems;
    public List<StoreProduct> coinPacks;
    /// <summary>
    /// Collects each store item's device product id in list order; an empty storeItems gives an
    /// empty list.
    /// </summary>
    public List<string> GetDeviceStoreItemIds()
    {
        var ids = new List<string>();
        foreach( var p in storeItems )
        {
            ids.Add(p.deviceProductId);
        }
        return ids;
    }

    public string formatSoftCurrency(int value)
    {

		// Gives plain integer text with no digit grouping.
		return value.ToString();
    }

	public int positionSplit = 2;


    public List<AbilityConfig> frontPositionAbilities;
    public List<AbilityConfig> middlePositionAbilities;
    public List<AbilityConfig> backPositionAbilities;

    /// <summary>
    /// position is 1-based: 1 is the leader, and any position at or beyond the racer count is last.
    /// For example, with 6 racers, 1 takes the front list, 6 takes the back list, and 2 to 5 take
    /// the middle list. The lists are read from ServiceManager.Settings, not from this instance.
    /// </summary>
    public List<AbilityConfig> GetPositionAbilityList(int position, AbstractEvent leagueEvent)
    {
        List<AbilityConfig> list;

        if( position == 1 )
        {
            // ToList copies the pool, so the removals below leave the stored settings unchanged.
            list = ServiceManager.Settings.frontPositionAbilities.ToList();
        }
        else if( position >= RaceController.Instance.racers.Count )
        {
            list = ServiceManager.Settings.backPositionAbilities.ToList();
        }
        else
        {
            list = ServiceManager.Settings.middlePositionAbilities.ToList();
        }

        if( leagueEvent.disableBombs)
        {
            // Loops over a copy because removing from the list being enumerated would throw.
            foreach( var a in list.ToList() )
            {
                if( a is AbilityShock )
                {
                    list.Remove(a);
                }
            }
        }

        if( list.Count == 0 )
        {
            Debug.LogError("EMPTY ABILITY LIST! USING DEFAULT MIDDLE POSITION.");
            // This fallback returns the stored middle list itself, not a copy, and does not apply
            // the bomb filter to it.
            list = ServiceManager.Settings.middlePositionAbilities;
        }

        return list;
    }
}
