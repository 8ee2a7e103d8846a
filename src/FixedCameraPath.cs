using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A chain of trackside camera posts: its child transforms, in order. A FixedCameraTarget that
/// follows it sits on the post nearest to its racer.
/// </summary>
public class FixedCameraPath : MonoBehaviour
{
	public List<Transform> GetPoints()
	{
		List<Transform> points = new List<Transform>();
		foreach (Transform child in transform)
		{
			points.Add(child);
		}
		return points;
	}

	public Transform GetNearest(Vector3 position)
	{
		Transform nearest = null;
		float best = float.MaxValue;
		foreach (Transform point in GetPoints())
		{
			float distance = (point.position - position).sqrMagnitude;
			if (distance < best)
			{
				best = distance;
				nearest = point;
			}
		}
		return nearest;
	}
}
