using UnityEngine;

/// <summary>
/// Marker component for camera targets. It has no behaviour of its own.
/// </summary>
public class PlaneCameraTarget : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
}
