// Stand-in for NGUI's TweenAlpha: tweens the alpha of the UIWidget or UIPanel on its GameObject, else of its renderer's material.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	public float value
	{
		get
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) return w.alpha;
			UIPanel p = GetComponent<UIPanel>();
			if (p != null) return p.alpha;
			Renderer r = renderer;
			return r != null && r.sharedMaterial != null ? r.material.color.a : 1f;
		}
		set
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) { w.alpha = value; return; }
			UIPanel p = GetComponent<UIPanel>();
			if (p != null) { p.alpha = value; return; }
			Renderer r = renderer;
			if (r == null || r.sharedMaterial == null) return;
			Color c = r.material.color;
			c.a = value;
			r.material.color = c;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }
}
