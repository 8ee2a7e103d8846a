/*
 * Sets each listed particle system's start colour to the zero-to-one colour at curve(time);
 * SetColor replaces the RGB but keeps each endpoint's alpha.
 */
using UnityEngine;

public class ParticleSystemColorTransition : BaseTransition
{
	private string propertyName;
	public Color zero;
	public Color one;
	
	public ParticleSystem[] particleSystems;

	public void SetColors(Color zero, Color one)
	{
		this.zero = zero;
		this.one = one;
	}
	
	public override void SetColor(Color color)
	{
		SetColors(color.WithAlpha(zero.a), color.WithAlpha(one.a));
	}
	
	public override void SetTime(float time)
	{
		foreach(ParticleSystem p in particleSystems)
		{
			p.startColor = Color.Lerp(zero,one,curve.Evaluate(time));
		}
	}
}
