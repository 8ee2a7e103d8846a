// Stand-in for NGUI's UIToggle: a checkbox whose value a click flips; after Start a changed value runs onChange, before Start it sets the starting value.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	public bool startsActive;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool isActive, started;

	public bool value
	{
		get { return started ? isActive : startsActive; }
		set
		{
			if (!started) { startsActive = value; return; }
			if (isActive == value) return;
			isActive = value;
			EventDelegate.Execute(onChange);
		}
	}

	void Start()
	{
		isActive = startsActive;
		started = true;
	}

	void OnClick()
	{
		if (enabled) value = !value;
	}
}
