using UnityEngine;

// A strip of vertex pairs: each pair spans the strip and each next pair closes a quad of two
// triangles. In the winding the pairs run to the right and the second of a pair sits above the first.
public class MeshStrip : MeshData
{
	public void Triangulate(TriangleWinding winding)
	{
		TriangulateGrid(Vertices.Count / 2, 2, Index, winding);
	}

	// UVs run u 0 to 1 across each pair and v 0..1 along the strip.
	public void Triangulate(UVMap uvMap, TriangleWinding winding)
	{
		int pairs = Vertices.Count / 2;
		MapGridUVs(uvMap, pairs, 2, Index, (pair, side) => new Vector2(side, pairs > 1 ? (float)pair / (pairs - 1) : 0f));
		TriangulateGrid(pairs, 2, Index, winding);
	}

	static int Index(int pair, int side)
	{
		return pair * 2 + side;
	}
}
