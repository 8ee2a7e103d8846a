// The game's assets: the data file loaded once into ScriptableObjects, as Unity loads the assets a scene references.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class GameAssets
{
	static Dictionary<string, UnityEngine.Object> assets;

	public static GameSettings Settings { get { return Get<GameSettings>("GameSettings"); } }

	public static T Get<T>(string id) where T : UnityEngine.Object
	{
		if (assets == null)
		{
			assets = AssetFile.Load(Path.Combine(AppContext.BaseDirectory, "Data", "GameData.json"),
				name => name.StartsWith("prefab:") ? Prefabs.Get(name.Substring(7)) : null);
			Prefabs.LinkVehicles();
			// The Play console holds each board's order: the events' time boards keep the lower score.
			foreach (League league in Settings.leagues)
				foreach (AbstractEvent e in league.events)
					if (e.leaderboardOrder == LeaderboardOrder.Lowest) PlayGameServices.lowerIsBetter.Add(e.leaderboardId);
		}
		return (T)assets[id];
	}

	/// Forgets the loaded assets and prefabs, for a fresh engine.
	public static void Reset()
	{
		assets = null;
		Prefabs.Reset();
	}
}
