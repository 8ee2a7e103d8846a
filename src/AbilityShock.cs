/*
 * Powerup that drops mineCount pooled mine prefabs, each placed at the racer's position and
 * rotation at the moment it spawns, with spawnDelay seconds before the first and between each.
 */
using UnityEngine;
using System.Collections;

public class AbilityShock : AbilityConfig
{
	public AnimationCurve radiusCurve;
	public GameObject shockMinePrefab;
	public LayerMask layerMask;
	ParticleSystem particles;

	public float shockPower = 20f; // In units/second

	public int mineCount = 3;

	public float radius = 2f;

	public float mineDuration = 10f;
	public float spawnDelay = 0.5f;

	public override IEnumerator Execute(Racer racer, Ability ability)
	{
		RaceController rc			= RaceController.Instance;

		Transform hardpoint			= racer.modelController.GetHardpoint<Transform>(id);
		// With 3 mines and a 0.5 delay, mines appear at 0.5, 1.0 and 1.5 seconds, and the
		// coroutine ends at 2.0.
		int minesRemaining			= mineCount;

		yield return new WaitForSeconds(spawnDelay);

		//Spawn three instances.
		while (minesRemaining > 0)
		{
			GameObject instance		= rc.instanceGroup.Spawn(shockMinePrefab);
			Transform instanceTransform = instance.transform;
		    instanceTransform.position = racer.cachedTransform.position;
		    instanceTransform.rotation = racer.cachedTransform.rotation;
			minesRemaining--;

			yield return new WaitForSeconds(spawnDelay);
		}
	}
}
