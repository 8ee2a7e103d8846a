// Stand-in for UnityEngine.TrailRenderer (Unity 4 engine): inert, stores what is set.
namespace UnityEngine
{
	public class TrailRenderer : Renderer
	{
		public float time = 5f;
		public float startWidth = 1f;
		public float endWidth = 1f;
	}
}
