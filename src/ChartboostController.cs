/*
 * Wraps the Chartboost ad SDK in one scene-wide instance that tracks which interstitial and
 * rewarded-video locations are ready to show. Awake claims the singleton, subscribes to the SDK's
 * cache, failure and finish events, and initialises the SDK. Start then asks the SDK to cache each
 * configured location. The event handlers set per-location flags in two dictionaries, and the Show
 * methods read and clear a flag before showing, so a cached ad is shown once until the SDK reports
 * it cached again. One pending video callback is held between ShowVideo and the SDK's finish or
 * load-failure event.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class ChartboostController : MonoBehaviour
{
    #region Public Members

    /// <summary>
    /// Platform credentials passed to Chartboost.init in Awake, so they must be set in the
    /// inspector before the object awakes.
    /// </summary>
    public string iosId;
    public string androidId;
    public string iosSignature;
    public string androidSignature;

    /// <summary>
    /// Set by the first instance to awake and cleared only by that same instance in OnDestroy.
    /// </summary>
    public static ChartboostController Instance { get; private set; } 

    #endregion

    #region Private Members

    /// <summary>
    /// Callback of the rewarded video now showing. At most one is held, and it is cleared before it
    /// is invoked, so a callback that calls ShowVideo again cannot be fired twice.
    /// </summary>
    private Action<bool> videoCallback;
    /// <summary>
    /// Per-location readiness: true after a cache event, false after a cache failure or once shown.
    /// A missing key reads as not cached.
    /// </summary>
    private Dictionary<string, bool> cachedInterstitals = new Dictionary<string, bool>();
    private Dictionary<string, bool> cachedVideos = new Dictionary<string, bool>();

    /// <summary>
    /// True from a successful more-apps cache until that page finishes or a cache fails.
    /// ShowMoreGames shows only while it is true.
    /// </summary>
    private bool hasMoreApps { get; set; }

    #endregion

    #region Public Members

    /// <summary>
    /// Locations cached in Start. Start runs after Awake, so the SDK is initialised and the cache
    /// handlers are bound before these requests go out.
    /// </summary>
    public List<string> preloadInterstitalList = new List<string>();

    public List<string> preloadVideoList = new List<string>();
    
    #endregion

    #region MonoBehaviour

    void Start()
    {
        foreach (var id in preloadInterstitalList)
        {
            Chartboost.cacheInterstitial(id);
        }

        foreach (var id in preloadVideoList)
        {
            Chartboost.cacheRewardedVideo(id);
        }
    }

    /// <summary>
    /// The SDK events are static, so UnbindEvents must remove exactly this set; otherwise the
    /// events keep references to this component after it is destroyed.
    /// </summary>
    private void BindEvents()
    {
        // Listen to all impression-related events
        Chartboost.didCacheMoreAppsEvent += cachedMoreApps;
        Chartboost.didFailToCacheMoreAppsEvent += moreAppCacheFailed;
        Chartboost.didFinishMoreAppsEvent += moreAppsFinished;

        Chartboost.didFailToLoadRewardedVideoEvent += Chartboost_didFailToLoadRewardedVideoEvent;
        Chartboost.didFinishRewardedVideoEvent += Chartboost_didFinishRewardedVideoEvent;
        Chartboost.didCacheRewardedVideoEvent += Chartboost_didCacheRewardedVideoEvent;

        Chartboost.didFinishInterstitialEvent += interstitalFinished;
        Chartboost.didFailToCacheInterstitialEvent += Chartboost_didFailToCacheInterstitialEvent;
        Chartboost.didCacheInterstitialEvent += Chartboost_didCacheInterstitialEvent;
    }

    private void UnbindEvents()
    {
        // Remove event handlers
        Chartboost.didCacheMoreAppsEvent -= cachedMoreApps;
        Chartboost.didFailToCacheMoreAppsEvent -= moreAppCacheFailed;
        Chartboost.didFinishMoreAppsEvent -= moreAppsFinished;

        Chartboost.didFailToLoadRewardedVideoEvent -= Chartboost_didFailToLoadRewardedVideoEvent;
        Chartboost.didFinishRewardedVideoEvent -= Chartboost_didFinishRewardedVideoEvent;
        Chartboost.didCacheRewardedVideoEvent -= Chartboost_didCacheRewardedVideoEvent;

        Chartboost.didFinishInterstitialEvent -= interstitalFinished;
        Chartboost.didFailToCacheInterstitialEvent -= Chartboost_didFailToCacheInterstitialEvent;
        Chartboost.didCacheInterstitialEvent -= Chartboost_didCacheInterstitialEvent;
    }

    void Awake()
    {
        // A second controller destroys only this component, not its GameObject, and returns before
        // it binds events or initialises the SDK again.
        if (Instance != null)
        {
           Destroy(this);
            return;
        }

        BindEvents();

        Instance = this;

        Debug.Log("Starting Chartboost");
        Chartboost.init(androidId, androidSignature, iosId, iosSignature, true);
        // Every more-apps call in this class uses the fixed location "None".
        Chartboost.cacheMoreApps("None");
    }

    void OnDestroy()
    {
        // Duplicates destroyed in Awake never bound events, so they skip the unbind.
        if (Instance != this)
        {
            return;
        }

        Instance = null;

        UnbindEvents();
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Checks the key first because the dictionary indexer throws on an unknown location. Unknown
    /// locations count as not cached.
    /// </summary>
    public bool isCachedInterstital(string location)
    {
        if (!cachedInterstitals.ContainsKey(location))
        {
            return false;
        }

        return cachedInterstitals[location];
    }

    public bool isCachedVideo(string location)
    {
        if (!cachedVideos.ContainsKey(location))
        {
            return false;
        }

        return cachedVideos[location];
    }

    private void Chartboost_didCacheInterstitialEvent(string location)
    {
        Debug.Log("Did cache interstital: " + location);
        // The video load-failure handler never touches cachedVideos, so only this handler and
        // ShowVideo change the video flags.
        cachedInterstitals[location] = true;
    }

    private void Chartboost_didFailToCacheInterstitialEvent(string location)
    {
        Debug.Log("Failed to cache interstital: " + location);
        cachedInterstitals[location] = false;
    }

    private void cachedMoreApps(string location)
    {
        Debug.Log("Cached more apps: " + location);
        hasMoreApps = true;
    }

    private void moreAppsFinished(string location, string e)
    {
        Debug.Log("More apps finished: " + location + " - " + e);
        hasMoreApps = false;

        // Caches again at once, so the next ShowMoreGames can succeed.
        Chartboost.cacheMoreApps("None");
    }

    private void interstitalFinished(string location, string e)
    {
        Debug.Log("Interstital finished: " + location + " - " + e);
        // The same location is cached again after every interstitial. Showing is still gated by
        // the flag that the cache event sets.
        Chartboost.cacheInterstitial(location);

        MyUpsightManager.instance.RequestContent("reentered_menu");
    }

    private void moreAppCacheFailed(string location)
    {
        hasMoreApps = false;
        Debug.Log("Cache more apps failed: " + location);
    }

    void Chartboost_didFailToLoadRewardedVideoEvent(string location)
    {
        Debug.Log("Failed to load video: " + location);

        // Any pending ShowVideo caller is told false. The location is not compared, so a failure
        // at any location resolves the pending callback.
        if (videoCallback != null)
        {
            var tmp = videoCallback;
            videoCallback = null;
            tmp(false);
        }
    }
    
    void Chartboost_didFinishRewardedVideoEvent(string location, string e)
    {
        Debug.Log("Video finished: " + location + " - " + e);

        // The waiting caller gets true whatever the reason string e holds. The location is then
        // cached again for the next show.
        if (videoCallback != null)
        {
            var tmp = videoCallback;
            videoCallback = null;
            tmp(true);
        }

        Chartboost.cacheRewardedVideo(location);
    }

    void Chartboost_didCacheRewardedVideoEvent(string location)
    {
        Debug.Log("Did cache video: " + location);
        cachedVideos[location] = true;
    }
    #endregion

    #region Public Methods

    public void ShowVideo(string location, Action<bool> callback)
    {
        Debug.Log("Showing Video " + location);

        if (isCachedVideo(location))
        {
            // A previous video's callback that is still pending is resolved as false before the
            // new one replaces it, so no caller is left waiting.
            if (videoCallback != null)
            {
                var tmp = videoCallback;
                videoCallback = null;
                tmp(false);
            }

            // Cleared before showing, so a repeated call cannot show the same cached video twice.
            cachedVideos[location] = false;

            videoCallback = callback;
            Chartboost.showRewardedVideo(location);
        }
        else
        {
            // When nothing is cached, caching starts and the caller gets false at once; it must
            // try again after the cache event.
            Debug.Log("No video available - chaching " + location);
            Chartboost.cacheRewardedVideo(location);
            if (callback != null)
            {
                callback(false);
            }
        }
    }

    public void ShowInterstital(string location)
    {
        Debug.Log("Showing Interstital " + location);

        if (isCachedInterstital(location))
        {
            // As with videos, the flag is cleared so a second call must wait for a new cache
            // event.
            cachedInterstitals[location] = false;
            Chartboost.showInterstitial(location);
            AnalyticsController.Instance.IntersitialDisplay();
        }
        else
        {
            // When nothing is cached, MyUpsightManager is asked for content at the same placement
            // used after a finished interstitial, and caching starts.
            MyUpsightManager.instance.RequestContent("reentered_menu");
            Chartboost.cacheInterstitial(location);
        }
    }

    public bool ShowMoreGames()
    {
        Debug.Log("Showing more games");
        
        // Returns false and requests a new cache when nothing is ready. True means only that the
        // SDK was asked to show.
        if (hasMoreApps == false)
        {
            Chartboost.cacheMoreApps("None");
            return false;
        }

        Chartboost.showMoreApps("None");
        return true;
    }

    public void CacheVideo(string location)
    {
        // A location whose flag is false, because it was shown or failed, or that was never seen,
        // is requested again.
        if (!isCachedVideo(location))
        {
            Chartboost.cacheRewardedVideo(location);
        }
    }

    public void CacheAd(string location)
    {
        if (!isCachedInterstital(location))
        {
            Chartboost.cacheInterstitial(location);
        }
    }
    #endregion
}
