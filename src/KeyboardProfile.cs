/*
 * Maps keyboard keys to InControl controls. Arrow keys and WASD drive the four directions, and
 * Escape drives Back. Space and Return each drive both Action4 and Action1. Analog mappings turn
 * the same key pairs into horizontal and vertical axes.
 */
using UnityEngine;
using InControl;

public class KeyboardProfile : UnityInputDeviceProfile
{
	public KeyboardProfile()
	{
		Name = "Keyboard";
        Meta = "A keyboard and Android Back combination";
        // Full sensitivity and no dead zone, so key axes come through as plain -1, 0 or 1.
        Sensitivity = 1f;
        LowerDeadZone = 0f;
        UpperDeadZone = 1f;
        ButtonMappings = new[]
        {
            new InputControlMapping
            {
                // Each direction has two mappings to the same target, so either key triggers it.
                // Space and Return also appear under both Action4 and Action1, so one press raises
                // both controls.
                Handle = "Left",
                Target = InputControlType.Left,
                Source = KeyCodeButton( KeyCode.LeftArrow )
            },
			new InputControlMapping
            {
                Handle = "Left Alternate",
                Target = InputControlType.Left,
                Source = KeyCodeButton( KeyCode.A )
            },
            new InputControlMapping
            {
                Handle = "Right",
                Target = InputControlType.Right,
                Source = KeyCodeButton( KeyCode.RightArrow )
            },
			new InputControlMapping
            {
                Handle = "Right Alternate",
                Target = InputControlType.Right,
                Source = KeyCodeButton( KeyCode.D )
            },
            new InputControlMapping
            {
                Handle = "Up",
                Target = InputControlType.Up,
                Source = KeyCodeButton( KeyCode.UpArrow ),
            },
			new InputControlMapping
            {
                Handle = "Up Alternate",
                Target = InputControlType.Up,
                Source = KeyCodeButton( KeyCode.W ),
            },
            new InputControlMapping
            {
                Handle = "Down",
                Target = InputControlType.Down,
                Source = KeyCodeButton( KeyCode.DownArrow )
            },
			new InputControlMapping
            {
                Handle = "Down Alternate",
                Target = InputControlType.Down,
                Source = KeyCodeButton( KeyCode.S )
            },
            new InputControlMapping
            {
                Handle = "Back",
                Target = InputControlType.Back,
                Source = KeyCodeButton( KeyCode.Escape )
            },
            new InputControlMapping
            {
                Handle = "Select",
                Target = InputControlType.Action4,
                Source = KeyCodeButton( KeyCode.Space)
            },
			new InputControlMapping
            {
                Handle = "Select Alternative",
                Target = InputControlType.Action4,
                Source = KeyCodeButton( KeyCode.Return)
            },
            new InputControlMapping
            {
                Handle = "Action 1",
                Target = InputControlType.Action1,
                Source = KeyCodeButton( KeyCode.Space )
            },
				new InputControlMapping
            {
                Handle = "Action 1 Alternative",
                Target = InputControlType.Action1,
                Source = KeyCodeButton( KeyCode.Return )
            },
		};
        

        // KeyCodeAxis takes the negative key first: A and Left give -1, D and Right give +1, S and
        // Down give -1, W and Up give +1.
        AnalogMappings = new[]
        {
            new InputControlMapping
            {
                // The horizontal axes target None and get no named output control; only the
                // vertical axes feed LeftStickY.
                Handle = "Move X",
                Target = InputControlType.None,
				Source = KeyCodeAxis( KeyCode.A, KeyCode.D )
            },
            new InputControlMapping
            {
                Handle = "Move Y",
                Target = InputControlType.LeftStickY,
				Source = KeyCodeAxis( KeyCode.S, KeyCode.W )
            },
			new InputControlMapping
            {
                Handle = "Move X Alternate",
                Target = InputControlType.None,
                Source = KeyCodeAxis( KeyCode.LeftArrow, KeyCode.RightArrow )
            },
            new InputControlMapping
            {
                Handle = "Move Y Alternate",
                Target = InputControlType.LeftStickY,
				Source = KeyCodeAxis( KeyCode.DownArrow, KeyCode.UpArrow )
            },
        };
	}

}
