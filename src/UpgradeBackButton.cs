/*
 * Back button in the upgrade panel that clears the plane controller's previews when it gains
 * selection. Both parent lookups happen in Awake.
 */
using UnityEngine;

public class UpgradeBackButton : MonoBehaviour {
    PlaneUpgradeMenu upgradeMenu;
    PlaneSelectController controller;
    void Start() {

    }
    void Awake() {
        upgradeMenu = NGUITools.FindInParents<PlaneUpgradeMenu>(gameObject);
        controller = NGUITools.FindInParents<PlaneSelectController>(gameObject);
    }
    void OnControlSelect(bool isSelected) {
        if(isSelected) {
            controller.ClearPreviews();
        }
    }
}
