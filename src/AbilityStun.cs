/*
 * Powerup that spawns a pooled projectile and fires it with the racer, track, speed, stun duration
 * and power. The projectile does the rest, so Execute ends after launching it.
 */
using UnityEngine;
using System.Collections;

public class AbilityStun : AbilityConfig
{
	public AnimationCurve radiusCurve;
	public AnimationCurve alphaCurve;
	public float stunPower = 0.5f;
	public float radius = 10f;
	public float duration = 4f;
	public float projectileSpeed = 30f;
	
	public override IEnumerator Execute(Racer racer, Ability ability)
	{
		RaceController rc			= RaceController.Instance;
		Transform hardpoint			= racer.modelController.GetHardpoint<Transform>(id);

		GameObject instance			= rc.instanceGroup.Spawn(prefab);
		ProjectileStun projectile	= instance.GetComponent<ProjectileStun>();
		// A prefab without ProjectileStun is logged and nothing is fired.
		if (projectile == null)
		{
			Debug.LogError("No FXProjectile!");
			yield break;
		}
		projectile.Fire(racer, Track.Instance, projectileSpeed, duration, stunPower);
	}
}
