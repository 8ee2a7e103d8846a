/*
 * Marks a star as reached: Complete sets isComplete and hides the star sprite.
 */
using UnityEngine;

public class TimeTrialStarMarker : MonoBehaviour {
	
	public UISprite star;
	public bool isComplete;
	
	void Start () {

	}
	
	public void Complete()
	{
		isComplete = true;
		star.gameObject.SetActive(false);
	}
}
