// Stand-in for UnityEngine.Input (Unity 4 engine): keys, acceleration and touches as the host sets them; EndFrame clears the Down edges.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
		static readonly List<Touch> touchList = new List<Touch>();

		public static Vector3 acceleration { get; set; }

		// Host side.
		public static void SetKey(KeyCode key, bool pressed)
		{
			if (pressed) { if (keys.Add(key)) keysDown.Add(key); }
			else keys.Remove(key);
		}
		public static void SetTouches(params Touch[] touches) { touchList.Clear(); touchList.AddRange(touches); }

		// After each frame: edges end, began and moved touches become stationary, ended and cancelled ones go.
		public static void EndFrame()
		{
			keysDown.Clear();
			touchList.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
			for (int i = 0; i < touchList.Count; i++)
				touchList[i] = new Touch(touchList[i].fingerId, touchList[i].position, TouchPhase.Stationary);
		}

		/// <summary>
		/// Keys stay released here until the host sets them pressed again, while Unity reports them
		/// released for one frame only.
		/// </summary>
		public static void ResetInputAxes()
		{
			keys.Clear(); keysDown.Clear(); touchList.Clear();
			acceleration = Vector3.zero;
		}

		// Game side.
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetKey(string name) { return keys.Contains(ToKeyCode(name)); }
		public static bool GetKeyDown(string name) { return keysDown.Contains(ToKeyCode(name)); }

		public static Touch[] touches { get { return touchList.ToArray(); } }

		// Unity's key names: "a", "1", "up", "left shift", "[1]", "joystick button 0", "joystick 1 button 0", "mouse 0"...
		static KeyCode ToKeyCode(string name)
		{
			string n = name.Trim().ToLowerInvariant();
			switch (n)
			{
				case "up": return KeyCode.UpArrow;
				case "down": return KeyCode.DownArrow;
				case "left": return KeyCode.LeftArrow;
				case "right": return KeyCode.RightArrow;
				case "space": return KeyCode.Space;
				case "return": return KeyCode.Return;
				case "enter": return KeyCode.KeypadEnter;
				case "escape": return KeyCode.Escape;
				case "backspace": return KeyCode.Backspace;
				case "tab": return KeyCode.Tab;
				case "delete": return KeyCode.Delete;
				case "left shift": return KeyCode.LeftShift;
				case "right shift": return KeyCode.RightShift;
				case "left ctrl": return KeyCode.LeftControl;
				case "right ctrl": return KeyCode.RightControl;
				case "left alt": return KeyCode.LeftAlt;
				case "right alt": return KeyCode.RightAlt;
			}
			// Names not handled below, such as "f1", "page up" or "[+]", throw in this stub,
			// though Unity accepts them.
			if (n.Length == 1 && n[0] >= 'a' && n[0] <= 'z') return KeyCode.A + (n[0] - 'a');
			if (n.Length == 1 && n[0] >= '0' && n[0] <= '9') return KeyCode.Alpha0 + (n[0] - '0');
			if (n.Length == 3 && n[0] == '[' && n[2] == ']' && char.IsDigit(n[1])) return KeyCode.Keypad0 + (n[1] - '0');
			if (n.StartsWith("mouse ")) return KeyCode.Mouse0 + int.Parse(n.Substring(6));
			if (n.StartsWith("joystick button ")) return KeyCode.JoystickButton0 + int.Parse(n.Substring(16));
			if (n.StartsWith("joystick ") && n.Length > 18 && n.Substring(10, 8) == " button ")
				return KeyCode.Joystick1Button0 + (n[9] - '1') * 20 + int.Parse(n.Substring(18));
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}
	}
}
