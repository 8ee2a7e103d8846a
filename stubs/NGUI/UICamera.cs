// Stand-in for NGUI's UICamera: the host's touches become NGUI's messages (OnPress, OnClick, OnDrag, OnDragEnd) sent to the touched GameObject.
using UnityEngine;

public static class UICamera
{
	// A tap: OnPress(true), OnPress(false), then OnClick.
	public static void Click(GameObject go)
	{
		if (!Touchable(go)) return;
		Send(go, "OnPress", true);
		Send(go, "OnPress", false);
		Send(go, "OnClick", null);
	}

	public static void Press(GameObject go, bool pressed)
	{
		if (!Touchable(go)) return;
		Send(go, "OnPress", pressed);
	}

	// A swipe with no click: OnPress(true), OnDrag(delta), OnDragEnd, then OnPress(false).
	public static void Drag(GameObject go, Vector2 delta)
	{
		if (!Touchable(go)) return;
		Send(go, "OnPress", true);
		Send(go, "OnDrag", delta);
		Send(go, "OnDragEnd", null);
		Send(go, "OnPress", false);
	}

	// Touches reach active objects only, and not through a collider that is switched off.
	static bool Touchable(GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return false;
		Collider c = go.GetComponent<Collider>();
		return c == null || c.enabled;
	}

	static void Send(GameObject go, string message, object arg)
	{
		go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
	}
}
