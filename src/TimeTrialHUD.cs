/*
 * Shows the running lap time, the best lap time with the stars it earns, and the time needed for
 * the next star in a time-trial event. OnEnable caches the race state, player and event from
 * RaceController, and Update copies the current lap time every frame. Show and every lap
 * completion start UpdateBestLapTime. It waits a frame, grades the best lap against the star
 * times, and passes the next rank up to SetTargetTime.
 */
using UnityEngine;
using System.Collections;

public class TimeTrialHUD : BaseHUD {
	
	public ControlNumberLabel bestTimeField;
	public ControlNumberLabel currentTimeField;
	public ControlNumberLabel targetTimeField;

	public UISprite goalStar1;
	public UISprite goalStar2;
	public UISprite goalStar3;
	
	public UISprite targetStar1;
	public UISprite targetStar2;
	public UISprite targetStar3;

	private TweenToggle toggle;
	
	private RaceState raceState;
	private Racer player;
	private Track track;

	private TimeTrialEvent raceEvent;
	private RaceController raceController;
	
	void OnEnable()
	{
		track = Track.Instance;
		
		Racer.OnLapComplete+= OnLapComplete;
		
		if(RaceController.Instance != null)
		{
			raceController = RaceController.Instance;
			player = RaceController.Instance.Player;
			raceEvent = raceController.currentEvent as TimeTrialEvent;
			raceState = raceController.raceState;
		}
	}
	
	void OnDisable()
	{
		Racer.OnLapComplete-= OnLapComplete;
		
		raceState = null;
	}
	
	public override void Show()
	{
		toggle = GetComponent<TweenToggle>();
		if(toggle == null) Debug.LogError("Null Toggle");
		
		toggle.Show(false);
		StartCoroutine(UpdateBestLapTime());

	}
	
	public override void Hide()
	{
		toggle = GetComponent<TweenToggle>();
		if(toggle == null) Debug.LogError("Null Toggle");
		
		toggle.Hide(false);
	}

	void Update()
	{	
		if(raceState != null) 
		{
			currentTimeField.value = raceState.currentLapTime;
		}
	}
	
	void OnLapComplete (Racer racer, int nextLap)
	{
		StartCoroutine(UpdateBestLapTime());
	}
	
	void Refresh()
	{
	}
	
	IEnumerator UpdateBestLapTime()
	{
		yield return null;
		
		float bestTime = raceState.bestLapTime;

		// A negative best time means no lap has been recorded yet. Treating it as infinity grades
		// it None, so the target becomes the one-star time.
		if(raceState.bestLapTime < 0)
		{
			bestTimeField.Clear("--:--:--.--s");
			bestTime = float.PositiveInfinity;
		}
		else
		{
			bestTimeField.value = raceState.bestLapTime;
		}

		// evaluate current star result against best time
		EventResultType currResult;
		// Lower times are better, so the checks start at the three-star time. With star times of
		// 60, 70 and 80, a best of 65 gives TwoStar, and the next target is ThreeStar.
		if (bestTime <= raceEvent.timeThreeStar) {
			currResult = EventResultType.ThreeStar;
		} else if (bestTime <= raceEvent.timeTwoStar) {
			currResult = EventResultType.TwoStar;
		} else if (bestTime <= raceEvent.timeOneStar) {
			currResult = EventResultType.OneStar;
		} else {
			currResult = EventResultType.None;
		}
		goalStar1.gameObject.SetActive(currResult >= EventResultType.OneStar);
		goalStar2.gameObject.SetActive(currResult >= EventResultType.TwoStar);
		goalStar3.gameObject.SetActive(currResult >= EventResultType.ThreeStar);
		
		// evalite nextrank
		EventResultType nextRank;
		switch(currResult)
		{
			case EventResultType.None:
				nextRank = EventResultType.OneStar;
				break;
			case EventResultType.OneStar:
				nextRank = EventResultType.TwoStar;
				break;
			case EventResultType.TwoStar:
				nextRank = EventResultType.ThreeStar;
				break;
			// Once three stars are earned, the target stays at the three-star time.
			case EventResultType.ThreeStar:
				nextRank = EventResultType.ThreeStar;
				break;
			default:
				nextRank = EventResultType.ThreeStar;
				break;
		}
		SetTargetTime(nextRank);
	}

	public void SetTargetTime(EventResultType rank)
	{
		// The target stars show the rank being aimed for, so TwoStar lights two. None lights none
		// and leaves targetTimeField unchanged.
		targetStar1.gameObject.SetActive(rank >= EventResultType.OneStar);
		targetStar2.gameObject.SetActive(rank >= EventResultType.TwoStar);
		targetStar3.gameObject.SetActive(rank >= EventResultType.ThreeStar);
	
		switch(rank)
		{
			case EventResultType.None:
				break;

			case EventResultType.OneStar:
				targetTimeField.value = raceEvent.timeOneStar;
				break;
			case EventResultType.TwoStar:
				targetTimeField.value = raceEvent.timeTwoStar;
				break;
			case EventResultType.ThreeStar:
				targetTimeField.value = raceEvent.timeThreeStar;
				break;
			default:
				break;
		}
	}
}
