using UnityEngine; 
using System.Collections; 
using System.Collections.Generic;
using System;

/// <summary>
/// Debugging / Editor Billing service wrapper
/// </summary>
public class EditorBillingService : IBillingService
{
    public event Action<bool, IAPProduct> onPurchaseComplete;
    public event Action<bool> onRestoreComplete;
    public event Action<bool, List<IAPProduct>> onFetchComplete;

    /// <summary>
    /// A product fetched for the platform
    /// </summary>
    [Serializable]
    public class IAPProductData
    {
        public string productId;
        public string title;
        public string price;
        public string description;
        public string currencyCode;
        public string currencySymbol;
        public IAPProduct iapProduct
        {
            get
            {
                // Each read builds a new IAPProduct from the serialized fields.
                return new IAPProduct(productId, title, price, description, currencyCode, currencySymbol);
            }
        }

    }

    public bool isSupported
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// Read through the StoreController singleton on every access, so changes made while a
    /// coroutine waits take effect immediately.
    /// </summary>
    private StoreController.EditorBillingSettings settings
    {
        get
        {
            return StoreController.Instance.editorSettings;
        }
    }

    public bool hasData
    {
        get
        {
            return StoreController.Instance.editorSettings.fetched;
        }
    }

    public void Init()
    {
    }

    // emulate billing system with a co-routine counter that times out on events
    private IEnumerator DoPurchase(IAPProduct product, Action<bool, IAPProduct> callback)
    {
        // activePurchases counts purchases in flight. It is raised before the first yield and
        // lowered on both exit paths.
        settings.activePurchases++;
        // Yielding one frame keeps the callbacks asynchronous even when purchaseTime is zero.
        yield return null;
        float endTime = Time.time + settings.purchaseTime;
        // Setting error during the wait ends it early, and the re-check below then fails the
        // purchase.
        while (!settings.error && Time.time < endTime)
        {
            yield return null;
        }

        if (settings.error)
        {
            settings.activePurchases--;

            if (onPurchaseComplete != null)
                onPurchaseComplete(false, product);

            if (callback != null)
                callback(false, product);

            yield break;
        }

        settings.activePurchases--;

        if (onPurchaseComplete != null)
            onPurchaseComplete(true, product);

        if (callback != null)
            callback(true, product);
    }

    // fetch co-routine emulates a delay, generates products and fires events, or not, if error is flagged
    private IEnumerator DoFetch(Action<bool, List<IAPProduct>> callback)
    {
        settings.activeFetches++;
        yield return null;
        float endTime = Time.time + settings.fetchTime;
       
        while (!settings.error && Time.time < endTime)
        {
            yield return null;
        }

        if (settings.error)
        {
            settings.activeFetches--;

            if (onFetchComplete != null)
                onFetchComplete(false, null);

            if (callback != null)
                callback(false, null);

            yield break;
        }

        // Every configured product is returned, whatever ids were requested.
        List<IAPProduct> products = new List<IAPProduct>();

        // return dummy data
        foreach(IAPProductData p in settings.iapProducts)
        {
            products.Add(p.iapProduct);
        }

        if (onFetchComplete != null)
            onFetchComplete(true, products);

        if (callback != null)
            callback(true, products);

        // Decremented after the callbacks, so activeFetches still counts this fetch while
        // listeners run. The error path decrements before them.
        settings.activeFetches--;
    }


    // fake both methods as co-routines
    public void Fetch(List<string> ids, Action<bool, List<IAPProduct>> callback = null)
    {
        // starting the coroutine allows us to wait for the "fetch time" to pass
        ServiceManager.Instance.StartCoroutine(DoFetch(callback));
    }

    public void Purchase(IAPProduct product, bool consumable, Action<bool, IAPProduct> callback = null)
    {
        // starting the coroutine allows us to wait for the "purchase time" to pass, and to simulate the asynchronous nature of the store callbacks
        ServiceManager.Instance.StartCoroutine(DoPurchase(product, callback));
    }

    // restoring is not emulated in the editor, so it always reports failure
    public void RestorePurchases(Action<bool> callback = null)
    {
        if (onRestoreComplete != null)
            onRestoreComplete(false);

        if (callback != null)
            callback(false);
    }


}
