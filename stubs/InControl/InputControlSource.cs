// Stand-in for InControl's InputControlSource: what a mapping reads, as a value and as a button state.
namespace InControl
{
	public interface InputControlSource
	{
		float GetValue(InputDevice inputDevice);
		bool GetState(InputDevice inputDevice);
	}
}
