// The shared shapes the scene builders use: children, labels, numbers, sprites, buttons, fades and avatars.
using System.Collections.Generic;
using UnityEngine;

public static class SceneParts
{
	// A child placed at a local position (a root when the parent is null).
	public static GameObject Child(Transform parent, string name, Vector3 position = default(Vector3))
	{
		var go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;
		}
		go.transform.localPosition = position;
		return go;
	}

	public static ControlLabel Label(Transform parent, string name, string text = "")
	{
		ControlLabel label = Child(parent, name).AddComponent<ControlLabel>();
		label.text = text;
		return label;
	}

	public static ControlNumberLabel Number(Transform parent, string name, ControlNumberLabel.Format format = ControlNumberLabel.Format.Integer)
	{
		ControlNumberLabel number = Child(parent, name).AddComponent<ControlNumberLabel>();
		number.format = format;
		return number;
	}

	// A sprite showing the sprite of its own name unless one is given.
	public static UISprite Sprite(Transform parent, string name, string sprite = null)
	{
		UISprite s = Child(parent, name).AddComponent<UISprite>();
		s.spriteName = sprite ?? name;
		return s;
	}

	// A touchable object that forwards its click (or with press, its press and release) to a method of the target, if any.
	public static GameObject Button(Transform parent, string name, GameObject target, string method, string text = null, bool press = false)
	{
		GameObject button = Child(parent, name);
		button.AddComponent<BoxCollider>();
		if (target != null)
		{
			UIEventPass pass = button.AddComponent<UIEventPass>();
			pass.trigger = press ? UIEventPass.Trigger.OnPress : UIEventPass.Trigger.OnClick;
			pass.target = target;
			pass.methodName = method;
		}
		if (text != null) Label(button.transform, "Label", text);
		return button;
	}

	// The hardware back clicks the button.
	public static GameObject HardwareBack(GameObject button)
	{
		UIInputEvent back = button.AddComponent<UIInputEvent>();
		back.input = ControlInput.Back;
		back.method = "OnClick";
		return button;
	}

	// A quarter-second fade in and out (on a panel of its own unless the object is a widget).
	public static TweenToggle Fade(GameObject go, bool disableOnHide = true)
	{
		if (go.GetComponent<UIWidget>() == null) go.AddComponent<UIPanel>();
		Tween(go, 0f, 1f, 0.25f);
		TweenToggle toggle = go.AddComponent<TweenToggle>();
		toggle.disableOnHide = disableOnHide;
		toggle.remoteTweenObjects = new List<GameObject>();
		return toggle;
	}

	public static TweenAlpha Tween(GameObject go, float from, float to, float duration)
	{
		TweenAlpha tween = go.GetComponent<TweenAlpha>() ?? go.AddComponent<TweenAlpha>();
		tween.from = from;
		tween.to = to;
		tween.duration = duration;
		tween.enabled = false;
		return tween;
	}

	public static SocialAvatar Avatar(Transform parent)
	{
		SocialAvatar avatar = Child(parent, "Avatar").AddComponent<SocialAvatar>();
		avatar.image = Child(avatar.transform, "Image").AddComponent<UITexture>();
		avatar.defaultImage = Child(avatar.transform, "Default").AddComponent<UITexture>();
		return avatar;
	}
}
