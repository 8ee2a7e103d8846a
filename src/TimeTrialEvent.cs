/*
 * Runs a lap time trial. Starting the event subscribes to race events and turns on history
 * recording for the player. From the first start-line crossing, the current lap time is measured
 * each frame from lapStartTime. Each completed lap is compared with the best, and a new best keeps
 * a copy of the recorded history and spawns a ghost from it. After laps laps the racer is
 * finished, and the player's result is graded by best lap time against three star thresholds and
 * posted to a time leaderboard where lower is better.
 */
using UnityEngine;

public	class TimeTrialEvent : AbstractEvent
{
	static string timeLeft = "TIME_LEFT";
	public int laps = 3;
	/// <summary>
	/// Star thresholds in seconds, compared with the best lap time.
	/// </summary>
	public float timeOneStar = 60;
	public float timeTwoStar = 50;
	public float timeThreeStar = 40;

	public override RaceEventType eventType
	{
		get
		{
			return RaceEventType.TimeTrial;
		}
	}
	public override LeaderboardType leaderboardType
	{
		get { return LeaderboardType.Time; }
	}
	
	public override LeaderboardOrder leaderboardOrder
	{
		get { return LeaderboardOrder.Lowest; }
	}
	public override string FormatScore(float value)
	{
		return Utility.FormatTimeString(value);
	}
	public override int LapCount
	{
		get
		{
			return laps;
		}
	}

	#region State Changers

	public override void StartEvent()
	{
		SubscribeEvents();
		RaceState.current.currentLapTime = 0;
		// History recording feeds the best-lap copy and ghost made on lap completion.
		RaceController.Instance.Player.RecordHistory = true;
	}

	public override void UpdateEvent()
	{
		// CurrentLap stays 0 until the start line is first crossed, so the lap timer holds at 0
		// before then.
		if (RaceController.Instance.Player.CurrentLap > 0)
		{
			RaceState.current.currentLapTime = Time.time - RaceState.current.lapStartTime;
		}
	}
	#endregion

	public override void NotifyFinishedEvent()
	{
	}

	public override void ExitEvent()
	{
		UnsubscribeEvents();
	}

	public override RaceEventType EventType
	{
		get { return RaceEventType.TimeTrial; }
	}

	public override float GetLeaderboardValue()
	{
		RaceState race = RaceController.Instance.raceState;
		return race.bestLapTime;
	}

	public override float GetResultNormal()
	{
		RaceState race = RaceController.Instance.raceState;
		// Comparisons are strict: a best lap of exactly 40 scores 0.66.
		if (race.bestLapTime < timeThreeStar)
		{
			return 1f;
		}
		if (race.bestLapTime < timeTwoStar)
		{
			return 0.66f;
		}
		if (race.bestLapTime < timeOneStar)
		{
			return 0.33f;
		}
		return 0f;
	}

	public override int GetCurrentScore()
	{
		return RaceState.current.score;
	}

	public override void SetCurrentScore(int score)
	{
		RaceState.current.score = score;
		RaiseOnScoreChanged(RaceState.current.score, null);
	}

	public override void IncrementCurrentScore(int scoreIncrease, string description)
	{
		RaceState.current.score += scoreIncrease;
		RaiseOnScoreChanged(RaceState.current.score, null);
	}

	protected override void SubscribeEvents()
	{
		RaceController.OnRaceStart	+=	OnRaceStart;
		Racer.OnCheckPoint			+=	OnRacerCheckPoint;
		Racer.OnFinishedRace		+=	OnRacerFinished;
		Racer.OnLapComplete			+=	OnRacerLapComplete;
	}

	protected override void UnsubscribeEvents()
	{
		RaceController.OnRaceStart	-=	OnRaceStart;
		Racer.OnCheckPoint			-=	OnRacerCheckPoint;
		Racer.OnFinishedRace		-=	OnRacerFinished;
		Racer.OnLapComplete			-=	OnRacerLapComplete;
	}


	#region Methods

	/// <summary>
	/// Progress over the whole race; CurrentLap is 1 from the first start-line crossing, so lap 1
	/// of 3 and halfway round gives 0.5 / 3.
	/// </summary>
	public override float GetRaceProgress(Racer racer)
	{
		float normal = racer.trackPointInfo.distance / Track.Instance.trackLength;
		return (racer.CurrentLap - 1 + normal) / laps;
	}

	#endregion

	#region Events

	void OnRaceStart(RaceController rc)
	{
		if (rc == null)
		{
			Debug.LogError("Null Race Controller");
			return;
		}
		RaceState state = RaceState.current;
		if (state == null)
		{
			Debug.LogError("Null Race State");
			return;
		}

		state.currentLapTime = 0;
		state.lapStartTime = Time.time;
		// -1 means no lap has been completed yet.
		state.bestLapTime = -1;
	}
	
	void OnRacerCheckPoint(Racer racer, CheckPoint checkPoint)
	{
		if (checkPoint.id == 0)
		{
			racer.CurrentLap++;
		}
	}

	void OnRacerLapComplete(Racer racer, int nextLap)
	{
		RaceState state = RaceState.current;
		if (state == null)
		{
			Debug.LogError("Null State");
			return;
		}

		// nextLap 1 is the first crossing of the start line: timing begins and no lap time is
		// recorded.
		if (nextLap == 1) state.lapStartTime = Time.time;
		if (nextLap != 1)
		{
			float lapTime = state.currentLapTime;
			// A first lap of 52 replaces -1, then a 48 replaces 52; a slower lap leaves the best
			// alone.
			if (lapTime < state.bestLapTime || state.bestLapTime < 0)
			{
				state.bestLapTime = lapTime;
				
				// The current history is copied to become the best, and a ghost is spawned to
				// replay it.
				racer.historyBest = racer.historyCurrent.GetStaticCopy();
				RaceController.Instance.SpawnGhost(racer.historyBest, racer.config);
			}
			
			state.lapStartTime = Time.time;
			state.currentLapTime = 0f;
		}

		// With 3 laps, the racer finishes when nextLap reaches 4, after the third full lap.
		if (nextLap > laps)
		{
			racer.FinishedRace = true;
		}
	}

	void OnRacerFinished(Racer racer)
	{
		RaceController race = RaceController.Instance;
		RaceState raceState = RaceController.Instance.raceState;

		if (racer.isPlayer)
		{
			race.currentResult = new EventResult();

			race.currentResult.leagueEvent = PlayState.current.activeEvent;

			race.currentResult.league = PlayState.current.activeLeague;
			race.currentResult.score = race.currentEvent.GetCurrentScore();
			// The result string shows the best lap, not the total time.
			race.currentResult.resultString = FormatTime(raceState.bestLapTime);
			race.currentResult.normal = GetResultNormal();
			race.currentResult.leaderboardValue = GetLeaderboardValue();
			race.currentResult.wasQuit = false;
		}
	}
	#endregion

	#region Event Description

	public override string iconSprite
	{
		get { return "IconTimeTrial"; }
	}
	
	public override int iconSpriteHeight
	{
		get { return 100; }
	}
	
	public override int iconSpriteWidth
	{
		get { return 100; }
	}
	
	#endregion
}
