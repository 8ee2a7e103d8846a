/*
 * Runs the time-extension mode for the player. The clock starts at startTime when the race starts
 * and drains each frame; passing through a gate adds timePerGate and counts a hit. StartEvent
 * subscribes to race and gate events and spawns the first gate gateSpacing meters along the track.
 * Every gate result, hit or miss, spawns the next gate ahead of the player, further out with each
 * hit. When time runs out thrust is cut and the player is finished once the engine slows; the
 * result is graded by finish distance against three star thresholds.
 */
using UnityEngine;

public class TimeExtensionEvent : AbstractEvent
{
	static string timeLeft = "TIME_LEFT";
	public override RaceEventType eventType
	{
		get
		{
			return RaceEventType.TimeExtension;
		}
	}
	public override LeaderboardType leaderboardType
	{
		get { return LeaderboardType.Distance; }
	}
	public override LeaderboardOrder leaderboardOrder
	{
		get { return LeaderboardOrder.Highest; }
	}
	public override string FormatScore(float value)
	{
		return Utility.FormatDistanceString(value);
	}

	public override void StartEvent()
	{
		SubscribeEvents();
		SpawnTimeGate(gateSpacing);
	}

	public override void UpdateEvent()
	{
		// Drains by frame time; a gate hit adds time back, which re-enables thrust on the next
		// frame because the flag is set every frame.
		RaceState.current.timeLeft -= Time.deltaTime;
		bool thrustEnabled = RaceState.current.timeLeft > 0;
		Racer player = RaceController.Instance.Player;
		if (player == null)
		{
			Debug.LogError("Null Player!");
			return;
		}
		player.engine.thrustEnabled = thrustEnabled;
		if (!thrustEnabled)
		{
			RaceState.current.timeLeft = 0;
			// Out of time, the player coasts, and their race ends once engineNormal falls below
			// 0.2.
			if (player.engine.engineNormal < 0.2f)
			{
				player.FinishedRace = true;
				player.engine.thrustEnabled = true;
			}
		}
	}

	public override void NotifyFinishedEvent()
	{
	}

	public override void ExitEvent()
	{
		UnsubscribeEvents();
	}

	public override RaceEventType EventType
	{
		get { return RaceEventType.TimeExtension; }
	}
	
	public override float GetResultNormal()
	{
		RaceState race = RaceController.Instance.raceState;
		Racer player = RaceController.Instance.Player;
		// Thresholds are strict: a finish distance of exactly 3500 scores 0.66, as does 3200.
		if (player.FinishDistance > distanceThreeStar)
		{
			return 1f;
		}
		if (player.FinishDistance > distanceTwoStar)
		{
			return 0.66f;
		}
		if (player.FinishDistance > distanceOneStar)
		{
			return 0.33f;
		}
		return 0;
	}
	public override float GetLeaderboardValue()
	{
		Racer player = RaceController.Instance.Player;
		return player.FinishDistance;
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
		TimeGate.OnGatePassed		+=	OnGatePassed;
		Racer.OnLapComplete			+=	OnRacerLapComplete;
	}

	protected override void UnsubscribeEvents()
	{
		RaceController.OnRaceStart	-=	OnRaceStart;
		Racer.OnCheckPoint			-=	OnRacerCheckPoint;
		Racer.OnFinishedRace		-=	OnRacerFinished;
		TimeGate.OnGatePassed		-=	OnGatePassed;
		Racer.OnLapComplete			-=	OnRacerLapComplete;
	}

	public override float GetRaceProgress(Racer racer)
	{
		return 0f;
	}

	#region Events

	void OnRaceStart(RaceController rc)
	{
		if (rc == null)
		{
			return;
		}
		RaceState state = RaceState.current;
		if (state == null)
		{
			return;
		}
		
		// Only runs if this event subscribed before the race-start event fired.
		state.timeLeft = startTime;
	}

	void OnGatePassed(bool gatePassed)
	{
		// A miss adds no time and no extra spacing, but still spawns the next gate.
		if (gatePassed)
		{
			RaceState.current.timeGatesHit++;
			RaceState.current.timeLeft += timePerGate;
		}
		SpawnNextGate();
	}
	
	void SpawnNextGate()
	{
		Racer player = RaceController.Instance.Player;
		if (player == null)
		{
			Debug.LogError("Null Player!");
			return;
		}
		float distance = player.trackPointInfo.distance;
		// Spacing grows by 15 per hit, capped at trackLength minus 50. After 4 hits the gate is
		// 210 ahead, so a player at 900 on a 1000 track gets a gate at 1110, which SpawnTimeGate
		// wraps to 110.
		distance += Mathf.Min(gateSpacing + gateSpacingIncriment * RaceState.current.timeGatesHit, Track.Instance.trackLength - 50f);
		SpawnTimeGate(distance);
	}

	/// <summary>
	/// Star thresholds compared with the player's finish distance.
	/// </summary>
	public float distanceOneStar = 2000f;
	public float distanceTwoStar = 3000f;
	public float distanceThreeStar = 3500f;
	public GameObject timeGatePrefab;
	public float startTime = 45f;
	public float timePerGate = 15f;
	public float gateSpacing = 150f; // In meters
	public float gateSpacingIncriment = 15f; // In meters
	void SpawnTimeGate(float distance)
	{
		Racer player = RaceController.Instance.Player;
		Track track = Track.Instance;
		WaypointController wpController = WaypointController.Instance;
		if (player == null)
		{
			Debug.LogError("Null Player!");
			return;
		}
		if (track == null)
		{
			Debug.LogError("Null Track!");
			return;
		}
		if (wpController == null)
		{
			Debug.LogError("Null Waypoint Controller!");
			return;
		}
		
		// Wraps the distance into the track's range; a distance of exactly trackLength is left as
		// is.
		while (distance > track.trackLength)
		{
			distance -= track.trackLength;
		}
		while (distance < 0)
		{
			distance += track.trackLength;
		}
		
		Waypoint wpPrev;
		Waypoint wpNext;
		wpController.GetPrevNext(distance, out wpPrev, out wpNext);
		// The span between waypoints may cross the start line, so the next point's distance is
		// shifted by one track length.
		float delta = wpNext.point.distance < wpPrev.point.distance ? wpNext.point.distance + track.trackLength - wpPrev.point.distance : wpNext.point.distance - wpPrev.point.distance;
		float normal = (distance - wpPrev.point.distance) / delta;
		Waypoint wp = Waypoint.Lerp(track, wpPrev, wpNext, normal);
		VectorTransform vTrans = track.GetTransformAtDistance(distance, wp.rotation, false);

		//Spawn the gate		
		Debug.Log(string.Format("Spawning gate at distance [{0}] rotation [{1}]", distance, wp.rotation));
		GameObject gateObject = RaceController.Instance.instanceGroup.Spawn(timeGatePrefab);
		TimeGate gate = gateObject.GetComponent<TimeGate>();
		gate.transform.position = vTrans.position;
		// Faces the gate along the track at that distance, upright to the track's up vector.
		gate.transform.rotation = Quaternion.LookRotation(vTrans.forward, vTrans.up);
	}

	void OnRacerCheckPoint(Racer racer, CheckPoint checkPoint)
	{
		// Crossing checkpoint 0 counts as starting a new lap.
		if (checkPoint.id == 0)
		{
			racer.CurrentLap++;
		}
	}
	
	void OnRacerLapComplete(Racer racer, int nextLap)
	{
	}
	
	void OnRacerFinished(Racer racer)
	{
		RaceController race = RaceController.Instance;

		// Only the player's finish builds the event result, with distance, stars and leaderboard
		// value.
		if (racer.isPlayer)
		{
			race.currentResult = new EventResult();
			
			race.currentResult.leagueEvent = PlayState.current.activeEvent;

			race.currentResult.league = PlayState.current.activeLeague;
			race.currentResult.score = race.currentEvent.GetCurrentScore();
			race.currentResult.resultString = FormatDistance(racer.FinishDistance);
			race.currentResult.normal = GetResultNormal();
			race.currentResult.wasQuit = false;
			race.currentResult.leaderboardValue = GetLeaderboardValue();
		}
	}

	#endregion
	#region Event Description

	public override string iconSprite
	{
		get { return "IconTimeExtension"; }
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
