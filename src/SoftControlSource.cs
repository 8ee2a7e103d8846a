/*
 * An input source whose pressed state and value are set by method calls rather than hardware.
 * While disabled it reads as released with zero value and ignores Press. Disabling it also wipes
 * any stored state.
 */
using UnityEngine;
using InControl;

public class SoftControlSource : InputControlSource
{
	private bool _pressed            = false;
	private float _value             = 0f;	
	private bool _enabled            = false;

	public SoftControlSource() {}


	public bool enabled
	{
		get
		{
			return _enabled;
		}
		set
		{
			_enabled = value;
			if(!_enabled)
			{
				_pressed = false;
				_value = 0f;
			}
		}
	}

	public void Press ()
	{
		if (!_enabled) { return; }
		_pressed = true;
	}

	public void Release ()
	{
		_pressed = false;
	}

	/// <summary>
	/// A value set while disabled is kept and becomes readable once the source is enabled.
	/// </summary>
	public void SetValue( float value )
	{
		// Clamped to 0..1; for example, 1.4 becomes 1 and -0.2 becomes 0.
		_value = Mathf.Clamp(value,0f,1f);
	}

	public void ClearValue()
	{
		_value = 0f;
	}

	public float GetValue( InputDevice inputDevice )
	{
		return enabled ? _value : 0f;
	}

	public bool GetState( InputDevice inputDevice )
	{
		return enabled ? _pressed : false;
	}
}
