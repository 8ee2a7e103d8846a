/*
 * Pause menu that shows the current camera and control modes and turns button presses into pause
 * operations. The control label and icon track OptionsManager through a subscription made in Awake
 * and removed in OnDestroy. The camera label is refreshed on open and after each cycle. Resume,
 * restart and quit close the menu and then raise the matching static handler, and back and
 * secondary presses act as resume.
 */
using UnityEngine;

public class PauseUIController : MonoBehaviour {
    public ControlLabel cameraModeLabel;
    public ControlLabel controlModeLabel;
    public UISprite controlModeSprite;

    public string controlTapIconName = "IconControlsTap";
    public string controlTiltIconName = "IconControlsTilt";
    public string controlControllerIconName = "IconControlsController";

    public delegate void OnPauseOperationHandler ();

    /// <summary>
    /// Static, so each handler is shared by every pause menu; each raise checks it for null first.
    /// </summary>
    public static OnPauseOperationHandler OnRestart;
    public static OnPauseOperationHandler OnQuit;
    public static OnPauseOperationHandler OnResume;

    void Awake() 
    {
        // Applied once here so the label and icon are right before the first change event arrives.
        this.OnControlModeChange(OptionsManager.GetControlMode());
        OptionsManager.OnControlModeChange += OnControlModeChange;
    }

    void OnDestroy() 
    {
        OptionsManager.OnControlModeChange -= OnControlModeChange;
    }


    void OnMenuOpen () 
    {
        RefreshCameraMode();
    }

    /// <summary>
    /// A mode not listed here leaves the label and icon as they were.
    /// </summary>
    void OnControlModeChange (ControlMode mode)
    {
        switch (mode)
        {
            case ControlMode.Tilt:
                this.controlModeLabel.text = LanguageKeys.ControlModeTilt;
                this.controlModeSprite.spriteName = this.controlTiltIconName;
            break;
            
            case ControlMode.Tap:
                this.controlModeLabel.text = LanguageKeys.ControlModeTouch;
                this.controlModeSprite.spriteName = this.controlTapIconName;
            break;

            case ControlMode.Controller:
                this.controlModeSprite.spriteName = this.controlControllerIconName;
                this.controlModeLabel.text = LanguageKeys.ControlModeGamepad;

            break;

        }
    }

	public void OnClick_Resume () {
		GlobalUI.Back ();
        if (PauseUIController.OnResume != null)
        {
            PauseUIController.OnResume();
        }
	}

	public void OnClick_Restart () {
		// A restart spends a race's fuel, so a short tank is refuelled first, as vehicle select's Race does.
		Vehicle vehicle = PlayState.current.activeVehicle;
		if (!FuelManager.hasEnoughFuel(vehicle)) {
			// On a successful refuel the method runs again, so the fuel check is repeated before
			// the menu closes; a declined or failed refuel leaves the pause menu open.
			FuelManager.Refuel(vehicle, refuelled => { if (refuelled) OnClick_Restart(); });
			return;
		}
		GlobalUI.Back ();
		if (OnRestart != null)
		{
			OnRestart();
		}
	}

	public void OnClick_Quit  () {

		// The quit dialog's confirm fades the screen out; only once the fade finishes are the
		// dialog dismissed, GlobalUI.Back(true) called and OnQuit raised.
		Dialogs.PauseMenuQuit(()=>{
			GlobalUI.FadeOut(()=>{
				DialogManager.Dismiss();
				GlobalUI.Back(true);
                if (OnQuit != null) 
                {
                    OnQuit();
                }
			});
		});
	}

	void OnPressBack() {
		OnClick_Resume();
	}
	void OnPressAction2() {
		OnClick_Resume();
	}

	public void OnClick_Options () {
		GlobalUI.Options();
	}

	public void OnClick_Camera () {		
        OptionsManager.CycleCameraMode();
        RefreshCameraMode();
	}

    void RefreshCameraMode () 
    {
        switch (OptionsManager.GetCameraMode())
        {
            case CameraTarget.Mode.ChaseClose:                
                cameraModeLabel.text = LanguageKeys.CameraModeClose;
                break;

            case CameraTarget.Mode.ChaseFar:
                cameraModeLabel.text = LanguageKeys.CameraModeFar;
                break;

            case CameraTarget.Mode.Cockpit:
                cameraModeLabel.text = LanguageKeys.CameraModeCockpit;
                break;
        }
    }

	public void OnClick_Controls () {
        var currMode = OptionsManager.GetControlMode();
        // Only Tilt and Tap swap with each other; in Controller mode the press changes nothing.
        switch (currMode)
        {
            case ControlMode.Tilt:
                OptionsManager.SetControlMode(ControlMode.Tap);
                break;

            case ControlMode.Tap:
                OptionsManager.SetControlMode(ControlMode.Tilt);
                break;
        }
	}
}
