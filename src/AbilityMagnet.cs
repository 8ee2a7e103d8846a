/*
 * Powerup that sets the racer's coin collider radius to radius every frame for duration seconds.
 * It then hides its effect and restores the racer's coinCollectionRadius; a negative duration
 * keeps it on indefinitely.
 */
using UnityEngine;
using System.Collections;

public class AbilityMagnet : AbilityConfig
{
	System.Action callback;
	ParticleSystem particles;
	public float radius = 10f;
    public float duration = 10;

	public override IEnumerator Execute(Racer racer, Ability ability)
	{
		Transform hardpoint = racer.modelController.GetHardpoint<Transform>(id);
		ability.Show(hardpoint);

        float endTime =	duration < 0 ? float.MaxValue : Time.time + duration;
        while(Time.time < endTime)
		{
			racer.coinCollider.radius = radius;
			yield return null;
		}
        ability.Hide(hardpoint);

		racer.coinCollider.radius = racer.coinCollectionRadius;
	}
}
