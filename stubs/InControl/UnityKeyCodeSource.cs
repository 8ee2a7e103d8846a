// Stand-in for InControl's key button source: pressed while any of its keys is held (UnityEngine.Input.GetKey).
using UnityEngine;

namespace InControl
{
	public class UnityKeyCodeSource : InputControlSource
	{
		readonly KeyCode[] keyCodes;

		public UnityKeyCodeSource(params KeyCode[] keyCodes) { this.keyCodes = keyCodes; }

		public float GetValue(InputDevice inputDevice) { return GetState(inputDevice) ? 1f : 0f; }

		public bool GetState(InputDevice inputDevice)
		{
			foreach (KeyCode key in keyCodes) if (Input.GetKey(key)) return true;
			return false;
		}
	}
}
