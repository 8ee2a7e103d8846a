/*
 * A back button that only acts while its menu is open. It closes the active global menu, or steps
 * the title menus back unless a global menu is open on top.
 */
using UnityEngine;

public class UIBackButton : MonoBehaviour {

	public UIMenuRoot.UIMenuRootType target;
    bool sendBack = false;

    void Start () {

	}

    void OnMenuClose()
    {
        sendBack = false;
    }

    void OnMenuOpen()
    {
        sendBack = true;
    }

	void OnClick () {
		if (!sendBack) {
			return;
		}

		switch (target) {
			case UIMenuRoot.UIMenuRootType.Global:
				UIMenuRoot.Global.CloseActive();
			break;

			case UIMenuRoot.UIMenuRootType.Title:
				if (!UIMenuRoot.Global.isOpen) {
				    TitleUI.Back();
				}
				else 
				{
					Debug.Log("Global is open, ignoring");
				}
			break;
		}
	}
	
}
