/*
 * Links a language id to the UIToggle on its object. isSelected reads the toggle's current value,
 * and Awake finds the LanguageUIController among the parents.
 */
using UnityEngine;

[RequireComponent(typeof(UIToggle))]
public class LanguageButton : MonoBehaviour {
	LanguageUIController controller;
	public bool isSelected { get { return toggle.value; } }
	
	public string languageId;
	
	UIToggle toggle;
	
	void Awake () {
		controller = NGUITools.FindInParents<LanguageUIController>(gameObject);
		toggle = this.GetComponent<UIToggle>();
	}
	
	void OnChange ()
	{
		Debug.Log ("Changed");
	}
	
	// Use this for initialization
	void Start () {	
	}
}
