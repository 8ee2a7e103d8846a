/*
 * Shows or hides this object when the race reaches showState or hideState, for events whose type
 * is in eventMask.
 */
using UnityEngine;

using AM.AudioMachine;
using AM.Injection;
using AM.U2D;
using AM.Scene;

public class RaceEventToggle : MonoBehaviour 
{
	public RaceControllerState showState;
	public RaceControllerState hideState;
	
	[EnumFlags]
	public RaceEventType eventMask = RaceEventType.ClassicRace;
	
	public void Awake()
	{
		RaceController.OnRaceStateChanged += OnRaceStateChanged;
	}

	public void Start()
	{
		this.gameObject.SetActive(false);
	}
	
	public void OnDestroy()
	{
		RaceController.OnRaceStateChanged -= OnRaceStateChanged;
	}

	private void OnRaceStateChanged(RaceController raceController, RaceControllerState currentState)
	{
		// The subscription lasts until OnDestroy, so the toggle still reacts after Start
		// deactivates it.
		if (eventMask.HasFlag(raceController.currentEvent.EventType))
		{
			if (currentState == showState)		
				this.gameObject.SetActive(true);
			
			if (currentState == hideState) 
				this.gameObject.SetActive(false);
		}
	}
}
