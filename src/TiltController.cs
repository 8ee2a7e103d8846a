using UnityEngine;

/// <summary>
/// The tilt steering reading, from the accelerometer scaled by the tilt sensitivity option and held
/// to -1..1; zero while disabled. The game plays in landscape, so the device's y axis runs across
/// the screen: tilting right makes the value negative, which TiltSource turns into steering right.
/// </summary>
public static class TiltController
{
	public static bool enabled = false;

	public static float value
	{
		get
		{
			if(!enabled) return 0f;
			return Mathf.Clamp(Input.acceleration.y * OptionsManager.GetTiltSensativity(), -1f, 1f);
		}
	}
}
