/*
 * A store product with per-platform ids, a soft-currency amount and an unlock key; deviceProductId
 * returns the Android id.
 */
using UnityEngine;

public class StoreProduct : ScriptableObject {

    public string productId;

    public bool isConsumable;

    public bool isDiscount;

    public int order;

    public string androidProductId;
    public string iosProductId;

    public int softCurrency;
    public string unlockKey;

    public string deviceProductId
    {
        get
        {
            return androidProductId;
        }
    }
}
