/*
 * Each time the object is enabled, sets its widget's bottom anchor to maxBottomOffset scaled by
 * UIScaler.ratio, for example 50 × 1.5 = 75.
 */
using UnityEngine;

public class MenuScaleFixer : MonoBehaviour {

    public float maxBottomOffset = 50f;

	// Use this for initialization
	void Start () {
	
	}

    void OnEnable()
    {
        var widget = this.GetComponent<UIWidget>();
        widget.bottomAnchor.Set(0, maxBottomOffset * UIScaler.ratio);
    }
}
