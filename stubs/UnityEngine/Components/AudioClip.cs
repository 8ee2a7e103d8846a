// Stand-in for UnityEngine.AudioClip (Unity 4 engine): holds no sound, only a name and a length.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
		public int samples;
		public int frequency = 44100;
		public int channels = 1;

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, length = (float)lengthSamples / frequency };
		}
	}
}
