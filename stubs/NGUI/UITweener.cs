// Stand-in for NGUI's UITweener: plays a 0..1 factor over simulated time in Update, samples it onto the subclass's target, and when a Once tween ends switches itself off and then runs onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
	public enum Style { Once, Loop, PingPong }

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public bool ignoreTimeScale = true;
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float factor;
	float direction = 1f;
	bool started;
	float startTime;

	public void AddOnFinished(EventDelegate del) { onFinished.Add(del); }

	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }

	// Starts playing in the given direction and advances at once by the current frame's time.
	public void Play(bool forward)
	{
		direction = forward ? 1f : -1f;
		enabled = true;
		Update();
	}

	public void Toggle()
	{
		direction = factor > 0f ? -1f : 1f;
		enabled = true;
	}

	// Back to the start of the current direction: 0 playing forward, 1 playing in reverse; the delay applies again.
	public void ResetToBeginning()
	{
		started = false;
		factor = direction < 0f ? 1f : 0f;
		Sample(factor, false);
	}

	void Update()
	{
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		float now = ignoreTimeScale ? Time.realtimeSinceStartup : Time.time;
		if (!started)
		{
			started = true;
			startTime = now + delay;
		}
		if (now < startTime) return;

		if (duration <= 0f) factor = direction > 0f ? 1f : 0f;
		else factor += direction * dt / duration;

		if (style == Style.Loop)
		{
			if (factor > 1f || factor < 0f) factor -= Mathf.Floor(factor);
		}
		else if (style == Style.PingPong)
		{
			if (factor > 1f) { factor = 2f - factor; direction = -1f; }
			else if (factor < 0f) { factor = -factor; direction = 1f; }
			factor = Mathf.Clamp01(factor);
		}
		else if (duration <= 0f || factor >= 1f && direction > 0f || factor <= 0f && direction < 0f)
		{
			factor = Mathf.Clamp01(factor);
			Sample(factor, true);
			enabled = false;
			EventDelegate.Execute(onFinished);
			return;
		}
		Sample(factor, false);
	}

	public void Sample(float factor, bool isFinished)
	{
		float f = Mathf.Clamp01(factor);
		switch (method)
		{
			case Method.EaseIn: f = f * f; break;
			case Method.EaseOut: f = 1f - (1f - f) * (1f - f); break;
			case Method.EaseInOut: f = f * f * (3f - 2f * f); break;
		}
		OnUpdate(f, isFinished);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);
}
