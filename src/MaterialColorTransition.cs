/*
 * Tints the materials of the listed renderers between the zero and one colours along curve.
 * SetColor replaces the RGB of each endpoint but keeps its alpha.
 */
using UnityEngine;

public class MaterialColorTransition : BaseTransition {
	
	public string propertyName = "_Color";
	public bool useDefaultColorProperty = false;
	public Color zero;
	public Color one;
	
	public Renderer[] renderers;
	
	public void SetColors(Color zero, Color one)
	{
		this.zero = zero;
		this.one = one;
	}
	
	public override void SetColor(Color color)
	{
		// For example, with zero alpha 0, one alpha 1 and color red, the transition fades from
		// transparent red to opaque red.
		SetColors(color.WithAlpha(zero.a), color.WithAlpha(one.a));
	}
	
	public override void SetTime(float time)
	{
		Color currentColor = Color.Lerp(zero,one,curve.Evaluate(time));
		if(useDefaultColorProperty)
		{
			// Writes through Material.color, which targets _Color, instead of propertyName.
			SetColorByDefaultProperty(currentColor);
		}
		else
		{
			SetColorByPropertyName(propertyName, currentColor);
		}
		
		foreach(Renderer r in renderers)
		{
			foreach(Material m in r.materials)
			{
				if(m.HasProperty(propertyName))
				{
					m.SetColor(propertyName, Color.Lerp(zero,one,curve.Evaluate(time)));
				}
			}
		}
	}
	
	void SetColorByPropertyName(string name, Color color)
	{
		foreach(Renderer r in renderers)
		{
			foreach(Material m in r.materials)
			{
				if(m.HasProperty(name))
				{
					m.SetColor(name,color);
				}
			}
		}
	}
	
	void SetColorByDefaultProperty(Color color)
	{
		foreach(Renderer r in renderers)
		{
			foreach(Material m in r.materials)
			{
				if(m.HasProperty("_Color"))
				{
					m.color = color;
				}
			}
		}
	}
}
