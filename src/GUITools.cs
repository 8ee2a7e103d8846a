using UnityEngine;

/// <summary>
/// Xiaolin Wu style anti-aliased lines. Pixels are written with SetPixel only, so the caller must
/// call Apply on the texture.
/// </summary>
public static class GUITools 
{

	public static void DrawPixel(Texture2D texture, int x, int y, Color color, bool steep, float c)
	{
		// Steep lines are traced with x and y swapped, so they are swapped back before writing.
		if(steep) Utility.SwapValues(ref x, ref y);
		texture.SetPixel(x, y, new Color(color.r, color.g, color.b, color.a * c));
	}
	
	public static void DrawLine(Texture2D texture, Vector2 p1, Vector2 p2, Color color)
	{
		float x1 = p1.x;
		float x2 = p2.x;
		float y1 = p1.y;
		float y2 = p2.y;
		
		// Determine if line is steep or not
		bool steep = Mathf.Abs(y2 - y1) > Mathf.Abs(x2 - x1);
		// Swapping makes the main loop step along the longer axis, so the gradient stays within -1
		// to 1.
		if(steep)
		{
			x1 = p1.y;
			y1 = p1.x;
			x2 = p2.y;
			y2 = p2.x;
		}
		
		// Swap the points so we always draw left to right.
		if(x1 > x2)
		{
			Utility.SwapValues(ref x1, ref x2);
			Utility.SwapValues(ref y1, ref y2);
		}
		
		// Calculate the slope
		float dx = x2 - x1;
		float dy = y2 - y1;
		// Zero length gives dx of 0; its gradient is taken as 1 so no coordinate becomes NaN.
		float gradient = dx == 0 ? 1f : 1f * dy / dx;	
		
		// Process the first endpoint. We want to process a
		// full pixel so we round x.
		float xend = Mathf.Round(x1);
		float yend = y1 + gradient * (xend - x1);
		// Calculate the leftover after taking away the full pixel.
		float xgap = MathUtility.RFractPart(x1 + 0.5f);
		float pixel_x1 = xend;
		float pixel_y1 = Mathf.Floor(yend);
		// Draw the endpoint. The gap is taken into account to
		// produce a nice transition.
		DrawPixel(texture, (int)pixel_x1, (int)pixel_y1, color, steep, MathUtility.RFractPart(yend) * xgap);
		DrawPixel(texture, (int)pixel_x1, (int)pixel_y1+1, color, steep, MathUtility.FractPart(yend) * xgap);
		float intery = yend + gradient;
		
		// Process the second endpoint like the first, but its gap is
		// the part of its pixel before the end, so it takes FractPart.
		xend = Mathf.Round(x2);
		yend = y2 + gradient * (xend - x2);
		xgap = MathUtility.FractPart(x2 + 0.5f);
		float pixel_x2 = xend;
		float pixel_y2 = Mathf.Floor(yend);  
		DrawPixel(texture, (int)pixel_x2, (int)pixel_y2, color, steep, MathUtility.RFractPart(yend) * xgap);
		DrawPixel(texture, (int)pixel_x2, (int)pixel_y2+1, color, steep, MathUtility.FractPart(yend) * xgap);

		// Loop between the two endpoints to interpolate pixel colors.
		for (float pixel_x = pixel_x1 + 1; pixel_x < pixel_x2; pixel_x++) 
		{
			DrawPixel(texture, (int)pixel_x, (int)Mathf.Floor(intery),   color, steep, MathUtility.RFractPart(intery));
			DrawPixel(texture, (int)pixel_x, (int)Mathf.Floor(intery)+1, color, steep, MathUtility.FractPart(intery));
			intery += gradient;
		}
	}
}
