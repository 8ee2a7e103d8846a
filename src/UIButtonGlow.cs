/*
 * Shows the glow while the button is held and hides it on release.
 */
using UnityEngine;

public class UIButtonGlow : MonoBehaviour {
	public TweenToggle glowToggle;

	void OnPress (bool pressed) 
    {
        if (pressed) 
        {
        	glowToggle.Show();
        } else {
        	glowToggle.Hide();
        }
	}
}
