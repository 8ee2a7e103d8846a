using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

/// <summary>
/// Wrapper for the Android Amazon and Google billing systems
/// </summary>
public class AndroidBillingService : IBillingService {

    /// <summary>
    /// Each Google purchase is tagged with one of these payloads. The purchase handler, the
    /// start-up replay and RestorePurchases all test for an exact match, so a purchase stored under
    /// a changed value is no longer recognised.
    /// </summary>
    private const string CONSUMABLE_PAYLOAD = "consume";
    private const string NON_CONSUMABLE_PAYLOAD = "nonconsume";

    /// <summary>
    /// Purchase arms this for each store purchase. It runs at most once, and only when a failure
    /// message contains "-1002". Any other failure clears it.
    /// </summary>
    private Action screenRotationFix;
    /// <summary>
    /// Each request kind has a single pending slot. Handlers copy the delegate, null the field,
    /// then invoke the copy, so a callback fires at most once and can start a new request of the
    /// same kind from inside itself.
    /// </summary>
    private Action<bool, IAPProduct> purchaseCallback;
    private Action<bool, IAPProduct> consumeCallback;
    private Action<bool, List<IAPProduct>> fetchCallback;

    /// <summary>
    /// Null until the first successful inventory query; hasData is derived from it.
    /// </summary>
    private List<IAPProduct> products;
    /// <summary>
    /// A successful query replaces this list wholesale, and the purchase and consume handlers keep
    /// it in step between queries. Lookups use SingleOrDefault, so two entries with the same
    /// product id throw InvalidOperationException.
    /// </summary>
    private List<GooglePurchase> inventory;
    /// <summary>
    /// True from Init until the first query result, whether it succeeds or fails. The -1002
    /// recovery also sets it false, so its re-fetch does not replay unfinished consumables.
    /// </summary>
    private bool processConsumablesOnNextFetch;

    private static readonly string androidPublicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

    public event Action<bool, IAPProduct> onPurchaseComplete;
    public event Action<bool, List<IAPProduct>> onFetchComplete;
    public event Action<bool> onRestoreComplete;

    public bool isSupported
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// Setup the instance and init the billing system
    /// </summary>
    public void Init()
    {
        // events
        BindEvents();

        // Set before init so the first query after start-up re-delivers consumables that were paid
        // for but never consumed.
        processConsumablesOnNextFetch = true;

        GoogleIAB.init(androidPublicKey);
    }

    /// <summary>
    /// These are static events, and C# keeps duplicate handlers, so binding twice delivers every
    /// event twice. UnbindEvents must remove exactly this set.
    /// </summary>
    private void BindEvents()
    {
        // success recognizers
        GoogleIABManager.purchaseSucceededEvent += GoogleIABManager_purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += GoogleIABManager_purchaseFailedEvent;
        GoogleIABManager.consumePurchaseFailedEvent += GoogleIABManager_consumePurchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent += GoogleIABManager_consumePurchaseSucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent += GoogleIABManager_queryInventoryFailedEvent;
        GoogleIABManager.queryInventorySucceededEvent += GoogleIABManager_queryInventorySucceededEvent;
        GoogleIABManager.billingSupportedEvent += GoogleIABManager_billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent += GoogleIABManager_billingNotSupportedEvent;
    }


    private void UnbindEvents()
    {
        // success recognizers
        GoogleIABManager.purchaseSucceededEvent -= GoogleIABManager_purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent -= GoogleIABManager_purchaseFailedEvent;
        GoogleIABManager.consumePurchaseFailedEvent -= GoogleIABManager_consumePurchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent -= GoogleIABManager_consumePurchaseSucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent -= GoogleIABManager_queryInventoryFailedEvent;
        GoogleIABManager.queryInventorySucceededEvent -= GoogleIABManager_queryInventorySucceededEvent;
        GoogleIABManager.billingSupportedEvent -= GoogleIABManager_billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent -= GoogleIABManager_billingNotSupportedEvent;

    }


    void GoogleIABManager_billingNotSupportedEvent(string error)
    {
        Debug.Log("Billing Not Supported: " + error);
    }

    void GoogleIABManager_billingSupportedEvent()
    {
        Debug.Log("Billing Supported");
    }
    /// <summary>
    /// Called when a purchase has been succesful
    /// </summary>
    private void GoogleIABManager_purchaseSucceededEvent(GooglePurchase product)
    {
       

        Debug.Log("Android purchase successful: " + product.productId);
        // Added so isInInventory sees the purchase before the next query; a consume success
        // removes it again.
        inventory.Add(product);

        // Null when the id was not in the last fetched list; listeners then receive null alongside
        // success true.
        IAPProduct iapProduct = products.SingleOrDefault(p => p.productId == product.productId);

        // raise callbacks if present, and if this is the platform which received the purchase
        if (onPurchaseComplete != null)
            onPurchaseComplete(true, iapProduct);

        // Listeners of the event are always notified before the per-call callback.
        if (purchaseCallback != null)
        {
            Action<bool, IAPProduct> temp = purchaseCallback;
            purchaseCallback = null;
            temp(true, iapProduct);
        }

        // if the product is consumable, immediatly start the consumption process.
        // note that many of the Google IAB api actions are broken on some devices
        // they work in sequence sometimes, but not all the time, if you ever forget this
        // you look back at this assuming some weird issue in Android
        if (product.developerPayload == CONSUMABLE_PAYLOAD)
            GoogleIAB.consumeProduct(product.productId);
    }

    /// <summary>
    /// Called when the purchase of a product fails
    /// </summary>
    private void GoogleIABManager_purchaseFailedEvent(string error)
    {
        Debug.LogError("Android purchase failed: " +  error);

        // there is some weird business going on here. Some androids produce this error randomly for a succesful purchase
        // (never fully worked out why, some android users produce this)
        // the official documentation suggests disabling screen rotation, but that looks really unprofessional in the game
        // so this hack provides a fix for those affected.
        if (error.Contains("-1002"))
        {
            // Cleared before it runs, so a second -1002 failure during the recovery re-fetch
            // cannot invoke it again.
            Action temp = screenRotationFix;
            screenRotationFix = null;
            temp();
        }
        else
        {
            // Disarmed here so a later -1002 error cannot replay this purchase.
            screenRotationFix = null;

            // raise callback immediatly on failure
            if (onPurchaseComplete != null)
                onPurchaseComplete(false, null);

            if (purchaseCallback != null)
            {
                Action<bool, IAPProduct> temp = purchaseCallback;
                purchaseCallback = null;
                temp(false, null);
            }
        }
    }

    /// <summary>
    /// Called when a consumption fails
    /// </summary>
    private void GoogleIABManager_consumePurchaseFailedEvent(string error)
    {
        Debug.LogError("Android consume failed: " +  error);

        // consumptions are handled immediatly, so directly raise the callback
        if (consumeCallback != null)
        {
            // Only one consume can be pending; Consume overwrites an earlier callback without
            // notifying it.
            Action<bool, IAPProduct> cal = consumeCallback;
            consumeCallback = null;
            cal(false, null);
        }
    }

    /// <summary>
    /// Called when a consumption succeeds
    /// </summary>
    private void GoogleIABManager_consumePurchaseSucceededEvent(GooglePurchase product)
    {
        Debug.Log("Android consume successful: " + product.productId);

        // remove consumable from local inventory cache if it exists (note that this is not an exact wrapper of android function
        // complete removes failed in the tests because the product was not there, so we'll be more forgiving)
        var local = inventory.SingleOrDefault( p => p.productId == product.productId);

        // A consume for an id missing from the cache is tolerated and still reaches the callback.
        if (local != null)
            inventory.Remove(local);

        // callback if present
        if (consumeCallback != null)
        {
            // May be null when the id was not in the last fetched product list.
            IAPProduct iapProduct = products.SingleOrDefault(p => p.productId == product.productId);
            Action<bool, IAPProduct> cal = consumeCallback;
            consumeCallback = null;
            cal(true, iapProduct);
        }
    }

    /// <summary>
    /// Called when the inventory has been recieved
    /// </summary>
    private void GoogleIABManager_queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        Debug.Log("fetching prouduct succeeded ("  + skus.Count + ")");

        // generate products and build available list
        products = new List<IAPProduct>();
        // The list is rebuilt from scratch, so later lookups return new IAPProduct instances
        // rather than those handed out earlier.
        foreach(var product in skus)
        {
            Debug.Log(product.description + " " + product.price);
            products.Add(new IAPProduct(product));
        }

        // sync inventory cache
        inventory = purchases;

        // raise callbacks if present
        if (onFetchComplete != null)
        {
            Debug.Log("Fetch complete event being raised");
            onFetchComplete(true, products);
        }

        // fetchCallback is nulled before the call, so a Fetch made from inside it, as the recovery
        // does, installs a new callback instead of aborting one.
        if (fetchCallback != null)
        {
            Debug.Log("Calling fetch callback");
            Action<bool, List<IAPProduct>> temp = fetchCallback;
            fetchCallback = null;
            temp(true, products);
        }

        // if this run of the billing service indicated that the app was started, but consumable purchases were in progress
        // then we raise the purchase callback event here, since as of this call, we can guarantee the product data structures
        // will be populated, and the products available for purchasing
        if (processConsumablesOnNextFetch)
        {
            // Cleared first, so the replay below happens at most once per start-up, even if a
            // listener triggers another fetch.
            processConsumablesOnNextFetch = false;

            foreach (var purchase in inventory)
            {
                // process and reclaim all consumables that have not yet been closed off
                // not much go on here, same as purchasing the items
                List<string> transactionsToClose = new List<string>();

                // Only consumable-tagged purchases are replayed. They go to onPurchaseComplete
                // alone, because no per-call purchase callback belongs to them.
                if (purchase.developerPayload == CONSUMABLE_PAYLOAD)
                {
                    Debug.Log("Processing missed consumable " + purchase.productId);
                    IAPProduct iapProduct = products.SingleOrDefault(p => p.productId == purchase.productId);

                    // A purchase whose id is missing from the fetched products is logged and left
                    // unconsumed in the store.
                    if (iapProduct != null)
                    {
                        if (onPurchaseComplete != null)
                            onPurchaseComplete(true, iapProduct);

                        transactionsToClose.Add(purchase.productId);
                    }
                    else
                    {
                        Debug.LogError("Purchase product no longer exists");
                    }

                }
                // No consume callback is registered for these consumptions.
                if (transactionsToClose.Count > 0)
                    GoogleIAB.consumeProducts(transactionsToClose.ToArray());
            }
        }
    }

    /// <summary>
    /// Called when the query fails
    /// </summary>
    private void GoogleIABManager_queryInventoryFailedEvent(string error)
    {
        Debug.Log("fetching prouduct data failed: " + error);
        processConsumablesOnNextFetch = false; // cancel on fail as we risk purchasing data being populated
        if (onFetchComplete != null)
            onFetchComplete(false, null);

        if (fetchCallback != null)
        {
            Action<bool, List<IAPProduct>> temp = fetchCallback;
            fetchCallback = null;
            temp(false, null);
        }
    }

    /// <summary>
    /// Start purchasing a new product
    /// </summary>
    public void Purchase(IAPProduct product, bool consumable, Action<bool, IAPProduct> callback = null)
    {
        // Only one purchase may be pending. A new call fails the earlier caller with (false, null)
        // rather than dropping it silently.
        if (purchaseCallback != null)
        {
            Debug.LogWarning("Attempting to purchase while another purchase is in progress");
            var temp = purchaseCallback;
            purchaseCallback = null;
            temp(false, null);

        }
        // purchasing is impossible until product data has been fetched
        if (!hasData)
        {
            // Both the event and the callback fail. purchaseCallback is left as it is.
            Debug.LogError("Attempting to purchase " + product.productId + " before data has been fetched");
            if (onPurchaseComplete != null)
                onPurchaseComplete(false, null);

            if (callback != null)
                callback(false, null);

            return;
        }

        // recovery for the android error where a purchase reports failure although it may have succeeded
        screenRotationFix = () => 
        {
            // re-fetch all products and make sure we know what's gone wrong
            // we know the purchase has failed with that particular android error, so check if it was bought, and we'll process it
            // otherwise, assume the purchase failed
            Debug.LogWarning("Screen rotation detected - attempting to fix broken purchase process");

            List<string> productIds = new List<string>();

            // Cleared here and again when the fetch completes. A success event arriving meanwhile
            // therefore reaches only onPurchaseComplete, not the caller's callback.
            purchaseCallback = null;

            // get a list of the products we need, and the rest of the solution needs to know if this is a consumable
            foreach( var prod in products )
            {
                // Re-queries every product from the last fetch, so products stays populated and
                // hasData stays true.
                productIds.Add(prod.productId);

            }

            // Stops the re-fetch from replaying every unfinished consumable; only this product is
            // handled below.
            processConsumablesOnNextFetch = false;

            // fetch data, see if the item is there
            Fetch(productIds, delegate(bool fetchSuccess, List<IAPProduct> productList)
            {
                // cancel purchase no matter what result as it's stuck
                purchaseCallback = null;

                if (fetchSuccess ) 
                {

                    // Reads the inventory that the re-fetch has just replaced, so the store's
                    // record decides the outcome.
                    if (isInInventory(product))
                    {
                        if (onPurchaseComplete != null)
                            onPurchaseComplete(true, product);

                        if (callback != null)
                            callback(true, product);


                        // if the product is consumable, immediatly start the consumption process
                        if (consumable)
                        {
                           // This replaces any pending consume callback. Its result is only
                           // logged, because the purchase has already been reported as successful.
                           Consume(product, delegate(bool consumeSuccess, IAPProduct consumedProduct) 
                           {
                              if (consumeSuccess)
                              {
                                 Debug.LogWarning("Consume because of broken android succesful");
                              }
                              else
                              {
                                 Debug.LogWarning("Consume because of broken android failed");
                              }
                            });
                          }
                          else
                          {
                              Debug.LogWarning("Item wasn't consumable, so just leave now it's been processed");
                          }
                    }
                    else
                    {
                        // Unlike the normal failure path, listeners here receive the product
                        // rather than null.
                        Debug.LogError("The purchase is not in the inventory, so failing the purchase");
                        if (onPurchaseComplete != null)
                            onPurchaseComplete(false, product);

                        if (callback != null)
                            callback(false, product);
                    }
                }
                else
                {
                    Debug.LogError("The purchase could not be verified, so failing the purchase");
                    if (onPurchaseComplete != null)
                        onPurchaseComplete(false, product);

                    if (callback != null)
                        callback(false, product);
                }
            });

        };

        // if the product is a consumable, we need to either consume it then buy (after consuming), or just buy
        if (consumable)
        {
            // A consumable still in inventory is consumed first. purchaseCallback is set only once
            // that succeeds, so until then the pending-purchase check cannot see this purchase.
            if (isInInventory(product))
            {
                Debug.Log("Product needs to be consumed before purchasing again");
                Consume(product, delegate(bool success, IAPProduct p)
                {
                    if (success)
                    {
                        Debug.Log("Consume successful, processing purchase");

                        purchaseCallback = callback;
                        GoogleIAB.purchaseProduct(product.productId, CONSUMABLE_PAYLOAD);
                    }
                    else
                    {
                        Debug.LogError("Consume of " + product.productId + " failed, aborting.");

                        // This failure reports null, not the product.
                        if (onPurchaseComplete != null)
                            onPurchaseComplete(false, null);

                        if (callback != null)
                            callback(false, null);
                    }
                });
            }
            else
            {
                purchaseCallback = callback;
                Debug.Log("Purchasing " + product.productId);
                GoogleIAB.purchaseProduct(product.productId, CONSUMABLE_PAYLOAD);
            }
        }
        // just buy the non-consumable (but make sure we don't already own it)
        else 
        {
            // An owned non-consumable reports success at once, without contacting the store.
            if (isInInventory(product))
            {
                Debug.Log(product.title + " is already owned");

                // raise callbacks with passed through event
                if (onPurchaseComplete != null)
                    onPurchaseComplete(true, product);

                if (callback != null)
                    callback(true, product);
            }
            else
            {
                Debug.Log("Product not owned, purchasing");
                purchaseCallback = callback;
                GoogleIAB.purchaseProduct(product.productId, NON_CONSUMABLE_PAYLOAD);
            }
        }
    }

    /// <summary>
    /// Ask the system to restore all purchases, and tell us about non-consumbale products
    /// </summary>
    public void RestorePurchases(Action<bool> callback = null)
    {
        // The inventory comes from a successful fetch, so restoring without one fails immediately.
        if (!hasData)
        {
            if (onRestoreComplete != null)
                onRestoreComplete(false);

            if (callback != null)
                callback(false);

            return;
        }

        // Replays the local cache without contacting the store. Each owned non-consumable is
        // reported through onPurchaseComplete before onRestoreComplete fires.
        foreach(var purchase in inventory)
        {
            if (purchase.developerPayload == NON_CONSUMABLE_PAYLOAD)
            {
                IAPProduct iapProduct = products.SingleOrDefault(prod => prod.productId == purchase.productId);
                // Ids missing from the fetched products are skipped without notice.
                if (iapProduct != null && onPurchaseComplete != null)
                    onPurchaseComplete(true, iapProduct);
            }
        }

        // we'll never be able to reliably restore multi platform, but we should try

        if (onRestoreComplete != null)
            onRestoreComplete(true);

        if (callback != null)
            callback(true);
        return;
    }

    /// <summary>
    /// Consume a product
    /// </summary>
    private void Consume(IAPProduct product, Action<bool, IAPProduct> callback)
    {
        // Overwrites any pending consume callback without notifying it.
        consumeCallback = callback; 
        GoogleIAB.consumeProduct(product.productId);
    }

    /// <summary>
    /// Test the local cache for a given product
    /// </summary>
    private bool isInInventory(IAPProduct product)
    {
        // SingleOrDefault throws if two cached purchases share an id.
        GooglePurchase purchase = inventory.SingleOrDefault(p => p.productId == product.productId);
        return purchase != null; 
    }

    /// <summary>
    /// Fetch all the data that's required for purchasing
    /// </summary>
    public void Fetch(List<string> ids, Action<bool, List<IAPProduct>> callback = null)
    {
        // The earlier caller fails with (false, null). Its store query still completes, and that
        // result goes to whichever callback is pending by then.
        if (fetchCallback != null)
        {
            Debug.LogWarning("Pending fetch callback - aborting existing callback");
            Action<bool, List<IAPProduct>> temp = fetchCallback;
            fetchCallback = null;
            temp(false, null);
        }

        Debug.Log("Fetching data: ");

        foreach(var id in ids)
        {
            Debug.Log("Product data: " + id);
        }

        fetchCallback = callback;
        GoogleIAB.queryInventory(ids.ToArray());
    }

    public bool hasData
    {
        get
        {
            // True after any successful query, even one that returned no products.
            return products != null;
        }
    }
}
