/*
 * Upgrade panel inside the plane selection screen. It refreshes every upgrade button when enabled
 * and routes back presses to the plane controller.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlaneUpgradeMenu : MonoBehaviour {

    public List<UpgradeButton> buttons;

    PlaneSelectController controller;

    void Awake() {
        controller = NGUITools.FindInParents<PlaneSelectController>(gameObject);
    }
    void OnEnable() {
        // Skipped when no vehicle is active, since the buttons read that vehicle's upgrade state.
        if(PlayState.current.activeVehicle != null) {
            Refresh();
        }
    }
    public void Refresh() {
        foreach(var b in buttons) {
            b.Refresh();
        }
    }
    void OnPressAction2() {
        OnClick_Back();       
    }
    public void OnClick_Back() {
        controller.ClearPreviews();
        controller.Back();
    }

    void Start () {
	
	}
}
