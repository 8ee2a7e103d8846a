/*
 * When the target menu root is already loaded, hides the menu, sets its external objects according
 * to disableExternalObjectsOnHide, attaches it to that root and destroys the loader object.
 * Otherwise the menu is opened directly, so its scene works alone.
 */
using UnityEngine;

public class UIMenuLoader : MonoBehaviour {
	public UIMenuController menu;
	public UIMenuRoot.UIMenuRootType targetUI = UIMenuRoot.UIMenuRootType.Global;

    void Start () 
    {
		if (UIMenuRoot.isLoaded(targetUI)) {
			menu.gameObject.SetActive(false);
			if (menu.externalObjects != null) {
				foreach (Transform transform in menu.externalObjects) {
                    transform.gameObject.SetActive(!menu.disableExternalObjectsOnHide);
				}
			}
			UIMenuRoot.Get(targetUI).Attach(menu);
			Destroy(gameObject);
			
			foreach (var mb in GetComponents<MonoBehaviour>()) {
				mb.gameObject.SetActive(false);
			}
		} else {
			menu.BroadcastMessage("OnMenuOpen", false, SendMessageOptions.DontRequireReceiver);
		}
    }
	
}
