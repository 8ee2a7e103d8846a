// Stand-in for UnityEngine.Screen (Unity 4 engine): screen size and density as the host sets them, and the sleep timeout the game sets.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		public static float dpi = 320f;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}
}
