// Stand-in for InControl's key axis source: -1 while the negative key is held, +1 for the positive one, 0 for both or neither.
using UnityEngine;

namespace InControl
{
	public class UnityKeyCodeAxisSource : InputControlSource
	{
		readonly KeyCode negativeKeyCode, positiveKeyCode;

		public UnityKeyCodeAxisSource(KeyCode negativeKeyCode, KeyCode positiveKeyCode)
		{
			this.negativeKeyCode = negativeKeyCode;
			this.positiveKeyCode = positiveKeyCode;
		}

		public float GetValue(InputDevice inputDevice)
		{
			return (Input.GetKey(positiveKeyCode) ? 1f : 0f) - (Input.GetKey(negativeKeyCode) ? 1f : 0f);
		}

		public bool GetState(InputDevice inputDevice) { return GetValue(inputDevice) != 0f; }
	}
}
