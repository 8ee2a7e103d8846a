/*
 * Once at Awake, shows or hides the left and right wing widgets and enables or disables the tweens
 * found on them by a shallow search, so the wings can be shown but held still.
 */
using UnityEngine;
using System.Collections.Generic;


public class UIBackgroundController : MonoBehaviour {
	

	[SerializeField]
	bool showWings = false;
	
	[SerializeField]
	bool animateWings = false;
	
	[SerializeField]
	UIWidget leftWings;
	
	[SerializeField]
	UIWidget rightWings;


	void Awake () {
		leftWings.gameObject.SetActive(showWings);
		rightWings.gameObject.SetActive(showWings);
		
		var tweens = leftWings.FindComponents<UITweener>(AMExtensions.SearchMode.Shallow);
		tweens.AddRange(rightWings.FindComponents<UITweener>(AMExtensions.SearchMode.Shallow));
		
		tweens.ForEach((UITweener t)=>{
			t.enabled = animateWings;
		});
	}
	
}
