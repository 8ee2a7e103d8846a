/*
 * Fills the nameplate labels from the active vehicle on Refresh: name, brand, class title, and the
 * profile's rank inserted into the localised rank format.
 */
using UnityEngine;

public class VehicleNameplatePanel : MonoBehaviour {
    public ControlLabel vehicleClass;
    public ControlLabel vehicleName;
    public ControlLabel vehicleBrand;
    public ControlLabel vehicleRank;

    void Start() {

    }

    void SetData(Vehicle vehicle) {
        vehicleName.text = vehicle.vehicleName;
        vehicleBrand.text = vehicle.brand.brandName;
        vehicleClass.text = vehicle.vehicleClass.title;
        vehicleRank.text = string.Format(ServiceManager.Localise(LanguageKeys.VehicleRank), ProfileManager.GetVehicleRank(vehicle));
    }

    public void Refresh() {
        SetData(PlayState.current.activeVehicle);
    }
}
