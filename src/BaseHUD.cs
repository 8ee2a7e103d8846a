using UnityEngine;

/// <summary>
/// A race HUD panel. Shown and hidden through its TweenToggle when it has one (which leaves a hidden
/// panel inactive), otherwise by activating and deactivating its object.
/// </summary>
public class BaseHUD : MonoBehaviour
{
	public virtual void Show()
	{
		TweenToggle toggle = GetComponent<TweenToggle>();
		if(toggle != null)
		{
			toggle.Show(false);
		}
		else
		{
			gameObject.SetActive(true);
		}
	}

	public virtual void Hide()
	{
		TweenToggle toggle = GetComponent<TweenToggle>();
		if(toggle != null)
		{
			toggle.Hide(false);
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
}
