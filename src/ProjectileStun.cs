using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The stun ability's projectile. Fired from a racer, it flies along the track ahead of it at its
/// speed, closing in on the turn around the track of the nearest racer ahead. The first other racer
/// it reaches is stunned and shocked for the duration; then the projectile goes back to the pool.
/// It gives up after a lap.
/// </summary>
public class ProjectileStun : MonoBehaviour
{
	public float height = 1f;

	private Racer shooter;
	private Track track;
	private float speed;
	private float duration;
	private float power;

	private float startDistance;
	private float travelled;
	private float rotation;
	private bool flying;

	public void Fire(Racer shooter, Track track, float speed, float duration, float power)
	{
		this.shooter = shooter;
		this.track = track;
		// Flies at its speed on top of the shooter's, so it can close in on the racers ahead.
		this.speed = shooter.CurrentSpeed + speed;
		this.duration = duration;
		this.power = power;

		startDistance = shooter.trackPointInfo.distance;
		rotation = shooter.engine.rotationNormal;
		travelled = 0f;
		flying = true;
		Place();
	}

	void FixedUpdate()
	{
		if (!flying)
		{
			return;
		}

		travelled += speed * Time.fixedDeltaTime;

		Racer target = null;
		float targetGap = float.MaxValue;
		foreach (Racer racer in RaceController.Instance.racers)
		{
			if (racer == shooter || racer.FinishedRace)
			{
				continue;
			}
			float gap = Mathf.Repeat(racer.trackPointInfo.distance - startDistance - travelled, track.trackLength);
			if (gap < targetGap)
			{
				targetGap = gap;
				target = racer;
			}
		}

		// The gap shrinks by at most one step a frame, so the racer reached is the one within the last step.
		if (target != null && targetGap <= speed * Time.fixedDeltaTime)
		{
			Hit(target);
			return;
		}

		if (travelled >= track.trackLength)
		{
			Recycle();
			return;
		}

		if (target != null)
		{
			// Turns toward the target's side of the track, the shorter way round.
			float delta = Mathf.Repeat(target.engine.rotationNormal - rotation + 0.5f, 1f) - 0.5f;
			rotation = Mathf.Repeat(rotation + delta * Mathf.Clamp01(speed * Time.fixedDeltaTime / Mathf.Max(targetGap, 1f)), 1f);
		}
		Place();
	}

	private void Hit(Racer target)
	{
		target.ApplyStun(power);
		target.ApplyShock(duration, power);
		Recycle();
	}

	private void Recycle()
	{
		flying = false;
		RaceController.Instance.instanceGroup.Recycle(gameObject);
	}

	private void Place()
	{
		VectorTransform pose = track.GetTransformAtDistance(startDistance + travelled, rotation, true);
		transform.position = pose.position + pose.up * height;
		transform.rotation = Quaternion.LookRotation(pose.forward, pose.up);
	}
}
