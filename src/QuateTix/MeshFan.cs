using UnityEngine;

namespace QuateTix
{
	// A convex ring of vertices filled by a fan around a centre vertex, which Triangulate appends.
	// A ring whose last vertex repeats the first is closed by that vertex. The winding names the
	// turn of the ring as seen by the viewer who is to see the face.
	public class MeshFan : MeshData
	{
		public void Triangulate(TriangleWinding winding)
		{
			Triangles.Clear();
			int count = Vertices.Count;
			bool closed = count > 1 && Vertices[0].position == Vertices[count - 1].position;
			int ring = closed ? count - 1 : count;
			int centre = Vertices.Count;
			Vertices.Add(Centre(ring));

			for (int i = 0; i < ring; i++)
			{
				int a = i;
				int b = closed ? i + 1 : (i + 1) % ring;
				if (winding == TriangleWinding.Clockwise)
					Triangles.AddRange(new[] { centre, a, b });
				else
					Triangles.AddRange(new[] { centre, b, a });
			}
		}

		// The average of the first count vertices, in every channel they all have.
		Vertex Centre(int count)
		{
			Vertex first = Vertices[0];
			Vector3 position = Vector3.zero, normal = Vector3.zero;
			Vector4 tangent = Vector4.zero;
			Color color = Color.clear;
			Vector2 uv0 = Vector2.zero, uv1 = Vector2.zero, uv2 = Vector2.zero;
			for (int i = 0; i < count; i++)
			{
				Vertex v = Vertices[i];
				position += v.position;
				normal += v.normal ?? Vector3.zero;
				tangent += v.tangent ?? Vector4.zero;
				color += v.color ?? Color.clear;
				uv0 += v.uv0 ?? Vector2.zero;
				uv1 += v.uv1 ?? Vector2.zero;
				uv2 += v.uv2 ?? Vector2.zero;
			}
			float f = 1f / count;
			Vertex centre = new Vertex(position * f);
			if (first.normal.HasValue) centre.normal = normal.normalized;
			if (first.tangent.HasValue) centre.tangent = tangent * f;
			if (first.color.HasValue) centre.color = color * f;
			if (first.uv0.HasValue) centre.uv0 = uv0 * f;
			if (first.uv1.HasValue) centre.uv1 = uv1 * f;
			if (first.uv2.HasValue) centre.uv2 = uv2 * f;
			return centre;
		}
	}
}
