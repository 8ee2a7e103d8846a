/*
 * Defines a vehicle: brand, class, prefab, prices, upgrade settings, stats, sounds, skins and a
 * star rating. Skins can be looked up by id, by index or at random. Upgrade prices and
 * auto-upgrade flags are chosen per StatType. maxFuel is read from remote config under a key built
 * from the vehicle id.
 */
using UnityEngine;
using System.Collections.Generic;

public class Vehicle : ScriptableObject
{
	[System.Serializable]
	public class Skin
	{
		public string name;
		public string id;

		public Material materialStandard;
		public Material materialSpecial;

		public PricingTier price;
		
		public Color colour;
		public bool isDefault;
		public bool hidden;

		public Contrail contrail;
	}

	[System.Serializable]
	public class Rating
	{
		[Range(0, 4)]
		public int baseAccelerationStats;
		[Range(0, 4)]
		public int baseSpeedStats;
		[Range(0, 4)]
		public int baseHandlingStats;
		[Range(0, 4)]
		public int baseBoostStats;
		[Range(0, 4)]
		public int upgradedAccelerationStats;
		[Range(0, 4)]
		public int upgradedSpeedStats;
		[Range(0, 4)]
		public int upgradedHandlingStats;
		[Range(0, 4)]
		public int upgradedBoostStats;
		/// <summary>
		/// Returns the stars on a shifted scale: base stats add 4 and upgraded stats add 5. A base
		/// Speed of 2 gives 6, and an upgraded Speed of 2 gives 7. An unhandled stat gives 0 plus
		/// the same offset.
		/// </summary>
		public int GetValue(StatType stat, bool isUgpraded)
		{
			int starValue;
			switch (stat)
			{
				case StatType.Acceleration:
					starValue = isUgpraded ? this.upgradedAccelerationStats : this.baseAccelerationStats;
					break;
				case StatType.Speed:
					starValue = isUgpraded ? this.upgradedSpeedStats : this.baseSpeedStats;
					break;
				case StatType.Handling:
					starValue =  isUgpraded ? this.upgradedHandlingStats : this.baseHandlingStats;
					break;
				// Special reads the boost stars.
				case StatType.Special:
					starValue = isUgpraded ? this.upgradedBoostStats : this.baseBoostStats;
					break;
				default:
					starValue = 0;
					break;
			}

			return starValue + (isUgpraded ? 5 : 4);
		}
	}

	public string id;

    
	public VehicleBrand brand;
	public VehicleClass vehicleClass;
	public VehicleModelController prefab;
	public string vehicleName;

	public PricingTier price;

	/// <summary>
	/// VehicleClass.GetVehicle searches these variants along with the main vehicle list.
	/// </summary>
	public List<Vehicle> variants;

	public PricingTier speedUpgradePrice;
	public PricingTier handlingUpgradePrice;
	public PricingTier accelerationUpgradePrice;
	public PricingTier specialUpgradePrice;

	public bool autoUpgradeSpeed;
	public bool autoUpgradeSpecial;
	public bool autoUpgradeAccel;
	public bool autoUpgradeHandling;


	public AbilityConfig abilityConfig;

	public AudioClip idleSound;
	public AudioClip engineSound;

	public VehicleStats defaultStats;
	public VehicleStats upgradeAccelerationStats;
	public VehicleStats upgradeSpeedStats;
	public VehicleStats upgradeHandlingStats;
	public VehicleStats upgradeBoostStats;

	public Achievement unlockAchievement;
	public Achievement upgradeAchievement;

    public int defaultMaxFuel = 25;
    /// <summary>
    /// The id fills the placeholder; for id "x" the key is VEHICLE_MAX_FUEL_x.
    /// </summary>
    private static readonly string VEHICLE_MAX_FUEL = "VEHICLE_MAX_FUEL_{0}";
    public int maxFuel
    {
        get
        {
            return RemoteConfigController.Get(string.Format(VEHICLE_MAX_FUEL, id), defaultMaxFuel);
        }
    }

	public PricingTier refuelPrice;

	public Rating rating;

	public List<Skin> skins;
	/// <summary>
	/// Returns the first skin flagged isDefault, in list order, or null if no skin is flagged.
	/// </summary>
	public Skin defaultSkin
	{
		get
		{
			foreach(var skin in skins)
			{
				if (skin.isDefault)
				{
					return skin;
				}
			}
			return null;
		}
	}

	/// <summary>
	/// Matches the skin id exactly; an unknown id returns defaultSkin, which can be null.
	/// </summary>
	public Skin GetSkin(string id)
	{
		foreach (var skin in skins)
		{
			if (skin.id == id)
			{
				return skin;
			}
		}
		return defaultSkin;
	}

	public Skin GetSkin(int index)
	{
		// An out-of-range index falls back to the first skin, not the flagged default. For
		// example, with 3 skins, index 5 returns skins[0].
		if (index < 0 || index >= skins.Count)
		{
			if (skins.Count > 0)
			{
				Debug.Log("Loading Skin " + index + " for " + name);
				return skins[0];
			}
			else
			{
				Debug.LogWarning("Skin " + index + " for " + name + " not found, loading default skin");
				// Reached only when the list is empty, so defaultSkin finds nothing and this
				// returns null.
				return defaultSkin;
			}
		}
		return skins[index];
	}

	public Skin GetSkinRandom()
	{
		if (skins.Count > 0)
		{
			// Random.Range with ints excludes the upper bound, so any index from 0 to Count-1 can
			// be picked.
			return skins[Random.Range(0, skins.Count)];
		}
		else
		{
			// With an empty list this returns null through defaultSkin.
			return defaultSkin;
		}
	}

	public bool getAutoUgprade(StatType stat)
	{
		switch (stat)
		{
			case StatType.Acceleration:
				return autoUpgradeAccel;
			case StatType.Speed:
				return autoUpgradeSpeed;
			case StatType.Handling:
				return autoUpgradeHandling;
			case StatType.Special:
				return autoUpgradeSpecial;
		}
		// Any stat outside the four handled cases returns false.
		return false;
	}

	public int getUpgradePrice(StatType stat)
	{
		// stat must be one of the four handled types, since any other type gives a null tier here.
		var tier = getUpgradePriceTier(stat);
		return tier.value;
	}

	public PricingTier getUpgradePriceTier(StatType stat)
	{		
		switch (stat)
		{
			case StatType.Acceleration:
				return accelerationUpgradePrice;
			case StatType.Speed:
				return speedUpgradePrice;
			case StatType.Handling:
				return handlingUpgradePrice;
			case StatType.Special:
				return specialUpgradePrice;
		}
		return null;
	}
}
