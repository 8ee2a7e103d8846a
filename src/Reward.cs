/*
 * A reward whose soft-currency amount is read from remote config under "REWARD_" plus rewardId,
 * with defaultAndroidSoftCurrency as the default.
 */
using UnityEngine;

public class Reward : ScriptableObject {
    public string rewardId;

    public bool boost;
    public string unlockKey;

    public int defaultSoftCurrency;
    public int defaultAndroidSoftCurrency;

    public int softCurrency
    {
        get
        {
            return RemoteConfigController.Get("REWARD_" + rewardId, defaultAndroidSoftCurrency);
        }
    }
}
