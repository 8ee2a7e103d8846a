/*
 * Models a tube-shaped track section around a curve and builds its mesh. GetTransformInfo and
 * GetSurfaceInto place points on the inner wall and measure a position's clearance from it, using
 * the radius that GetSize interpolates. GenerateMesh sweeps rings from RingVertices along the
 * curve for the inner wall. It optionally adds an outer wall, thicker by thickness, and end caps
 * from CrossSectionVertices, then combines the parts into one mesh. The UV maps for the interior,
 * exterior and caps are reset at the start of their part of each build.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SurfaceTunnel : TrackSurface
{
	/// <summary>
	/// When true, GenerateMesh adds a second wall at radius plus thickness.
	/// </summary>
	public bool exteriorMesh = false;

	/// <summary>
	/// Widens the exterior wall's radius and the ring that each end cap covers.
	/// </summary>
	public float thickness = 1f;

	public bool capStart = false;
	public UVMap uvCapStart;

	public bool capEnd = false;
	public UVMap uvCapEnd;

	/// <summary>
	/// GenerateMesh builds curveSegments + 1 rings of arcSegments + 1 vertices each; the defaults
	/// give 17 rings of 9, or 153 vertices.
	/// </summary>
	public int curveSegments = 16;
	public int arcSegments = 8;

	public UVMap uvExterior;

	public override SurfaceType SurfaceType
	{
		get { return SurfaceType.Tunnel; }
	}


	public override VectorTransform GetTransformInfo(float tx, float ty, Transform parent, bool surfacePoint = false)
	{
		VectorTransform vecTransform = new VectorTransform();

		// tx 0 becomes 0.5, where this GetArcNormal gives (0, -1). Up then points inward and the
		// surface point sits at the center plus the local up times the radius.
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
			// it's a tunnel.
			vecTransform.position = vecTransform.position + (-vecTransform.up * GetSize(ty));
		}

		return vecTransform;
	}

	/// <summary>
	/// Get the size (radius) of the tunnel at the specified T value.
	/// </summary>
	public override float GetSize(float t)
	{
		return MathUtility.Interpolate(sizeStart, sizeEnd, t, sizeInterpolationMode);
	}

	/// <summary>
	/// Generates the tunnel mesh.
	/// </summary>
	public override Mesh GenerateMesh(DetailLevel LOD, string name = "Generated Tunnel")
	{
		return GenerateMesh(name);
	}

	/// <summary>
	/// Negated, so t 0 gives (0, 1), 0.25 gives (1, 0) and 0.5 gives (0, -1). Rings therefore start
	/// at the top.
	/// </summary>
	private Vector2 GetArcNormal(float t)
	{
		float rad = (360f * t + 180f) * Mathf.Deg2Rad;
		return -new Vector2(Mathf.Sin(rad), Mathf.Cos(rad));
	}

	public override SurfaceInfo GetSurfaceInto(TrackPointInfo info, Vector3 position, float hoverHeight)
	{
		SurfaceInfo surfaceInfo = new SurfaceInfo();

		Vector3 dif = info.position - position;
		float mag = dif.magnitude;

		// The normal points from the position toward the axis. The clearance is the radius less
		// the distance from the center and the hover height: with radius 5, distance 3 and hover
		// 1, it is 1.
		surfaceInfo.normal = dif / mag;
		surfaceInfo.distance = GetSize(info.time) - mag - hoverHeight;

		return surfaceInfo;
	}

	public override Mesh GenerateMesh(string name = "Generated Tunnel")
	{
		List<MeshData> meshes = new List<MeshData>();

		MeshPatch tunnelMesh = new MeshPatch(curveSegments + 1, arcSegments + 1);
		MeshPatch tunnelExteriorMesh = new MeshPatch(curveSegments + 1, arcSegments + 1);

		// Resets the UV lists so each build starts from empty lists.
		uv.ClearUVs();

		for (int part = 0; part <= curveSegments; part++)
		{
			float t = part.PercentageOf(curveSegments);
			// Stacking whole rings in curve order matches the patch size set above.
			tunnelMesh.Vertices.AddRange(RingVertices(t, GetSize, NormalDirection.Flipped));
		}
		// Flipped normals and counter-clockwise winding make the inner wall face the axis.
		tunnelMesh.Triangulate(uv, TriangleWinding.CounterClockwise);
		meshes.Add(tunnelMesh);

		if (exteriorMesh)
		{
			uvExterior.ClearUVs();

			for (int part = 0; part <= curveSegments; part++)
			{
				float t = part.PercentageOf(curveSegments);
				// The lambda adds thickness to the interpolated radius. Normal direction and
				// clockwise winding make this wall face outward.
				tunnelExteriorMesh.Vertices.AddRange(RingVertices(t, x => GetSize(x) + thickness, NormalDirection.Normal));
			}
			tunnelExteriorMesh.Triangulate(uvExterior, TriangleWinding.Clockwise);
			meshes.Add(tunnelExteriorMesh);
		}

		if (capStart)
		{
			MeshStrip capStartMesh = new MeshStrip();
			uvCapStart.ClearUVs();
			// The start cap sits at t 0 with flipped direction; the end cap at t 1 uses the normal
			// direction.
			capStartMesh.Vertices.AddRange(CrossSectionVertices(0f, GetSize, uvCapStart, NormalDirection.Flipped));
			capStartMesh.Triangulate(TriangleWinding.CounterClockwise);
			meshes.Add(capStartMesh);
		}

		if (capEnd)
		{
			MeshStrip capEndMesh = new MeshStrip();
			uvCapEnd.ClearUVs();
			capEndMesh.Vertices.AddRange(CrossSectionVertices(1f, GetSize, uvCapEnd, NormalDirection.Normal));
			capEndMesh.Triangulate(TriangleWinding.CounterClockwise);
			meshes.Add(capEndMesh);
		}

		// All parts are merged into one mesh, which is built with optimisation and bounds
		// calculation.
		Mesh mesh = MeshData.Combine(meshes.ToArray()).BuildMesh(BuildMeshOptions.Optimize | BuildMeshOptions.CalculateBounds);
		mesh.name = name;
		return mesh;
	}

	protected delegate float RadiusFunction(float t);

	/// <summary>
	/// Each vertex sits at the curve point plus the rotated arc normal times the radius. The first
	/// and last vertex land on the same spot, because arc fractions 0 and 1 differ by a full turn.
	/// </summary>
	protected List<Vertex> RingVertices(float t, RadiusFunction rf, NormalDirection normalDirection)
	{
		List<Vertex> vertices = new List<Vertex>();

		Vector3 position = curve.Position(t);
		Vector3 forward = curve.Direction(t);
		Quaternion rotation = Quaternion.LookRotation(forward, GetUpVector(t));
		float radius = rf(t);
		for (int i = 0; i <= arcSegments; i++)
		{
			Vector2 arcPosition = GetArcNormal(i.PercentageOf(arcSegments));
			Vector3 up = rotation * arcPosition;
			Vector3 pos = position + up * radius;

			vertices.Add(new Vertex(pos, normalDirection.Apply(up.normalized)));
		}
		return vertices;
	}

	protected List<Vertex> ArcCapVertices(float t, RadiusFunction rf, NormalDirection nd)
	{
		List<Vertex> vertices = new List<Vertex>();

		Vector3 position = curve.Position(t);
		Vector3 forward = curve.Direction(t);
		Quaternion rotation = Quaternion.LookRotation(forward, GetUpVector(t));

		Vector3 arcEnd1 = rotation * nd.Apply(GetArcNormal(0f));
		Vector3 arcEnd2 = rotation * nd.Apply(GetArcNormal(1f));

		Vector3 arcPosition1 = position + arcEnd1 * rf(t);
		Vector3 arcPosition2 = position + arcEnd2 * rf(t);

		Vector3 normal = Vector3.Cross((arcPosition2 - arcPosition1).normalized, forward);
		vertices.Add(new Vertex(arcPosition1, normal));
		vertices.Add(new Vertex(arcPosition2, normal));

		return vertices;
	}

	/// <summary>
	/// Emits an inner and outer vertex for each arc step, at r and r + thickness, giving 2 ×
	/// (arcSegments + 1) vertices. All share the forward direction as their normal. In the UVs, u
	/// is 0 inside and 1 outside, and v follows the arc fraction.
	/// </summary>
	protected List<Vertex> CrossSectionVertices(float t, RadiusFunction rf, UVMap uvMap, NormalDirection normalDirection)
	{
		List<Vertex> vertices = new List<Vertex>();

		float r = rf(t);

		Vector3 position = curve.Position(t);
		Vector3 forward = normalDirection.Apply(curve.Direction(t));
		Quaternion rotation = Quaternion.LookRotation(forward, GetUpVector(t));

		for (int i = 0; i < arcSegments + 1; i++)
		{
			float time = i.PercentageOf(arcSegments);
			Vector2 arcPosition = GetArcNormal(time);
			Vector3 arcNormal = rotation * arcPosition;
			Vector3 arcPos = position + arcNormal * (r + thickness);
			Vector3 arcPosInside = position + arcNormal * r;

			Vector2 uv1 = new Vector2(0f, time);
			Vector2 uv2 = new Vector2(1f, time);

			// The enabled channels choose the constructor. FirstAndLightmap passes map 2 with
			// isLightmapUV true, so it lands in the vertex's uv2.
			switch (uvMap.Channels)
			{
				case UVChannels.None:
					vertices.Add(new Vertex(arcPosInside, forward));
					vertices.Add(new Vertex(arcPos, forward));
					break;

				case UVChannels.First:
					vertices.Add(new Vertex(arcPosInside, forward, uvMap[0].MapToRect(uv1)));
					vertices.Add(new Vertex(arcPos, forward, uvMap[0].MapToRect(uv2)));
					break;

				case UVChannels.FirstAndSecond:
					vertices.Add(new Vertex(arcPosInside, forward, uvMap[0].MapToRect(uv1), uvMap[1].MapToRect(uv1), false));
					vertices.Add(new Vertex(arcPos, forward, uvMap[0].MapToRect(uv2), uvMap[1].MapToRect(uv2), false));
					break;

				case UVChannels.FirstAndLightmap:
					vertices.Add(new Vertex(arcPosInside, forward, uvMap[0].MapToRect(uv1), uvMap[2].MapToRect(uv1), true));
					vertices.Add(new Vertex(arcPos, forward, uvMap[0].MapToRect(uv2), uvMap[2].MapToRect(uv2), true));
					break;

				case UVChannels.All:
					vertices.Add(new Vertex(arcPosInside, forward, uvMap[0].MapToRect(uv1), uvMap[1].MapToRect(uv1), uvMap[2].MapToRect(uv1)));
					vertices.Add(new Vertex(arcPos, forward, uvMap[0].MapToRect(uv2), uvMap[1].MapToRect(uv2), uvMap[2].MapToRect(uv2)));
					break;
			}
		}

		return vertices;
	}

	public override void DrawGizmos(Matrix4x4 matrix, Color? curveColor, Color? startCapColor, Color? endCapColor)
	{
		// Gizmos.matrix is global state, so it is saved and restored to keep later gizmo drawing
		// unaffected.
		Matrix4x4 cachedMatrix = Gizmos.matrix;
		Gizmos.matrix = matrix;

		if (curveColor != null)
		{
			DebugUtility.DrawCurve(curve, curveColor.Value, curveSegments);
		}

		if (startCapColor != null)
		{
			DebugUtility.DrawCircle(curve.Position(0f), Quaternion.identity, GetSize(0), startCapColor, arcSegments);
		}

		if (endCapColor != null)
		{
			// The start circle uses identity, so the end circle is rotated by the end rotation
			// relative to the start.
			DebugUtility.DrawCircle(curve.Position(1f), Quaternion.Inverse(startRotation) * endRotation, GetSize(1), endCapColor, arcSegments);
		}

		Gizmos.matrix = cachedMatrix;
	}
}
