using UnityEngine;

// A grid of rows by columns vertices, added row by row; each row is one ring of a swept surface.
// With rings listed clockwise as seen looking along the sweep, Clockwise faces outward and
// CounterClockwise inward.
public class MeshPatch : MeshData
{
	public int Rows { get; private set; }
	public int Columns { get; private set; }

	public MeshPatch(int rows, int columns)
	{
		Rows = rows;
		Columns = columns;
	}

	// UVs run u 0..1 along a row and v 0..1 across the rows.
	public void Triangulate(UVMap uvMap, TriangleWinding winding)
	{
		MapGridUVs(uvMap, Columns, Rows, Index, (column, row) => new Vector2((float)column / (Columns - 1), (float)row / (Rows - 1)));
		TriangulateGrid(Columns, Rows, Index, winding);
	}

	int Index(int column, int row)
	{
		return row * Columns + column;
	}
}
