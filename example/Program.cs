// The program's start: plays the Unity host's part (the frame loop on simulated time, the scenes built in code, input from standard input).
using System;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		string prefs = "prefs.txt";
		for (int i = 0; i + 1 < args.Length; i++)
			if (args[i] == "--prefs") prefs = args[i + 1];
		Host.Setup(prefs);
		if (!Runtime.HasScene(Scenes.First))
		{
			Console.WriteLine("The first scene, " + Scenes.First + ", cannot be built yet: the game classes it holds are still missing.");
			return 0;
		}
		Application.LoadLevel(Scenes.First);
		bool any = false;
		string line;
		while (!Runtime.quitRequested && (line = Console.ReadLine()) != null)
		{
			any = true;
			if (!Host.Command(line)) break;
		}
		if (!any)
		{
			Host.RunToLanding();
			Host.PrintScreen();
		}
		return 0;
	}
}
