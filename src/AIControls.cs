/*
 * Steers and throttles a racer without player input. A race start, or Awake once racing is under
 * way, launches a per-frame coroutine. It periodically picks a new lateral offset target, fires
 * any held powerup and re-aims steering at the track point ahead. Each frame it also holds full
 * thrust and sets the engine's speed multiplier from the race's skill target. Awake keeps only
 * this AIControls on the object, subscribes to race start and finish, and joins the racer's input
 * list; OnDestroy undoes each of these.
 */
using UnityEngine;
using System.Collections;

public class AIControls : BaseControls 
{
	public Racer						racer;
	public Track track;
	public float targetRotation;
	public float speed = 1f;
	public float raceSpeed = 1f;
	public float postRaceSpeed = 1f;
	public float updateInterval = 0.5f;
	public float currentSpeed = 1f;
	float opponents;
	float speedChangeVelocity;
	float steerDelta;
	float previousWaypointDelta;
	float pathingSkill = 1f;
	float turningSpeed = 1f;
	public float skillNormal = 1f;

	public float steerDamping = 5f;
	public float steerPower = 3;
	float aiOffset;
	float aiOffsetTarget;
	float aiOffsetChangeVelocity;
	float powerupInterval;
	float nextOffsetTargetTick;
	float nextPowerupTick;
	float nextSteerTick;
	public Vector3 steerVector;
	public float steerVelocity;
	float tickInterval = 15f;
	float steerTickInterval = 0.5f;

	Waypoint wpPrev;
	Waypoint wpNext;

	#region Monobehaviours

	void Awake()
	{
		racer = GetComponent<Racer>();
		AIControls[]controls = GetComponents<AIControls>();
		foreach (var control in controls)
		{
			if (control != this)
			{
				Destroy(control);
			}
		}

		
		RaceController.OnRaceStart += OnRaceStart;
		Racer.OnFinishedRace += OnFinishedRace;
		racer.controlInputs.Add(this);

		// The race-start event has already fired if racing is under way, so start now.
		if (RaceController.Instance.state == RaceControllerState.Racing)
		{
			OnRaceStart(RaceController.Instance);
		}
	}

	void OnDestroy()
	{
		RaceController.OnRaceStart -= OnRaceStart;
		Racer.OnFinishedRace -= OnFinishedRace;
		racer.controlInputs.Remove(this);
		StopAllCoroutines();
		CancelInvoke();
	}

	#endregion

	void OnRaceStart(RaceController rc)
	{
		// With raceSpeed 1 this gives a speed between 0.8 and 1.1.
		speed = raceSpeed + Random.Range(-0.2f, 0.1f);
		track = Track.Instance;
		opponents = rc.racers.Count * 0.4f;
		StartCoroutine(Tick());
	}

	public void ForceStart(bool preFinish = true)
	{
		OnRaceStart(RaceController.Instance);
		speed = preFinish ? raceSpeed : postRaceSpeed;
	}

	void OnFinishedRace(Racer racer)
	{
		if (racer == this.racer)
		{
			speed = postRaceSpeed;
		}
	}

	IEnumerator Tick()
	{
		RaceController	rc			= RaceController.Instance;
		WaypointController wc		= WaypointController.Instance;
		while (rc != null && wc != null)
		{
			float now				= Time.time;
			// Schedules advance in fixed steps from zero, not from now, so after a long gap they
			// catch up one step per frame. With Time.time at 40, the offset target is re-picked on
			// three frames in a row as its tick goes 0, 15, 30, 45.
			if (now > nextOffsetTargetTick)
			{
				aiOffsetTarget		= Random.Range(-1f, 0f);
				nextOffsetTargetTick+= tickInterval;
			}
			if (now > nextPowerupTick)
			{
				nextPowerupTick		+= UpdatePowerup();
			}
			if(now > nextSteerTick)
			{
				// The same random gap, under steerTickInterval, is the look-ahead time passed to
				// UpdateSteering.
				float delta			= Random.Range(0f, steerTickInterval);
				nextSteerTick		+= delta;
				UpdateSteering(rc, wc, delta);
			}
			Drive(rc, wc);
			yield return null;
		}
	}

	float UpdatePowerup()
	{
		// Returns the delay before the next try: a random time in the ability's AI range after
		// use, or the shared default when nothing is held.
		if (racer.config.HasPowerup)
		{
			Ability ability			= racer.config.GetPowerupAbility();
			ability.Activate(racer, null);
			return PlayState.current.RandomRange(ability.config.aiTimeoutMin, ability.config.aiTimeoutMax);
		}
		return AbilityConfig.aiTimeoutDefault;
	}

	void UpdateSteering(RaceController rc, WaypointController wpController, float dt)
	{
		TrackPointInfo tpi			= racer.trackPointInfo;

		wpController.GetPrevNext(tpi.distance + racer.CurrentSpeed * dt, out wpPrev, out wpNext);
		// Handles a span that crosses the start line: on a 1000 track, prev at 950 and next at 30
		// give 80.
		float delta					= wpNext.point.distance < wpPrev.point.distance ? wpNext.point.distance + track.trackLength - wpPrev.point.distance : wpNext.point.distance - wpPrev.point.distance;
		float normal				= (tpi.distance - wpPrev.point.distance) / delta;
		Waypoint current			= Waypoint.Lerp(track, wpPrev, wpNext, normal);

		var targetRotation			= current.GetRotation(racer);
		var keepRotation			= racer.engine.rotationNormal;
		var targetDelta				= targetRotation - keepRotation;
		// Rotations are in turns, so the difference is wrapped into [-0.5, 0.5]: target 0.9 and
		// current 0.1 give 0.8, then -0.2.
		targetDelta					+= targetDelta > 0.5f ? -1f : targetDelta < -0.5f ? 1f : 0f;
		targetDelta					*= steerPower;
		steerVelocity				= Mathf.Abs(targetDelta - previousWaypointDelta);
		previousWaypointDelta		= targetDelta;
		// Damping eases the turn by how fast the delta changed: delta 0.6, change 0.2, damping 5
		// and dt 0.3 give 0.3.
		steerDelta					= targetDelta - Mathf.Sign(targetDelta) * steerVelocity * steerDamping * dt;

		inputSteer					= Mathf.Clamp(steerDelta * racer.engine.engineNormal, -1f, 1f) * turningSpeed;
	}

	void Drive(RaceController rc, WaypointController wpController)
	{
		aiOffset					= Mathf.SmoothDamp(aiOffset, aiOffsetTarget, ref aiOffsetChangeVelocity, tickInterval);

		skillNormal					= rc.aiRaceScript.GetTargetNormal(racer);
		if (racer.isPlayer)
		{
			skillNormal				= 1f;
		}
		// Maps skill -1..1 to 0.6..1.2, so skill 0 targets 0.9, which is eased in over about 3
		// seconds.
		float targetSpeed			= Mathf.Lerp(0.6f, 1.2f, (skillNormal + 1f) * 0.5f);
		currentSpeed				= Mathf.SmoothDamp(currentSpeed, targetSpeed, ref speedChangeVelocity, 3f);
		racer.engine.speedMultiplier= currentSpeed * speed * rc.currentEvent.aiDifficulty;

		inputThrust					= 1f;
	}

	//Utils

	public static float GetAngle(Vector3 p1, Vector3 p2)
	{
		float dx					= p2.x - p1.x;
		float dy					= p2.y - p1.y;
		return Mathf.Atan2(dy, dx) * Mathf.Rad2Deg;
	}
	
	void SetWaypoint(Waypoint waypoint)
	{
		if (racer.waypoint != waypoint)
		{
			racer.waypoint			= waypoint;
			float offset			= Random.Range(-waypoint.rotationError, waypoint.rotationError) * pathingSkill;
			// Going to degrees and back keeps non-negative sums in [0, 1): 0.95 plus 0.1 gives
			// 0.05.
			targetRotation			= (waypoint.rotation * 360f + offset * 360f) % 360f / 360f;
		}
	}
}
