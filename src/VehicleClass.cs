/*
 * Groups vehicles into a class and finds one by id, checking each vehicle and then its variants.
 */
using UnityEngine;
using System.Collections.Generic;

public class VehicleClass : ScriptableObject
{
	public string title;
	public string id;
	public bool unlocked;
	public bool isComingSoon;

	public List<Vehicle> vehicles;
	public Vehicle defaultVehicle;

	public Vehicle GetVehicle(string id)
	{
		foreach(var vehicle in vehicles)
		{
			// A vehicle's variants are checked only when the vehicle's own id differs. If no
			// vehicle or variant matches, the result is null.
			if(vehicle.id == id)
			{
				return vehicle;
			}
			else if(vehicle.variants != null)
			{
				foreach(var v in vehicle.variants)
				{
					if(v.id == id)
					{
						return v;
					}
				}
			}
		}

		return null;
	}
}
