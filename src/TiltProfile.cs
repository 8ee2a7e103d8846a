/*
 * An input profile that steers horizontally from device tilt through a TiltSource and fires
 * Action1 from a soft button. The vertical axis is held at zero by a NullControlSource. Enable
 * switches the button, the tilt source and TiltController together, so they start and stop as one.
 */
using UnityEngine;
using InControl;

public class TiltProfile : UnityInputDeviceProfile
{

	/// <summary>
	/// Both sources start disabled, so the profile gives no input until Enable(true) is called.
	/// </summary>
	public SoftControlSource action = new SoftControlSource();

	public TiltSource tilt = new TiltSource();

	public TiltProfile()
	{
		Name = "Tilt";
        Meta = "A tilt and soft button combination";
        Sensitivity = 1f;
        LowerDeadZone = 0f;
        UpperDeadZone = 1f;
        
		
        ButtonMappings = new[]
        {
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
                Handle = "Move X",
                Target = InputControlType.None,
				Source = tilt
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
        action.enabled = value;
        tilt.enabled = value;
        TiltController.enabled = value;
    }
}
