/*
 * Reports each press and release here to ControlManager as the chosen soft control of the chosen
 * device.
 */
using UnityEngine;

public class UIInputBinding : MonoBehaviour {


	public ControlManager.SoftControlDevice device;
	public ControlManager.SoftControlType control;

	void OnPress (bool isPressed) {
		ControlManager.Instance.OnPressChanged(device, control, isPressed);
	}

	void Start () {

	}
}
