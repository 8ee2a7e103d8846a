using UnityEngine;

/// <summary>
/// This class is used to add input events to other gameobjects
/// that need them, but are not on the same GO. 
/// </summary>
public class UIEventPass : MonoBehaviour {

	

	public enum Trigger {
		OnPress,
		OnClick,
		OnDoubleClick
	}

	public Trigger trigger;
	public GameObject target;
	public string methodName="";

	/// <summary>
	/// With no method name the component disables itself, and every forward is skipped.
	/// </summary>
	void Start () {
        if (methodName == string.Empty) {
            this.enabled = false;
        }
	}

	void OnPress (bool isPressed) {
		if (target && enabled) {
			if (trigger == Trigger.OnPress) {
				// Only the press event passes its bool on, and a target without the method is
				// ignored.
				target.SendMessage(methodName, isPressed, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	void OnClick () {
		if (target && enabled) {
			if (trigger == Trigger.OnClick) {
				target.SendMessage(methodName, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	void OnDoubleClick () {
		if (target && enabled) {
			if (trigger == Trigger.OnDoubleClick) {
				target.SendMessage(methodName, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
