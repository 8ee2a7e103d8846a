// Stand-in for UnityEngine.GUIStyle (Unity 4 engine): a style the game holds and passes to GUILayout; it has no effect.
namespace UnityEngine
{
	public class GUIStyle
	{
		public string name = "";
		public int fontSize;
	}
}
