/*
 * Sets the start and end width of each listed trail, each lerped separately between the zero and
 * one TrailSize values by curve(time).
 */
using UnityEngine;

public class TrailSizeTransition : BaseTransition
{
	[System.Serializable]
	public class TrailSize
	{
		public float startSize;
		public float endSize;
	}
	
	public TrailSize zero;
	public TrailSize one; 
	
	public TrailRenderer[] trails;
	
	

	public override void SetTime(float time)
	{
		foreach(TrailRenderer trail in trails)
		{
			trail.startWidth = Mathf.Lerp(zero.startSize, one.startSize, curve.Evaluate(time));
			trail.endWidth = Mathf.Lerp (zero.endSize, one.endSize, curve.Evaluate(time));
		}
	}
}
