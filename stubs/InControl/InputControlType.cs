// Stand-in for InControl's InputControlType: the controls the game's profiles target.
namespace InControl
{
	public enum InputControlType
	{
		None,
		Left,
		Right,
		Up,
		Down,
		LeftStickY,
		Action1,
		Action2,
		Action3,
		Action4,
		Back
	}
}
