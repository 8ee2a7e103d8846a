/*
 * Exercises race pieces outside any loaded scene: the hover engine on a built straight tube, the
 * AI skill script, coin pick-up, time formatting and stable sorting, and PlayState with
 * ProfileManager. Engine tests build the track and a racer inside Runtime.BeginBuild and EndBuild,
 * then let EngineDriver feed the engine each physics tick while Frames advances time. Every racer
 * gets the same fixed stats and flat curves, so the speeds and heights asserted follow from those
 * numbers.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// Runs a racer's engine each physics tick with its nearest track point, as Racer.FixedUpdate does
/// for the racer the camera follows.
public class EngineDriver : MonoBehaviour
{
	public Racer racer;
	/// <summary>
	/// Set by the tests between Frames calls and read on every physics tick.
	/// </summary>
	public float thrust, steer;

	void FixedUpdate()
	{
		// Input is set first so this tick's Update uses it, and the nearest track point is
		// refreshed from the current position before the engine reads it.
		racer.engine.SetInput(thrust, steer);
		racer.trackPointInfo = Track.Instance.FindNearestTrackPoint(racer.cachedTransform.position);
		racer.engine.Update(racer.trackPointInfo, Time.fixedDeltaTime);
	}
}

/// The race's engine, AI skill, pick-ups and play state.
public class RaceTests : EngineTest
{
	static Vehicle NewVehicle(string id)
	{
		Vehicle vehicle = Asset<Vehicle>(id);
		vehicle.id = id;
		VehicleStats stats = vehicle.defaultStats = Asset<VehicleStats>(id + "Stats");
		// The boost test expects a maxSpeed of 70 from this 60 plus a speed upgrade of 10.
		stats.enginePower = 60;
		stats.accelerationPower = 25;
		stats.decelerationPower = 15;
		stats.linearDrag = 0.6f;
		stats.lateralDrag = 4;
		stats.gravityStrength = 30;
		stats.hoverStrength = 50;
		stats.turnSpeed = 2;
		return vehicle;
	}

	// A racer as its prefab holds it: a rigidbody, the trackside camera target below it and the
	// hover and steering curves. Its own behaviour stays off: the tests drive what they need.
	static Racer NewRacer(string name, Vector3 position)
	{
		var go = new GameObject(name);
		go.transform.position = position;
		go.AddComponent<Rigidbody>();
		Racer racer = go.AddComponent<Racer>();
		// Disabled so Racer's own updates never run; EngineDriver or the test sets its track point
		// and position instead.
		racer.enabled = false;
		new GameObject("FixedCamera").AddComponent<FixedCameraTarget>().transform.parent = go.transform;
		racer.hoverPowerCurve = AnimationCurve.Linear(0, 0, 1, 1);
		// Thrust and steer curves are flat at 1, so altitude never scales them.
		racer.thrustAltitudeCurve = AnimationCurve.Linear(0, 1, 1, 1);
		racer.steerAltitudeCurve = AnimationCurve.Linear(0, 1, 1, 1);
		racer.config = new RacerConfig(NewVehicle(name + "Vehicle"));
		return racer;
	}

	// A straight solid tube 3000 long along +z, radius 5: its top surface is at y = 5.
	static Track BuildStraight()
	{
		// Four control points on one line make the Bezier straight, and equal rotations and sizes
		// at both ends keep the tube untwisted.
		var tube = new SoidArc
		{
			curve = new CubicBezier(Vector3.zero, new Vector3(0, 0, 1000), new Vector3(0, 0, 2000), new Vector3(0, 0, 3000)),
			startRotation = Quaternion.identity,
			endRotation = Quaternion.identity,
			sizeStart = 5,
			sizeEnd = 5
		};
		var track = new GameObject("Track").AddComponent<Track>();
		track.controlPoints = new[] { new TrackControlPoint(tube) };
		return track;
	}

	EngineDriver DriveOnStraight(Vector3 start)
	{
		Runtime.BeginBuild();
		BuildStraight();
		Racer racer = NewRacer("Player", start);
		EngineDriver driver = racer.gameObject.AddComponent<EngineDriver>();
		driver.racer = racer;
		Runtime.EndBuild();
		// A test that changes the vehicle's stats after this must call ReloadConfig again, as the
		// boost test does.
		racer.engine.ReloadConfig();
		return driver;
	}

	[Fact]
	public void EngineHoversOverTheTrackAndThrustsToTopSpeed()
	{
		// Dropped from y 7, two above the surface at 5, the racer falls to its hover height within
		// 3 s.
		EngineDriver driver = DriveOnStraight(new Vector3(0, 7, 10));
		Racer racer = driver.racer;
		Frames(3);

		// Settled inside the hover height (1) above the surface, at rest.
		float y = racer.transform.position.y;
		Assert.Equal(5.4f, y, 1);
		Assert.True(racer.engine.surfaceInfo.distance < 0);
		Assert.InRange(racer.rigidbody.velocity.magnitude, 0f, 0.1f);
		Assert.Equal(0f, racer.engine.engineNormal);
		// rotationNormal wraps at 1, so both near 0 and near 1 mean the racer sits on the tube's
		// top.
		Assert.True(Mathf.Min(racer.engine.rotationNormal, 1 - racer.engine.rotationNormal) < 0.01f);

		driver.thrust = 1;
		Frames(10);
		Assert.Equal(1f, racer.engine.engineNormal);
		// After 10 s of full thrust it is at maxSpeed, still centred at x 0 and upright, since
		// nothing steers it.
		Assert.InRange(racer.CurrentSpeed, racer.engine.maxSpeed - 2, racer.engine.maxSpeed + 0.5f);
		Assert.True(racer.transform.position.z > 300);
		Assert.InRange(racer.transform.position.y, 5.1f, 5.9f);
		Assert.InRange(Mathf.Abs(racer.transform.position.x), 0f, 0.01f);
		Assert.True(Vector3.Dot(racer.transform.up, Vector3.up) > 0.999f);
	}

	[Fact]
	public void EngineSteersRightAndWindsDownWhenThrustIsCut()
	{
		EngineDriver driver = DriveOnStraight(new Vector3(0, 5.5f, 10));
		Racer racer = driver.racer;
		driver.thrust = 1;
		Frames(4);
		float speed = racer.CurrentSpeed;

		driver.steer = 1;
		Frames(0.3f);
		// Full right steer turns the nose toward +x within 0.3 s, and 0.3 s later the racer has
		// moved right of centre.
		Assert.True(racer.transform.forward.x > 0.3f);
		Frames(0.3f);
		Assert.True(racer.transform.position.x > 0.5f);
		// Round the tube's right-hand side: the turn around the track grows from the top.
		Assert.InRange(racer.engine.rotationNormal, 0.005f, 0.5f);

		driver.steer = 0;
		// With thrust off, engineNormal falls below 0.9 after 1 s and below 0.2 after 4 s, and
		// speed is lost.
		racer.engine.thrustEnabled = false;
		Frames(1);
		Assert.True(racer.engine.engineNormal < 0.9f);
		Frames(3);
		Assert.True(racer.engine.engineNormal < 0.2f);
		Assert.True(racer.CurrentSpeed < speed);
	}

	[Fact]
	public void EngineBoostsInStagesFromTheUpgradedStats()
	{
		EngineDriver driver = DriveOnStraight(new Vector3(0, 5.4f, 10));
		Racer racer = driver.racer;
		Vehicle vehicle = racer.config.vehicle;
		vehicle.defaultStats.boostLevel1 = new VehicleStats.BoostLevel { speed = 10, duration = 1, fxColor = Color.blue };
		vehicle.defaultStats.boostLevel2 = new VehicleStats.BoostLevel { speed = 20, duration = 1, fxColor = Color.green };
		vehicle.upgradeSpeedStats = Asset<VehicleStats>("speedUpgrade");
		vehicle.upgradeSpeedStats.enginePower = 10;
		vehicle.upgradeBoostStats = Asset<VehicleStats>("boostUpgrade");
		vehicle.upgradeBoostStats.boostLevel1 = new VehicleStats.BoostLevel { speed = 5, duration = 0.5f, fxColor = Color.red };
		racer.config.hasSpeedUpgrade = racer.config.hasBoostlUpgrade = true;
		// Picks up the stats and upgrade flags set above in place of those loaded in
		// DriveOnStraight.
		racer.engine.ReloadConfig();
		// The racer's effects as Racer.Start readies them, on a model without turbo hardpoints.
		racer.modelController = new GameObject("Model").AddComponent<VehicleModelController>();
		RacerFXController fx = racer.gameObject.AddComponent<RacerFXController>();
		fx.boostConfig = Asset<AbilityTurbo>("turbo");
		fx.Init();
		fx.enabled = false;
		racer.fxController = fx;

		Assert.Equal(70f, racer.engine.maxSpeed);
		VehicleStats.BoostLevel first = racer.engine.GetBoost(1);
		// Level 1 adds the boost upgrade to the default: speed 10 + 5 = 15, duration 1 + 0.5 =
		// 1.5, while the colour stays the default blue.
		Assert.Equal(15f, first.speed);
		Assert.Equal(1.5f, first.duration);
		Assert.Equal(Color.blue, first.fxColor);

		driver.thrust = 1;
		Frames(12);
		Assert.InRange(racer.CurrentSpeed, 68f, 70.5f);
		racer.engine.SetBoost(1);
		racer.engine.SetBoost(1);
		Assert.Equal(2, racer.engine.boostStage);
		Frames(0.9f);
		// Two calls reach stage 2, and 0.9 s in, the boost carries the racer past its top of 70,
		// so overpowerNormal is above 0.
		Assert.True(racer.CurrentSpeed > 75f);
		Assert.True(racer.engine.boostNormal > 0.9f && racer.engine.overpowerNormal > 0f);

		Frames(0.2f);
		// By 1.1 s the boost has ended, and 5 s later speed is back near 70 with boostNormal at 0.
		Assert.Equal(0, racer.engine.boostStage);
		Frames(5);
		Assert.InRange(racer.CurrentSpeed, 69f, 71f);
		Assert.Equal(0f, racer.engine.boostNormal);
	}

	[Fact]
	public void AISkillPullsEachGroupTowardItsPlaceAroundThePlayer()
	{
		Runtime.BeginBuild();
		Track track = TrackTests.BuildRing(100, 5);
		for (int id = 0; id < 2; id++)
		{
			CheckPoint checkPoint = new GameObject("CheckPoint" + id).AddComponent<CheckPoint>();
			checkPoint.id = id;
			track.checkPoints.Add(checkPoint);
		}
		Racer player = NewRacer("Player", Vector3.zero);
		var racers = new List<Racer> { player };
		foreach (AIGroup group in new[] { AIGroup.Front, AIGroup.Middle, AIGroup.Back, AIGroup.Close, AIGroup.Back, AIGroup.Front })
		{
			Racer ai = NewRacer("AI" + racers.Count, Vector3.zero);
			ai.config.group = group;
			racers.Add(ai);
		}
		Runtime.EndBuild();

		// In racer order: the player and the four groups at 200, the second Back at 20 and the
		// second Front at 400.
		float[] distances = { 200, 200, 200, 200, 200, 20, 400 };
		for (int i = 0; i < racers.Count; i++)
		{
			racers[i].CurrentLap = 1;
			racers[i].trackPointInfo = track.GetTrackPointAtDistance(distances[i]);
		}

		var script = new AIRaceScript();
		script.Init(player, racers);
		// Update works from the player's place, and GetTargetNormal then reads each AI's pull,
		// from -1 to 1.
		script.Update(player, null);

		// Level with the player: Front must get well ahead, Middle a little, Back must drop
		// behind, Close stays.
		Assert.Equal(0.8f, script.GetTargetNormal(racers[1]), 3);
		Assert.Equal(0.2f, script.GetTargetNormal(racers[2]), 3);
		Assert.Equal(-0.6f, script.GetTargetNormal(racers[3]), 3);
		Assert.Equal(0f, script.GetTargetNormal(racers[4]), 3);
		// Far off their places they push or hold back fully.
		Assert.Equal(1f, script.GetTargetNormal(racers[5]));
		Assert.Equal(-1f, script.GetTargetNormal(racers[6]));

		// As the player moves on, the skills follow.
		player.trackPointInfo = track.GetTrackPointAtDistance(230);
		script.Update(player, null);
		// At 230 the player is 30 ahead of the groups at 200: Back now reads 0 where it read -0.6,
		// and Close 0.6 where it read 0.
		Assert.Equal(0f, script.GetTargetNormal(racers[3]), 3);
		Assert.Equal(0.6f, script.GetTargetNormal(racers[4]), 3);
	}

	[Fact]
	public void CoinIsCollectedByTheRacersCollectionTriggerOnceUntilItRespawns()
	{
		Runtime.BeginBuild();
		var raceObject = new GameObject("Race");
		// Added to an inactive object, the controller's Awake does not run, so the test assigns
		// Instance itself.
		raceObject.SetActive(false);
		RaceController race = raceObject.AddComponent<RaceController>();
		race.defaultEvent = Asset<ClassicRaceEvent>("Race");
		RaceController.Instance = race;
		// The new RaceState is not kept here; coins and score are read through RaceState.current
		// below.
		new RaceState();

		Racer player = NewRacer("Player", Vector3.zero);
		player.isPlayer = true;
		Racer ai = NewRacer("AI", new Vector3(0, 0, 30));

		var coinObject = new GameObject("Coin");
		coinObject.transform.position = new Vector3(10, 0, 0);
		var trigger = coinObject.AddComponent<SphereCollider>();
		trigger.isTrigger = true;
		Coin coin = coinObject.AddComponent<Coin>();
		// The coin comes back within the 2 s the test waits after moving the player away.
		coin.respawnTime = 2;
		var art = new GameObject("Art");
		art.AddComponent<MeshRenderer>();
		art.transform.parent = coinObject.transform;
		Runtime.EndBuild();

		var collected = new List<Collectable>();
		player.OnCollect += c => collected.Add(c);
		Frames(0.1f);
		Assert.Empty(collected);

		// The player's collection radius (3) reaches the coin.
		player.transform.position = new Vector3(7, 0, 0);
		Frames(0.5f);
		// One pick-up gives one coin and 10 score and hides the coin's art.
		Assert.Equal(new List<Collectable> { coin }, collected);
		Assert.Equal(1, RaceState.current.coins);
		Assert.Equal(10, RaceState.current.score);
		Assert.False(art.GetComponent<MeshRenderer>().enabled);

		// Taken, it gives nothing more until it is back.
		player.transform.position = Vector3.zero;
		Frames(0.1f);
		player.transform.position = new Vector3(7, 0, 0);
		Frames(0.5f);
		Assert.Single(collected);

		player.transform.position = Vector3.zero;
		Frames(2);
		Assert.True(art.GetComponent<MeshRenderer>().enabled);

		// Another racer takes it for nothing.
		ai.transform.position = new Vector3(10, 0, 2);
		Frames(0.1f);
		Assert.False(coin.isAvailable);
		Assert.Single(collected);
		Assert.Equal(1, RaceState.current.coins);
	}

	class ByTens : IComparer<int>
	{
		/// <summary>
		/// Comparing b's tens to a's sorts high to low, and values with the same tens compare
		/// equal.
		/// </summary>
		public int Compare(int a, int b) { return (b / 10).CompareTo(a / 10); }
	}

	[Fact]
	public void UtilityFormatsRaceTimesAndSortsStably()
	{
		// 83.456 s is 1 minute and 23.456 s, shown to hundredths as 23.46; 4.999 below rounds up
		// to 5.00, and 720 stays 12 minutes.
		Assert.Equal("1:23.46", Utility.FormatTimeString(83.456f));
		Assert.Equal("0:05.00s", Utility.FormatTimeString(4.999f, "{0}:{1:00}.{2:00}s"));
		Assert.Equal("12:00.00", Utility.FormatTimeString(720f));

		// Ranked high to low by tens; equals keep their order, as racers level on distance do.
		var values = new List<int> { 12, 31, 15, 38, 5, 11 };
		Utility.Sort(values, new ByTens());
		// 31 and 38 share tens 3, then 12, 15 and 11 share 1, then 5; each group keeps its input
		// order.
		Assert.Equal(new List<int> { 31, 38, 12, 15, 11, 5 }, values);
	}

	[Fact]
	public void PlayStateFollowsTheSelectionAndKeepsTheResult()
	{
		Vehicle first = NewVehicle("first"), second = NewVehicle("second"), other = NewVehicle("other");
		VehicleClass jets = Asset<VehicleClass>("jets");
		jets.vehicles = new List<Vehicle> { first, second };
		jets.defaultVehicle = first;
		VehicleClass props = Asset<VehicleClass>("props");
		props.vehicles = new List<Vehicle> { other };
		props.defaultVehicle = other;
		League league = Asset<League>("league");
		league.id = "league";
		league.vehicleClass = jets;
		for (int i = 0; i < 3; i++)
		{
			ClassicRaceEvent e = Asset<ClassicRaceEvent>("e" + i);
			e.id = "e" + i;
			e.unlocked = i < 2;
			league.events.Add(e);
		}
		ProfileManager.CompleteEvent(league, league.events[0], EventResultType.TwoStar);
		// The profile's vehicle for this league is second, not the class default first.
		ProfileManager.SetCurrentVehicle(league, second);

		PlayState state = PlayState.current;
		Assert.NotNull(state);
		Assert.Same(state, PlayState.current);
		Assert.Null(state.activeLeague);

		// A league brings its class, the profile's vehicle for it and its next event to play.
		state.SetActiveLeague(league);
		Assert.Same(league, state.activeLeague);
		Assert.Same(jets, state.activeVehicleClass);
		Assert.Same(second, state.activeVehicle);
		Assert.Same(league.events[1], state.activeEvent);

		state.SetActiveEvent(league.events[2]);
		state.SetActiveVehicleClass(props);
		Assert.Same(league.events[2], state.activeEvent);
		Assert.Same(other, state.activeVehicle);
		state.SetActiveVehicleClass(jets);
		// Switching classes takes each class's defaultVehicle, so back on jets the vehicle is
		// first, not the profile's second.
		Assert.Same(first, state.activeVehicle);

		// A quit is a Runnerup: no stars, and it never replaces a stored result.
		var result = new EventResult { leagueEvent = league.events[0], league = league, wasQuit = true };
		state.SetEventResult(result);
		Assert.Same(result, state.activeEventResult);
		Assert.Equal(EventResultType.Runnerup, result.result);
		// Runnerup and TwoFailed rank below OneStar, so e0 keeps its TwoStar, e1 gets no result,
		// and the star total is e0's 2.
		ProfileManager.CompleteEvent(league, league.events[0], result.result);
		ProfileManager.CompleteEvent(league, league.events[1], EventResultType.TwoFailed);
		Assert.Equal((EventResultType?)EventResultType.TwoStar, ProfileManager.GetEventResult(league, league.events[0]));
		Assert.Null(ProfileManager.GetEventResult(league, league.events[1]));
		Assert.Equal(2, ProfileManager.GetStarTotal(league));
		Assert.True(EventResultType.Runnerup < EventResultType.OneStar && EventResultType.TwoFailed < EventResultType.OneStar);

		state.ClearRaceResult();
		Assert.Null(state.activeEventResult);
	}
}
