/*
 * An input source that always reads as released with a value of zero, used to fill axes that have
 * no input.
 */
using UnityEngine;
using InControl;

public class NullControlSource : InputControlSource
{
	public float GetValue( InputDevice inputDevice )
	{
		return 0f;
	}

	public bool GetState( InputDevice inputDevice )
	{
		return false;
	}
}
