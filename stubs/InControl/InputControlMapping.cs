// Stand-in for InControl's InputControlMapping: ties a source to the control it drives.
namespace InControl
{
	public class InputControlMapping
	{
		public string Handle;
		public InputControlType Target;
		public InputControlSource Source;
	}
}
