/*
 * Describes one menu and carries its open, close and input messages. SendOpen activates the menu
 * and its external objects and broadcasts OnMenuOpen, and SendClose broadcasts OnMenuClose.
 * SendEnableInput broadcasts OnInputEnable or OnInputDisable to every component below it. The
 * menu's own handlers focus its default control group on open and discard it on close.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIMenuController : MonoBehaviour {

	public MenuType type;
	public MenuType defaultBackTarget;
	public UIMenuRoot root;
	public List<Transform> externalObjects;
	public Transform internalCameraTarget;
	public ControlGroup defaultControlGroup;
	public bool useInputBackplate = true;
    public bool disableExternalObjectsOnHide = true;

    /// <summary>
    /// True when no root has been assigned to this menu.
    /// </summary>
    public bool isStandAloneLoad 
    {
        get
        {
            return root == null;
        }
    }

	void Start () {

	}

    void Awake()
    {
    }

	/// <summary>
	/// Instruct this menu to close
	/// </summary>
    public void SendClose(bool immediate = false) {
		// Closing an inactive menu only logs a warning; the broadcast is still sent.
		if (!gameObject.activeInHierarchy) {
			Debug.LogWarning("Attempting to send close to inactive menu " + gameObject.name);
		}
        this.gameObject.BroadcastMessage("OnMenuClose", immediate, SendMessageOptions.DontRequireReceiver);
    }

    public void SendOpen(bool immediate = false)
    {
		gameObject.SetActive(true);
		if (externalObjects != null) {
			foreach (var obj in externalObjects) {
				obj.gameObject.SetActive(true);
			}
		}
        this.gameObject.BroadcastMessage(
            "OnMenuOpen", 
            immediate, 
            SendMessageOptions.DontRequireReceiver);
    }

	public void SendEnableInput (bool enable) {
        if (enable) {
            gameObject.BroadcastMessage("OnInputEnable", SendMessageOptions.DontRequireReceiver);
        } else {
            gameObject.BroadcastMessage("OnInputDisable", SendMessageOptions.DontRequireReceiver);
        }
	}
    
    void OnMenuOpen () 
    {
        if (defaultControlGroup != null) 
        {
            defaultControlGroup.Focus();
        }
    }
    
    void OnMenuClose()
    {
        if (defaultControlGroup != null) 
        {
            defaultControlGroup.Discard();
        }
    }

}
