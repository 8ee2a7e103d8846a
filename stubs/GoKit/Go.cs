// Stand-in for GoKit's Go: starts tweens and advances them each frame with Time.deltaTime from a hidden behaviour.
using System.Collections.Generic;
using UnityEngine;

public static class Go
{
	static readonly List<AbstractGoTween> tweens = new List<AbstractGoTween>();
	static GameObject runner;

	public static GoTween to(object target, float duration, GoTweenConfig config)
	{
		if (!runner)
		{
			tweens.Clear();
			runner = new GameObject("GoKit");
			runner.AddComponent<GoUpdater>();
			Object.DontDestroyOnLoad(runner);
		}
		var tween = new GoTween(target, duration, config);
		tweens.Add(tween);
		return tween;
	}

	internal static void Update(float deltaTime)
	{
		foreach (AbstractGoTween tween in tweens.ToArray())
			if (tween.isValid()) tween.update(deltaTime);
		tweens.RemoveAll(t => !t.isValid());
	}
}

sealed class GoUpdater : MonoBehaviour
{
	void Update() { Go.Update(Time.deltaTime); }
}
