/*
 * Powerup that only asks the racer's engine to boost for duration seconds and returns without
 * waiting, so the boost runs on in the engine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AbilityTurbo : AbilityConfig
{
	public AnimationCurve particleSystemAlphaCurve;
	public AnimationCurve lineRendererWidthCurve;
	public AnimationCurve lineRendererTimeCurve;
	public AnimationCurve scaleCurve;
	System.Action callback;
	ParticleSystem particles;
	public float turboPower = 20f; // In units/second
	public float duration = 4f;

	public override IEnumerator Execute(Racer racer, Ability ability)
	{
		racer.engine.SetBoost(duration);

		yield break;
	}
}
