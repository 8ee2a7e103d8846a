/*
 * Sets how long the points of each listed trail last, lerped from zero to one by curve(time).
 */
using UnityEngine;

public class TrailTimeTransition : BaseTransition
{
	
	public float zero;
	public float one; 

	public TrailRenderer[] trails;
	
	public override void SetTime(float time)
	{
		foreach(TrailRenderer trail in trails)
		{
			trail.time = Mathf.Lerp(zero, one, curve.Evaluate(time));
		}
	}
}
