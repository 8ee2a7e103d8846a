// Stand-in for UnityEngine.GUILayoutOption (Unity 4 engine): a layout option (kind and value), stored only.
namespace UnityEngine
{
	public sealed class GUILayoutOption
	{
		internal readonly string kind;
		internal readonly float value;
		internal GUILayoutOption(string kind, float value) { this.kind = kind; this.value = value; }
	}
}
