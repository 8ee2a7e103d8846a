// Stand-in for InControl's InputControl: one control's value this update and last update, with press edges.
namespace InControl
{
	public class InputControl
	{
		float next;

		public InputControl(InputControlType target) { Target = target; }

		public InputControlType Target { get; private set; }
		public float Value { get; private set; }
		public float LastValue { get; private set; }
		public bool IsPressed { get { return Value != 0f; } }
		public bool WasPressed { get { return Value != 0f && LastValue == 0f; } }
		public bool HasChanged { get { return Value != LastValue; } }

		// Several mappings may drive one control: the largest magnitude this update wins.
		internal void UpdateWithValue(float value)
		{
			if (System.Math.Abs(value) > System.Math.Abs(next)) next = value;
		}

		internal void UpdateWithState(bool state)
		{
			if (state) UpdateWithValue(1f);
		}

		internal bool Commit()
		{
			LastValue = Value;
			Value = next;
			next = 0f;
			return HasChanged;
		}
	}
}
