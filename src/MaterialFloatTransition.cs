/*
 * Drives a named float on every material of the listed renderers, lerping from zero to one by
 * curve; materials without that property are skipped.
 */
using UnityEngine;

public class MaterialFloatTransition : BaseTransition
{
	public string propertyName;
	public float zero;
	public float one;
	
	public Renderer[] renderers;
	
	public override void SetTime(float time)
	{
		foreach(Renderer r in renderers)
		{
			foreach(Material m in r.materials)
			{
				if(m.HasProperty(propertyName))
				{
					m.SetFloat(propertyName, Mathf.Lerp(zero, one, curve.Evaluate(time)));
				}
			}
		}
	}
}
