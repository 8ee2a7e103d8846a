// Scenes of the game built in code (see Scenes).
using UnityEngine;

public static class RaceScenes
{
	public static void Register()
	{
	}
}
