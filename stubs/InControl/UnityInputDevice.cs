// Stand-in for InControl's UnityInputDevice: a device built from a profile, polling every mapping's source each update.
using UnityEngine;

namespace InControl
{
	public class UnityInputDevice : InputDevice
	{
		readonly UnityInputDeviceProfile profile;

		public UnityInputDevice(UnityInputDeviceProfile profile) : base(profile.Name)
		{
			this.profile = profile;
			Meta = profile.Meta;
		}

		protected override void UpdateControls()
		{
			foreach (InputControlMapping mapping in profile.AnalogMappings)
			{
				float value = mapping.Source.GetValue(this);
				// Profile Sensitivity is never applied here, unlike InControl, which scales analog
				// values by it.
				float magnitude = Mathf.InverseLerp(profile.LowerDeadZone, profile.UpperDeadZone, Mathf.Abs(value));
				GetControl(mapping.Target).UpdateWithValue(Mathf.Sign(value) * magnitude);
			}
			foreach (InputControlMapping mapping in profile.ButtonMappings)
				GetControl(mapping.Target).UpdateWithState(mapping.Source.GetState(this));
		}
	}
}
