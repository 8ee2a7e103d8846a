/*
 * Shows a vehicle in the preview: it clears the spawn point, instantiates the vehicle's model
 * prefab there with an identity transform in league map context, and fills the name and brand
 * labels.
 */
using UnityEngine;

public class VehiclePreview : MonoBehaviour {

	public Transform vehicleSpawn;
    public ControlLabel vehicleName;
    public ControlLabel vehicleBrand;
    public ControlLabel vehicleLevel;
	
	public void SetData(Vehicle vehicle)
	{
		// Destroy takes effect at the end of the frame, so the child count and indices stay valid
		// during this loop.
		for (int i = 0; i < vehicleSpawn.childCount; i++)
		{
			Destroy(vehicleSpawn.GetChild(i).gameObject);
		}
		
		// The prefab must be a VehicleModelController, because the cast below is used without a
		// null check.
		var spawn = Instantiate(vehicle.prefab) as VehicleModelController;
		spawn.transform.parent = vehicleSpawn;
		spawn.transform.localScale = Vector3.one;
		spawn.transform.localRotation = Quaternion.identity;
		spawn.transform.localPosition = Vector3.zero;
        spawn.SetLeagueMapContext();
		vehicleName.text = vehicle.vehicleName;
		// vehicleLevel is not written by SetData.
		vehicleBrand.text = vehicle.brand.brandName;
	}

    // Use this for initialization
    void Start()
    {
    }
}
