using System;
using System.Collections.Generic;
using UnityEngine;

// A cubic Bezier segment from start to end, shaped by two handles, in its owner's space.
[Serializable]
public class CubicBezier
{
	public Vector3 start;
	public Vector3 startHandle;
	public Vector3 endHandle;
	public Vector3 end;

	public CubicBezier()
	{
	}

	public CubicBezier(Vector3 start, Vector3 startHandle, Vector3 endHandle, Vector3 end)
	{
		this.start = start;
		this.startHandle = startHandle;
		this.endHandle = endHandle;
		this.end = end;
	}

	public Vector3 Position(float t)
	{
		float u = 1f - t;
		return u * u * u * start + 3f * u * u * t * startHandle + 3f * u * t * t * endHandle + t * t * t * end;
	}

	public Vector3 Derivative(float t)
	{
		float u = 1f - t;
		return 3f * u * u * (startHandle - start) + 6f * u * t * (endHandle - startHandle) + 3f * t * t * (end - endHandle);
	}

	// The unit tangent at t. Where a handle sits on its end point the derivative vanishes there, so
	// the direction is taken a little way inside the curve, or along the chord if the curve is a point.
	public Vector3 Direction(float t)
	{
		Vector3 d = Derivative(t);
		if (d.magnitude < 1e-4f)
			d = Derivative(Mathf.Lerp(t, 0.5f, 1e-3f));
		if (d.magnitude < 1e-6f)
			d = end - start;
		return d.normalized;
	}

	// Points from t 0 up to, but not including, t 1: a span is halved while the tangent turns by
	// more than maxAngle degrees across it and it is longer than minStep in t, until the list holds
	// maxPoints. xyz is the position and w its t.
	public List<Vector4> GetAdaptivePointList(float minStep, int maxPoints, float maxAngle)
	{
		List<float> ts = new List<float> { 0f, 1f };
		bool split = true;
		while (split && ts.Count - 1 < maxPoints)
		{
			split = false;
			for (int i = 0; i < ts.Count - 1 && ts.Count - 1 < maxPoints; i++)
			{
				float a = ts[i];
				float b = ts[i + 1];
				float m = (a + b) * 0.5f;
				float turn = Vector3.Angle(Direction(a), Direction(m)) + Vector3.Angle(Direction(m), Direction(b));
				if (b - a > minStep && turn > maxAngle)
				{
					ts.Insert(i + 1, m);
					i++;
					split = true;
				}
			}
		}

		List<Vector4> points = new List<Vector4>();
		for (int i = 0; i < ts.Count - 1; i++)
		{
			Vector3 p = Position(ts[i]);
			points.Add(new Vector4(p.x, p.y, p.z, ts[i]));
		}
		return points;
	}
}
