// Stand-in for NGUI's NGUIText: the colour encoding used in label markup.
using UnityEngine;

public static class NGUIText
{
	// "RRGGBB" in upper-case hex, as written inside [RRGGBB] markup.
	public static string EncodeColor(Color c)
	{
		return Byte(c.r) + Byte(c.g) + Byte(c.b);
	}

	static string Byte(float v) { return Mathf.RoundToInt(Mathf.Clamp01(v) * 255f).ToString("X2"); }
}
