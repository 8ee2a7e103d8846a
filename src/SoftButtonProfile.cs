/*
 * An input profile driven by code rather than hardware. Three SoftControlSource fields, which
 * other code presses and releases, back the Left, Right and Action1 buttons. A private AxisSource
 * folds left and right into a -1, 0 or +1 horizontal axis. The vertical axis is a
 * NullControlSource fixed at zero. Enable switches all three sources on or off together.
 */
using UnityEngine;
using InControl;

public class SoftButtonProfile : UnityInputDeviceProfile
{

	/// <summary>
	/// Sources start disabled, so they ignore Press until Enable(true) is called.
	/// </summary>
	public SoftControlSource left = new SoftControlSource();

	public SoftControlSource right = new SoftControlSource();

	public SoftControlSource action = new SoftControlSource();

	public SoftButtonProfile()
	{
		Name = "Soft Inputs";
        Meta = "A device for manually controlling inputs";
        Sensitivity = 1f;
        LowerDeadZone = 0f;
        UpperDeadZone = 1f;
        
		
        ButtonMappings = new[]
        {
            new InputControlMapping
            {
                Handle = "Left",
                Target = InputControlType.Left,
                Source = left
            },
			new InputControlMapping
            {
                Handle = "Right",
                Target = InputControlType.Right,
				Source = right
            },
			new InputControlMapping
            {
                Handle = "Action 1",
                Target = InputControlType.Action1,
				Source = action
            }
		};

        AnalogMappings = new[]
        {
            new InputControlMapping
            {
                // The same left and right objects feed both the buttons and this axis, so one
                // press drives both.
                Handle = "Move X",
                Target = InputControlType.None,
				Source = new AxisSource(left, right)
            },
            new InputControlMapping
            {
                Handle = "Move Y",
                Target = InputControlType.LeftStickY,
				Source = new NullControlSource()
            }
        };
	}

    public void Enable( bool value )
    {
        // Disabling a source also clears its pressed state and value.
        left.enabled = value;
        right.enabled = value;
        action.enabled = value;
    }

    private class AxisSource : InputControlSource
    {
        private InputControlSource _negative;
		private InputControlSource _positive;

		public AxisSource( InputControlSource negative, InputControlSource positive )
		{
            _negative = negative;
			_positive = positive;
		}

		public float GetValue( InputDevice inputDevice )
		{
			// Left is checked first, so pressing both sides gives -1 rather than 0.
			if (_negative.GetState(inputDevice))
			{
				return -1f;
			}
			else if(_positive.GetState(inputDevice))
			{
				return 1f;
			}
			return 0f;
		}

		/// <summary>
		/// True while either side is pressed, as GetValue is then non-zero.
		/// </summary>
		public bool GetState( InputDevice inputDevice )
		{
			return _negative.GetState(inputDevice) || _positive.GetState(inputDevice);
		}
	}
}
