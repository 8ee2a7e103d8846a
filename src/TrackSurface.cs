/*
 * Abstract base for a track section laid along a curve. It holds the curve, the start and end
 * rotations, the size range and the UV map, and declares placement, size, surface query, mesh and
 * gizmo methods that the tunnel and transition surfaces override.
 */
using System;
using UnityEngine;


[Serializable]
public abstract class TrackSurface : GameData
{
	public CubicBezier curve;
	public Quaternion startRotation;
	public Quaternion endRotation;

	public bool IsSolid = true;

	/// <summary>
	/// Linear(0, 1, 1, 1) is flat at 1 over 0..1.
	/// </summary>
	public AnimationCurve rotationFactor = AnimationCurve.Linear(0f, 1f, 1f, 1f);
	public AnimationCurve hoverFactor = AnimationCurve.Linear(0f, 1f, 1f, 1f);
	public AnimationCurve steerFactor = AnimationCurve.Linear(0f, 1f, 1f, 1f);

	public float sizeStart = 5f;
	public float sizeEnd = 5f;
	public InterpolationMode sizeInterpolationMode = InterpolationMode.Smooth;
	public UVMap uv;

	public abstract SurfaceType SurfaceType { get; }


	protected TrackSurface()
	{
	}

	/// <summary>
	/// Blends the start and end rotations by t and turns world up with the result. Quaternion.Lerp
	/// clamps t, so values outside 0..1 act like the nearer end.
	/// </summary>
	public Vector3 GetUpVector(float t)
	{
		return Quaternion.Lerp(startRotation, endRotation, t) * Vector3.up;
	}

	public Vector3 GetGravityVector()
	{
		return Vector3.zero;
	}

	public abstract VectorTransform GetTransformInfo(float tx, float ty, Transform parent, bool surfacePoint = false);

	/// <summary>
	/// Get the size of this surface (either radius for tunnel, or height off track for solid type) at the specified t value along the surface.
	/// </summary>
	public abstract float GetSize(float ty);

	public abstract Mesh GenerateMesh(DetailLevel LOD, string name = "Generated Mesh");

	public abstract Mesh GenerateMesh(string name = "Generated Mesh");

	public struct SurfaceInfo
	{
		public float distance;
		public Vector3 normal;
	}

	public abstract SurfaceInfo GetSurfaceInto(TrackPointInfo info, Vector3 position, float hoverHeight);
	public abstract void DrawGizmos(Matrix4x4 matrix, Color? curveColor, Color? startCapColor, Color? endCapColor);
}
