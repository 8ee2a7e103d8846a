/*
 * Sets each listed transform's local scale between the zero and one vectors, shaped by
 * curve(time).
 */
using UnityEngine;

public class TransformScaleTransition : BaseTransition
{
	public Vector3 zero;
	public Vector3 one;
	
	public Transform[] transforms;

	public override void SetTime(float time)
	{
		foreach(Transform t in transforms)
		{
			t.localScale = Vector3.Lerp(zero,one,curve.Evaluate(time));
		}
	}
}
