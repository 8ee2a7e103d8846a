/*
 * Holds a vehicle brand's display name.
 */
using UnityEngine;

public class VehicleBrand : ScriptableObject
{
	public string brandName;
}
