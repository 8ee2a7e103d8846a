using System;
using System.Collections.Generic;
using UnityEngine;
using InControl;

/// <summary>
/// The input singleton. It attaches the keyboard, soft-button and tilt profiles as InControl devices,
/// switches the touch and tilt sources with the control mode, takes on-screen button presses, and
/// each frame hands the devices' new presses to the focused ControlGroup.
/// </summary>
public class ControlManager : MonoBehaviour
{
	public enum SoftControlDevice
	{
		SoftButtons,
		Tilt
	}

	public enum SoftControlType
	{
		Left,
		Right,
		Action
	}

	public static ControlManager Instance { get; private set; }

	public static event Action OnControllerAttatched;
	public static event Action OnControllerDetatched;
	public static event Action<ControlMode> OnActiveDeviceChanged;
	public static event Action<bool> OnActionPress;

	public static bool controllerConnected { get; private set; }
	public static bool isActionPressed { get; private set; }

	// Phones and tablets have both a touch screen and an accelerometer.
	public static bool SupportsTouchTilt
	{
		get { return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer; }
	}

	private static bool inputBlocked;

	// The InControl control behind each press. InControl's Start button has no control in the
	// game's profiles, so ControlInput.Start is never pressed by them.
	private static readonly Dictionary<ControlInput, InputControlType> controls = new Dictionary<ControlInput, InputControlType>
	{
		{ ControlInput.Action, InputControlType.Action1 },
		{ ControlInput.Action2, InputControlType.Action2 },
		{ ControlInput.Back, InputControlType.Back },
		{ ControlInput.Up, InputControlType.Up },
		{ ControlInput.Down, InputControlType.Down },
		{ ControlInput.Left, InputControlType.Left },
		{ ControlInput.Right, InputControlType.Right }
	};

	private SoftButtonProfile softButtonProfile;
	private TiltProfile tiltProfile;
	private InputDevice keyboardDevice;
	private InputDevice softButtonDevice;
	private InputDevice tiltDevice;

	public static void BlockInput()
	{
		inputBlocked = true;
	}

	public static void ReleaseInput()
	{
		inputBlocked = false;
	}

	void Awake()
	{
		// The first manager stays across scene loads; a later copy removes itself.
		if(Instance != null && Instance != this)
		{
			Destroy(gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(gameObject);

		inputBlocked = false;
		isActionPressed = false;
		controllerConnected = false;

		softButtonProfile = new SoftButtonProfile();
		tiltProfile = new TiltProfile();
		keyboardDevice = new UnityInputDevice(new KeyboardProfile());
		softButtonDevice = new UnityInputDevice(softButtonProfile);
		tiltDevice = new UnityInputDevice(tiltProfile);

		InputManager.Setup();
		InputManager.OnDeviceAttached += InputManager_OnDeviceAttached;
		InputManager.OnDeviceDetached += InputManager_OnDeviceDetached;
		InputManager.OnActiveDeviceChanged += InputManager_OnActiveDeviceChanged;
		InputManager.AttachDevice(keyboardDevice);
		InputManager.AttachDevice(softButtonDevice);
		InputManager.AttachDevice(tiltDevice);
	}

	void OnDestroy()
	{
		if(Instance != this) return;
		Instance = null;
		InputManager.OnDeviceAttached -= InputManager_OnDeviceAttached;
		InputManager.OnDeviceDetached -= InputManager_OnDeviceDetached;
		InputManager.OnActiveDeviceChanged -= InputManager_OnActiveDeviceChanged;
	}

	/// <summary>
	/// Tap turns on the on-screen buttons, Tilt the tilt steering and its action button; None and
	/// Controller turn both off, which also drops any held on-screen press. The keyboard stays on.
	/// OnActiveDeviceChanged is not raised here: its listeners refresh the tap hints, which the
	/// race does itself after setting the mode, and must not bring back after the race.
	/// </summary>
	public void SetDeviceControlMode(ControlMode mode)
	{
		softButtonProfile.Enable(mode == ControlMode.Tap);
		tiltProfile.Enable(mode == ControlMode.Tilt);
	}

	/// <summary>
	/// An on-screen button held or let go. The tilt device has only its action button.
	/// </summary>
	public void OnPressChanged(SoftControlDevice device, SoftControlType type, bool isPressed)
	{
		SoftControlSource source;
		if(device == SoftControlDevice.Tilt)
		{
			if(type != SoftControlType.Action) return;
			source = tiltProfile.action;
		}
		else
		{
			source = type == SoftControlType.Left ? softButtonProfile.left
				: type == SoftControlType.Right ? softButtonProfile.right
				: softButtonProfile.action;
		}

		if(isPressed)
			source.Press();
		else
			source.Release();
	}

	/// <summary>
	/// True in the frame this input's control goes down on any device. The devices are brought up
	/// to this frame first, whichever script asks before the manager's own Update.
	/// </summary>
	public bool wasPressed(ControlInput input)
	{
		InputControlType type;
		if(inputBlocked || !controls.TryGetValue(input, out type)) return false;
		InputManager.Update();
		foreach(InputDevice device in InputManager.Devices)
		{
			if(device[type].WasPressed) return true;
		}
		return false;
	}

	// Presses are read from every device, not only the active one: in tilt mode the tilt device
	// changes nearly every frame and would otherwise hide the back key pressed in the same frame.
	void Update()
	{
		InputManager.Update();

		bool actionPressed = false;
		if(!inputBlocked)
		{
			foreach(InputDevice device in InputManager.Devices)
			{
				actionPressed |= device.Action1.IsPressed;
			}
		}
		if(actionPressed != isActionPressed)
		{
			isActionPressed = actionPressed;
			if(OnActionPress != null)
				OnActionPress(actionPressed);
		}

		// The group is taken once, so a press that moves focus does not hand the rest of this
		// frame's presses to the new group.
		ControlGroup group = ControlGroup.focused;
		if(group == null) return;
		foreach(ControlInput input in controls.Keys)
		{
			if(wasPressed(input))
				group.Press(input);
		}
	}

	bool IsOwnDevice(InputDevice device)
	{
		return device == keyboardDevice || device == softButtonDevice || device == tiltDevice;
	}

	void InputManager_OnDeviceAttached(InputDevice device)
	{
		if(IsOwnDevice(device)) return;
		controllerConnected = true;
		if(OnControllerAttatched != null)
			OnControllerAttatched();
	}

	void InputManager_OnDeviceDetached(InputDevice device)
	{
		if(IsOwnDevice(device)) return;
		controllerConnected = false;
		foreach(InputDevice other in InputManager.Devices)
		{
			if(!IsOwnDevice(other)) controllerConnected = true;
		}
		if(OnControllerDetatched != null)
			OnControllerDetatched();
	}

	// Reports the mode the newly active device stands for; the keyboard counts as a controller.
	void InputManager_OnActiveDeviceChanged(InputDevice device)
	{
		if(OnActiveDeviceChanged == null) return;
		if(device == softButtonDevice)
			OnActiveDeviceChanged(ControlMode.Tap);
		else if(device == tiltDevice)
			OnActiveDeviceChanged(ControlMode.Tilt);
		else
			OnActiveDeviceChanged(ControlMode.Controller);
	}
}
