// Stand-in for UnityEngine.GUI (Unity 4 engine): immediate-mode GUI state; the host clicks a button by its label, seen by the next OnGUI pass.
namespace UnityEngine
{
	public static class GUI
	{
		public static Color color = Color.white;
		public static Color backgroundColor = Color.white;
		public static Color contentColor = Color.white;

		static string pendingClick;

		public static void ClickGUI(string label) { pendingClick = label; }
		public static void EndFrame() { pendingClick = null; }

		// True once for the clicked label.
		internal static bool TakeClick(string label)
		{
			if (label == null || label != pendingClick) return false;
			pendingClick = null;
			return true;
		}
	}
}
