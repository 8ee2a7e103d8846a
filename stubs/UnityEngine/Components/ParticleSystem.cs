// Stand-in for UnityEngine.ParticleSystem (Unity 4 engine): simulates no particles; stores its settings, counts what is emitted and plays for duration + startLifetime (forever when looping) of Time.time.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public float duration = 5f;
		public bool loop = true;
		public bool playOnAwake = true;
		public float emissionRate = 10f;
		public float startLifetime = 5f;
		public float startSize = 1f;
		public float startRotation;
		public Color startColor = Color.white;
		public float playbackSpeed = 1f;
		public int maxParticles = 1000;
		public int particleCount;
		bool playing, paused;
		float playStart;

		public float time { get { return playing ? Elapsed() : 0f; } }
		float Elapsed() { return (Time.time - playStart) * playbackSpeed; }

		public bool isPlaying
		{
			get
			{
				if (playing && !paused && !loop && Elapsed() >= duration + startLifetime) { playing = false; particleCount = 0; }
				return playing && !paused;
			}
		}
		public bool isPaused { get { return paused; } }

		ParticleSystem[] Systems(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this }; }

		public void Play() { Play(true); }
		public void Play(bool withChildren)
		{
			foreach (ParticleSystem p in Systems(withChildren))
			{
				if (p.paused) { p.paused = false; continue; }
				if (p.isPlaying) continue;
				p.playing = true;
				p.playStart = Time.time;
			}
		}
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { foreach (ParticleSystem p in Systems(withChildren)) { p.playing = false; p.paused = false; } }
		public void Pause() { Pause(true); }
		public void Pause(bool withChildren) { foreach (ParticleSystem p in Systems(withChildren)) if (p.playing) p.paused = true; }
		public void Clear() { Clear(true); }
		public void Clear(bool withChildren) { foreach (ParticleSystem p in Systems(withChildren)) p.particleCount = 0; }

		public void Emit(int count) { particleCount = Mathf.Min(maxParticles, particleCount + count); }
		/// <summary>
		/// Only adds one to the count, ignoring the position, velocity, size, lifetime and color
		/// Unity gives the particle.
		/// </summary>
		public void Emit(Vector3 position, Vector3 velocity, float size, float lifetime, Color color) { Emit(1); }
	}
}
