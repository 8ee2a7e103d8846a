/*
 * One stat's upgrade entry in the plane upgrade panel. Selecting it focuses the stat on the parent
 * plane controller and refreshes the entry. Refresh checks whether the active vehicle owns the
 * upgrade and shows either the owned label or the price. It also sets the highlight and buy marker
 * for the focused stat and the rating radial with the upgrade preview.
 */
using UnityEngine;

public class UpgradeButton : MonoBehaviour {
    public StatType stat;

    bool isOwned;

    public ControlNumberLabel price;
    public ControlLabel owned;

    PlaneSelectController controller;
    PlaneUpgradeMenu upgradeMenu;
    ControlButton controlButton;

    public UISprite highlight;

    public RatingsRadial rating;

    public bool isSelected {
        get { return controller != null && controller.focusedUpgrade != null && controller.focusedUpgrade == stat; }
    }
    void Awake() {
        controller = NGUITools.FindInParents<PlaneSelectController>(gameObject);
        upgradeMenu = NGUITools.FindInParents<PlaneUpgradeMenu>(gameObject);
        controlButton = GetComponent<ControlButton>();
    }

    void Start() {

    }

    public Transform buy;

    public void Select() {
        OnClick();
    }

    void OnClick() {
        // Clicks are dropped while the controller disallows input, and an already selected button
        // is not selected again.
        if(!controller.allowInput)
            return;

        if(!controlButton.isSelected) {
            controlButton.Select();
        }
    }

    void OnEnable() {
        if(PlayState.current.activeVehicle != null) {
            Refresh();
        }
    }

    void OnControlSelect(bool isSelected) {
        if(isSelected) {
            controller.FocusUpgrade(stat);
        }
        Refresh();
    }
    
    public void Refresh() {
        isOwned = ProfileManager.isUpgradeUnlocked(PlayState.current.activeVehicle, stat);

        highlight.gameObject.SetActive(isSelected);

        if(isOwned) {
            owned.gameObject.SetActive(true);
            price.gameObject.SetActive(false);
        } else {
            owned.gameObject.SetActive(false);
            price.gameObject.SetActive(true);
            price.value = PlayState.current.activeVehicle.getUpgradePrice(stat);
        }
        
        rating.Refresh(PlayState.current.activeVehicle, stat, true);
        // The buy marker shows only for a focused stat that is not yet owned.
        buy.gameObject.SetActive(isSelected && !isOwned);
    }
}
