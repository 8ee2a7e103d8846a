/*
 * Unlocks platform achievements when game progress reaches certain states, sending each unlock to
 * GameSocialController. A single instance registers itself in Awake, and any later copy destroys
 * its own GameObject. Callers report event results, league state and vehicle unlocks and upgrades,
 * and each report checks profile or league flags before it unlocks anything. On Start it replays
 * every league, event and vehicle, so progress already saved in the profile is reported again.
 */
using UnityEngine;

public class AchievementController : MonoBehaviour {

    public static AchievementController Instance { get; private set; }
    public Achievement firstThreeStars;
    
    void Awake() {
        // Keeps the first instance; a later copy removes its whole GameObject and returns before
        // it can claim Instance.
        if( Instance != null ) {
            Destroy( this.gameObject );
            return;
        }
        
        Instance = this;
    }
    
    void OnDestroy() {
        // Only the registered instance clears Instance, so destroying a rejected duplicate leaves
        // the original reachable.
        if( Instance != this ) {
            return;
        }
        
        Instance = null;
    }
    
    void Start () {
        MaintainAchievements();
    }
    
    public void ShowAchievements() {
        GameSocialController.Instance.ShowAchievements();
    }
    
    public void ReportEventResult( AbstractEvent e, EventResultType? resultType ) {
        // A null resultType unlocks nothing, and only a three-star result unlocks firstThreeStars;
        // the event parameter e is not used.
        if( resultType.HasValue && resultType.Value == EventResultType.ThreeStar ) {
            GameSocialController.Instance.UnlockAchievement( firstThreeStars );
        }
    }
    
    public void ReportUnlockVehicleChange( Vehicle vehicle ) {
        if( ProfileManager.isVehicleUnlocked( vehicle ) ) {
            GameSocialController.Instance.UnlockAchievement( vehicle.unlockAchievement );
        }
    }
    
    public void ReportVehicleUpgradeChange( Vehicle vehicle ) {
        if( ProfileManager.isVehicleUpgradeComplete( vehicle ) ) {
            GameSocialController.Instance.UnlockAchievement( vehicle.upgradeAchievement );
        }
    }
    
    public void ReportLeagueChange( League league ) {
        // The two checks are independent, so one call can unlock both achievements.
        if( league.allEventsThreeStars ) {
            GameSocialController.Instance.UnlockAchievement( league.allStarsAchievement );
        }
        
        if( league.isComplete ) {
            GameSocialController.Instance.UnlockAchievement( league.completeAchievement );
        }
    }
    
    /// <summary>
    /// Re-sends every qualifying achievement from saved state, which needs ServiceManager.Settings
    /// to be available by Start.
    /// </summary>
    private void MaintainAchievements() {
        
        foreach( var league in ServiceManager.Settings.leagues ) {
            ReportLeagueChange( league );
            foreach( var e in league.events ) {
                var result = ProfileManager.GetEventResult( league, e );
                ReportEventResult( e, result );
            }
        }
        
        foreach( var vehicleClass in ServiceManager.Settings.vehicleClasses ) {
            // Vehicle classes with a null vehicles list are skipped; leagues and their events get
            // no such null check.
            if( vehicleClass.vehicles == null ) {
                continue;
            }
            
            foreach( var vehicle in vehicleClass.vehicles ) {
                ReportUnlockVehicleChange( vehicle );
                ReportVehicleUpgradeChange( vehicle );
            }
        }
    }
}
