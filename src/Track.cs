using System.Collections.Generic;
using UnityEngine;

// The scene's track: a closed loop of control points, each with its surface whose curve lies in
// this object's space. Awake samples every surface into track points with their distance along
// the loop, which the nearest-point and distance queries read.
public class Track : MonoBehaviour
{
	public static Track Instance;

	public TrackControlPoint[] controlPoints = new TrackControlPoint[0];
	public int segmentsPerControlPoint = 32;
	public float trackLength;

	public List<VectorTransform> spawnPoints = new List<VectorTransform>();
	public float spawnHeight = 1f;
	public List<CheckPoint> checkPoints = new List<CheckPoint>();
	public List<RaceEventToggle> toggles = new List<RaceEventToggle>();
	public Texture overlayTexture;

	void Awake()
	{
		Instance = this;
		checkPoints.Sort((a, b) => a.id.CompareTo(b.id));
		UpdateTrackPoints();
	}

	void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}

	// Samples each surface at segmentsPerControlPoint even steps of its curve, both ends included,
	// and measures the distances along the samples.
	public void UpdateTrackPoints()
	{
		float distance = 0f;
		for (int index = 0; index < controlPoints.Length; index++)
		{
			List<TrackPointInfo> points = new List<TrackPointInfo>();
			for (int segment = 0; segment <= segmentsPerControlPoint; segment++)
			{
				TrackPointInfo point = Sample(index, segment, (float)segment / segmentsPerControlPoint);
				if (segment > 0)
					distance += (point.position - points[segment - 1].position).magnitude;
				point.distance = distance;
				points.Add(point);
			}
			controlPoints[index].points = points;
		}
		trackLength = distance;
	}

	// The point on the track's centre line nearest to position, with its distance in
	// [0, trackLength).
	public TrackPointInfo FindNearestTrackPoint(Vector3 position)
	{
		float best = float.MaxValue;
		int bestIndex = 0, bestSegment = 0;
		float bestFraction = 0f;
		for (int index = 0; index < controlPoints.Length; index++)
		{
			List<TrackPointInfo> points = controlPoints[index].points;
			for (int segment = 0; segment < points.Count - 1; segment++)
			{
				Vector3 a = points[segment].position;
				Vector3 ab = points[segment + 1].position - a;
				float lengthSquared = ab.sqrMagnitude;
				float fraction = lengthSquared > 0f ? Mathf.Clamp01(Vector3.Dot(position - a, ab) / lengthSquared) : 0f;
				float gap = (a + ab * fraction - position).sqrMagnitude;
				if (gap < best)
				{
					best = gap;
					bestIndex = index;
					bestSegment = segment;
					bestFraction = fraction;
				}
			}
		}
		return PointOnSegment(bestIndex, bestSegment, bestFraction);
	}

	// A new track point at a distance along the track, wrapped into [0, trackLength).
	public TrackPointInfo GetTrackPointAtDistance(float distance)
	{
		distance %= trackLength;
		if (distance < 0f)
			distance += trackLength;

		int index = controlPoints.Length - 1;
		while (index > 0 && controlPoints[index].FirstPoint.distance > distance)
			index--;

		List<TrackPointInfo> points = controlPoints[index].points;
		int low = 0, high = points.Count - 2;
		while (low < high)
		{
			int middle = (low + high + 1) / 2;
			if (points[middle].distance <= distance)
				low = middle;
			else
				high = middle - 1;
		}
		float span = points[low + 1].distance - points[low].distance;
		float fraction = span > 0f ? Mathf.Clamp01((distance - points[low].distance) / span) : 0f;
		TrackPointInfo point = PointOnSegment(index, low, fraction);
		point.distance = distance;
		return point;
	}

	// The surface frame at a distance along the track and a rotation (0..1 of a turn) around it, in
	// world space; with surfacePoint, on the surface rather than on the centre line.
	public VectorTransform GetTransformAtDistance(float distance, float rotation, bool surfacePoint)
	{
		TrackPointInfo point = GetTrackPointAtDistance(distance);
		return controlPoints[point.index].Surface.GetTransformInfo(rotation, point.time, transform, surfacePoint);
	}

	TrackPointInfo PointOnSegment(int index, int segment, float fraction)
	{
		List<TrackPointInfo> points = controlPoints[index].points;
		TrackPointInfo a = points[segment];
		TrackPointInfo b = points[segment + 1];
		float distance = Mathf.Lerp(a.distance, b.distance, fraction);
		// The end of the loop is its start.
		if (distance >= trackLength)
			return Sample(0, 0, 0f);

		TrackPointInfo point = Sample(index, segment, Mathf.Lerp(a.time, b.time, fraction));
		point.distance = distance;
		return point;
	}

	// The centre-line point at t on a control point's surface, in world space; up is the surface's
	// up made square to the curve.
	TrackPointInfo Sample(int index, int segment, float t)
	{
		TrackSurface surface = controlPoints[index].Surface;
		Vector3 forward = surface.curve.Direction(t);
		Vector3 up = Quaternion.LookRotation(forward, surface.GetUpVector(t)) * Vector3.up;
		return new TrackPointInfo(index, segment, t, 0f,
			transform.TransformPoint(surface.curve.Position(t)),
			transform.TransformDirection(forward),
			transform.TransformDirection(up));
	}
}
