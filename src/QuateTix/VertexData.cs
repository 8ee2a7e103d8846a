using UnityEngine;

namespace QuateTix
{
	// A vertex being clipped: its position and the index of the source vertex it came from.
	public class VertexData
	{
		public float x;
		public float y;
		public float z;
		public int index;

		public VertexData(float x, float y, float z, int index)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.index = index;
		}

		public Vector3 xyz
		{
			get { return new Vector3(x, y, z); }
		}
	}
}
