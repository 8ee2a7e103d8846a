/*
 * Title scene entry point. It waits for its UIMenuRoot to finish loading, then starts the title
 * music and picks the first menu to show.
 */
using UnityEngine;

public class TitleUIController : MonoBehaviour {
	void Start () {
		GetComponent<UIMenuRoot>().onLoadComplete += TitleUIController_onLoadComplete;
	}
    
    void OnDestroy() 
    {
   		GetComponent<UIMenuRoot>().onLoadComplete -= TitleUIController_onLoadComplete;           
    }
    
	void ShowPremiumMessageIfRequired() {
        if (ProfileManager.isPremium() && !ProfileManager.PremiumNotificationShown())
        {
            Dialogs.PremiumReward(ServiceManager.Settings.premiumRewardCoins);
            ProfileManager.GivePremiumReward();
            ProfileManager.MarkPremiumNotificationAsShown();
        }
    }
    
    private void TitleUIController_onLoadComplete(UIMenuRoot sender) 
    {
        AudioManager.Instance.LoadTitleMusic();
        // Without an active event result, the landing menu opens while input stays off until the
        // fade-in finishes, after which the start-up advert and any premium reward message run.
        // With a result, the active league's menu opens instead.
        if (PlayState.current.activeEventResult == null)
        {
            UIMenuRoot.EnableAllInput(false);
            GlobalUI.FadeIn(()=>{
                AdController.Instance.ShowChartboost(AdController.Locations.StartUp);
                UIMenuRoot.EnableAllInput(true);
                this.ShowPremiumMessageIfRequired();
            });
            TitleUI.Landing(true);          
        }
        else 
        {
            TitleUI.League(PlayState.current.activeLeague, true);
        }
	}
}
