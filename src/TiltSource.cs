/*
 * Reads TiltController.value, negated, as a horizontal axis; while disabled it reads as zero and
 * released.
 */
using UnityEngine;
using InControl;

public class TiltSource : InputControlSource
{
	public bool enabled = false;

	public float GetValue( InputDevice inputDevice )
	{
		// The sign flip turns a positive controller value into a negative axis value.
		return enabled ? -TiltController.value : 0f;
	}

	public bool GetState( InputDevice inputDevice )
	{
		return enabled ? TiltController.value != 0f : false;
	}
}
