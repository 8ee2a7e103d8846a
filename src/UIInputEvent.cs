/*
 * Polls ControlManager each frame and, when the chosen input was pressed, sends method to target,
 * or to this object if none is set.
 */
using UnityEngine;

public class UIInputEvent : MonoBehaviour {

	public ControlInput input;
	public GameObject target;
	public string method;

	void Start () {
		
	}
	
	void Update () 
    {
		if (ControlManager.Instance != null && ControlManager.Instance.wasPressed(input)) {
			var targetGo = this.target == null ? gameObject : target;
			targetGo.SendMessage(method);
		}
	}
}
