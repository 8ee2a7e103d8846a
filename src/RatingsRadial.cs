/*
 * Sets a pair of radial sliders for one stat. current shows the vehicle's base rating and upgrade
 * shows the rating with the upgrade applied.
 */
using UnityEngine;

public class RatingsRadial : MonoBehaviour {

    public UIRadialSlider current;
    public UIRadialSlider upgrade;

    public void Refresh(Vehicle vehicle, StatType stat, bool showUpgrade) {
        if(vehicle.rating == null) {
            Debug.LogWarning(vehicle.name + " has no configured rating");
            return;
        }

        var unlocked = ProfileManager.isUpgradeUnlocked(vehicle, stat);

        var value = vehicle.rating.GetValue(stat, false);
        var up = vehicle.rating.GetValue(stat, true);

        // When the upgrade is owned, both sliders show the upgraded value. Otherwise the upgrade
        // slider shows the upgraded value only when showUpgrade is set.
        if(unlocked) {
            this.upgrade.value = up;
            this.current.value = up;
        } else {
            up = showUpgrade ? up : value;

            this.current.value = value;
            this.upgrade.value = up;
        }
    }

	void Start () {
	
	}
	
	void Update () {
	}
}
