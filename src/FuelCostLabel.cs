using UnityEngine;

/// <summary>
/// Holds the label for a fuel cost. Nothing sets it here.
/// </summary>
public class FuelCostLabel : MonoBehaviour {

    public UILabel value;

	// Use this for initialization
	void Start () {
	
	}
}
