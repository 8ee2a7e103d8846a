/*
 * Powerup that shows its effect at the racer's hardpoint and holds the racer's ability recharge
 * factor at rechargeFactor every frame for duration seconds. It then restores 1 and hides the
 * effect; a negative duration never ends.
 */
using UnityEngine;
using System.Collections;

public class AbilityEnergy : AbilityConfig
{
	System.Action callback;
	ParticleSystem particles;
	public float rechargeFactor = 0.5f;
    public float duration = 10;

	public override IEnumerator Execute(Racer racer, Ability ability)
	{
		Transform hardpoint = racer.modelController.GetHardpoint<Transform>(id);
		ability.Show(hardpoint);
        
		float endTime =	duration < 0 ? float.MaxValue : Time.time + duration;
		while(Time.time < endTime)
		{
			racer.abilityRechargeFactor = rechargeFactor;
			yield return null;
		}

		racer.abilityRechargeFactor = 1f;

		ability.Hide(hardpoint);
	}
}
