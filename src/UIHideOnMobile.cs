/*
 * Keeps the object active only when not on mobile, decided once in Awake.
 */
using UnityEngine;

public class UIHideOnMobile : MonoBehaviour {
	void Start () {

	}
	void Awake () {
		gameObject.SetActive(!ServiceManager.isMobile);
	}	
}
