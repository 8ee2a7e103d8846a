// Stand-in for UnityEngine.GUILayout (Unity 4 engine): layout calls draw nothing; Button answers the host's click on its label.
namespace UnityEngine
{
	public static class GUILayout
	{
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void FlexibleSpace() { }
		public static void Space(float pixels) { }
		public static void Label(string text, params GUILayoutOption[] options) { }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }
		/// <summary>
		/// When two buttons share a label, only the first one asked gets the click; Unity tells
		/// them apart by position.
		/// </summary>
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.TakeClick(text); }
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.TakeClick(text); }
		public static GUILayoutOption Width(float width) { return new GUILayoutOption("Width", width); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption("Height", height); }
	}
}
