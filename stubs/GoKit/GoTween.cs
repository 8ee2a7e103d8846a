// Stand-in for GoKit's GoTween: moves named float properties or fields of its target linearly from their start to end values over its duration, then ends.
using System.Collections.Generic;
using System.Reflection;

public class GoTween : AbstractGoTween
{
	readonly object target;
	readonly float duration;
	readonly List<Prop> props = new List<Prop>();
	float elapsed;

	class Prop { public PropertyInfo property; public FieldInfo field; public float start, end; }

	/// <summary>
	/// Only the config's float properties are used here; real GoKit also applies its config's
	/// delay, easing, iterations and completion handlers.
	/// </summary>
	internal GoTween(object target, float duration, GoTweenConfig config)
	{
		this.target = target;
		this.duration = duration;
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public;
		foreach (KeyValuePair<string, float> pair in config.floatProps)
		{
			var prop = new Prop { property = target.GetType().GetProperty(pair.Key, flags), end = pair.Value };
			if (prop.property == null) prop.field = target.GetType().GetField(pair.Key, flags);
			prop.start = (float)(prop.property != null ? prop.property.GetValue(target, null) : prop.field.GetValue(target));
			props.Add(prop);
		}
	}

	internal override void update(float deltaTime)
	{
		if (target is UnityEngine.Object && (UnityEngine.Object)target == null) { destroy(); return; }
		elapsed += deltaTime;
		float t = duration > 0f ? UnityEngine.Mathf.Clamp01(elapsed / duration) : 1f;
		foreach (Prop prop in props)
		{
			object value = prop.start + (prop.end - prop.start) * t;
			if (prop.property != null) prop.property.SetValue(target, value, null);
			else prop.field.SetValue(target, value);
		}
		if (t >= 1f) destroy();
	}
}
