/*
 * Decides whether ads may be shown and routes requests to the Chartboost interstitial wrapper and
 * the Fyber video wrapper. enableAds is worked out again on each read: alwaysShowAds forces ads on
 * and an ad-free purchase forces them off. Otherwise the remote config value "ENABLE_ADS_F2P"
 * decides, and defaultShowAds applies when that key is missing. Rewarded videos ignore this
 * setting, while plain videos and interstitials obey it. A video is requested in Start and again
 * after each failed attempt to show one.
 */
using System;
using UnityEngine;

public class AdController : MonoBehaviour {
    public static AdController Instance { get; private set; }

    private bool enableAds
    {
        get
        {
            if (alwaysShowAds) { return true; }
            if (ProfileManager.adFreeUnlocked) { return false; }

            // This sentinel tells a missing key apart from a set value; only the exact string
            // "true" enables ads, so "false" or "TRUE" both disable them.
            string keyNotFoundValue = "undefined";
            string adsEnabledResult = RemoteConfigController.Get( "ENABLE_ADS_F2P", keyNotFoundValue);
            
            if( adsEnabledResult == keyNotFoundValue) {
                return defaultShowAds;
            }
            
            return adsEnabledResult == "true";
        }
    }
    
    #region Common Ad Locations
    
    /// <summary>
    /// Location names passed to ShowChartboost and CanShowChartboost.
    /// </summary>
    public static class Locations {
        public static readonly string Landing = "Landing";
        public static readonly string LeageSelect = "LeageSelect";
        public static readonly string League = "League";
        public static readonly string PlaneSelect = "PlaneSelect";
        public static readonly string EventOver = "EventOver";
        public static readonly string StartUp = "StartUp";
    }
    
    #endregion
    
    private bool alwaysShowAds = false;
    private bool defaultShowAds = true;

    private void Awake()
    {
        if ( Instance != null )
        {
            Destroy( this.gameObject );
            return;
        }

        Instance = this;
    }

    private void Start()
    {
        CacheVideo();
    }

    private void OnDestroy()
    {
        if ( Instance != this )
        {
            return;
        }

        Instance = null;
    }

    public bool CanShowChartboost(string location)
    {
        // Reports only whether an interstitial is cached; it does not check enableAds.
        return ChartboostController.Instance.isCachedInterstital(location);
    }

    public void ShowChartboost(string location)
    {
        // When ads are off, Upsight content for the "reentered_menu" placement is requested
        // instead.
        if(enableAds) {
            ChartboostController.Instance.ShowInterstital (location);
        }else {
            MyUpsightManager.instance.RequestContent ("reentered_menu");
        }
    }

    /// <summary>
    /// When no video is ready, callback receives false and a new video starts loading; otherwise
    /// callback goes to PlayVideo. This is not gated by enableAds, so ad-free players still get
    /// rewarded videos.
    /// </summary>
    public void ShowRewardedVideo( Action<bool> callback )
    {
        if ( !CanShowRewardedVideo() )
        {
            if ( callback != null )
            {
                callback( false );
            }
            CacheVideo();
            return;
        }
        
        MyFyberManager.instance.PlayVideo( callback );
    }

    public void ShowVideo( Action<bool> callback = null )
    {
        
        // With ads disabled this returns without calling callback, so callers may never receive a
        // result.
        if ( !enableAds ) { return; }

        if ( !CanShowVideo() )
        {
            if ( callback != null )
            {
                callback( false );
            }
            CacheVideo();
            return;
        }
        MyFyberManager.instance.PlayVideo( callback );
    }

    public void ShowMoreGames()
    {
      // Shows a dialog when the more-games page cannot be shown.
      if ( !ChartboostController.Instance.ShowMoreGames() )
      {
        Dialogs.MoreGamesUnavailable();
      }
    }

    public void CacheVideo()
    {
        // Requests a video with no completion callback.
        MyFyberManager.instance.RequestVideoAd(null);
    }

    public bool CanShowRewardedVideo()
    {
        return MyFyberManager.instance.videoReady;
    }

    public bool CanShowVideo()
    {
        return enableAds && MyFyberManager.instance.videoReady;
    }
}
