// Stand-in for NGUI's UIGrid: Reposition lays out the active children in cells, row by row or column by column, sorted by name if asked.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }
	public enum Sorting { None, Alphabetic }

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	public void Reposition()
	{
		var children = new List<Transform>();
		foreach (Transform child in transform)
			if (child.gameObject.activeSelf) children.Add(child);
		// Names are compared ordinally here; NGUI sorts by name with string.Compare, which is
		// culture-aware, so case and accents can order differently.
		if (sorting == Sorting.Alphabetic) children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));

		int count = children.Count;
		if (count == 0) return;
		int line = maxPerLine > 0 ? maxPerLine : count;
		int along = Mathf.Min(line, count), across = (count + line - 1) / line;
		int cols = arrangement == Arrangement.Horizontal ? along : across;
		int rows = arrangement == Arrangement.Horizontal ? across : along;

		Vector2 po = UIWidget.PivotOffset(pivot);
		float shiftX = -po.x * (cols - 1) * cellWidth;
		float shiftY = (1f - po.y) * (rows - 1) * cellHeight;

		for (int i = 0; i < count; i++)
		{
			int col = arrangement == Arrangement.Horizontal ? i % line : i / line;
			int row = arrangement == Arrangement.Horizontal ? i / line : i % line;
			Transform t = children[i];
			t.localPosition = new Vector3(col * cellWidth + shiftX, -row * cellHeight + shiftY, t.localPosition.z);
		}
	}
}
