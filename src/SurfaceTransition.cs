/*
 * Describes a track section whose cross-section changes from one surface kind (from) to another
 * (to). GetTransformInfo routes each from/to pair to a placement helper. Each helper turns tx
 * around the ring and ty along the curve into a world position with up and forward vectors.
 * GetSurfaceInto works out a solid or tunnel distance and normal for both ends and blends them by
 * the point's track time. DrawGizmos samples the curve, looks up the nearest point on the scene's
 * Track, and draws the blended surface offset as debug lines.
 */
using UnityEngine;


[System.Serializable]
public class SurfaceTransition : TrackSurface
{
	public SurfaceType from;
	public SurfaceType to;
	public int curveSegments = 16;

	public override SurfaceType SurfaceType
	{
		get { return SurfaceType.Transition; }
	}

	public SurfaceTransition()
	{
	}


	/// <summary>
	/// Solid/Tunnel pairs go to a helper, and every other pair returns null. Pairs that involve
	/// Transition, or an unknown value, also log an error first.
	/// </summary>
	public override VectorTransform GetTransformInfo(float tx, float ty, Transform parent, bool surfacePoint = false)
	{
		switch (from)
		{
			case SurfaceType.Solid:
				switch (to)
				{
					case SurfaceType.Solid:
						return GetSolidTransform(tx, ty, parent, surfacePoint);
					case SurfaceType.Tunnel:
						return GetSolidToTunnelTransform(tx, ty, parent, surfacePoint);
					case SurfaceType.Flat:
						return null;
					case SurfaceType.Transition:
						Debug.LogError("Transiton to another transition not supported");
						return null;
					default:
						Debug.LogError("Unknown Transition To " + to);
						return null;
				}

			case SurfaceType.Tunnel:
				switch (to)
				{
					case SurfaceType.Solid:
						return GetTunnelToSolidTransform(tx, ty, parent, surfacePoint);
					case SurfaceType.Tunnel:
						return GetTunnelTransform(tx, ty, parent, surfacePoint);
					case SurfaceType.Flat:
						return null;
					case SurfaceType.Transition:
						Debug.LogError("Transiton to another transition not supported");
						return null;
					default:
						Debug.LogError("Unknown Transition To " + to);
						return null;
				}

			case SurfaceType.Flat:
				switch (to)
				{
					case SurfaceType.Solid:
						return null;
					case SurfaceType.Tunnel:
						return null;
					case SurfaceType.Flat:
						return null;
					case SurfaceType.Transition:
						Debug.LogError("Transiton to another transition not supported");
						return null;
					default:
						Debug.LogError("Unknown Transition To " + to);
						return null;
				}

			case SurfaceType.Transition:
				Debug.LogError("Transiton from another transition not supported");
				return null;
			default:
				Debug.LogError("Unknown Transition From " + from);
				return null;
		}
	}

	VectorTransform GetSolidTransform(float tx, float ty, Transform parent, bool surfacePoint)
	{
		VectorTransform vecTransform = new VectorTransform();

		// Shifting by half a turn and wrapping keeps tx within 0..1. For example, 0.75 becomes
		// 1.25 and then 0.25, and -0.3 becomes 0.2. Exactly 1 is kept, and tx 0 becomes 0.5, which
		// GetArcNormal maps to (0, 1), the local up.
		tx += .5f;
		while (tx>1f) tx--;
		while (tx<0f) tx++;

		Vector3 forward = curve.Direction(ty);
		// The rotation aligns with the curve direction and the blended up vector, so the 2D arc
		// normal is turned into the plane across the curve.
		Quaternion rotation = Quaternion.LookRotation(forward, GetUpVector(ty));
		Vector3 up = (rotation * GetArcNormal(tx)).normalized;

		vecTransform.forward = parent.TransformDirection(forward);
		vecTransform.up = parent.TransformDirection(up);
		vecTransform.position = parent.TransformPoint(curve.Position(ty));

		if (surfacePoint)
		{
			// The vecTransform.position is the center of the track.
			// The surface point is the point on the track surface as if
			// it's a solid.
			vecTransform.position = vecTransform.position + (vecTransform.up * GetSize(ty));
		}

		return vecTransform;
	}

	VectorTransform GetTunnelTransform(float tx, float ty, Transform parent, bool surfacePoint)
	{
		VectorTransform vecTransform = new VectorTransform();

		tx += .5f;
		while (tx>1f) tx--;
		while (tx<0f) tx++;

		Vector3 forward = curve.Direction(ty);
		Quaternion rotation = Quaternion.LookRotation(forward, GetUpVector(ty));
		// Negating makes up point inward, toward the axis. For tx 0 the arc normal (0, 1) gives up
		// = -localUp, so the surface point below sits at the center plus localUp times the size.
		Vector3 up = (-(rotation * GetArcNormal(tx)).normalized);

		vecTransform.forward = parent.TransformDirection(forward);
		vecTransform.up = parent.TransformDirection(up);
		vecTransform.position = parent.TransformPoint(curve.Position(ty));

		if (surfacePoint)
		{
			// The vecTransform.position is the center of the track.
			// The surface point is the point on the track surface as if
			// it's a tunnel.
			vecTransform.position = vecTransform.position - (vecTransform.up * GetSize(ty));
		}

		return vecTransform;
	}

	/// <summary>
	/// Both mixed transitions use the same math as the solid placement: up points outward and the
	/// surface point is one size above the center.
	/// </summary>
	VectorTransform GetSolidToTunnelTransform(float tx, float ty, Transform parent, bool surfacePoint)
	{
		VectorTransform vecTransform = new VectorTransform();

		tx += .5f;
		while (tx>1f) tx--;
		while (tx<0f) tx++;

		Vector3 forward = curve.Direction(ty);
		Quaternion rotation = Quaternion.LookRotation(forward, GetUpVector(ty));
		Vector3 up = (rotation * GetArcNormal(tx)).normalized;

		vecTransform.forward = parent.TransformDirection(forward);
		vecTransform.up = parent.TransformDirection(up);
		vecTransform.position = parent.TransformPoint(curve.Position(ty));

		if (surfacePoint)
		{
			// The vecTransform.position is the center of the track.
			// The surface point is the point on the track surface as if
			// it's a solid.
			vecTransform.position = vecTransform.position + (vecTransform.up * GetSize(ty));
		}

		return vecTransform;
	}

	VectorTransform GetTunnelToSolidTransform(float tx, float ty, Transform parent, bool surfacePoint)
	{
		VectorTransform vecTransform = new VectorTransform();

		tx += .5f;
		while (tx>1f) tx--;
		while (tx<0f) tx++;

		Vector3 forward = curve.Direction(ty);
		Quaternion rotation = Quaternion.LookRotation(forward, GetUpVector(ty));
		Vector3 up = (rotation * GetArcNormal(tx)).normalized;

		vecTransform.forward = parent.TransformDirection(forward);
		vecTransform.up = parent.TransformDirection(up);
		vecTransform.position = parent.TransformPoint(curve.Position(ty));

		if (surfacePoint)
		{
			// The vecTransform.position is the center of the track.
			// The surface point is the point on the track surface as if
			// it's a solid.
			vecTransform.position = vecTransform.position + (vecTransform.up * GetSize(ty));
		}

		return vecTransform;
	}

	public override float GetSize(float t)
	{
		return MathUtility.Interpolate(sizeStart, sizeEnd, t, sizeInterpolationMode);
	}

	public override Mesh GenerateMesh(DetailLevel LOD, string name = "Generated Transition")
	{
		return GenerateMesh(name);
	}

	/// <summary>
	/// Maps t in 0..1 to one full turn starting at 180 degrees. t 0 gives (0, -1), 0.25 gives (-1,
	/// 0) and 0.5 gives (0, 1), and t 1 repeats t 0.
	/// </summary>
	private Vector2 GetArcNormal(float t)
	{
		float rad = (360f * t + 180f) * Mathf.Deg2Rad;
		return new Vector2(Mathf.Sin(rad), Mathf.Cos(rad));
	}

	public override SurfaceInfo GetSurfaceInto(TrackPointInfo info, Vector3 position, float hoverHeight)
	{
		SurfaceInfo surfaceInfo = new SurfaceInfo();

		// dif runs from the queried position to the track center, so its length is the distance
		// from the center.
		Vector3 dif = info.position - position;
		float mag = dif.magnitude;

		Vector3 dirFrom;
		Vector3 dirTo;
		float distFrom;
		float distTo;

		switch (from)
		{
			case SurfaceType.Solid:
				// For a solid, the normal points from the center out toward the position. The
				// distance is the gap above the surface less the hover height: with size 5, hover
				// 1 and length 8, the distance is 2.
				dirFrom = -dif / mag;
				distFrom = mag - GetSize(info.time) - hoverHeight;
				break;
			case SurfaceType.Tunnel:
				// For a tunnel, the normal points toward the axis. With size 5, length 3 and hover
				// 1, the clearance is 1.
				dirFrom = dif / mag;
				distFrom = GetSize(info.time) - mag - hoverHeight;
				break;
			case SurfaceType.Flat:
				// Flat and unknown kinds give world up and a fixed distance of 1.
				dirFrom = Vector3.up;
				distFrom = 1f;
				break;
			default:
				dirFrom = Vector3.up;
				distFrom = 1f;
				break;
		}

		switch (to)
		{
			case SurfaceType.Solid:
				dirTo = -dif / mag;
				distTo = mag - GetSize(info.time) - hoverHeight;
				break;
			case SurfaceType.Tunnel:
				dirTo = dif / mag;
				distTo = GetSize(info.time) - mag - hoverHeight;
				break;
			case SurfaceType.Flat:
				dirTo = Vector3.up;
				distTo = 1f;
				break;
			default:
				dirTo = Vector3.up;
				distTo = 1f;
				break;
		}

		// At time 0 these give exactly the from values and at time 1 the to values. SmoothStep
		// eases the distance in between, so at time 0.5 it is the midpoint.
		surfaceInfo.normal = Vector3.Slerp(dirFrom, dirTo, info.time).normalized;
		surfaceInfo.distance = Mathf.SmoothStep(distFrom, distTo, info.time);

		return surfaceInfo;
	}

	public override Mesh GenerateMesh(string name = "Generated Tunnel")
	{
		return null;
	}

	public override void DrawGizmos(Matrix4x4 matrix, Color? curveColor, Color? startCapColor, Color? endCapColor)
	{
		Track track = UnityEngine.Object.FindObjectOfType<Track>();
		// Sampling depends on the scene's Track for nearest-point lookups, so nothing is drawn
		// without one.
		if (track == null)
			return;

		int segments = 10;

		Vector3 startPos = matrix.MultiplyPoint3x4(curve.Position(0f));
		Vector3 endPos = startPos;
		Vector3 prevLine1 = Vector3.zero;
		Vector3 prevLine2 = Vector3.zero;

		for (int i = 1; i <= segments; i++)
		{
			float t = i.PercentageOf(segments);

			// Each sample is offset from the curve by the start up vector (t 0) times the size at
			// t, then moved through the matrix.
			endPos = curve.Position(t) + (GetUpVector(0f) * GetSize(t));
			endPos = matrix.MultiplyPoint3x4(endPos);
			startPos = endPos;

			// Lines are drawn only when the nearest control point owns this surface, so samples
			// that fall on neighbouring sections are skipped.
			TrackPointInfo info = track.FindNearestTrackPoint(startPos);
			TrackControlPoint current = track.controlPoints[info.index];
			if (current.Surface == this)
			{
				// The hover height is 1. The red line shows the normal scaled by distance, and the
				// green line joins it to the previous sample's end, which prevLine1 carries
				// between iterations.
				var surfInfo = GetSurfaceInto(info, startPos, 1f);
				prevLine2 = startPos + (surfInfo.normal * surfInfo.distance);
				Debug.DrawLine(startPos, prevLine2, Color.red);
				Debug.DrawLine(prevLine1, prevLine2, Color.green);
				prevLine1 = prevLine2;
			}
		}
	}
}
