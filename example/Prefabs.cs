// The game's prefabs, built in code from the game's components on first use, with blank placeholder art.
using System.Collections.Generic;
using UnityEngine;

public static class Prefabs
{
	static readonly Dictionary<string, GameObject> built = new Dictionary<string, GameObject>();

	public static GameObject Get(string name)
	{
		GameObject prefab;
		if (built.TryGetValue(name, out prefab) && prefab != null) return prefab;
		Runtime.BeginBuild();
		try { prefab = Build(name); }
		finally { Runtime.EndBuild(); }
		built[name] = prefab;
		return prefab;
	}

	public static void Reset() { built.Clear(); }

	static GameObject Build(string name)
	{
		GameObject prefab = Runtime.Prefab(name);
		switch (name)
		{
			default:
				Debug.LogWarning("No builder for prefab " + name + ": a blank one is used");
				break;
		}
		return prefab;
	}
}
