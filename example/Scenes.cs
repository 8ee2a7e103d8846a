// The scenes of the game, built in code from the game's components as the engine's scene files would hold them.
using UnityEngine;

public static class Scenes
{
	public const string First = "Splash";

	public static void Register()
	{
		BootScenes.Register();
		TitleScenes.Register();
		RaceScenes.Register();
	}
}
