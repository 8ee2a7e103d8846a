// Stand-in helper for the Prime31 plugins: raises their events on a later frame and, on a hidden object, holds what each plugin keeps for the session (it ends with the host's Runtime.Reset).
using System;
using System.Collections.Generic;
using UnityEngine;

internal class PluginHost : MonoBehaviour
{
	static PluginHost current;
	readonly Dictionary<Type, object> sessions = new Dictionary<Type, object>();

	static PluginHost Current
	{
		get
		{
			if (!current)
			{
				var go = new GameObject("Prime31Plugins");
				go.hideFlags = HideFlags.HideAndDontSave;
				DontDestroyOnLoad(go);
				current = go.AddComponent<PluginHost>();
			}
			return current;
		}
	}

	internal static void Later(Action raise) { Runtime.Later(raise); }

	internal static T Session<T>() where T : new()
	{
		object session;
		if (!Current.sessions.TryGetValue(typeof(T), out session)) Current.sessions[typeof(T)] = session = new T();
		return (T)session;
	}

	internal static void Report(string line) { Runtime.Out.WriteLine(line); }

}
