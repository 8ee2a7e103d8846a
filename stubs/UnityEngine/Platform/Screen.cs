// Stand-in for UnityEngine.Screen (Unity 4 engine): screen size as the host sets it, and the sleep timeout the game sets.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}
}
