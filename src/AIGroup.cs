/// <summary>
/// Where an AI racer aims to run relative to the player: well ahead, a little ahead, behind, or
/// right beside.
/// </summary>
public enum AIGroup
{
	Front,
	Middle,
	Back,
	Close
}
