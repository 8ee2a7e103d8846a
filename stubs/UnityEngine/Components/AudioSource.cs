// Stand-in for UnityEngine.AudioSource (Unity 4 engine): makes no sound; stores its settings and plays its clip for clip.length / pitch of Time.time (forever when looping).
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		public int priority = 128;
		public float minDistance = 1f;
		public float maxDistance = 500f;
		public AudioClip lastOneShot;
		bool playing, paused;
		float startTime, pausedAt;

		float Elapsed() { return ((paused ? pausedAt : Time.time) - startTime) * pitch; }

		public bool isPlaying
		{
			get
			{
				if (playing && !loop && (clip == null || Elapsed() >= clip.length)) playing = false;
				return playing && !paused;
			}
		}

		public float time
		{
			get { if (!playing || clip == null) return 0f; float e = Elapsed(); return loop && clip.length > 0f ? e % clip.length : Mathf.Min(e, clip.length); }
			set { startTime = (paused ? pausedAt : Time.time) - (pitch != 0f ? value / pitch : 0f); }
		}

		public void Play() { PlayDelayed(0f); }
		public void Play(ulong delay) { PlayDelayed(delay / 44100f); }
		public void PlayDelayed(float delay)
		{
			if (clip == null) return;
			playing = true;
			paused = false;
			startTime = Time.time + delay;
		}
		public void Stop() { playing = false; paused = false; }
		public void Pause()
		{
			if (!isPlaying) return;
			paused = true;
			pausedAt = Time.time;
		}
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		/// <summary>
		/// Only records the clip and ignores volumeScale; Unity plays it on top of the current
		/// clip.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale) { lastOneShot = clip; }
	}
}
