/*
 * Stores one UV channel: an enabled flag, a target rect and a list of UVs. GetUV and MapToRect map
 * 0..1 coordinates into the rect.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


[Serializable]
public class UVData : GameData
{
	public bool enabled;
	public Rect rect;

	public List<Vector2> UVs { get; protected set; }

	public UVData()
	{
		enabled = false;
		rect = new Rect(0f, 0f, 1f, 1f);
		// Every constructor ends with ClearUVs, so UVs starts as an empty list rather than null.
		ClearUVs();
	}

	public UVData(Rect rect)
	{
		enabled = false;
		this.rect = rect;
		ClearUVs();
	}

	public UVData(bool enabled)
	{
		this.enabled = enabled;
		rect = new Rect(0f, 0f, 1f, 1f);
		ClearUVs();
	}

	public UVData(bool enabled, Rect rect)
	{
		this.enabled = enabled;
		this.rect = rect;
		ClearUVs();
	}

	public Vector2 this[int index]
	{
		get { return UVs[index]; }
	}

	public void ClearUVs()
	{
		UVs = new List<Vector2>();
	}

	public Vector2 GetUV(float x, float y)
	{
		// For example, a rect of (0.5, 0, 0.5, 1) maps x 0.5 to 0.75. Mathf.Lerp clamps, so inputs
		// outside 0..1 stay on the rect's edge.
		return new Vector2(Mathf.Lerp(rect.xMin, rect.xMax, x), Mathf.Lerp(rect.yMin, rect.yMax, y));
	}

	/// <summary>
	/// Maps the UV.
	/// </summary>
	/// <returns>The uv.</returns>
	/// <param name="uv">Uv.</param>
	public Vector2 MapToRect(Vector2 uv)
	{
		return GetUV(uv.x, uv.y);
	}
}
