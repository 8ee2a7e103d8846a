/// <summary>
/// The presses ControlManager hands to the focused ControlGroup, each sent as the message
/// "OnPress" + name.
/// </summary>
public enum ControlInput
{
	Action,
	Action2,
	Back,
	Start,
	Up,
	Down,
	Left,
	Right
}
