using UnityEngine;

/// <summary>
/// The event intro shown while the race waits in PreStart: track, event type and what the event
/// asks for. It takes input focus with its own group; a tap on it or the action button dismisses
/// it, which starts the race.
/// </summary>
[RequireComponent(typeof(ControlGroup))]
public class EventDetailsHUD : BaseHUD
{
	public ControlLabel trackName;
	public ControlLabel eventType;
	public ControlLabel description;

	public override void Show()
	{
		AbstractEvent raceEvent = RaceController.Instance.currentEvent;
		trackName.text = raceEvent.track.name;
		eventType.text = LanguageKeys.Get(raceEvent.EventType);
		description.text = LanguageKeys.GetEventDescription(raceEvent.EventType);

		base.Show();
		GetComponent<ControlGroup>().Focus();
	}

	/// <summary>
	/// Only acts in PreStart: before it the racers are not placed yet, and after it the race has
	/// already been started.
	/// </summary>
	public void Dismiss()
	{
		if(RaceController.Instance.state != RaceControllerState.PreStart) return;

		GetComponent<ControlGroup>().Discard();
		Hide();
		RaceController.Instance.StartRace();
	}

	void OnClick()
	{
		Dismiss();
	}

	void OnPressAction()
	{
		Dismiss();
	}

	void OnPressStart()
	{
		Dismiss();
	}
}
