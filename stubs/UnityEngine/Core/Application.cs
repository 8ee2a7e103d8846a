// Stand-in for UnityEngine.Application (Unity 4 engine): scene loading by the host's builders; platform facts set by the host.
namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static bool isPlaying { get { return true; } }
		public static bool genuineCheckAvailable { get { return true; } }
		/// <summary>
		/// Always false here, while Unity reports true for an unaltered build.
		/// </summary>
		public static bool genuine { get { return false; } }
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static string persistentDataPath = ".";

		public static bool HasProLicense() { return false; }

		public static void LoadLevel(string name) { Runtime.RequestLoad(name, false, false); }
		public static void LoadLevel(int index) { LoadLevel(Runtime.SceneName(index)); }
		public static void LoadLevelAdditive(string name) { Runtime.RequestLoad(name, true, false); }
		public static AsyncOperation LoadLevelAsync(string name) { return Runtime.RequestLoad(name, false, true); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Runtime.RequestLoad(name, true, true); }

		public static void OpenURL(string url) { Runtime.Out.WriteLine("[host] OpenURL " + url); }
		public static void Quit()
		{
			Runtime.quitRequested = true;
			Runtime.Out.WriteLine("[host] Application.Quit");
		}
	}
}
