/*
 * A price whose value comes from the remote config key "PRICE_" plus pricingId, with
 * androidDefaultValue as the default.
 */
using UnityEngine;

public class PricingTier : ScriptableObject {
    public string pricingId;

    public int defaultValue;
    public int androidDefaultValue;

    public int value
    {
        get
        {
            return RemoteConfigController.Get("PRICE_" + pricingId, androidDefaultValue);
        }
    }

    public bool isFree
    {
        get
        {
            // A remote value of 0 marks the item free.
            return value == 0;
        }
    }
}
