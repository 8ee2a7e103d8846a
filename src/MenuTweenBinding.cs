/*
 * Ties a menu to a TweenToggle: opening shows the tween, closing hides it, and once the hide
 * finishes the menu controller is released from its root. Awake requires a UIMenuController on the
 * same object.
 */
using UnityEngine;

public class MenuTweenBinding : MonoBehaviour {

    public TweenToggle tween;
    UIMenuController controller;

	// Use this for initialization
	void Start () {
	}

    void Awake()
    {
        controller = GetComponent<UIMenuController>();
        tween.OnHideComplete += tween_OnHideComplete;
        tween.OnShowComplete += tween_OnShowComplete;
    }

    void tween_OnShowComplete(TweenToggle sender)
    {
        
    }

    void tween_OnHideComplete(TweenToggle sender)
    {
        // Release waits for the hide tween to end, so the closing animation plays in full first.
        controller.root.Release(controller);       
    }

    void OnMenuClose()
    {
        tween.Hide();
    }

    void OnMenuOpen()
    {
        tween.Show();
    }
}
