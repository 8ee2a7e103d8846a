using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// Each test starts on an empty engine with fresh PlayerPrefs in a temporary file and a seeded Random.
public abstract class EngineTest : IDisposable
{
	protected readonly StringWriter log = new StringWriter();

	protected EngineTest()
	{
		Runtime.Reset();
		GameAssets.Reset();
		ResetGameStatics();
		Input.ResetInputAxes();
		UnityEngine.Random.seed = 1;
		Runtime.Out = log;
		PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
	}

	public void Dispose()
	{
		Runtime.Reset();
		File.Delete(PlayerPrefs.FilePath);
	}

	/// The game's classes keep static state (singletons, loaded flags) as they would over one run
	/// of the program: each test starts it from the values it had before the first test.
	static Dictionary<FieldInfo, object> initialStatics;

	static void ResetGameStatics()
	{
		if (initialStatics == null)
		{
			initialStatics = new Dictionary<FieldInfo, object>();
			foreach (Type t in typeof(ServiceManager).Assembly.GetTypes())
				for (Type b = t; b != null && b.Assembly == t.Assembly; b = b.BaseType)
				{
					if (b.ContainsGenericParameters) continue;
					RuntimeHelpers.RunClassConstructor(b.TypeHandle);
					foreach (FieldInfo f in b.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsLiteral) initialStatics[f] = Copy(f.GetValue(null), null);
				}
		}
		foreach (var pair in initialStatics)
		{
			if (pair.Key.IsInitOnly) Copy(pair.Value, pair.Key.GetValue(null));
			else pair.Key.SetValue(null, Copy(pair.Value, null));
		}
	}

	/// A collection is copied (into target, or a new one) so a test's changes never reach the snapshot.
	static object Copy(object value, object target)
	{
		if (value is IDictionary)
		{
			var copy = (IDictionary)(target ?? Activator.CreateInstance(value.GetType()));
			copy.Clear();
			foreach (DictionaryEntry e in (IDictionary)value) copy[e.Key] = e.Value;
			return copy;
		}
		if (value is IList && !(value is Array))
		{
			var copy = (IList)(target ?? Activator.CreateInstance(value.GetType()));
			copy.Clear();
			foreach (object item in (IList)value) copy.Add(item);
			return copy;
		}
		return value;
	}

	protected static T Asset<T>(string name) where T : ScriptableObject
	{
		T asset = ScriptableObject.CreateInstance<T>();
		asset.name = name;
		return asset;
	}

	protected static PricingTier Price(int coins)
	{
		var tier = Asset<PricingTier>("price" + coins);
		tier.pricingId = "price" + coins;
		tier.androidDefaultValue = coins;
		return tier;
	}

	/// Runs frames until done holds, failing past the limit (seconds of game time).
	protected static void RunUntil(Func<bool> done, float limit = 30f)
	{
		for (float t = 0f; t < limit && !done(); t += Host.FrameTime) Runtime.Step(Host.FrameTime);
		Assert.True(done());
	}

	/// Boots the game from its first scene, as the program starts, until the title has a menu open.
	protected static void BootToTitle()
	{
		Scenes.Register();
		Application.LoadLevel(Scenes.First);
		RunUntil(() => UIMenuRoot.Title != null && UIMenuRoot.Title.activeMenu != null);
		Frames(1f);
	}

	protected static void Click(string path)
	{
		GameObject target = Host.Find(path);
		Assert.True(target != null, "no active " + path);
		UICamera.Click(target);
		Frames(1f);
	}

	protected static string Text(string path) { return Host.Find(path).GetComponent<UILabel>().text; }

	/// Presses a key for one frame, then runs the frames after it.
	protected static void PressKey(KeyCode key, float after = 1f)
	{
		Input.SetKey(key, true);
		Runtime.Step(Host.FrameTime);
		Input.SetKey(key, false);
		Frames(after);
	}

	protected static void PressHardwareBack() { PressKey(KeyCode.Escape); }

	protected static void Frames(float seconds) { Runtime.Run(seconds, Host.FrameTime); }
}
