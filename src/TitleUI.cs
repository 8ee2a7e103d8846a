/*
 * Drives navigation between the title-screen menus. Most entry methods follow one pattern: request
 * an ad for the location, log the menu to analytics, open the menu on the title root, play a
 * swoosh unless instant, then move the 3D camera to it. League also handles the result of the race
 * just finished before clearing it. LoadEvent and ReturnViaEvent switch between the title scene
 * and the track loader scene.
 */
using UnityEngine;

public static class TitleUI {

    /// <summary>
    /// True until the first Landing call, so only the first landing after the class loads skips the
    /// ad.
    /// </summary>
    static bool initLoad = true;

    public static void LeagueSelect(bool instant = false) {
        AdController.Instance.ShowChartboost(AdController.Locations.LeageSelect);

        AnalyticsController.Instance.LoadMenu(MenuType.LeagueSelect);

        UIMenuRoot.Title.Open(MenuType.LeagueSelect);

        if(!instant) {
            PlaySwoosh();
        }

        UI3DCameraController.Instance.MoveToMenu(MenuType.LeagueSelect, instant);
    }

    internal static void Landing(bool instant = false) {
        if(!initLoad) {
            AdController.Instance.ShowChartboost(AdController.Locations.Landing);
        }
        initLoad = false;

        AnalyticsController.Instance.LoadMenu(MenuType.Landing);
        UIMenuRoot.Title.Open(MenuType.Landing);

        if(!instant) {
            PlaySwoosh();
        }
        UI3DCameraController.Instance.MoveToMenu(MenuType.Landing, instant);
    }

    /// <summary>
    /// After a race, a two-failed result that was not quit, with a vehicle below the event's
    /// recommended rank, turns on upgrade hints and recommends that rank. A one-to-three-star
    /// result whose rating-prompt check passes asks for a rating. Every other case requests the
    /// event-over ad, and with no race result the league ad is requested.
    /// </summary>
    private static void PostRaceMessages() {
        if(PlayState.current.activeEventResult != null) {
            //Suggest an upgrade if appropriate
            if(PlayState.current.activeEventResult.result == EventResultType.TwoFailed && !PlayState.current.activeEventResult.wasQuit && !PlayState.current.activeEvent.isRecommendedRank(PlayState.current.activeVehicle)) {
                PlayState.current.forceUpgradeHints = true;
                Dialogs.RecommendRank(PlayState.current.activeEvent);
            } else {
                PlayState.current.forceUpgradeHints = false;
                //Job done so attempt request rating if needed
                bool success = PlayState.current.activeEventResult.result == EventResultType.OneStar || PlayState.current.activeEventResult.result == EventResultType.TwoStar || PlayState.current.activeEventResult.result == EventResultType.ThreeStar;
                if(success && ProfileManager.CheckRatingPrompt()) {
                    // Only an accepted prompt opens the review page and marks the profile as
                    // rated.
                    Dialogs.RatingRequest((bool ok) => {
                        if(ok) {
                            Application.OpenURL(ServiceManager.Settings.reviewUrl);
                            ProfileManager.MarkAsRated();
                        }
                    });
                } else {
                    AdController.Instance.ShowChartboost(AdController.Locations.EventOver);
                }
            }
        } else {
            AdController.Instance.ShowChartboost(AdController.Locations.League);
        }
    }

    /// <summary>
    /// PostRaceMessages runs first because ClearRaceResult wipes the result it reads.
    /// </summary>
    public static void League(League league, bool instant = false) {
        PostRaceMessages();
        PlayState.current.ClearRaceResult();

        PlayState.current.SetActiveLeague(league);
        ProfileManager.SetCurrentLeague(league);

        AnalyticsController.Instance.LoadMenu(MenuType.League);

        UIMenuRoot.Title.Open(MenuType.League);

        if(!instant) {
            PlaySwoosh();
        }

        UI3DCameraController.Instance.MoveToMenu(MenuType.League, instant);
    }

    public static void PlaneSelect(AbstractEvent leagueEvent, bool instant = false) {
        AdController.Instance.ShowChartboost(AdController.Locations.PlaneSelect);
        PlayState.current.SetActiveEvent(leagueEvent);

        AnalyticsController.Instance.LoadMenu(MenuType.PlaneSelect);

        UIMenuRoot.Title.Open(MenuType.PlaneSelect);

        if(!instant) {
            PlaySwoosh();
        }

        UI3DCameraController.Instance.MoveToMenu(MenuType.PlaneSelect, instant);
    }

    public static void PlaneSelect(VehicleClass vehicleClass, bool instant = false) {
        AdController.Instance.ShowChartboost(AdController.Locations.PlaneSelect);
        PlayState.current.SetActiveVehicleClass(vehicleClass);

        AnalyticsController.Instance.LoadMenu(MenuType.PlaneSelect);

        UIMenuRoot.Title.Open(MenuType.PlaneSelect);

        if(!instant) {
            PlaySwoosh();
        }

        UI3DCameraController.Instance.MoveToMenu(MenuType.PlaneSelect, instant);
    }


    /// <summary>
    /// Input is blocked for the fade and released only after the track loader scene is requested,
    /// so menu input stays off for the whole fade.
    /// </summary>
    public static void LoadEvent() {
        AudioManager.Instance.StopMusic();
        ControlManager.BlockInput();
        GlobalUI.FadeOut(() => {
            GlobalUI.Back(true);
            Application.LoadLevel("TrackLoader");
            ControlManager.ReleaseInput();
        });

    }

    /// <summary>
    /// Stores the result before loading the title scene, so League can later read it through
    /// PostRaceMessages.
    /// </summary>
    public static void ReturnViaEvent(EventResult result) {
        Debug.Log("Returning via event with result " + result.score);
        AudioManager.ReleaseListener();
        AudioManager.Instance.StopMusic();
        PlayState.current.SetEventResult(result);
        Application.LoadLevel("TitleRoot");
    }

    private static void PlaySwoosh() {
        AudioManager.Instance.PlaySoundGroup(AudioManager.SoundGroup.ui_swoosh);
    }

    /// <summary>
    /// Does nothing on the landing menu. Otherwise it closes the active menu, then logs, swooshes
    /// and moves the camera to whichever menu is active after the close.
    /// </summary>
    public static void Back() {
        if(UIMenuRoot.Title.activeMenu.type == MenuType.Landing) {
            return;
        }

        UIMenuRoot.Title.CloseActive(false);

        AnalyticsController.Instance.LoadMenu(UIMenuRoot.Title.activeMenu.type);

        PlaySwoosh();
        UI3DCameraController.Instance.MoveToMenu(UIMenuRoot.Title.activeMenu.type, false);
    }

    /// <summary>
    /// The League menu must exist on the title root and carry a LeagueUIController.
    /// </summary>
    public static void AssignLeagueMap(LeagueMapController map) {
        var menu = UIMenuRoot.Title.FindMenu(MenuType.League);
        var leagueUI = menu.GetComponent<LeagueUIController>();

        leagueUI.SetActiveMap(map);
    }
}
