/*
 * Keeps the object active only on mobile, decided once in Awake.
 */
using UnityEngine;

public class UIHideOnDesktop : MonoBehaviour {
	void Start () {

	}

	void Awake () {
		gameObject.SetActive(ServiceManager.isMobile);
	}
}
