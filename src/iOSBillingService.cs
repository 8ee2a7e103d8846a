/*
 * Wraps the iOS IAP plugin. Init starts the plugin with an empty key. Fetch requests product data
 * and sets the flag that hasData reports. Purchase picks the consumable or non-consumable plugin
 * call, and RestorePurchases asks the plugin to restore completed transactions. Each result
 * arrives asynchronously in a plugin callback, which raises the matching event first and then the
 * per-call callback.
 */
using UnityEngine;
using System.Collections.Generic;
using System; 

/// <summary>
/// iOS Billing service wrapper
/// </summary>
public class iOSBillingService : IBillingService
{
    public event Action<bool, IAPProduct> onPurchaseComplete;
    public event Action<bool, List<IAPProduct>> onFetchComplete;
    public event Action<bool>  onRestoreComplete;

    public bool isSupported
    {
        get
        {
            return true;
        }
    }

    // hack because fetched property/flag won't set back to false on later failures
    private bool fetched;

    /// <summary>
    /// Turns true once the first fetch response arrives, even if that response carried a null
    /// product list, and no code here sets it back to false.
    /// </summary>
    public bool hasData
    {
        get
        {
            return fetched;
        }
    }

    public void Init()
    {
        // setup the iOS plugin, pass in a key you saved earlier if these transactions are tied to a user
        IAP.init(""); 
    }

    /// <summary>
    /// Clears the fetch and purchase event subscribers; onRestoreComplete keeps its handlers.
    /// </summary>
    private void OnDestroy()
    {
        onFetchComplete = null;
        onPurchaseComplete = null;
    }

    public void Fetch(List<string> ids, Action<bool, List<IAPProduct>> callback = null)
    {
        Debug.Log("Making fetch requst...");

        foreach(string id  in ids)
        {
            Debug.Log("Fetching id: " + id);
        }

        // fetch product data
        IAP.requestProductData(ids.ToArray(), new string[0], (List<IAPProduct> products) =>
        {
            Debug.Log("Fetch request processed!");

            fetched = true;

            // product request complete
            Debug.Log("Found products");
            // This null check only guards the logging loop; a null list is still passed on to the
            // event and callback below.
            if (products != null)
            {
                foreach (IAPProduct product in products)
                {
                    Debug.Log(product.productId + " " + product.price);

                }

                
            }
            Debug.Log("List complete");

            if (onFetchComplete != null)
            {
                Debug.Log("Raising fetch callback");
                // The event always reports success, while the callback below reports success only
                // when products is non-null, so the two can disagree for the same response.
                onFetchComplete(true, products);
            }

            if (callback != null)
            {
                Debug.Log("Calling passedin callback");
                callback(products != null, products);
            }
        });
    }

    public void Purchase(IAPProduct product, bool consumable, Action<bool, IAPProduct> callback = null)
    {
        // you can initiate a purchase on the product here, which will show the standard iOS alert in the center of the screen
        if (consumable)
        {
            // The plugin's ok flag is forwarded unchanged to the event and the callback, together
            // with the product object passed in here rather than one from the plugin; the error
            // text is only logged.
            IAP.purchaseConsumableProduct(product.productId, (bool ok, string error) =>
            {
                if (!ok)
                {
                    Debug.LogError("Purchase consumable " + product.productId + " failed with error '" + error + "'");
                }
                else
                {
                    Debug.Log("Purchase consumable " + product.productId + " successful");
                }

                if (onPurchaseComplete != null)
                    onPurchaseComplete(ok, product);

                if (callback != null)
                    callback(ok, product);
            });
        }
        else
        {
            IAP.purchaseNonconsumableProduct(product.productId, (bool ok, string error) =>
            {
                if (!ok)
                {
                    Debug.LogError("Purchase non-consumable " + product.productId + " failed with error '" + error + "'");
                }
                else
                {
                    Debug.Log("Purchase non-consumable " + product.productId + " successful");
                }

                if (onPurchaseComplete != null)
                    onPurchaseComplete(ok, product);

                if (callback != null)
                    callback(ok, product);
            });
        }
    }

    public void RestorePurchases(Action<bool> callback = null)
    {
        // Success is decided by the plugin passing back exactly string.Empty, and any other string
        // counts as a failed restore.
        IAP.restoreCompletedTransactions((obj) =>
        {
            var success = obj == string.Empty;

            // raise the events
            if (onRestoreComplete != null)
                onRestoreComplete(success);

            if (callback != null)
                callback(success);
        });
    }
}
