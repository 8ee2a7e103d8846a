// Stand-in for UnityEngine.TextMesh (Unity 4 engine): inert, stores what is set.
namespace UnityEngine
{
	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
		public int fontSize;
	}
}
