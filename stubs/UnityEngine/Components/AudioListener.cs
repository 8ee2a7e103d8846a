// Stand-in for UnityEngine.AudioListener (Unity 4 engine): hears nothing; stores the global volume and pause.
namespace UnityEngine
{
	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}
}
