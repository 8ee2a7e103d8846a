using UnityEngine;

/// <summary>
/// A contrail effect on a vehicle: its trails fade with the alpha it is given, from the colour each
/// trail's material starts with.
/// </summary>
public class VehicleContrailController : MonoBehaviour
{
	public TrailRenderer[] trails = new TrailRenderer[0];

	private Color[] baseColors;

	public void SetTrailAlpha(float alpha)
	{
		if (baseColors == null)
		{
			baseColors = new Color[trails.Length];
			for (int i = 0; i < trails.Length; i++)
			{
				baseColors[i] = trails[i].material != null ? trails[i].material.color : Color.white;
			}
		}

		for (int i = 0; i < trails.Length; i++)
		{
			if (trails[i].material != null)
			{
				trails[i].material.color = baseColors[i].WithAlpha(baseColors[i].a * Mathf.Clamp01(alpha));
			}
		}
	}
}
