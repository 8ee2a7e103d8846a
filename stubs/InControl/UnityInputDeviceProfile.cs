// Stand-in for InControl's UnityInputDeviceProfile: the base of the game's profiles, holding their mappings and key helpers.
using UnityEngine;

namespace InControl
{
	public class UnityInputDeviceProfile
	{
		public string Name { get; protected set; }
		public string Meta { get; protected set; }
		public float Sensitivity { get; protected set; }
		public float LowerDeadZone { get; protected set; }
		public float UpperDeadZone { get; protected set; }
		public InputControlMapping[] ButtonMappings { get; protected set; }
		public InputControlMapping[] AnalogMappings { get; protected set; }

		/// <summary>
		/// Dead zones start at 0 and 1 here; InControl's own defaults are 0.2 and 0.9.
		/// </summary>
		public UnityInputDeviceProfile()
		{
			Sensitivity = 1f;
			UpperDeadZone = 1f;
			ButtonMappings = new InputControlMapping[0];
			AnalogMappings = new InputControlMapping[0];
		}

		protected static InputControlSource KeyCodeButton(params KeyCode[] keyCodes) { return new UnityKeyCodeSource(keyCodes); }
		protected static InputControlSource KeyCodeAxis(KeyCode negativeKeyCode, KeyCode positiveKeyCode) { return new UnityKeyCodeAxisSource(negativeKeyCode, positiveKeyCode); }
	}
}
