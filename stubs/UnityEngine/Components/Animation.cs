// Stand-in for UnityEngine.Animation (Unity 4 engine): animates nothing; keeps a state per clip (playing, time, speed...) over Time.time, a non-looping clip stopping once its length has passed.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public WrapMode wrapMode = WrapMode.Default;

		// One entry per state, in parallel lists of plain values so that Instantiate copies them.
		internal List<string> names = new List<string>();
		internal List<AnimationClip> clips = new List<AnimationClip>();
		internal List<float> speeds = new List<float>();
		internal List<float> times = new List<float>();
		internal List<float> stamps = new List<float>();
		internal List<bool> enableds = new List<bool>();
		internal List<float> weights = new List<float>();
		internal List<WrapMode> wrapModes = new List<WrapMode>();
		internal List<int> layers = new List<int>();

		int Find(string name) { return names.IndexOf(name); }

		internal float GetTime(int i) { return times[i] + (enableds[i] ? (Time.time - stamps[i]) * speeds[i] : 0f); }
		internal void Sync(int i) { times[i] = GetTime(i); stamps[i] = Time.time; }
		internal void SetTime(int i, float t) { times[i] = t; stamps[i] = Time.time; }

		WrapMode EffectiveWrap(int i)
		{
			if (wrapModes[i] != WrapMode.Default) return wrapModes[i];
			return wrapMode != WrapMode.Default ? wrapMode : clips[i].wrapMode;
		}

		internal bool IsEnabled(int i)
		{
			if (!enableds[i]) return false;
			WrapMode w = EffectiveWrap(i);
			if (w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever) return true;
			float t = GetTime(i);
			if (speeds[i] >= 0f ? t < clips[i].length : t > 0f) return true;
			enableds[i] = false;
			SetTime(i, 0f);
			return false;
		}

		public AnimationState this[string name] { get { int i = Find(name); return i < 0 ? null : new AnimationState(this, i); } }

		public bool isPlaying
		{
			get { for (int i = 0; i < names.Count; i++) if (IsEnabled(i)) return true; return false; }
		}
		public bool IsPlaying(string name) { int i = Find(name); return i >= 0 && IsEnabled(i); }

		public void AddClip(AnimationClip clip, string newName)
		{
			int i = Find(newName);
			if (i >= 0) { clips[i] = clip; return; }
			names.Add(newName); clips.Add(clip); speeds.Add(1f); times.Add(0f); stamps.Add(Time.time);
			enableds.Add(false); weights.Add(0f); wrapModes.Add(WrapMode.Default); layers.Add(0);
		}

		public bool Play()
		{
			if (clip == null) return false;
			if (Find(clip.name) < 0) AddClip(clip, clip.name);
			return Play(clip.name);
		}
		public bool Play(string animation)
		{
			int i = Find(animation);
			if (i < 0) return false;
			for (int j = 0; j < names.Count; j++)
				if (j != i && layers[j] == layers[i]) { enableds[j] = false; SetTime(j, 0f); }
			Blend(animation, 1f, 0f);
			return true;
		}
		/// <summary>
		/// This stub ignores fadeLength and sets the weight to targetWeight at once, while Unity
		/// fades the weight toward it over fadeLength seconds.
		/// </summary>
		public void Blend(string animation, float targetWeight = 1f, float fadeLength = 0.3f)
		{
			int i = Find(animation);
			if (i < 0) return;
			if (!IsEnabled(i)) Sync(i);
			enableds[i] = true;
			weights[i] = targetWeight;
		}

		public void Stop() { for (int i = 0; i < names.Count; i++) { enableds[i] = false; SetTime(i, 0f); } }
		public void Stop(string name) { int i = Find(name); if (i >= 0) { enableds[i] = false; SetTime(i, 0f); } }
		public void Rewind() { for (int i = 0; i < names.Count; i++) SetTime(i, 0f); }
		public void Rewind(string name) { int i = Find(name); if (i >= 0) SetTime(i, 0f); }
		/// <summary>
		/// This stub has an empty body, while Unity's Animation.Sample applies the current state of
		/// the animations to the object right away.
		/// </summary>
		public void Sample() { }

		public IEnumerator GetEnumerator()
		{
			var states = new List<AnimationState>();
			for (int i = 0; i < names.Count; i++) states.Add(new AnimationState(this, i));
			return states.GetEnumerator();
		}
	}
}
