/*
 * Starts global game services once per run and offers static entry points that pass results on to
 * the profile, shop, leaderboard and achievement controllers. The first instance's Awake
 * initialises profile data and additively loads the global UI scene if needed. It then
 * instantiates the configured singleton prefabs as children and marks itself DontDestroyOnLoad, so
 * those children survive scene changes. Later instances destroy themselves. Static members such as
 * Settings and Dispatch dereference Instance, so they need that Awake to have run first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;

/**
 * For front-facing Service interface that forwards to Manager clients.
 * or, Generic Global Stateful Controller
 */
public class ServiceManager : MonoBehaviour {
  /// <summary>
  /// Set only by RefreshLanguage when language support is on; otherwise it stays null.
  /// </summary>
  public static CultureInfo cultureInfo = null;

  public static bool isMobile {
    get { return true; }
  }

  public static ServiceManager Instance { get; private set; }

  /**
   * Convenience, used in prefab placement
   */
  public static GameSettings Settings {
    get { return Instance.settings; }
  }

  public string GlobalRootScene;
  public GameSettings settings;
  public AbstractEvent defaultEvent;
  public AudioManager audioManagerPrefab;

  public bool loadGlobalUI = true;
  public List<GameObject> singletons = new List<GameObject>();

  private static bool loaded;

  public static string Localise( string key, string defaultValue = null ) {
    if ( !OptionsManager.LanguageSupportEnabled ) {
      // With language support off, defaultValue is returned, or the key itself when no default is
      // given.
      return defaultValue != null ? defaultValue : key;
    }

    if ( string.IsNullOrEmpty( key ) ) {
      Debug.LogWarning( "Cannot set null language key" );
      return key;
    }

    return Localization.Get( key );
  }

  public static void Dispatch( IEnumerator coroutine ) {
    Instance.StartCoroutine( coroutine );
  }

  private void CreateSingletons() {
  }

  private void Awake() {
    // The static loaded flag is never reset, so only the first ServiceManager of the process
    // survives.
    if ( loaded ) {
      Destroy( gameObject );
      return;
    }

    Instance = this;
    loaded = true;
    Load();
    // Keeps the device screen from dimming while the game runs.
    Screen.sleepTimeout = SleepTimeout.NeverSleep;
  }

  private void Load() {
    ProfileManager.InitDataIfRequired();
    ProfileManager.UpdatePlayMetaData();

    // Load global 'chrome' for entire game
    if ( loadGlobalUI && !UIMenuRoot.isLoaded( UIMenuRoot.UIMenuRootType.Global ) ) {
      Application.LoadLevelAdditive( GlobalRootScene );
    }

    foreach ( GameObject obj in singletons ) {
      ( Instantiate( obj ) as GameObject ).transform.parent = transform;
    }
    
    Object.DontDestroyOnLoad( gameObject );

    RefreshLanguage();
  }

  public static void RefreshLanguage() {
    if ( OptionsManager.LanguageSupportEnabled ) {
      Localization.language = OptionsManager.GetLanguage();
      MyUpsightManager.instance.ChangedLanguage( Localization.language );
      
      // The culture name comes from the LanguageKeys.Culture entry of the language just set;
      // CreateSpecificCulture throws on an unknown culture name.
      string language = Localization.Get ( LanguageKeys.Culture );
      cultureInfo = CultureInfo.CreateSpecificCulture( language );
    }
  }
  
  /// <summary>
  /// Profile changes are applied first and supply the coin totals, then the leaderboard sets
  /// isNewHighscore, then achievements see the new result and league state.
  /// </summary>
  public static void Apply( EventResult newResult, EventResultType prevResult, out bool isNewHighscore, out int startCoins, out int endCoins ) {
    ProfileManager.Apply( newResult, prevResult, out startCoins, out endCoins );
    LeaderboardController.Instance.Submit( newResult, out isNewHighscore );
    AchievementController.Instance.ReportEventResult( newResult.leagueEvent, newResult.result );
    AchievementController.Instance.ReportLeagueChange( newResult.league );
  }

  public static void Apply( Reward reward ) {
    // Passes the reward to the shop, profile and play state, in that order.
    ShopService.Apply( reward );
    ProfileManager.Apply( reward );
    PlayState.Apply( reward);
  }

  public static void Apply( StoreProduct product ) {
    ProfileManager.Apply( product );
    ShopService.Apply( product );
  }
}
