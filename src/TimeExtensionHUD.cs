/*
 * Shows the time left, the distance covered and the goal stars earned in a time-extension event.
 * OnEnable caches the race state, player and event from RaceController, and listens for gates;
 * each passed gate replays a scale tween on the time readout. While the player has not finished,
 * Update lights stars by distance thresholds and tints the time readout. OnDisable clears
 * raceState, which stops these updates.
 */
using UnityEngine;
using System.Collections;

public class TimeExtensionHUD : BaseHUD {
	public ControlNumberLabel timeLeftDisplay;
	public ControlNumberLabel distanceDisplay;
	public ControlNumberLabel goalDisplay;
	
	public UISprite goalStar1;
	public UISprite goalStar2;
	public UISprite goalStar3;

	public Color limitedTimeColor;

	public TweenScale timeLeftTween;

	private TweenToggle toggle;
	
	private RaceState raceState;
	private Racer player;
	private Track track;
	private RaceController raceController;
	private TimeExtensionEvent raceEvent;
	
	void OnEnable()
	{
		raceState = RaceState.current;
		if(RaceController.Instance != null)
		{
			raceController = RaceController.Instance;
			player = RaceController.Instance.Player;
			raceEvent = raceController.currentEvent as TimeExtensionEvent;
		}
		track = Track.Instance;
		TimeGate.OnGatePassed += OnGatePassed;
		
	}
	
	void OnDisable()
	{
		raceState = null;
		TimeGate.OnGatePassed -= OnGatePassed;
	}

	void OnGatePassed(bool gatePassed)
	{
		if(gatePassed)
		{
			timeLeftTween.ResetToBeginning();
			timeLeftTween.PlayForward();
		}
	}
	
	public override void Show()
	{
		toggle = GetComponent<TweenToggle>();
		if(toggle == null) Debug.LogError("Null Toggle");
		
		toggle.Show(false);
	}
	
	public override void Hide()
	{
		toggle = GetComponent<TweenToggle>();
		if(toggle == null) Debug.LogError("Null Toggle");
		toggle.Hide(false);
	}
	
	void Update()
	{
		if (!player.FinishedRace && raceState != null) {
			EventResultType starType;
			// Thresholds are checked from the highest down, so the first match wins. With
			// thresholds of 100, 200 and 300, a distance of 250 gives TwoStar. The >= checks below
			// then light stars 1 and 2, using the enum order None < OneStar < TwoStar < ThreeStar.
			if (player.RaceDistance >= raceEvent.distanceThreeStar) {
				starType = EventResultType.ThreeStar;
			} else if (player.RaceDistance >= raceEvent.distanceTwoStar) {
				starType = EventResultType.TwoStar;
			} else if (player.RaceDistance >= raceEvent.distanceOneStar) {
				starType = EventResultType.OneStar;
			} else {
				starType = EventResultType.None;
			}
			goalStar1.gameObject.SetActive(starType >= EventResultType.OneStar);
			goalStar2.gameObject.SetActive(starType >= EventResultType.TwoStar);
			goalStar3.gameObject.SetActive(starType >= EventResultType.ThreeStar);

			// At 5 seconds or less, the time switches to limitedTimeColor, sent as an NGUI color
			// tag string.
			string timeLeftColor = "["+NGUIText.EncodeColor(raceState.timeLeft <= 5.0f ? limitedTimeColor : Color.white)+"]";
			timeLeftDisplay.color = timeLeftColor;
			timeLeftDisplay.value = raceState.timeLeft;
			distanceDisplay.value = player.RaceDistance;

		}
	}

	IEnumerator UpdateLabels()
	{
		yield return null;
		
		timeLeftDisplay.value = RaceState.current.timeLeft;
	}
}
