using UnityEngine;

/// <summary>
/// A racer's drive, run from Racer.FixedUpdate with the racer's nearest track point. It holds the
/// racer above the track surface (pulled toward the surface by the vehicle's gravity, pushed off
/// it inside the hover height by the racer's hover curves), settles the racer onto the track's
/// direction and the surface, turns it with the steering, and drives it along its heading toward the speed the
/// engine power, speed multiplier, shock and boost allow, with lateral grip. Forces are velocity
/// changes over the dt given, so a racer updated every few ticks moves the same way.
/// Units: the stats' enginePower is the top speed (units/s) and the power follows the thrust
/// input at accelerationPower and decelerationPower (units/s²); linearDrag and lateralDrag are
/// how fast (1/s) the speed along and across the heading settle; gravityStrength and hoverStrength
/// are accelerations; turnSpeed is the turn rate at full lock (radians/s), which is also turnForce.
/// </summary>
public class Engine
{
	private readonly Racer racer;
	private readonly Rigidbody body;

	private float linearDrag;
	private float lateralDrag;
	private float gravityStrength;
	private float accelerationPower;
	private float decelerationPower;
	private float hoverStrength;
	private float turnSpeed;
	private readonly VehicleStats.BoostLevel[] boostLevels = new VehicleStats.BoostLevel[3];

	private float inputThrust;
	private float inputSteer;
	private float boostEndTime;
	private float boostDuration;

	public float maxEnginePower;
	public float enginePower { get; set; }
	public float speedMultiplier = 1f;
	public float shockPower;
	public bool thrustEnabled = true;

	public TrackSurface.SurfaceInfo surfaceInfo;
	public int boostStage;

	public float engineNormal;
	public float boostNormal;
	public float overpowerNormal;
	public float stabilityNormal;
	public float rotationNormal;
	public float turnForce;

	// Vertical speed against the surface at which the ride counts as fully unstable.
	private const float UnstableSpeed = 10f;

	public Engine(Racer racer)
	{
		this.racer = racer;
		body = racer.cachedRigidbody;
		// The engine supplies the gravity, toward whatever surface the racer rides.
		body.useGravity = false;
	}

	public float maxSpeed
	{
		get { return maxEnginePower; }
	}

	/// <summary>
	/// The vehicle's default stats plus each upgrade the config holds; boost levels are upgraded
	/// keeping their colours.
	/// </summary>
	public void ReloadConfig()
	{
		RacerConfig config = racer.config;
		Vehicle vehicle = config.vehicle;
		VehicleStats[] upgrades =
		{
			config.hasAccelerationUpgrade ? vehicle.upgradeAccelerationStats : null,
			config.hasSpeedUpgrade ? vehicle.upgradeSpeedStats : null,
			config.hasHandlingUpgrade ? vehicle.upgradeHandlingStats : null,
			config.hasBoostlUpgrade ? vehicle.upgradeBoostStats : null
		};

		VehicleStats stats = vehicle.defaultStats;
		linearDrag = stats.linearDrag;
		lateralDrag = stats.lateralDrag;
		gravityStrength = stats.gravityStrength;
		maxEnginePower = stats.enginePower;
		accelerationPower = stats.accelerationPower;
		decelerationPower = stats.decelerationPower;
		hoverStrength = stats.hoverStrength;
		turnSpeed = stats.turnSpeed;
		boostLevels[0] = stats.boostLevel1;
		boostLevels[1] = stats.boostLevel2;
		boostLevels[2] = stats.boostLevel3;

		foreach (VehicleStats upgrade in upgrades)
		{
			if (upgrade == null)
			{
				continue;
			}
			linearDrag += upgrade.linearDrag;
			lateralDrag += upgrade.lateralDrag;
			gravityStrength += upgrade.gravityStrength;
			maxEnginePower += upgrade.enginePower;
			accelerationPower += upgrade.accelerationPower;
			decelerationPower += upgrade.decelerationPower;
			hoverStrength += upgrade.hoverStrength;
			turnSpeed += upgrade.turnSpeed;
			boostLevels[0] = boostLevels[0].Upgrade(upgrade.boostLevel1);
			boostLevels[1] = boostLevels[1].Upgrade(upgrade.boostLevel2);
			boostLevels[2] = boostLevels[2].Upgrade(upgrade.boostLevel3);
		}
	}

	public void SetInput(float thrust, float steer)
	{
		inputThrust = thrust;
		inputSteer = steer;
	}

	public VehicleStats.BoostLevel GetBoost(int level)
	{
		return boostLevels[Mathf.Clamp(level, 1, 3) - 1];
	}

	/// <summary>
	/// Starts a boost for the duration. A boost taken while boosting raises the stage, up to 3.
	/// </summary>
	public void SetBoost(float duration)
	{
		boostStage = Time.time < boostEndTime ? Mathf.Min(boostStage + 1, 3) : 1;
		boostDuration = duration;
		boostEndTime = Time.time + duration;

		racer.fxController.ShowBoost();
		racer.fxController.SetBoostColor(GetBoost(boostStage).fxColor);
		racer.fxController.SetBoostTime(1f);
		if (racer.audioController != null)
		{
			racer.audioController.SetBoostLevel(boostStage, duration);
		}
	}

	public void Update(TrackPointInfo tpi, float dt)
	{
		Transform t = racer.cachedTransform;
		TrackSurface surface = Track.Instance.controlPoints[tpi.index].Surface;

		surfaceInfo = surface.GetSurfaceInto(tpi, t.position, racer.hoverHeight);
		Vector3 up = surfaceInfo.normal;
		float altitude = surfaceInfo.distance;
		// The turn around the track, mirrored where the surface faces the centre (a tunnel) so a right
		// steer raises it on every surface, as on a tube; the track's top and bottom read the same.
		Vector3 radial = (t.position - tpi.position).normalized;
		rotationNormal = Vector3.Dot(up, radial) < 0f ? 1f - tpi.GetRotation(radial) : tpi.GetRotation(radial);

		UpdateEnginePower(dt);
		float boostSpeed = UpdateBoost(dt);

		// Drive along the heading, laid on the surface.
		Vector3 forward = Vector3.ProjectOnPlane(t.forward, up).normalized;
		Vector3 right = Vector3.Cross(up, forward);
		Vector3 velocity = body.velocity;
		float forwardSpeed = Vector3.Dot(velocity, forward);
		float lateralSpeed = Vector3.Dot(velocity, right);
		float verticalSpeed = Vector3.Dot(velocity, up);

		float grip = racer.thrustAltitudeCurve.Evaluate(altitude);
		float targetSpeed = enginePower * speedMultiplier * (1f - Mathf.Clamp01(shockPower));
		if (inputThrust > 0f && thrustEnabled)
		{
			targetSpeed += boostSpeed;
		}
		float forwardChange = (targetSpeed - forwardSpeed) * Mathf.Min(1f, linearDrag * grip * dt);
		float lateralChange = -lateralSpeed * Mathf.Min(1f, lateralDrag * grip * dt);

		// Hover: gravity toward the surface, lift inside the hover height, damping near it.
		float lift = -gravityStrength;
		if (altitude < 0f)
		{
			float boostLift = boostStage > 0 && GetBoost(boostStage).hoverForceFactor > 0f ? GetBoost(boostStage).hoverForceFactor : 1f;
			lift += hoverStrength * boostLift * racer.hoverPowerCurve.Evaluate(-altitude / racer.hoverHeight) * surface.hoverFactor.Evaluate(tpi.time);
		}
		float damping = Mathf.Min(1f, racer.hoverDampingCurve.Evaluate(Mathf.Abs(altitude)) * dt);
		float verticalChange = lift * dt - verticalSpeed * damping;

		Vector3 change = forward * forwardChange + right * lateralChange + up * verticalChange;
		body.AddForce(change, ForceMode.VelocityChange);
		racer.CurrentSpeed = (velocity + change).magnitude;

		// Turn with the steering and settle the racer onto the track's direction and the surface
		// normal, so a held steer holds an angle to the track and carries the racer around it.
		turnForce = turnSpeed * racer.steerAltitudeCurve.Evaluate(altitude) * surface.steerFactor.Evaluate(tpi.time);
		float yaw = racer.inputTurningCurve.Evaluate(inputSteer) * turnForce * Mathf.Rad2Deg * dt;
		Quaternion aligned = Quaternion.LookRotation(Vector3.ProjectOnPlane(tpi.forward, up), up);
		t.rotation = Quaternion.AngleAxis(yaw, up) * Quaternion.Slerp(t.rotation, aligned, Mathf.Min(1f, racer.alignmentSmoothing * dt));
		body.angularVelocity = Vector3.zero;

		engineNormal = Mathf.Clamp01(enginePower / maxEnginePower);
		overpowerNormal = Mathf.Clamp01((racer.CurrentSpeed - maxSpeed) / Mathf.Max(GetBoost(3).speed, 1f));
		stabilityNormal = Mathf.Clamp01(Mathf.Abs(verticalSpeed) / UnstableSpeed + Mathf.Clamp01(shockPower));
	}

	// The power follows the thrust at the acceleration rate up and the deceleration rate down.
	private void UpdateEnginePower(float dt)
	{
		float target = thrustEnabled ? inputThrust * maxEnginePower : 0f;
		if (enginePower < target)
		{
			enginePower = Mathf.Min(enginePower + accelerationPower * dt, target);
		}
		else
		{
			enginePower = Mathf.Max(enginePower - decelerationPower * dt, target);
		}
	}

	// Ends a spent boost and returns the extra speed of the one running.
	private float UpdateBoost(float dt)
	{
		bool boosting = boostStage > 0 && Time.time < boostEndTime;
		boostNormal = Mathf.MoveTowards(boostNormal, boosting ? 1f : 0f, dt * (boosting ? 4f : 1f));

		if (boostStage > 0 && !boosting)
		{
			boostStage = 0;
			racer.fxController.HideBoost();
		}
		if (!boosting)
		{
			return 0f;
		}

		racer.fxController.SetBoostTime((boostEndTime - Time.time) / boostDuration);
		return GetBoost(boostStage).speed;
	}
}
