/*
 * Options screen whose toggles mirror the settings held by OptionsManager. Each time the menu
 * opens, Refresh copies the current settings into the toggles and, on the first open only,
 * subscribes the change handlers. Those handlers then write user changes back. Facebook and
 * Twitter changes are asynchronous, and the toggle is put back if the connection attempt reports
 * failure.
 */
using UnityEngine;

[RequireComponent(typeof(UIMenuController))]
public class OptionsUIController : MonoBehaviour
{
	/// <summary>
	/// Set once the toggle handlers are added, so repeated menu opens do not add them again and
	/// fire each handler several times per change.
	/// </summary>
	bool eventsRegistered = false;
	
	UIMenuController controller;

    public UIToggle musicEnabled;
    public UIToggle soundEnabled;
    
    public UIToggle notifications;
    
    public UIToggle facebookConnected;
    public UIToggle twitterConnected;
    public ControlButton languageButton;

	void Start () 
    {		
		controller = GetComponent<UIMenuController> ();
	}

	public void OnClickClose () 
    {
		GlobalUI.Back ();
	}

	void Refresh () 
    {
        languageButton.gameObject.SetActive(OptionsManager.LanguageSupportEnabled);

        // Sych them with option manager
        this.musicEnabled.value = OptionsManager.GetMusic();
        this.soundEnabled.value = OptionsManager.GetSoundFX();
        this.facebookConnected.value = OptionsManager.GetFacebookConnected();
        this.twitterConnected.value = OptionsManager.GetTwitterConnected();
        this.notifications.value = OptionsManager.GetReminders();
        // startsActive gets the same stored value as value, so the toggle's initial state matches
        // the setting as well as its current state.
        this.musicEnabled.startsActive = OptionsManager.GetMusic();
        this.soundEnabled.startsActive = OptionsManager.GetSoundFX();
        this.facebookConnected.startsActive = OptionsManager.GetFacebookConnected();
        this.twitterConnected.startsActive = OptionsManager.GetTwitterConnected();
        this.notifications.startsActive = OptionsManager.GetReminders();
        
        if (!eventsRegistered)
        {
            eventsRegistered = true;
            // The handlers are bound by method name, so renaming one of these methods means
            // updating its string here too.
            musicEnabled.onChange.Add(new EventDelegate(this, "OnChange_Music"));
            soundEnabled.onChange.Add(new EventDelegate(this, "OnChange_SoundFX"));
            facebookConnected.onChange.Add(new EventDelegate(this, "OnChange_Facebook"));
            twitterConnected.onChange.Add(new EventDelegate(this, "OnChange_Twitter"));          
            notifications.onChange.Add(new EventDelegate(this, "OnClick_Notifications"));            
        }
	}

	void OnMenuOpen () 
    {
        this.Refresh();
    }

    public void OnChange_Music() 
    {
        OptionsManager.SetMusic(this.musicEnabled.value);
    }

    public void OnChange_SoundFX() 
    {
        OptionsManager.SetSoundFX(this.soundEnabled.value);
    }

    public void OnClick_ChangeLanguage()
    {
        GlobalUI.LanguageSelect();
    }

    public void OnClick_Notifications()
    {
        OptionsManager.SetReminders(notifications.value);
    }

    public void OnChange_Facebook() 
    {
        var newSelection = this.facebookConnected.value;
        // The stored setting is read before the request so that, if the connect or disconnect
        // fails, the toggle can be put back to it.
        var currentSetting = OptionsManager.GetFacebookConnected();

        if (newSelection != currentSetting)
        {
            OptionsManager.SetFacebookConnected(newSelection, (result) => 
            {
                Debug.Log("Facebook connect: " + result);
                if (!result)
                {
                    this.facebookConnected.value = currentSetting;
                }
            });
        }
    }
    
    public void OnChange_Twitter() 
    {
        var newSelection = this.twitterConnected.value;
        var currentSetting = OptionsManager.GetTwitterConnected();

        if (newSelection != currentSetting)
        {
            OptionsManager.SetTwitterConnected(newSelection, (result) => 
            {
                if (!result) 
                {
                    this.twitterConnected.value = currentSetting;
                }
            });
        } 
    }
    
    public void OnClick_RestorePurchases()
    {
        // A progress dialog stays up until the store reports back; it is then dismissed and
        // replaced by a success or failure dialog.
        Dialogs.RestoringPurchases();        
        StoreController.Instance.RestorePurchases((success) => {
            Debug.Log("Dismissing");
            DialogManager.Dismiss();
            if (success)
            {
                Dialogs.RestoringPurchasesSuccessful();
            }
            else 
            {
                Dialogs.RestoringPurchasesFailed();
            }
        });
    }
}
