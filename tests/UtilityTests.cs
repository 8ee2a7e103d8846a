/*
 * Covers pooling, frame-rate-driven shader LOD, transition timing and a string helper in the same
 * engine harness. PoolProbe counts the OnSpawn and OnRecycle messages it receives, so the pool
 * test can check that each lifecycle step happened exactly once.
 */
using System.Collections.Generic;
using StringExtensions;
using UnityEngine;
using Xunit;

public class PoolProbe : MonoBehaviour
{
	public int spawns, recycles;
	void OnSpawn() { spawns++; }
	void OnRecycle() { recycles++; }
}

public class UtilityTests : EngineTest
{
	[Fact]
	public void InstanceGroupSpawnsAndRecyclesThroughItsPool()
	{
		Runtime.BeginBuild();
		GameObject prefab = Runtime.Prefab("Coin");
		prefab.AddComponent<PoolProbe>();
		var group = new GameObject("Coins").AddComponent<InstanceGroup>();
		group.settings = new List<PrefabInstanceSettings> { new PrefabInstanceSettings { prefab = prefab, initalPoolSize = 1 } };
		Runtime.EndBuild();

		// Found by name, the group spawns from its Awake on, before its first frame.
		GameObject coin = InstanceManager.Groups["Coins"].Spawn(prefab, new Vector3(1, 2, 3));
		Frames(0.1f);
		Assert.True(coin.activeInHierarchy);
		Assert.Equal(new Vector3(1, 2, 3), coin.transform.position);
		Assert.Equal(1, coin.GetComponent<PoolProbe>().spawns);

		// After 0.2 s of a 0.5 s delay the coin is still out. A second call with 0.1 s recycles it
		// within the next 0.2 s, counted once.
		group.Recycle(coin, 0.5f);
		Frames(0.2f);
		Assert.True(coin.activeSelf);
		group.Recycle(coin, 0.1f);
		Frames(0.2f);
		Assert.False(coin.activeSelf);
		Assert.Equal(1, coin.GetComponent<PoolProbe>().recycles);
		// The pool hands back the recycled coin first. Once drained, the next Spawn returns a new
		// instance.
		Assert.Same(coin, group.Spawn(prefab));
		Assert.NotSame(coin, group.Spawn(prefab));
	}

	[Fact]
	public void PerformanceManagerLowersShaderLodAtALowFrameRate()
	{
		var manager = new GameObject("Performance").AddComponent<PerformanceManager>();
		manager.shaders = new Shader[0];
		manager.shaderLODStepSize = 50;
		Runtime.Step(0.01f);
		// LOD starts at 200 and drops one 50 step at the low rate of 0.1 s frames: 150 after 2.5
		// s, then 100 after 6 s more.
		Assert.Equal(200, Shader.globalMaximumLOD);
		Runtime.Run(2.5f, 0.1f);
		Assert.Equal(150, Shader.globalMaximumLOD);
		Runtime.Run(6f, 0.1f);
		Assert.Equal(100, Shader.globalMaximumLOD);
	}

	[Fact]
	public void TransitionControllerDrivesItsTransitionsThroughTheirCurve()
	{
		var go = new GameObject("Effect");
		var target = new GameObject("Target").transform;
		var scale = go.AddComponent<TransformScaleTransition>();
		scale.zero = Vector3.zero;
		scale.one = new Vector3(2, 2, 2);
		scale.transforms = new[] { target };
		scale.curve = AnimationCurve.Linear(0, 0, 1, 1);
		var controller = go.AddComponent<TransitionController>();
		controller.SetTime(0.25f);
		// The linear curve at 0.25 gives a quarter of the way from zero to (2,2,2).
		Assert.Equal(new Vector3(0.5f, 0.5f, 0.5f), target.localScale);
	}

	[Fact]
	public void SplitCamelCaseSeparatesWords()
	{
		// An uppercase run stays together until the capital that starts the next word.
		Assert.Equal("XML Node", "XMLNode".SplitCamelCase());
		Assert.Equal("camel Case", "camelCase".SplitCamelCase());
	}
}
