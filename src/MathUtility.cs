using System.Collections.Generic;
using UnityEngine;

// Curve building and scalar helpers for the track geometry.
public static class MathUtility
{
	// One Bezier per pair of neighbouring points, in world space through parent. The curves pass
	// through every point with cardinal tangents (tension times the span between the neighbours);
	// an end point mirrors its neighbour, so two points give a straight, evenly paced segment.
	public static List<CubicBezier> MakePolylineCurves(List<Vector3> points, float tension, Transform parent)
	{
		Vector3[] p = new Vector3[points.Count];
		for (int i = 0; i < p.Length; i++)
			p[i] = parent.TransformPoint(points[i]);

		List<CubicBezier> curves = new List<CubicBezier>();
		for (int i = 0; i < p.Length - 1; i++)
			curves.Add(new CubicBezier(p[i], p[i] + Tangent(p, i, tension) / 3f, p[i + 1] - Tangent(p, i + 1, tension) / 3f, p[i + 1]));
		return curves;
	}

	static Vector3 Tangent(Vector3[] p, int i, float tension)
	{
		Vector3 previous = i > 0 ? p[i - 1] : 2f * p[i] - p[i + 1];
		Vector3 next = i < p.Length - 1 ? p[i + 1] : 2f * p[i] - p[i - 1];
		return (next - previous) * tension;
	}

	public static float Interpolate(float from, float to, float t, InterpolationMode mode)
	{
		switch (mode)
		{
			case InterpolationMode.Linear:
				return Mathf.Lerp(from, to, t);
			default:
				return Mathf.SmoothStep(from, to, t);
		}
	}

	public static float FractPart(float x)
	{
		return x - Mathf.Floor(x);
	}

	public static float RFractPart(float x)
	{
		return 1f - FractPart(x);
	}
}
