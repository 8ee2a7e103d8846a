using System.Collections.Generic;
using UnityEngine;

namespace QuateTix
{
	// Clips a triangle against the plane set in clipPlane and planeDelta, keeping the side where
	// dot(clipPlane, p) <= planeDelta. The kept part is left in triangleClipData: one triangle in
	// [0..2] or, for a quad, two triangles in [0..5]. Kept vertices are the same objects; each cut
	// vertex is new and carries the index of its kept end.
	public static class GeoClipper
	{
		public static Vector3 clipPlane = Vector3.forward;
		public static float planeDelta = 0.5f;
		public static VertexData[] triangleClipData = new VertexData[6];

		public static TriangleClipResult ClipTrianglePlane(VertexData a, VertexData b, VertexData c)
		{
			VertexData[] v = { a, b, c };
			float[] s = new float[3];
			for (int i = 0; i < 3; i++)
			{
				s[i] = Vector3.Dot(clipPlane, v[i].xyz) - planeDelta;
				if (float.IsNaN(s[i]))
					return TriangleClipResult.Error;
			}

			List<VertexData> kept = new List<VertexData>(4);
			for (int i = 0; i < 3; i++)
			{
				int j = (i + 1) % 3;
				if (s[i] <= 0f)
					kept.Add(v[i]);
				if ((s[i] < 0f && s[j] > 0f) || (s[i] > 0f && s[j] < 0f))
					kept.Add(Cut(v[i], v[j], s[i], s[j]));
			}

			switch (kept.Count)
			{
				case 3:
					triangleClipData[0] = kept[0];
					triangleClipData[1] = kept[1];
					triangleClipData[2] = kept[2];
					return TriangleClipResult.Triangle;
				case 4:
					triangleClipData[0] = kept[0];
					triangleClipData[1] = kept[1];
					triangleClipData[2] = kept[2];
					triangleClipData[3] = kept[0];
					triangleClipData[4] = kept[2];
					triangleClipData[5] = kept[3];
					return TriangleClipResult.ConvexQuad;
				default:
					return kept.Count < 3 ? TriangleClipResult.Culled : TriangleClipResult.Error;
			}
		}

		static VertexData Cut(VertexData from, VertexData to, float sFrom, float sTo)
		{
			float t = sFrom / (sFrom - sTo);
			Vector3 p = from.xyz + (to.xyz - from.xyz) * t;
			return new VertexData(p.x, p.y, p.z, sFrom < 0f ? from.index : to.index);
		}
	}
}
