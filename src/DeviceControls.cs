using UnityEngine;
using InControl;

/// <summary>
/// Player input from the active InControl device (keyboard, on-screen buttons, tilt or a
/// controller): Left/Right buttons and the "Move X" axis steer, pulling back on the stick brakes,
/// and Action1 fires the held power-up.
/// </summary>
public class DeviceControls : PlayerControls
{
	protected override void UpdateInput()
	{
		InputManager.Update();
		InputDevice device = InputManager.ActiveDevice;

		float steer = device[InputControlType.Right].Value - device[InputControlType.Left].Value
			+ device[InputControlType.None].Value;
		inputSteer = Mathf.Clamp(steer, -1f, 1f);

		float stick = device[InputControlType.LeftStickY].Value;
		if (stick < 0f)
		{
			inputThrust = stick;
		}

		if (device.Action1.WasPressed)
		{
			player.ActivateAbility();
		}
	}
}
