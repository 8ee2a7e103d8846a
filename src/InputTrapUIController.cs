/*
 * Any action, start or secondary press, or a direct click, closes its menu root's active menu and
 * then raises the static onClickCallback event.
 */
using UnityEngine;

public class InputTrapUIController : MonoBehaviour {
	public static event System.Action onClickCallback = null;

	void Start () {


	}

	void OnPressAction () {
		OnClick_Trap();
	}

	void OnPressStart () {
		OnClick_Trap();
	}

	void OnPressAction2 () {
		OnClick_Trap();
	}

	public void OnClick_Trap () {
		GetComponent<UIMenuController>().root.CloseActive();
		if (onClickCallback != null) {
			onClickCallback();
		}
	}
}
