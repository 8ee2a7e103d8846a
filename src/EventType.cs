/*
 * Defines race events as ScriptableObject assets. A shared base holds each event's tuning data and
 * score-changed notifications, and a classic lap race implements the per-race lifecycle.
 * RaceController calls StartEvent to subscribe to static Racer and RaceController events,
 * UpdateEvent on every racing frame to reorder positions and turn metres driven into score,
 * NotifyFinishedEvent after the player finishes, and ExitEvent on teardown to unsubscribe. Score
 * lives in RaceState.current, and every change goes out through OnScoreChanged. When the player
 * finishes, the event fills RaceController.currentResult with a placement string, the score, the
 * elapsed time and a normalized result.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Base for all race event types. As a ScriptableObject asset, the instance outlives a single race
/// scene, which is why ClassicRaceEvent re-reads its score baseline in StartEvent instead of
/// relying on field initializers.
/// </summary>
public abstract class AbstractEvent : ScriptableObject 
{
	// event delegates
	public delegate void OnScoreChangedHandler(int score, string description);
	
    // events
    public event OnScoreChangedHandler OnScoreChanged;

	public string id;
	public bool unlocked;
	public TrackSettings track;
	public VictoryCondition victory;

	/// <summary>
	/// Written into UnityEngine.Random by RaceController.SpawnStartingRacers, so random draws made
	/// while spawning start from the same sequence each time this event runs.
	/// </summary>
	public int seed = 12345;
	/// <summary>
	/// Number of AI racers to spawn. It also sets Racer.aiUpdateFrequency to ceil(aiCount / 3),
	/// with a minimum of 1.
	/// </summary>
	public int aiCount;
	/// <summary>
	/// Its vehicleClass.vehicles list is the pool that AI vehicles are drawn from.
	/// </summary>
	public League aiLeauge;
	public float aiDifficulty = 1.0f;
	public int aiUpgradesMin;
	public int aiUpgradesMax = 1;

	public bool canHaveSpeedUpgrades = false;
	public bool canHaveHandlingUpgrades = false;
	public bool canHaveAccelerationUpgrades = false;
	public bool canHaveSpecialUpgrades = false;

	public int recommendedRank = 1;

	/// <summary>
	/// Index into Track.spawnPoints for the player. AI racers fill the other points in order,
	/// skipping this one.
	/// </summary>
	public int playerSpawnIndex = 5;
	public bool disableBombs = false;

    public string iOSLeaderboardId;
    public string AndroidLeaderboardId;

	public List<ProgressData> progressResult;

	/// <summary>
	/// True when the vehicle's profile rank is at or above recommendedRank, e.g. rank 2 against the
	/// default of 1.
	/// </summary>
	public bool isRecommendedRank(Vehicle vehicle)
	{
		return ProfileManager.GetVehicleRank(vehicle) >= recommendedRank;
	}

	public abstract RaceEventType eventType { get; }
	public abstract LeaderboardType leaderboardType { get; }
	public abstract LeaderboardOrder leaderboardOrder { get; }

	public string leaderboardId { get { return AndroidLeaderboardId; } }

	/// <summary>
	/// Base events report no laps; ClassicRaceEvent returns its laps field.
	/// </summary>
	public virtual int LapCount { get { return 0; } }

	public abstract void StartEvent();
	public abstract void UpdateEvent();
	public abstract void NotifyFinishedEvent();
	public abstract void ExitEvent();
	
	public abstract RaceEventType EventType { get; }

	public abstract float GetResultNormal();

	public abstract float GetLeaderboardValue();
	
	public abstract int GetCurrentScore();

	public abstract void SetCurrentScore(int score);

	public abstract void IncrementCurrentScore(int score, string description);

	public abstract string iconSprite { get; }

	public abstract int iconSpriteWidth { get; }

	public abstract int iconSpriteHeight { get; }
	
	public abstract float GetRaceProgress(Racer racer);

	public abstract string FormatScore(float value);

	protected abstract void SubscribeEvents();
	protected abstract void UnsubscribeEvents();

	/// <summary>
	/// Checks for subscribers first, because invoking a delegate that has none throws a
	/// NullReferenceException. description defaults to null for plain score sets.
	/// </summary>
	protected void RaiseOnScoreChanged(int score, string description = null)
	{
		if(OnScoreChanged != null)
			OnScoreChanged(score, description);
	}

	/// <summary>
	/// A direct cast, so it throws InvalidCastException when this event is not a T.
	/// </summary>
	public T GetAsType<T>() where T : AbstractEvent
	{
		return (T)this;
	}

	/// <summary>
	/// Formats seconds as minutes:seconds:hundredths. E.g. 75.456 splits into 1 min, 15 s and 456
	/// ms; 456 / 10 gives 45 hundredths, so the result is "1:15:45".
	/// </summary>
	public static string FormatTime(float time)
	{
        TimeSpan ts = TimeSpan.FromSeconds(time);
        int minutes = ts.Minutes;
        int seconds = ts.Seconds;
        int millisec = ts.Milliseconds / 10;
        
        // Finally show on clock.
        if (millisec >= 100)
        {
            seconds++;
            millisec = 0;
        }

        return string.Format("{0}:{1:00}:{2:00}", minutes, seconds, millisec);
    }

	/// <summary>
	/// n0 rounds to a whole number with the current culture's group separators, e.g. 1234.6 becomes
	/// "1,235" followed by the [sup]m[/sup] tags.
	/// </summary>
	public static string FormatDistance(float distance)
	{
		return string.Format("{0:n0}[sup]m[/sup]", distance);
	}

	/// <summary>
	/// One entry of progressResult: a normalized value, its label and an optional star tier.
	/// </summary>
	public class ProgressData
	{
		public float normal;
		public string text;
		public EventResultType? star;
	}
}

/// <summary>
/// Lap race. Positions come from re-sorting the racers every frame, score comes from the metres the
/// player drives, and the leaderboard records finishing time with the lowest time ranked best.
/// </summary>
public class ClassicRaceEvent : AbstractEvent
{
	/// <summary>
	/// Laps to complete; GetRaceProgress also uses it as the divisor.
	/// </summary>
	public int laps = 3;

	// for score calculations
	float previousPlayerDistance = 0;
	/// <summary>
	/// Together with previousPlayerDistance, the player's track distance and control point index at
	/// the last scoring step, kept between frames by UpdateEvent. The distance only advances when
	/// points are awarded.
	/// </summary>
	float previousPlayerIndex = 0;

	// NEW IEVENT IMPLEMENTATIONS
	public override LeaderboardType leaderboardType { get { return LeaderboardType.Time; } }
	public override LeaderboardOrder leaderboardOrder { get { return LeaderboardOrder.Lowest; } }
	public override int LapCount { get { return laps; } }
	public override RaceEventType EventType { get { return RaceEventType.ClassicRace; } }

	// CONTROL FUNCTIONS
	public override void StartEvent()
	{
		// The handlers stay on static events until ExitEvent removes them, which
		// RaceController.OnDestroy triggers.
		SubscribeEvents();

		RaceController rc = RaceController.Instance;
		if (!rc)
		{
			Debug.LogError("No valid RaceController Instance!");
		}
		
		Racer player = RaceController.Instance.Player;
		if (!player)
		{
			Debug.LogError("No valid player Instance!");
		}

		// Sets the scoring baseline to where the player stands at the start, so the first
		// UpdateEvent does not award the distance the player is already at.
		previousPlayerDistance = RaceController.Instance.Player.trackPointInfo.distance;
		previousPlayerIndex = player.trackPointInfo.index;
	}

	public override string FormatScore(float value)
	{
		return Utility.FormatTimeString(value, "{0}:{1:00}.{2:00}s");
	}

	public override void ExitEvent() 
	{
		UnsubscribeEvents();
	}

	// EVENT SUBSCRIPTIONS

	protected override void SubscribeEvents()
	{
		// add listeners here
		Racer.OnCheckPoint += OnRacerCheckPoint;
		Racer.OnFinishedRace += OnRacerFinished;
		Racer.OnLapComplete += OnRacerLapComplete;
		RaceController.OnRaceStart += OnRaceStart;
	}
	
	protected override void UnsubscribeEvents()
	{
		// remove listeners here.
		Racer.OnCheckPoint -= OnRacerCheckPoint;
		Racer.OnFinishedRace -= OnRacerFinished;
		Racer.OnLapComplete -= OnRacerLapComplete;
		RaceController.OnRaceStart -= OnRaceStart;
	}

	void OnRaceStart(RaceController controller)
	{
		// Set when RaceController enters Racing; GetLeaderboardValue measures elapsed time from
		// here.
		RaceState.current.raceStartTime = Time.time;
	}

	// HELPER FUNCTIONS
	public override int GetCurrentScore()
	{
		return RaceState.current.score;
	}

	public override void SetCurrentScore(int newScore)
	{
		RaceState.current.score = newScore;
		RaiseOnScoreChanged(RaceState.current.score);
	}

	public override void IncrementCurrentScore(int scoreIncrease, string description) 
	{
		// Listeners receive the new total, not the increment.
		RaceState.current.score += scoreIncrease;
		RaiseOnScoreChanged(RaceState.current.score, description);
	}

	public override float GetResultNormal() 
	{
		Debug.LogError("Impliment me!");
		return 0.0f;
	}

	public override float GetLeaderboardValue() 
	{
        // Seconds since OnRaceStart. Time.time is scaled time, so while PauseRace holds timeScale
        // at 0 it stops advancing and paused time is left out.
        return Time.time - RaceState.current.raceStartTime;
	}

	public override float GetRaceProgress(Racer racer)
	{
		float trackProgress = racer.trackPointInfo.distance / Track.Instance.trackLength;
		// CurrentLap is incremented at checkpoint 0, so it is 1 on the first lap; e.g. lap 1 at half
		// distance over 3 laps gives 0.5 / 3.
		return (racer.CurrentLap - 1 + trackProgress) / laps;
	}

	// EVENT CALLBACKS
	void OnRacerCheckPoint(Racer racer, CheckPoint checkPoint)
	{
		// Crossing checkpoint 0 starts a new lap. Once CurrentLap passes laps, e.g. CurrentLap 4
		// with laps 3, the racer is marked finished.
		if (checkPoint.id == 0)
			racer.CurrentLap++;
		
		if (racer.CurrentLap > laps)
			racer.FinishedRace = true;
	}

	void OnRacerLapComplete(Racer racer, int nextLap)
	{
	}
	
	void OnRacerFinished(Racer racer)
	{
		RaceController rc = RaceController.Instance;
        // Only the player's finish builds a result; AI finishes are ignored here.
        if (racer.isPlayer)
        {
			EventResultType star;
			string resultString = "";
			// Places 1 to 3 map to ThreeStar, TwoStar and OneStar with their suffixes. Any later
			// place gets None and "th", e.g. 4 gives "4th".
			switch (racer.PositionInRace)
			{
				case 1:
					star = EventResultType.ThreeStar;
					resultString = racer.PositionInRace + "st";
					break;
				case 2:
					star = EventResultType.TwoStar;
					resultString = racer.PositionInRace + "nd";
					break;
				case 3:
					star = EventResultType.OneStar;
					resultString = racer.PositionInRace + "rd";
					break;
				default:
					star = EventResultType.None;
					resultString = racer.PositionInRace + "th";
					break;
			}
			
			rc.currentResult = new EventResult();
			rc.currentResult.leagueEvent = PlayState.current.activeEvent;
			rc.currentResult.league = PlayState.current.activeLeague;
			rc.currentResult.score = rc.currentEvent.GetCurrentScore();
			rc.currentResult.resultString = resultString;
			rc.currentResult.wasQuit = false;
			// Read when the finish event fires, so it is the time from race start to this finish.
			rc.currentResult.leaderboardValue = GetLeaderboardValue();

            // A star result takes its normal straight from the victory condition's tier value for
            // that star.
            if (star > EventResultType.None)
            {

                Debug.Log("Got place " + star);
                // This is our stars quantity
                rc.currentResult.normal = rc.currentEvent.victory.GetTier(star).value;
            }
            else
            {
                // Didn't make the top 3, need to handle this differently
                Debug.Log("Did not win race");

                // Determine the top 2 Results and their values
                // Use the positions to get a normalized value
                int totalRacers = rc.racers.Count;
                int playerPosition = racer.PositionInRace;

                // Readjust for test
                totalRacers -= 3;
                playerPosition -= 3;

                Debug.Log("Losing racers: " + totalRacers);

                // Places after 3rd share the OneStar tier value in equal steps. E.g. 8 racers,
                // player 5th, OneStar value 0.3: totalRacers 5, playerPosition 2, step 0.3 / 5 =
                // 0.06, losingRacers 3, so normal is 0.18. Last place gives 0. With 3 or fewer
                // racers, normal is not assigned here.
                if (totalRacers > 0)
                {
                    // Use the difference in scores from the One Star to Two Star
                    // Calculate the single value by using the total racer count
                    float resultValue = rc.currentEvent.victory.GetTier(EventResultType.OneStar).value;
                    float normalizedOldRank = resultValue / totalRacers;

                    int losingRacers = totalRacers - playerPosition;

                    // Normalized new rank
                    rc.currentResult.normal = losingRacers * normalizedOldRank;
                }
            }
        }
	}

	public override void UpdateEvent()
	{
		RaceController rc = RaceController.Instance;
        if (!rc)
        {
            Debug.LogError("Invalid Race Controller Instance!");
            return;
        }

		GameSettings settings = ServiceManager.Instance.settings;
        if (!settings)
        {
            Debug.LogError("Invalid Settings Instance!");
            return;
        }

		// update placement information
        Racer player = rc.Player;

		float playerDistance = player.trackPointInfo.distance;
		int playerIndex = player.trackPointInfo.index;

		// Positions follow the list order after Utility.Sort, starting at 1. Because this runs
		// every racing frame, placement tracks the race continuously.
		Utility.Sort<Racer>(rc.racers, rc.Player);

		for(int i = 0; i < rc.racers.Count; i++)
			rc.racers[i].PositionInRace = i + 1;

		// track distance between two frames
		if (playerIndex != previousPlayerIndex)
		{
			if (playerIndex < previousPlayerIndex)
			{
				// Wrapping from the last control point to 0 means a new lap, so the baseline moves
				// back one track length. E.g. trackLength 1000, baseline 990, player now at 5: the
				// baseline becomes -10 and the difference is 15 m, not -985.
				if (playerIndex == 0 && previousPlayerIndex == Track.Instance.controlPoints.Length - 1)
					previousPlayerDistance -= Track.Instance.trackLength;
			}
			else if (Mathf.Abs(previousPlayerIndex - playerIndex) > 1.0f) // GLITCHED!
			{
				// A forward jump of more than one control point resets the baseline to the current
				// distance, so the skipped stretch earns nothing.
				previousPlayerDistance = playerDistance;
			}

			previousPlayerIndex = playerIndex;
		}

		// Score is floor(metres since baseline × scorePerMeter). Only a positive award moves the
		// baseline, so fractions carry over: at 0.5 per metre, 1.5 m gives 0 and is kept until 2 m
		// gives 1. Driving backwards gives no award and leaves the baseline in place.
		int scoreAdjust = Mathf.FloorToInt((playerDistance - previousPlayerDistance) * settings.scorePerMeter);
		
		if (scoreAdjust > 0)
		{
			IncrementCurrentScore(scoreAdjust, null);
			previousPlayerDistance = playerDistance;
		}
	}

	public override void NotifyFinishedEvent()
	{
		RaceController rc = RaceController.Instance;
		if (!rc)
		{
			Debug.LogError("Invalid Race Controller Instance!");
			return;
		}

		GameSettings settings = ServiceManager.Instance.settings;
		if (!settings)
		{
			Debug.LogError("Invalid Settings Instance!");
			return;
		}

		Racer player = rc.Player;

		// difference, sort, and replace.
		List<Racer> racersNotFinished = new List<Racer>();
		// Racers that have already finished keep their positions, and the rest are sorted and
		// placed after them. E.g. with 2 finished, the others become 3, 4 and so on.
		int finishedRacers = 0;

		foreach(Racer racer in rc.racers)
		{
			if(!racer.FinishedRace)
				racersNotFinished.Add(racer);
			else
				finishedRacers++;
		}

		Utility.Sort<Racer>(racersNotFinished, rc.Player);
		
		for(int i = 0; i < racersNotFinished.Count; i++)
			racersNotFinished[i].PositionInRace = i + 1 + finishedRacers;
	}

	public override string iconSprite { get { return "IconClassicRace"; } }
	public override int iconSpriteHeight { get { return 100; } }
	public override int iconSpriteWidth { get { return 100; } }
	public override RaceEventType eventType { get { return RaceEventType.ClassicRace; } }
}
