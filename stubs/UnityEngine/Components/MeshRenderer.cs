// Stand-in for UnityEngine.MeshRenderer (Unity 4 engine): inert, stores what is set.
namespace UnityEngine
{
	public class MeshRenderer : Renderer
	{
	}
}
