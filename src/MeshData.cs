using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// Vertices and triangles gathered before they become a Mesh. Parts built separately are joined
// with Combine; a vertex channel is written when any vertex has it (zero elsewhere).
public class MeshData
{
	public List<Vertex> Vertices { get; private set; }
	public List<int> Triangles { get; private set; }

	public MeshData()
	{
		Vertices = new List<Vertex>();
		Triangles = new List<int>();
	}

	// The parts follow each other in the given order, each part's triangles shifted past the
	// vertices before it.
	public static MeshData Combine(params MeshData[] parts)
	{
		MeshData combined = new MeshData();
		foreach (MeshData part in parts)
		{
			int offset = combined.Vertices.Count;
			combined.Vertices.AddRange(part.Vertices);
			foreach (int index in part.Triangles)
				combined.Triangles.Add(index + offset);
		}
		return combined;
	}

	public Mesh BuildMesh(BuildMeshOptions options)
	{
		Mesh mesh = new Mesh();
		mesh.vertices = Vertices.Select(v => v.position).ToArray();
		if (Vertices.Any(v => v.normal.HasValue))
			mesh.normals = Vertices.Select(v => v.normal ?? Vector3.zero).ToArray();
		if (Vertices.Any(v => v.tangent.HasValue))
			mesh.tangents = Vertices.Select(v => v.tangent ?? Vector4.zero).ToArray();
		if (Vertices.Any(v => v.color.HasValue))
			mesh.colors = Vertices.Select(v => v.color ?? Color.clear).ToArray();
		if (Vertices.Any(v => v.uv0.HasValue))
			mesh.uv = Vertices.Select(v => v.uv0 ?? Vector2.zero).ToArray();
		if (Vertices.Any(v => v.uv1.HasValue))
			mesh.uv1 = Vertices.Select(v => v.uv1 ?? Vector2.zero).ToArray();
		if (Vertices.Any(v => v.uv2.HasValue))
			mesh.uv2 = Vertices.Select(v => v.uv2 ?? Vector2.zero).ToArray();
		mesh.triangles = Triangles.ToArray();

		if ((options & BuildMeshOptions.Optimize) != 0)
			mesh.Optimize();
		if ((options & BuildMeshOptions.CalculateBounds) != 0)
			mesh.RecalculateBounds();
		return mesh;
	}

	// Two triangles per cell of a grid of vertices addressed by (column, row). The winding is the
	// turn of each triangle in the plane with columns to the right and rows upward.
	protected void TriangulateGrid(int columns, int rows, Func<int, int, int> index, TriangleWinding winding)
	{
		Triangles.Clear();
		for (int row = 0; row < rows - 1; row++)
		{
			for (int column = 0; column < columns - 1; column++)
			{
				int a = index(column, row);
				int b = index(column + 1, row);
				int c = index(column, row + 1);
				int d = index(column + 1, row + 1);
				if (winding == TriangleWinding.CounterClockwise)
					Triangles.AddRange(new[] { a, b, c, b, d, c });
				else
					Triangles.AddRange(new[] { a, c, b, b, c, d });
			}
		}
	}

	// Gives each vertex of the grid the UV from uvAt(column, row), mapped into the rect of every
	// enabled channel of the map, and appends it to that channel's UVs in vertex order.
	protected void MapGridUVs(UVMap uvMap, int columns, int rows, Func<int, int, int> index, Func<int, int, Vector2> uvAt)
	{
		Vector2[] uvs = new Vector2[Vertices.Count];
		for (int row = 0; row < rows; row++)
			for (int column = 0; column < columns; column++)
				uvs[index(column, row)] = uvAt(column, row);

		for (int channel = 0; channel < 3; channel++)
		{
			UVData data = uvMap[channel];
			if (!data.enabled)
				continue;
			for (int i = 0; i < uvs.Length; i++)
			{
				Vector2 uv = data.MapToRect(uvs[i]);
				data.UVs.Add(uv);
				if (channel == 0)
					Vertices[i].uv0 = uv;
				else if (channel == 1)
					Vertices[i].uv1 = uv;
				else
					Vertices[i].uv2 = uv;
			}
		}
	}
}
