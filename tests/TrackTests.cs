using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// The track geometry: the track's queries on a small closed loop, the surface meshes, the
/// poly-line and the decal clipping.
public class TrackTests : EngineTest
{
	// A circle of radius r in the xz plane as four quarter arcs (Bezier handles at 0.5523 r),
	// driven anticlockwise seen from above, each a solid tube of the given radius.
	public static Track BuildRing(float r, float tube)
	{
		var corners = new[] { new Vector3(r, 0, 0), new Vector3(0, 0, r), new Vector3(-r, 0, 0), new Vector3(0, 0, -r) };
		var points = new List<TrackControlPoint>();
		for (int i = 0; i < 4; i++)
		{
			Vector3 a = corners[i], b = corners[(i + 1) % 4];
			Vector3 ta = new Vector3(-a.z, 0, a.x) / r, tb = new Vector3(-b.z, 0, b.x) / r;
			var arc = new SoidArc
			{
				curve = new CubicBezier(a, a + ta * 0.5523f * r, b - tb * 0.5523f * r, b),
				startRotation = Quaternion.identity,
				endRotation = Quaternion.identity,
				sizeStart = tube,
				sizeEnd = tube
			};
			points.Add(new TrackControlPoint(arc));
		}
		var track = new GameObject("Track").AddComponent<Track>();
		track.controlPoints = points.ToArray();
		return track;
	}

	[Fact]
	public void TrackAnswersNearestPointDistanceAndPoseOnAClosedLoop()
	{
		Runtime.BeginBuild();
		Track track = BuildRing(10, 2);
		Runtime.EndBuild();

		Assert.Same(track, Track.Instance);
		Assert.Equal(62.83f, track.trackLength, 1);

		// A point off the loop maps onto the nearest point of the centre line, a quarter round.
		TrackPointInfo near = track.FindNearestTrackPoint(new Vector3(-0.5f, 3, 13));
		Assert.Equal(1, near.index);
		Assert.InRange(near.distance, 16.0f, 16.2f);
		Assert.True((near.position - new Vector3(-0.38f, 0, 9.99f)).magnitude < 0.1f);

		// Distances wrap over the loop, and each query gives a fresh point.
		TrackPointInfo a = track.GetTrackPointAtDistance(5);
		TrackPointInfo b = track.GetTrackPointAtDistance(track.trackLength + 5);
		Assert.NotSame(a, b);
		Assert.True((a.position - b.position).magnitude < 0.01f);
		Assert.Equal(5f, b.distance, 2);

		// Turn 0 is the top of the solid tube, half a turn its underside.
		VectorTransform top = track.GetTransformAtDistance(0, 0, true);
		VectorTransform under = track.GetTransformAtDistance(0, 0.5f, true);
		Assert.True((top.position - new Vector3(10, 2, 0)).magnitude < 0.01f);
		Assert.True((under.position - new Vector3(10, -2, 0)).magnitude < 0.01f);
		Assert.True(Vector3.Dot(top.forward, Vector3.forward) > 0.99f);
	}

	static void AssertWindingMatchesNormals(Mesh mesh)
	{
		Vector3[] v = mesh.vertices, n = mesh.normals;
		int[] t = mesh.triangles;
		for (int i = 0; i < t.Length; i += 3)
		{
			Vector3 face = Vector3.Cross(v[t[i + 1]] - v[t[i]], v[t[i + 2]] - v[t[i]]);
			if (face.sqrMagnitude < 1e-8f) continue;
			Assert.True(Vector3.Dot(face, n[t[i]] + n[t[i + 1]] + n[t[i + 2]]) > 0f, "triangle " + i / 3 + " faces against its normals");
		}
	}

	[Fact]
	public void SurfaceMeshesHaveTheirCountsAndNormalsAgreeingWithTheWinding()
	{
		var curve = new CubicBezier(Vector3.zero, new Vector3(0, 0, 10), new Vector3(0, 0, 20), new Vector3(0, 0, 30));
		var solid = new SoidArc { curve = curve, startRotation = Quaternion.identity, endRotation = Quaternion.identity, sizeStart = 3, sizeEnd = 3, uv = new UVMap(new UVData(true)) };
		Mesh solidMesh = solid.GenerateMesh();
		Assert.Equal(153, solidMesh.vertices.Length);
		Assert.Equal(256 * 3, solidMesh.triangles.Length);
		AssertWindingMatchesNormals(solidMesh);
		// Outward: each normal points away from the tube's axis.
		for (int i = 0; i < solidMesh.vertices.Length; i++)
		{
			Vector3 v = solidMesh.vertices[i];
			Assert.True(Vector3.Dot(solidMesh.normals[i], new Vector3(v.x, v.y, 0)) > 0f);
		}
		// Capped, each cap faces out along its normals and the start cap's uv fills its rect.
		solid.capStart = solid.capEnd = true;
		solid.uvCapStart = new UVMap(new UVData(true, new Rect(0.5f, 0, 0.5f, 1)));
		solid.uvCapEnd = new UVMap(new UVData(true));
		Mesh capped = solid.GenerateMesh();
		AssertWindingMatchesNormals(capped);
		for (int i = 0; i < capped.vertices.Length; i++)
			if (capped.normals[i].z < -0.5f) Assert.InRange(capped.uv[i].x, 0.5f, 1f);

		var tunnel = new SurfaceTunnel { curve = curve, startRotation = Quaternion.identity, endRotation = Quaternion.identity, sizeStart = 3, sizeEnd = 3, uv = new UVMap(new UVData(true)) };
		Mesh tunnelMesh = tunnel.GenerateMesh();
		Assert.Equal(153, tunnelMesh.vertices.Length);
		Assert.Equal(256 * 3, tunnelMesh.triangles.Length);
		AssertWindingMatchesNormals(tunnelMesh);
		// Inward: the tunnel is driven inside.
		for (int i = 0; i < tunnelMesh.vertices.Length; i++)
		{
			Vector3 v = tunnelMesh.vertices[i];
			Assert.True(Vector3.Dot(tunnelMesh.normals[i], new Vector3(v.x, v.y, 0)) < 0f);
		}
	}

	[Fact]
	public void PolyLineMeasuresAndSamplesByArcLength()
	{
		var line = new PolyLine();
		line.SetPoints(new List<Vector3> { Vector3.zero, new Vector3(3, 4, 0), new Vector3(3, 4, 2) });

		Assert.Equal(new List<float> { 0, 5, 7 }, line.GetDistances());
		Assert.Equal(7f, line.CurveLength, 4);
		Assert.True((line.GetPointAtDistance(6) - new Vector3(3, 4, 1)).magnitude < 1e-4f);
		Assert.True((line.GetPointAtDistance(2.5f) - new Vector3(1.5f, 2, 0)).magnitude < 1e-4f);
		Assert.Equal(new Vector3(3, 4, 2), line.GetPointAtDistance(9));
	}

	[Fact]
	public void StaticDecalClipsTheGroundBelowItToItsUnitCube()
	{
		Runtime.BeginBuild();
		var ground = new GameObject("Ground");
		var mesh = new Mesh();
		mesh.vertices = new[] { new Vector3(-2, 0, -2), new Vector3(-2, 0, 2), new Vector3(2, 0, 2), new Vector3(2, 0, -2) };
		mesh.normals = new[] { Vector3.up, Vector3.up, Vector3.up, Vector3.up };
		mesh.triangles = new[] { 0, 1, 2, 0, 2, 3 };
		ground.AddComponent<MeshFilter>().sharedMesh = mesh;
		ground.AddComponent<BoxCollider>().size = new Vector3(4, 0.1f, 4);

		var decalObject = new GameObject("Decal");
		decalObject.transform.rotation = Quaternion.LookRotation(Vector3.down, Vector3.forward);
		StaticDecal decal = decalObject.AddComponent<StaticDecal>();
		decal.mask = ~0;
		Runtime.EndBuild();
		Frames(0.1f);

		Mesh clipped = decalObject.GetComponent<MeshFilter>().sharedMesh;
		Vector3[] v = clipped.vertices;
		int[] t = clipped.triangles;
		Assert.NotEmpty(t);
		float area = 0;
		for (int i = 0; i < t.Length; i += 3)
			area += Vector3.Cross(v[t[i + 1]] - v[t[i]], v[t[i + 2]] - v[t[i]]).magnitude / 2;
		Assert.Equal(1f, area, 3);
		foreach (Vector3 p in v)
			Assert.True(Mathf.Abs(p.x) <= 0.5001f && Mathf.Abs(p.y) <= 0.5001f && Mathf.Abs(p.z) <= 0.5001f);
	}
}
