// Stand-in for UnityEngine.Light (Unity 4 engine): inert, stores what is set.
namespace UnityEngine
{
	public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }

	public class Light : Behaviour
	{
		public LightType type = LightType.Point;
		public Color color = Color.white;
		public float intensity = 1f;
		public float range = 10f;
		public int cullingMask = -1;
	}
}
