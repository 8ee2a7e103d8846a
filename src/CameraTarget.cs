using UnityEngine;

/// <summary>
/// A point the race camera sits on: the vehicle model carries one per view (chase close, chase
/// far, cockpit), the racer a fixed trackside one. It may override the camera's FOV and shake.
/// </summary>
public class CameraTarget : MonoBehaviour
{
	// Stored as an int in the options, so keep the order.
	public enum Mode
	{
		ChaseClose,
		ChaseFar,
		Cockpit,
		Track
	}

	public enum Orientation
	{
		WorldUp,
		ObjectUp
	}

	public Mode mode;
	public Orientation orientation = Orientation.ObjectUp;

	public bool overrideFOV;
	public float fovMin = 60f;
	public float fovMax = 80f;

	public bool overrideShake;
	public float shakePositionPower;
	public float shakeRotationPower;

	[HideInInspector]
	public Transform cachedTransform;

	protected virtual void Awake()
	{
		cachedTransform = transform;
	}
}
