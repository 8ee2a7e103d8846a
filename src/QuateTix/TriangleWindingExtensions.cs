namespace QuateTix
{
	public static class TriangleWindingExtensions
	{
		// A face seen with its ring counter-clockwise is seen from the other side, so its u is
		// mirrored to keep the texture the right way round.
		public static float ApplyForUV(this TriangleWinding winding, float u)
		{
			return winding == TriangleWinding.Clockwise ? u : 1f - u;
		}
	}
}
