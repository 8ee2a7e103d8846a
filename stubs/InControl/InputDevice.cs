// Stand-in for InControl's InputDevice: named controls, updated once per InputManager update; subclasses feed them.
using System.Collections.Generic;

namespace InControl
{
	public class InputDevice
	{
		public static readonly InputDevice Null = new InputDevice("NullInputDevice");
		readonly Dictionary<InputControlType, InputControl> controls = new Dictionary<InputControlType, InputControl>();

		public InputDevice(string name) { Name = name; }

		public string Name { get; protected set; }
		public string Meta { get; protected set; }
		public ulong LastChangeTick { get; private set; }

		public InputControl GetControl(InputControlType type)
		{
			InputControl control;
			// A control is created on first request here; InControl keeps only the controls a
			// device added and returns InputControl.Null for others.
			if (!controls.TryGetValue(type, out control)) controls[type] = control = new InputControl(type);
			return control;
		}
		public InputControl this[InputControlType type] { get { return GetControl(type); } }

		public InputControl Action1 { get { return GetControl(InputControlType.Action1); } }
		public InputControl Action2 { get { return GetControl(InputControlType.Action2); } }
		public InputControl Action3 { get { return GetControl(InputControlType.Action3); } }
		public InputControl Action4 { get { return GetControl(InputControlType.Action4); } }

		// Subclasses report this update's values through the controls' UpdateWithValue/UpdateWithState.
		protected virtual void UpdateControls() { }

		internal void Update(ulong tick)
		{
			UpdateControls();
			bool changed = false;
			foreach (InputControl control in new List<InputControl>(controls.Values)) changed |= control.Commit();
			if (changed) LastChangeTick = tick;
		}
	}
}
