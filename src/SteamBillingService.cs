/*
 * Implements the billing interface as a service that reports no support: isSupported and hasData
 * are always false, and Fetch, Purchase and RestorePurchases fail at once. Each of them invokes
 * the passed callback first and then the matching event, with null product data. Init does
 * nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
/// <summary>
/// Steam Billing wrapper
/// </summary>
public class SteamBillingService : IBillingService
{
    public event Action<bool, IAPProduct> onPurchaseComplete;
    public event Action<bool, List<IAPProduct>> onFetchComplete;
    public event Action<bool> onRestoreComplete;

    // The service is not supported, and always set to having 
    // no available data
    public bool hasData
    {
        get 
        {
            return false;
        }
    }

    public void Init()
    {
    }

    /// <summary>
    /// The failure is reported before this method returns, so callers must not assume the callback
    /// runs on a later frame.
    /// </summary>
    public void Fetch(List<string> ids, Action<bool, List<IAPProduct>> callback = null)
    {
        if (callback != null)
            callback(false, null);

        if (onFetchComplete != null)
            onFetchComplete(false, null);
    }

    public void Purchase(IAPProduct product, bool consumable, Action<bool, IAPProduct> callback = null)
    {
        if (callback != null)
            callback(false, null);

        if (onPurchaseComplete != null)
            onPurchaseComplete(false, null);
    }

    public void RestorePurchases(Action<bool> callback = null)
    {
        if (callback != null)
            callback(false);

        if (onRestoreComplete != null)
            onRestoreComplete(false);
    }

    public bool isSupported
    {
        get
        {
            return false;
        }
    }
}
