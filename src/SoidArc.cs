/*
 * Describes a solid tube swept along the inherited curve, whose circular cross-section has radius
 * GetSize(t) and is oriented by the curve direction and GetUpVector(t). GenerateMesh samples rings
 * along the curve into a grid patch, optionally adds a strip along the arc's two ends and flat fan
 * caps at the start and end, and combines them into one Unity mesh. GetTransformInfo and
 * GetSurfaceInto answer placement and distance queries against the same ring geometry.
 */
using UnityEngine;
using QuateTix;
using System;
using System.Collections.Generic;

[Serializable]
public class SoidArc : TrackSurface {
	protected delegate float RadiusFunction(float t);
	
	public float arcStart = 0;
	public float arcEnd = 360; // degrees
	
	public int curveSegments = 16;
	public int arcSegments = 8;
	
	public bool capStart = false;
	public bool capEnd = false;
	public bool capArc = false;
	
	public UVMap uvCapStart;
	public UVMap uvCapEnd;
	public UVMap uvCapArc;
    
    public SoidArc() {
	}
    
    public override SurfaceType SurfaceType {
		get { return SurfaceType.Solid; }
	}

    /// <summary>
    /// tx picks the angle around the ring and ty the point along the curve; the 0.5 shift and wrap
    /// make tx 0 face local up: 0 becomes 0.5, angle 360°, normal (0, 1), while tx 0.8 becomes 1.3
    /// and wraps to 0.3.
    /// </summary>
    public override VectorTransform GetTransformInfo(float tx, float ty, Transform parent, bool surfacePoint = false) {
		VectorTransform vectorTransform = new VectorTransform();
		tx += 0.5f;
		while (tx > 1) { tx--; }
		while (tx < 0) { tx++; }
		
		Vector3 forward = curve.Direction(ty);
		Quaternion rotation = Quaternion.LookRotation(forward, GetUpVector(ty));
		Vector3 referenceNormal = (rotation * (Vector3)GetArcNormal(tx)).normalized;
		
		vectorTransform.forward = parent.TransformDirection(forward);
		vectorTransform.up = parent.TransformDirection(referenceNormal);
		
		vectorTransform.position = parent.TransformPoint(curve.Position(ty));
		
		if (surfacePoint) {
			vectorTransform.position += vectorTransform.up * GetSize(ty);
		}
		
		return vectorTransform;
	}
	
	public override float GetSize (float t) {
	    return MathUtility.Interpolate( this.sizeStart, this.sizeEnd, t, sizeInterpolationMode);
	}
	
	public override Mesh GenerateMesh(DetailLevel LOD, string name = "Generated Solid") {
	    return GenerateMesh(name);
	}
	
	/// <summary>
	/// Maps a fraction of a full turn to a direction at 360t + 180 degrees as (sin, cos): t 0 gives
	/// (0, -1), t 0.25 gives (-1, 0), t 0.5 gives (0, 1) and t 1 returns to (0, -1).
	/// </summary>
	private Vector2 GetArcNormal(float t) {
		float rad = (360 * t + 180) * Mathf.Deg2Rad;
		return new Vector2(Mathf.Sin(rad), Mathf.Cos(rad));
	}
	
	/// <summary>
	/// info.position is taken as the ring centre; the normal points from it toward position, and
	/// distance is how far position lies beyond radius plus hoverHeight, negative when closer: 3
	/// units away, radius 1, hover 0.5 gives 1.5.
	/// </summary>
	public override SurfaceInfo GetSurfaceInto(TrackPointInfo info, Vector3 position, float hoverHeight) {
		SurfaceInfo surfaceInfo;
		
		surfaceInfo = new SurfaceInfo();
		
		Vector3 offset = info.position - position;
		float dist = offset.magnitude;
		
		surfaceInfo.normal = -offset / dist;
		surfaceInfo.distance = dist - GetSize(info.time) - hoverHeight;
		
		return surfaceInfo;
	}
	
	
	public override Mesh GenerateMesh(string name = "Generated Solid") {
		uv.uv0.ClearUVs();
		uv.uv1.ClearUVs();
		uv.uv2.ClearUVs();
		
		//  Each of these meshes will have its own UVs.
		List<MeshData> meshes = new List<MeshData>();
		
		// One patch row per curve sample and one column per arc step: curveSegments 16 and
		// arcSegments 8 give 17 rings of 9 vertices, matching the inclusive loops below.
		MeshPatch main = new MeshPatch(curveSegments + 1, arcSegments + 1);
		MeshStrip arcCap = new MeshStrip();
		
		for (int t = 0; t <= curveSegments; t++) {
			float progress = t.PercentageOf(curveSegments);
			
			// Main arc
			main.Vertices.AddRange( RingVertices(progress, GetSize, NormalDirection.Normal) );
			
			if (capArc) {
				arcCap.Vertices.AddRange( ArcCapVertices(progress, GetSize, NormalDirection.Normal));
			}
		}
		
		// Main Arc
		main.Triangulate(uv, TriangleWinding.Clockwise);
		meshes.Add(main);
		
		// Optional arc cap
		if (capArc) {
			arcCap.Triangulate(uvCapArc, TriangleWinding.Clockwise);
			meshes.Add(arcCap);
		}
		
		// The start cap uses a flipped normal and clockwise winding, the end cap the plain normal
		// and counter-clockwise winding, so the two fans face opposite ways along the curve.
		if (capStart) {
			//  Start cap
			MeshFan startCap = new MeshFan();
			startCap.Vertices.AddRange(
				CrossSectionVertices(0, GetSize, uvCapStart, NormalDirection.Flipped, TriangleWinding.Clockwise)
			);
			startCap.Triangulate(TriangleWinding.Clockwise);
			meshes.Add(startCap);
		}
		
		if (capEnd) {
			//  End cap
			MeshFan endCap = new MeshFan();
			endCap.Vertices.AddRange(
				CrossSectionVertices(1, GetSize, uvCapEnd, NormalDirection.Normal, TriangleWinding.CounterClockwise)
			);
			endCap.Triangulate(TriangleWinding.CounterClockwise);
			meshes.Add(endCap);
		}
		
		Mesh generatedMesh = MeshData.Combine(meshes.ToArray()).BuildMesh(BuildMeshOptions.Optimize | BuildMeshOptions.CalculateBounds);
		generatedMesh.name = name;
		return generatedMesh;
	}
	
	/// <summary>
	/// Each of the arcSegments + 1 vertices sits rf(t) from curve.Position(t) along the arc normal
	/// rotated into the curve's frame, and that direction, normalized, is its normal.
	/// </summary>
	protected List<Vertex> RingVertices(float t, RadiusFunction rf, NormalDirection normalDirection) {
		List<Vertex> cross = new List<Vertex>();
		
		Vector3 position = curve.Position(t);
		Vector3 forward = curve.Direction(t);
		Quaternion rotation = Quaternion.LookRotation(forward, GetUpVector(t));
		float radius = rf(t);
		for (int arcStep = 0; arcStep <= arcSegments; arcStep++) {
			Vector3 arcNormal = normalDirection.Apply( (Vector3)GetArcNormal(arcStep.PercentageOf(arcSegments)) );
			Vector3 extrudedNormal = rotation * arcNormal;
			Vector3 p = position + extrudedNormal * radius;
			cross.Add( new Vertex(p, extrudedNormal.normalized) );
			
		}
		
		return cross;
	}


	/// <summary>
	/// Gives the two ring points at arc fractions 0 and 1, sharing a normal perpendicular to both
	/// their chord and the curve direction, for the strip GenerateMesh builds from them.
	/// </summary>
	protected List<Vertex> ArcCapVertices(float t, RadiusFunction rf, NormalDirection nd) {
		List<Vertex> cross = new List<Vertex>();

		Vector3 position = curve.Position(t);
		Vector3 forward = curve.Direction(t);
		Quaternion rotation = Quaternion.LookRotation(forward, GetUpVector(t));
        Vector3 n1 = rotation * nd.Apply((Vector3)GetArcNormal(0));
        Vector3 n2 = rotation * nd.Apply((Vector3)GetArcNormal(1));
        
        Vector3 p1 = position + n1 * rf(t);
        Vector3 p2 = position + n2 * rf(t);
        Vector3 normal = Vector3.Cross( (p2 - p1).normalized, forward );
        
        cross.Add( new Vertex(p1,  normal) );
        cross.Add( new Vertex(p2,  normal) );
        return cross;
	}

	
	protected List<Vertex> CrossSectionVertices(float t, RadiusFunction rf, UVMap uvMap, NormalDirection normalDirection, TriangleWinding winding) {
		List<Vertex> cross = new List<Vertex>();

		float radius = rf(t);
		Vector3 position = curve.Position(t);
		Vector3 forward = normalDirection.Apply(curve.Direction(t));
		// The rotation uses the unflipped direction so the cap rim lines up with RingVertices at
		// the same t; only the flat normal in forward is flipped.
		Quaternion rotation = Quaternion.LookRotation(curve.Direction(t), GetUpVector(t));

		Vector2 UVOffset = Vector2.one * 0.5f;

		//  Generate the circle bit of the cap.
		for (var arcStep = 0; arcStep < arcSegments + 1; arcStep++) {
			Vector2 localNormal = GetArcNormal(arcStep.PercentageOf(arcSegments));
			Vector3 extrudedNormal = rotation * (Vector3)localNormal;
			Vector3 p = position + extrudedNormal * radius;
			// The circle direction is mapped into the 0..1 square around its centre, e.g. (0, -1)
			// gives (0.5, 0), and each enabled channel maps that into its own rect.
			Vector2 uv = UVOffset + localNormal * 0.5f;
			uv.x = winding.ApplyForUV(uv.x);
			
			switch (uvMap.Channels) {
				case UVChannels.None:
					cross.Add( new Vertex(p, forward) );
					break;
				case UVChannels.First:
					//  Unwrap around center of cap to cover entire UV rectangle
					cross.Add( new Vertex(p, forward, uvMap[0].MapToRect(uv)) );
					break;
				case UVChannels.FirstAndSecond:
					//  Unwrap around center of cap to cover entire UV rectangle
					cross.Add( new Vertex(p, forward, uvMap[0].MapToRect(uv), uvMap[1].MapToRect(uv), false) );
					break;
				case UVChannels.FirstAndLightmap:
					//  Unwrap around center of cap to cover entire UV rectangle
					cross.Add( new Vertex(p, forward, uvMap[0].MapToRect(uv), uvMap[2].MapToRect(uv), true));
					break;
				case UVChannels.All:
					cross.Add( new Vertex(p, forward, uvMap[0].MapToRect(uv), uvMap[1].MapToRect(uv), uvMap[2].MapToRect(uv)));
					break;					
			}
		}
		
		
		return cross;
	}
 
    public override void DrawGizmos(Matrix4x4 matrix, Color? curveColor, Color? startCapColor, Color? endCapColor) {
        Matrix4x4 origMatrix = Gizmos.matrix;
        // The caller's matrix applies only while drawing; the old one is restored, and the end
        // circle is turned by endRotation relative to startRotation.
        Gizmos.matrix = matrix;
        
        if (curveColor != null) {
        	DebugUtility.DrawCurve(curve, curveColor.Value, curveSegments, true);
        }
        
        if (startCapColor != null) {
	        DebugUtility.DrawCircle(curve.Position(0), Quaternion.identity, GetSize(0), startCapColor, arcSegments, true);
        }
        
        if (endCapColor != null) {
	        DebugUtility.DrawCircle(curve.Position(1), Quaternion.Inverse(startRotation) * endRotation, GetSize(1), endCapColor, arcSegments, true);
        }
        
        
        Gizmos.matrix = origMatrix;
    }
}
