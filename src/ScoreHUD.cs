/*
 * Shows a score label that counts up toward the current event's score during a race. Race start
 * shows the toggle and subscribes to the event's score changes, which only set the target. Update
 * eases the shown value toward that target with SmoothDamp and displays its floor. Race end
 * unsubscribes and hides.
 */
using UnityEngine;

public class ScoreHUD : MonoBehaviour {

	public ControlLabel label;

	private TweenToggle toggle;
	
	private bool hideInProgress = false;
	private bool cancelHide = false;

	private float currentScore;
	private float targetScore;
	private float scoreVelocity;

	/// <summary>
	/// Roughly the seconds SmoothDamp takes to reach a new score.
	/// </summary>
	public float scoreTickerTime = 1f;
	
	void Awake () {
		toggle = GetComponent<TweenToggle>();
		
		RaceController.OnRaceStart += OnRaceStart;
		RaceController.OnRaceEnd += OnRaceEnd;
		
		currentScore = 0;
	}
	
	void OnDestroy()
	{
		RaceController.OnRaceStart -= OnRaceStart;
		RaceController.OnRaceEnd -= OnRaceEnd;
	}

	void OnRaceStart(RaceController raceController)
	{
		toggle.Show(false);
		raceController.currentEvent.OnScoreChanged += OnScoreChanged;
	}
	
	void OnRaceEnd(RaceController raceController)
    {
		raceController.currentEvent.OnScoreChanged -= OnScoreChanged;
		
		toggle.Hide(false);
    }
	
	void OnScoreChanged(int score, string descrption)
	{
		targetScore = score;
	}

	void Update()
	{
		currentScore = Mathf.SmoothDamp(
						currentScore,
						targetScore,
						ref scoreVelocity,
						scoreTickerTime
		);
		label.text = Mathf.FloorToInt(currentScore).ToString();
	}
}
