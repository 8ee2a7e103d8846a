/*
 * Base for transitions: subclasses override SetTime to apply curve-shaped values, and SetColor
 * does nothing unless overridden.
 */
using UnityEngine;

public class BaseTransition : MonoBehaviour
{
	public AnimationCurve curve = AnimationCurve.EaseInOut(0,0,1,1);
	protected bool supportsColors = false;
	
	public virtual void SetTime(float time)
	{
		Debug.LogError("This should never be called");
	}
	
	public virtual void SetColor(Color color)
	{
		return;
	}
}
