/*
 * Component that calls Destroy on itself in Awake.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TrackPositionHelper : MonoBehaviour {
	
	void Awake()
	{
		Destroy(this);
	}
}
