/*
 * Describes how one racer is set up: its vehicle, skin index, AI group, four upgrade flags, energy
 * and an optional powerup ability. AI racers are built by GenerateAIConfig, which takes the next
 * vehicle from a shared queue, places the racer in a group from its index and randomly grants
 * upgrades the event allows. The player's setup is read from ProfileManager by LoadPlayerConfig.
 * The powerup is held privately and is replaced or cleared only through the Set and Clear methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;

[Serializable]
public class RacerConfig {
    public Vehicle vehicle;

    private Ability powerupAbility;

    public int skinIndex = 0;

    public AIGroup group;

    public bool hasSpeedUpgrade = false;
    public bool hasHandlingUpgrade = false;
    public bool hasAccelerationUpgrade = false;
    public bool hasBoostlUpgrade = false;
    public float energy = 10f;

    public RacerConfig(Vehicle vehicle) {
        this.vehicle = vehicle;
    }

    public bool HasPowerup { get { return powerupAbility != null; } }

    public Ability GetPowerupAbility() {
        return powerupAbility;
    }

    /// <summary>
    /// Each call builds a fresh Ability, replacing any powerup already held.
    /// </summary>
    public void SetPowerupAbility(AbilityConfig abilityConfig) {
        powerupAbility = new Ability(abilityConfig);
    }

    public void ClearPowerupAbility() {
        powerupAbility = null;
    }

    /// <summary>
    /// Splits racer indices into four bands by the PercentageOf result for index against count - 1:
    /// under 0.25 is Front, under 0.5 is Middle, under 0.75 is Back, and anything higher is Close.
    /// </summary>
    public static AIGroup GetGroupByIndex(int index, int count) {
        float p = AMExtensions.PercentageOf(index, count - 1);

        if (p < 0.25f) return AIGroup.Front;
        if (p < 0.5f) return AIGroup.Middle;
        if (p < 0.75f) return AIGroup.Back;

        return AIGroup.Close;
    }

    public static RacerConfig GenerateAIConfig(int index, AbstractEvent e, Queue<Vehicle> vehicles) {
        // Each call removes one vehicle from the queue, so the queue needs at least one entry per
        // AI racer generated.
        Vehicle v = vehicles.Dequeue();
        RacerConfig config = new RacerConfig(v);

        config.skinIndex = UnityEngine.Random.Range(0, v.skins.Count - 1);
        config.group = GetGroupByIndex(index, e.aiCount);

        // Picks a count between the event's minimum and maximum; with min 1, max 3 and a random
        // value of 0.6 the lerp gives 2.2, which rounds to 2.
        int upgradeCount = UnityEngine.Mathf.RoundToInt(
            UnityEngine.Mathf.Lerp(e.aiUpgradesMin, e.aiUpgradesMax, UnityEngine.Random.value)
        );

        List<StatType> set = new List<StatType>();
        
        if (e.canHaveAccelerationUpgrades) set.Add(StatType.Acceleration);
        if (e.canHaveHandlingUpgrades) set.Add(StatType.Handling);
        if (e.canHaveSpecialUpgrades) set.Add(StatType.Special);
        if (e.canHaveSpeedUpgrades) set.Add(StatType.Speed);

        set.Shuffle();

        // Only stats the event allows are candidates, and the loop stops at whichever is smaller,
        // upgradeCount or the candidate count, so asking for 5 upgrades with 2 allowed stats
        // grants 2. The Special stat sets the boost flag.
        if (set.Count > 0) {
            for (int i = 0; i < upgradeCount && i < set.Count; i++) {
                StatType upgrade = set[i];

                switch (upgrade) {
                    case StatType.Acceleration:
                        config.hasAccelerationUpgrade = true;
                        break;
                    case StatType.Handling:
                        config.hasHandlingUpgrade = true;
                        break;
                    case StatType.Special:
                        config.hasBoostlUpgrade = true;
                        break;
                    case StatType.Speed:
                        config.hasSpeedUpgrade = true;
                        break;
                }
            }
        }
        
        return config;
    }

    /// <summary>
    /// Upgrade flags come from what the profile has unlocked for this vehicle, and skinIndex is the
    /// position of the profile's current skin in the vehicle's skin list; group is left at its
    /// default.
    /// </summary>
    public static RacerConfig LoadPlayerConfig(Vehicle currentVehicle) {
        var skin = ProfileManager.GetCurrentSkin(currentVehicle);


        return new RacerConfig(currentVehicle) { 
            hasAccelerationUpgrade = ProfileManager.isUpgradeUnlocked(currentVehicle, StatType.Acceleration),
            hasHandlingUpgrade = ProfileManager.isUpgradeUnlocked(currentVehicle, StatType.Handling),
            hasBoostlUpgrade = ProfileManager.isUpgradeUnlocked(currentVehicle, StatType.Special),
            hasSpeedUpgrade = ProfileManager.isUpgradeUnlocked(currentVehicle, StatType.Speed),
            skinIndex = currentVehicle.skins.IndexOf(skin)
        };
    }
}
