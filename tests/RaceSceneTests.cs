using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// The race as the program runs it: an event started from the title through the loader, the track and HUD
/// scenes, the race played through the frame loop with the player on the race's own controls.
public class RaceSceneTests : EngineTest
{
	// Races run long: their waits allow a minute.
	static new void RunUntil(Func<bool> done, float limit = 60f) { EngineTest.RunUntil(done, limit); }

	static RaceController LoadEvent(string eventId)
	{
		Scenes.Register();
		Application.LoadLevel(Scenes.First);
		RunUntil(() => UIMenuRoot.Title != null && UIMenuRoot.Title.activeMenu != null);
		// Skips the first race's choice between touch and tilt.
		ProfileManager.hasPlayedRace = true;
		PlayState.current.SetActiveEvent(GameAssets.Get<AbstractEvent>(eventId));
		TitleUI.LoadEvent();
		RunUntil(() => RaceController.Instance != null && RaceController.Instance.state == RaceControllerState.PreStart);
		// The event details wait for a tap once the track has faded in.
		Frames(1f);
		return RaceController.Instance;
	}

	static RaceController StartRace(string eventId)
	{
		RaceController race = LoadEvent(eventId);
		UICamera.Click(Host.Find("EventDetails"));
		RunUntil(() => race.state == RaceControllerState.Racing, 5f);
		return race;
	}

	static void HoldKey(KeyCode key, float seconds)
	{
		Input.SetKey(key, true);
		Frames(seconds);
		Input.SetKey(key, false);
	}

	[Fact]
	public void StartingAnEventLoadsItsTrackWithTheHUDAndSpawnsTheRacers()
	{
		RaceController race = LoadEvent("League1Race");

		Assert.Equal("Track1", Application.loadedLevelName);
		Assert.NotNull(HUDController.Instance);
		Assert.Equal(4, race.racers.Count);
		Assert.Same(GameAssets.Get<Vehicle>("Swift"), race.Player.config.vehicle);
		Assert.Equal("Canyon Run", Host.Find("EventDetails/TrackName").GetComponent<UILabel>().text);
		Assert.Equal(20, FuelManager.GetVehicleFuel(race.Player.config.vehicle));
	}

	[Fact]
	public void AnEventWithFewerAIThanItsClassHasVehiclesSpawnsThemAll()
	{
		// Two AI racers from a class of three vehicles.
		GameAssets.Get<AbstractEvent>("League1Race").aiCount = 2;
		RaceController race = LoadEvent("League1Race");
		Assert.Equal(3, race.racers.Count);
	}

	[Fact]
	public void AClassicRaceCountsLapsAtTheCheckpointsAndEndsWithStarsByPlace()
	{
		RaceController race = LoadEvent("League1Race");
		UICamera.Click(Host.Find("EventDetails"));
		Frames(0.1f);
		Assert.Equal(RaceControllerState.Countdown, race.state);
		Assert.Equal("3", Host.Find("Countdown/Count").GetComponent<UILabel>().text);
		RunUntil(() => race.state == RaceControllerState.Racing, 5f);

		RunUntil(() => race.Player.CurrentLap == 2);
		Assert.Equal("2", Host.Find("Laps/Current").GetComponent<UILabel>().text);
		// Just past the line into the second and last lap, half the race is run.
		Frames(0.5f);
		Assert.InRange(race.currentEvent.GetRaceProgress(race.Player), 0.5f, 0.6f);
		RunUntil(() => race.state == RaceControllerState.Finished);
		Assert.Equal(3, race.Player.CurrentLap);
		Assert.True(race.currentResult.score > 0);
		int place = race.Player.PositionInRace;
		Assert.Equal(place <= 3 ? (EventResultType)(4 - place) : EventResultType.None, race.currentResult.result);

		// The race over hands the result to the global event-over menu, which continues to the title.
		RunUntil(() => UIMenuRoot.Global.activeMenu != null && UIMenuRoot.Global.activeMenu.type == MenuType.EventOver, 5f);
		Assert.Same(race.currentResult, PlayState.current.activeEventResult);
		RunUntil(() => Host.Find("EventOverMenu/Continue") != null, 15f);
		UICamera.Click(Host.Find("EventOverMenu/Continue"));
		RunUntil(() => Application.loadedLevelName == "TitleRoot", 5f);
	}

	[Fact]
	public void ATimeTrialTimesEachLapAndRacesTheGhostOfTheBest()
	{
		RaceController race = StartRace("League1TimeTrial");
		Assert.Single(race.racers);

		RunUntil(() => race.Player.CurrentLap == 2);
		Frames(0.1f);
		Assert.InRange(race.currentEvent.GetRaceProgress(race.Player), 0.5f, 0.6f);
		float lap = race.raceState.bestLapTime;
		Assert.InRange(lap, 10f, 30f);
		Assert.NotNull(race.RacerGhost);
		Assert.True((race.RacerGhost.transform.position - race.Player.transform.position).magnitude < 20f);

		RunUntil(() => race.state == RaceControllerState.Finished);
		Assert.Equal(1f, race.currentResult.normal);
		Assert.Equal(EventResultType.ThreeStar, race.currentResult.result);
	}

	[Fact]
	public void InATimeExtensionGatesAddTimeUntilTheClockRunsOut()
	{
		RaceController race = StartRace("League1TimeExtension");
		Frames(0.1f);
		Assert.InRange(race.raceState.timeLeft, 29.8f, 30f);

		RunUntil(() => race.raceState.timeGatesHit == 1, 10f);
		Assert.InRange(race.raceState.timeLeft, 30f, 40f);

		// Braking, the player reaches no more gates and the clock runs out.
		Input.SetKey(KeyCode.DownArrow, true);
		RunUntil(() => race.state == RaceControllerState.Finished);
		Input.SetKey(KeyCode.DownArrow, false);
		Assert.Equal(0f, race.raceState.timeLeft);
		Assert.Equal(race.Player.FinishDistance, race.currentResult.leaderboardValue);
	}

	[Fact]
	public void TheKeyboardSteersAndBrakesThePlayer()
	{
		// On a keyboard the player picks the controller mode, which puts away the touch controls.
		OptionsManager.SetControlMode(ControlMode.Controller);
		RaceController race = StartRace("League1TimeTrial");
		Racer player = race.Player;
		Assert.Null(Host.Find("TapControls"));
		Frames(4f);
		float speed = player.CurrentSpeed;
		Assert.True(speed > 40f);

		// Turns around the tube, measured from its top: right adds to it, left takes from it.
		Func<float> turn = () => Mathf.Repeat(player.engine.rotationNormal + 0.5f, 1f);
		float start = turn();
		HoldKey(KeyCode.RightArrow, 0.3f);
		Frames(0.6f);
		float right = turn();
		Assert.True(right > start + 0.01f);
		HoldKey(KeyCode.LeftArrow, 0.6f);
		Frames(1f);
		Assert.True(turn() < right - 0.01f);

		speed = player.CurrentSpeed;
		float power = player.engine.enginePower;
		HoldKey(KeyCode.DownArrow, 2f);
		Assert.True(player.engine.enginePower < power - 20f);
		Assert.True(player.CurrentSpeed < speed);
	}

	[Fact]
	public void TheHostsTiltCommandSteersThePlayerInTiltMode()
	{
		OptionsManager.SetControlMode(ControlMode.Tilt);
		Racer player = StartRace("League1TimeTrial").Player;
		Frames(2f);
		Func<float> turn = () => Mathf.Repeat(player.engine.rotationNormal + 0.5f, 1f);
		float start = turn();
		Host.Command("tilt 0.8");
		Frames(1f);
		float right = turn();
		Assert.True(right > start + 0.01f);
		Host.Command("tilt -0.8");
		Frames(2f);
		Assert.True(turn() < right - 0.01f);
	}

	[Fact]
	public void ACoinOnTheTrackIsCollectedByThePlayer()
	{
		RaceController race = StartRace("League1TimeTrial");
		RunUntil(() => race.raceState.coins > 0, 10f);
		Assert.True(race.raceState.score >= 10);
		Assert.True(Host.Find("CoinCount/Coins").GetComponent<UILabel>().text != "0");
	}

	[Fact]
	public void TheRaceCameraFollowsThePlayer()
	{
		RaceController race = StartRace("League1TimeTrial");
		RacerCamera camera = RacerCamera.Instance;
		Assert.Same(race.Player, camera.targetRacer);

		Vector3 start = camera.transform.position;
		Frames(3f);
		Assert.True((camera.transform.position - start).magnitude > 50f);
		Assert.True((camera.transform.position - race.Player.cameraTarget.transform.position).magnitude < 1f);
		Assert.True((camera.transform.position - race.Player.transform.position).magnitude < 10f);
	}

	[Fact]
	public void DuringABoostTheContrailsShowTheOverspeedAndTheEngineSoundStaysRaisedToItsEnd()
	{
		Racer player = StartRace("League1TimeTrial").Player;
		Frames(8f);
		AudioSource idle = player.GetComponent<AudioSource>();
		float pitch = idle.pitch;
		player.engine.SetBoost(3f);
		Frames(1.5f);
		// Low over the track the trails show as far as the boost carries the racer past its top speed.
		TrailRenderer trail = player.modelController.contrailControllers.First().trails[0];
		Assert.InRange(player.engine.overpowerNormal, 0.05f, 0.95f);
		Assert.Equal(player.engine.overpowerNormal, trail.material.color.a, 3);

		Frames(1f);
		Assert.True(idle.pitch > pitch * 1.25f);
	}

	[Fact]
	public void OnTheTunnelTrackTheAIRacersHoldTheirWaypointLineWithSmallSteer()
	{
		RaceController race = StartRace("League2Race");
		Assert.Equal("Track2", Application.loadedLevelName);
		// From the grid's two sides they first steer onto the line.
		Frames(3f);
		for (int i = 0; i < 10; i++)
		{
			Frames(1f);
			foreach (Racer racer in race.racers.FindAll(r => !r.isPlayer))
			{
				// The line reads 0 (a turn) on the far wall; a racer that steers away runs onto full lock.
				Assert.InRange(Mathf.Repeat(racer.engine.rotationNormal + 0.5f, 1f) - 0.5f, -0.1f, 0.1f);
				Assert.InRange(racer.GetComponent<AIControls>().InputData.x, -0.3f, 0.3f);
			}
		}
	}

	[Fact]
	public void EachAIRacerDrivesAtItsOwnSpeedAndDampingOnlyEasesItsSteer()
	{
		RaceController race = LoadEvent("League1Race");
		// With no random error the racing line is rotation 0 all round.
		foreach (Waypoint waypoint in WaypointController.Instance.waypoints) waypoint.rotationError = 0f;
		UICamera.Click(Host.Find("EventDetails"));
		RunUntil(() => race.state == RaceControllerState.Racing, 5f);
		for (int frame = 0; frame < 60; frame++)
		{
			Runtime.Step(Host.FrameTime);
			foreach (Racer racer in race.racers.FindAll(r => !r.isPlayer))
			{
				AIControls ai = racer.GetComponent<AIControls>();
				// Each opponent's race speed is varied by -0.2 to +0.1, and the engine drives at it.
				Assert.InRange(ai.speed, ai.raceSpeed - 0.2f, ai.raceSpeed + 0.1f);
				Assert.Equal(ai.currentSpeed * ai.speed * race.currentEvent.aiDifficulty, racer.engine.speedMultiplier, 4);
				// From either side, the steer toward the line is at most what the heading error asks.
				float toLine = -(Mathf.Repeat(racer.engine.rotationNormal + 0.5f, 1f) - 0.5f) * ai.steerPower;
				Assert.True(Mathf.Sign(toLine) * ai.InputData.x <= Mathf.Abs(toLine) * racer.engine.engineNormal + 1e-5f);
			}
		}
	}

	[Fact]
	public void PausingStopsTheRaceUntilItIsResumedRestartedOrQuit()
	{
		RaceController race = StartRace("League1TimeTrial");
		Frames(1f);
		UICamera.Click(Host.Find("PauseButton"));
		Frames(0.5f);
		Assert.True(race.IsPaused);
		Assert.Equal(MenuType.Pause, UIMenuRoot.Global.activeMenu.type);
		Vector3 position = race.Player.transform.position;
		Frames(1f);
		Assert.Equal(position, race.Player.transform.position);
		Click("PauseMenu/Options");
		PressHardwareBack();
		Assert.Equal(MenuType.Pause, UIMenuRoot.Global.activeMenu.type);

		UICamera.Click(Host.Find("PauseMenu/Resume"));
		Frames(1f);
		Assert.False(race.IsPaused);
		Assert.Equal(1f, Time.timeScale);
		Assert.True((race.Player.transform.position - position).magnitude > 10f);

		// Restart abandons the race and loads it again, spending its fuel.
		UICamera.Click(Host.Find("PauseButton"));
		Frames(0.5f);
		UICamera.Click(Host.Find("PauseMenu/Restart"));
		RunUntil(() => RaceController.Instance != race && RaceController.Instance != null && RaceController.Instance.state == RaceControllerState.PreStart, 10f);
		Assert.Contains("[analytics] design race:abandon_retry:league1:timetrial", log.ToString());
		Assert.Equal(1f, Time.timeScale);
		Frames(1f);
		race = RaceController.Instance;
		Assert.Equal(15, FuelManager.GetVehicleFuel(race.Player.config.vehicle));
		UICamera.Click(Host.Find("EventDetails"));
		RunUntil(() => race.state == RaceControllerState.Racing, 5f);

		// With the tank short, Restart offers the refuel; declining it leaves the race paused.
		ProfileManager.SetVehicleFuel(race.Player.config.vehicle, 0);
		UICamera.Click(Host.Find("PauseButton"));
		Frames(0.5f);
		UICamera.Click(Host.Find("PauseMenu/Restart"));
		Frames(0.5f);
		Assert.Equal("Not enough fuel to race. Watch a video for 5 fuel?", DialogManager.Instance.textLabel.text);
		UICamera.Click(Host.Find("DialogButton1"));
		Frames(0.5f);
		UICamera.Click(Host.Find("DialogButton1"));
		Frames(0.5f);
		Assert.True(race.IsPaused);
		Assert.Equal(MenuType.Pause, UIMenuRoot.Global.activeMenu.type);
		Assert.Same(race, RaceController.Instance);

		// Accepting the video refuels while the race is paused and restarts it.
		UICamera.Click(Host.Find("PauseMenu/Restart"));
		Frames(0.5f);
		UICamera.Click(Host.Find("DialogButton2"));
		RunUntil(() => RaceController.Instance != race && RaceController.Instance != null && RaceController.Instance.state == RaceControllerState.PreStart, 10f);
		Assert.Contains("[analytics] design ad:video:view:Refuel", log.ToString());
		Frames(1f);
		race = RaceController.Instance;
		UICamera.Click(Host.Find("EventDetails"));
		RunUntil(() => race.state == RaceControllerState.Racing, 5f);
		UICamera.Click(Host.Find("PauseButton"));
		Frames(0.5f);

		UICamera.Click(Host.Find("PauseMenu/Quit"));
		Frames(0.5f);
		UICamera.Click(Host.Find("DialogButton2"));
		RunUntil(() => Application.loadedLevelName == "TitleRoot", 5f);
		Assert.True(PlayState.current.activeEventResult.wasQuit);
	}
}
