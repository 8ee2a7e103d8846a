/*
 * Sends analytics events through GA.API for menus, the app's genuineness check, in-app purchases,
 * soft-currency shop purchases, races and adverts. The first AnalyticsController to run Awake
 * becomes the static Instance, and only that object clears it when it is destroyed. Most event
 * names are a fixed prefix followed by colon-joined parts built by Sub. IAP events carry the price
 * in hundredths from GetValue. Completing an IAP also notifies MyUpsightManager.instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnalyticsController : MonoBehaviour
{

    public enum ProductTypes
    {
        Vehicle, Upgrade, Refuel
    }

    /// <summary>
    /// Set by the first instance to run Awake. Later copies leave it unchanged and are not
    /// destroyed, so Instance keeps pointing at the first one.
    /// </summary>
    public static AnalyticsController Instance
    {
        get;
        private set;
    }

    /// <summary>
    /// When false, Log writes nothing.
    /// </summary>
    public bool outputToLog = true;

    void OnDestroy()
    {
        // Only the registered instance clears Instance, so destroying a later duplicate does not
        // leave callers with a null Instance while the first one still exists.
        if (Instance != this)
            return;

        Instance = null;
    }

    void Log(string message)
    {
        if (outputToLog)
            Debug.Log(message);
    }

    /// <summary>
    /// The event name is "LoadMenu:" plus the enum member's name, and the enum's numeric value is
    /// sent as the event value.
    /// </summary>
    public void LoadMenu(MenuType menu)
    {
        Dictionary<string, string> map = new Dictionary<string, string>();
        map["type"] = menu.ToString();
        GA.API.Design.NewEvent("LoadMenu:" + menu.ToString(), (int)menu);
    }

    void Awake()
    {
        if (Instance != null)
            return;

        Instance = this;
    }

    void Start()
    {
        // Exactly one of three events is sent. When the platform cannot run the check,
        // Application.genuine is not read.
        if (!Application.genuineCheckAvailable)
            GA.API.Design.NewEvent("genuine:unknown");
        else
        {
            if (Application.genuine)
                GA.API.Design.NewEvent("genuine:ok");
            else
                GA.API.Design.NewEvent("genuine:failed");
        }
    }


    /// <summary>
    /// Converts a decimal price string to hundredths, e.g. "0.99" gives 99, with a period as the
    /// decimal separator whatever the device's locale. An unparsable string gives 0; the fraction
    /// past two places is truncated, not rounded. The code argument is ignored.
    /// </summary>
    int GetValue(string code, string valueString)
    {
        float result = 0;
        if (float.TryParse(valueString, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out result))
        {
            result *= 100;
        }
        return (int)result;
    }

    #region ResellerSubscriptions

    /// <summary>
    /// All four IAP methods share one pattern. They send nothing if the entry, its iapProduct or
    /// its storeProduct is null. Otherwise the event is named "iap:&lt;stage&gt;" plus ":" and the
    /// product id, and it carries the currency code and the price in hundredths. For example, a
    /// product id "gems" priced "1.99" gives "iap:ask:gems" with value 199.
    /// </summary>
    public void AskIAP(StoreController.ProductEntry product)
    {
        if (product == null || product.iapProduct == null || product.storeProduct == null)
            return;

        GA.API.Business.NewEvent("iap:ask" + Sub(product.storeProduct.productId), product.iapProduct.currencyCode, GetValue(product.iapProduct.currencyCode, product.iapProduct.price));
    }

    public void StartIAP(StoreController.ProductEntry product)
    {
        if (product == null || product.iapProduct == null || product.storeProduct == null)
            return;

        GA.API.Business.NewEvent("iap:start" + Sub(product.storeProduct.productId), product.iapProduct.currencyCode, GetValue(product.iapProduct.currencyCode, product.iapProduct.price));
    }

    public void CompleteIAP(StoreController.ProductEntry product)
    {
        if (product == null || product.iapProduct == null || product.storeProduct == null)
            return;

        GA.API.Business.NewEvent("iap:complete" + Sub(product.storeProduct.productId), product.iapProduct.currencyCode, GetValue(product.iapProduct.currencyCode, product.iapProduct.price));
        // This runs after the analytics event and passes the product's softCurrency on.
        MyUpsightManager.instance.BoughtIAP(product.storeProduct.softCurrency);
    }

    public void FailIAP(StoreController.ProductEntry product)
    {
        if (product == null || product.iapProduct == null || product.storeProduct == null)
            return;

        GA.API.Business.NewEvent("iap:fail" + Sub(product.storeProduct.productId), product.iapProduct.currencyCode, GetValue(product.iapProduct.currencyCode, product.iapProduct.price));
    }
    #endregion


    #region Shop

    /// <summary>
    /// Shop events use the fixed currency label "soft" and price.value as the amount. A Vehicle
    /// with code "car1" gives "shop:inspect:Vehicle:car1". A completed purchase is named
    /// "shop:success", not "shop:complete".
    /// </summary>
    public void InspectShopPurchase(PricingTier price, ProductTypes productType, string productCode)
    {
        GA.API.Business.NewEvent("shop:inspect" + Sub(productType.ToString(), productCode), "soft", price.value);
    }
    public void StartShopPurchase(PricingTier price, ProductTypes productType, string productCode)
    {
        GA.API.Business.NewEvent("shop:start" + Sub(productType.ToString(), productCode), "soft", price.value);
    }
    public void CancelShopPurchase(PricingTier price, ProductTypes productType, string productCode)
    {
        GA.API.Business.NewEvent("shop:cancel" + Sub(productType.ToString(), productCode), "soft", price.value);
    }
    public void CompleteShopPurchase(PricingTier price, ProductTypes productType, string productCode)
    {
        GA.API.Business.NewEvent("shop:success" + Sub(productType.ToString(), productCode), "soft", price.value);
    }
    public void FailShopPurchase(PricingTier price, ProductTypes productType, string productCode)
    {
        GA.API.Business.NewEvent("shop:fail" + Sub(productType.ToString(), productCode), "soft", price.value);
    }

    #endregion


    #region Events

    /// <summary>
    /// Every race event sends nothing when league or event is null. Otherwise it is named
    /// "race:&lt;action&gt;:&lt;league id&gt;:&lt;event id&gt;".
    /// </summary>
    public void StartEvent(League league, AbstractEvent currentEvent)
    {
        if (league == null || currentEvent == null)
            return;

        GA.API.Design.NewEvent("race:start" + Sub(league.id, currentEvent.id));
    }

    public void ReplayEvent(League league, AbstractEvent currentEvent)
    {
        if (league == null || currentEvent == null)
            return;

        GA.API.Design.NewEvent("race:replay" + Sub(league.id, currentEvent.id));
    }

    public void WinEvent(League league, AbstractEvent currentEvent, EventResultType result, float score)
    {
        if (league == null || currentEvent == null)
            return;

        // The score is sent as the event value; the result argument is not part of the event.
        GA.API.Design.NewEvent("race:win" + Sub(league.id, currentEvent.id), score);
    }

    public void FailEvent(League league, AbstractEvent currentEvent, float score)
    {
        if (league == null || currentEvent == null)
            return;

        GA.API.Design.NewEvent("race:fail" + Sub(league.id, currentEvent.id), score);
    }

    public void AbandonAndRetryEvent(League league, AbstractEvent currentEvent)
    {
        if (league == null || currentEvent == null)
            return;

        GA.API.Design.NewEvent("race:abandon_retry" + Sub(league.id, currentEvent.id));
    }

    public void AbandonEvent(League league, AbstractEvent currentEvent)
    {
        if (league == null || currentEvent == null)
            return;

        GA.API.Design.NewEvent("race:abandon" + Sub(league.id, currentEvent.id));
    }

    public void LeaveEvent(League league, AbstractEvent currentEvent)
    {
        if (league == null || currentEvent == null)
            return;

        GA.API.Design.NewEvent("race:leave" + Sub(league.id, currentEvent.id));
    }

    #endregion



    #region Advertising

    /// <summary>
    /// The reward is appended directly rather than through Sub. A reward "coins" gives
    /// "ad:video:prompt:coins", and a null reward leaves the name ending in a colon.
    /// </summary>
    public void VideoAdvertPrompt(string reward)
    {
        GA.API.Design.NewEvent("ad:video:prompt:" + reward);
    }

    public void VideoAdvertView(string reward)
    {
        GA.API.Design.NewEvent("ad:video:view:" + reward);
    }

    public void VideoAdvertSkip(string reward)
    {
        GA.API.Design.NewEvent("ad:video:skip:" + reward);
    }

    public void VideoAdvertCancel(string reward)
    {
        GA.API.Design.NewEvent("ad:video:cancel:" + reward);
    }

    /// <summary>
    /// Interstitial events have no suffix.
    /// </summary>
    public void IntersitialDisplay()
    {
        GA.API.Design.NewEvent("ad:interstitial");
    }

    #endregion

    /// <summary>
    /// Each part gets a leading colon, so no parts gives an empty string and ("Vehicle", "car1")
    /// gives ":Vehicle:car1". A null part adds only the colon, because concatenating null yields an
    /// empty string.
    /// </summary>
    static string Sub(params string[] events)
    {
        string result = string.Empty;
        foreach (string e in events)
        {
            result += ":" + e;
        }
        return result;
    }

}
