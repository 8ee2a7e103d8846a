using UnityEngine;

// Line drawing of curves and circles, with Gizmos (following Gizmos.matrix) or Debug.DrawLine.
public static class DebugUtility
{
	public static void DrawCurve(CubicBezier curve, Color color, int segments, bool useGizmos = false)
	{
		Vector3 previous = curve.Position(0f);
		for (int i = 1; i <= segments; i++)
		{
			Vector3 next = curve.Position((float)i / segments);
			DrawLine(previous, next, color, useGizmos);
			previous = next;
		}
	}

	// A circle across the rotation's forward axis. No colour draws white.
	public static void DrawCircle(Vector3 centre, Quaternion rotation, float radius, Color? color, int segments, bool useGizmos = false)
	{
		Vector3 previous = centre + rotation * new Vector3(0f, radius, 0f);
		for (int i = 1; i <= segments; i++)
		{
			float angle = 2f * Mathf.PI * i / segments;
			Vector3 next = centre + rotation * new Vector3(Mathf.Sin(angle) * radius, Mathf.Cos(angle) * radius, 0f);
			DrawLine(previous, next, color ?? Color.white, useGizmos);
			previous = next;
		}
	}

	static void DrawLine(Vector3 from, Vector3 to, Color color, bool useGizmos)
	{
		if (useGizmos)
		{
			Gizmos.color = color;
			Gizmos.DrawLine(from, to);
		}
		else
		{
			Debug.DrawLine(from, to, color);
		}
	}
}
