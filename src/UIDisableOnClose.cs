/*
 * Releases its menu from the root when the menu closes, either at once or after closeDelay seconds
 * counted down in Update. The timer starts at 3, so unless a menu open zeroes it first, the menu
 * is released about three seconds after start.
 */
using UnityEngine;

[RequireComponent (typeof(UIMenuController))]
public class UIDisableOnClose : MonoBehaviour {

	UIMenuController controller;
	public float closeDelay = 0;
	float closeTimer = 3.0f;

	void Start () {
		controller = GetComponent<UIMenuController>();
	}

	void OnMenuOpen () {
		if (closeTimer > 0) {
			closeTimer = 0;
		}
	}

	void OnMenuClose () {
		if (closeDelay <= 0) {
			controller.root.Release(controller);
		} else {
		    closeTimer = closeDelay;
		}
	}
    
    void Update () 
    {
        if (closeTimer > 0) 
        {
            closeTimer -= Time.deltaTime;
            if (closeTimer <= 0) 
            {
                closeTimer = 0;
                controller.root.Release(controller);
            }
        }
    }
}
