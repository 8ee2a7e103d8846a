// Scenes of the race built in code (see Scenes): the loading screen, the two tracks with their race controller and camera, and the HUD the race loads beside them.
using System.Collections.Generic;
using UnityEngine;
using static SceneParts;

/// <summary>
/// Race scenes built in code like the boot ones. Register maps names to builders, and both tracks
/// share one builder, told apart by surface kind and loop radius.
/// </summary>
public static class RaceScenes
{
	public static void Register()
	{
		Runtime.RegisterScene("TrackLoader", BuildTrackLoader);
		// Track1 rides the outside of a solid tube, Track2 the inside of a tunnel; both are loops standing upright,
		// so a racer going straight follows them.
		Runtime.RegisterScene("Track1", () => BuildTrack(true, 150f, 40f));
		Runtime.RegisterScene("Track2", () => BuildTrack(false, 200f, 40f));
		Runtime.RegisterScene("HUD", BuildHUD);
	}

	// A HUD panel: hidden at start and faded in and out by its toggle (which leaves it inactive while hidden).
	static GameObject Panel(Transform parent, string name)
	{
		// Fade leaves a TweenToggle on the panel; Position reads it back from the same object with
		// GetComponent.
		return Fade(Child(parent, name)).gameObject;
	}

	static T Panel<T>(Transform parent, string name) where T : Component
	{
		return Panel(parent, name).AddComponent<T>();
	}

	/// <summary>
	/// Places an object at a track pose: LookRotation faces it along the track with its up along
	/// the pose's up.
	/// </summary>
	static void Pose(GameObject go, VectorTransform pose)
	{
		go.transform.position = pose.position;
		go.transform.rotation = Quaternion.LookRotation(pose.forward, pose.up);
	}

	// The loading screen: its progress bar and the loader that loads the active event's track.
	static void BuildTrackLoader()
	{
		GameObject loader = new GameObject("TrackLoader");
		// The bar sprite is the slider's foreground widget.
		loader.AddComponent<UISlider>().foregroundWidget = Sprite(loader.transform, "Bar");
		Label(loader.transform, "Loading", "Loading");
		loader.AddComponent<TrackLoader>();
	}

	// A track scene: the track with its checkpoints, spawn points, waypoints and scene toggles, the race controller
	// with its pools, the race camera, the coins and power-ups along the track, and the screen overlay.
	static void BuildTrack(bool solid, float loopRadius, float tubeRadius)
	{
		GameObject trackObject = new GameObject("Track");
		Track track = trackObject.AddComponent<Track>();
		// Four control points from Loop. For Track1, solid is true, so the racer rides the outside
		// of a 40-radius tube bent into a loop of radius 150.
		track.controlPoints = Loop(solid, loopRadius, tubeRadius);
		track.spawnHeight = 1f;
		track.overlayTexture = new Texture2D(4, 4);
		// Sampled now so the track's furniture can be placed along it; Awake samples it again.
		track.UpdateTrackPoints();
		// The sampled track's length; everything placed below is measured along it.
		float length = track.trackLength;

		for (int id = 0; id < 4; id++)
		{
			GameObject go = Child(trackObject.transform, "CheckPoint" + id);
			// Checkpoints sit at quarter lengths: ids 0 to 3 at 0, L/4, L/2 and 3L/4, so id 0 is
			// at the start.
			Pose(go, track.GetTransformAtDistance(id * length / 4f, 0f, false));
			BoxCollider box = go.AddComponent<BoxCollider>();
			// The trigger spans the tube's diameter plus 12: 2 * 40 + 12 = 92 across and up, and 4
			// deep along the track.
			box.size = new Vector3(2f * tubeRadius + 12f, 2f * tubeRadius + 12f, 4f);
			box.isTrigger = true;
			CheckPoint checkPoint = go.AddComponent<CheckPoint>();
			checkPoint.id = id;
			// The list order matches the ids.
			track.checkPoints.Add(checkPoint);
		}
		// A grid of two rows of two just behind the start line.
		for (int slot = 0; slot < 4; slot++)
			track.spawnPoints.Add(track.GetTransformAtDistance(length - 10f - 12f * (slot / 2), slot % 2 == 0 ? 0.985f : 0.015f, true));

		// In the spawn grid above, slots 0 and 1 sit at L - 10 and slots 2 and 3 at L - 22. Even
		// slots take 0.985 as the second argument and odd slots 0.015.
		track.toggles.Add(Toggle(trackObject, "StartLights", RaceControllerState.Countdown, RaceControllerState.Racing, track));
		// The start lights show from the countdown until racing, and the finish banner from
		// finished until post-race.
		track.toggles.Add(Toggle(trackObject, "FinishBanner", RaceControllerState.Finished, RaceControllerState.PostRace, track));

		WaypointController waypoints = new GameObject("Waypoints").AddComponent<WaypointController>();
		waypoints.waypoints = new List<Waypoint>();
		// Waypoints every 50 along the track, stopping a metre short of the end so the last one
		// does not fall on the start again. For a length near 942 (a circle of radius 150), d runs
		// from 0 to 900, giving 19 waypoints.
		for (float d = 0f; d < length - 1f; d += 50f)
			waypoints.waypoints.Add(new Waypoint(track.GetTrackPointAtDistance(d)) { rotation = 0f, rotationError = 0.05f });

		GameObject raceObject = new GameObject("RaceController");
		InstanceGroup pools = raceObject.AddComponent<InstanceGroup>();
		// Instances made ahead: two time gates, three mines, one projectile and a few of each
		// effect.
		pools.settings = new List<PrefabInstanceSettings>
		{
			Pool("TimeGate", 2), Pool("ShockMine", 3), Pool("StunProjectile", 1), Pool("TurboFX", 4), Pool("ShockedFX", 2), Pool("StunnedFX", 2),
		};
		RaceController race = raceObject.AddComponent<RaceController>();
		// Prefabs.Get builds the racer and ghost on first use and reuses them after; building the
		// racer also pulls in the ShockedFX and StunnedFX prefabs.
		race.racerPrefab = Prefabs.Get<Racer>("Racer");
		race.ghostPrefab = Prefabs.Get<RacerGhost>("RacerGhost");
		race.hudSceneName = "HUD";
		// The default event and vehicle are given by asset id; League1Race is also the service
		// manager's default event.
		race.defaultEvent = GameAssets.Get<AbstractEvent>("League1Race");
		race.defaultVehicle = GameAssets.Get<Vehicle>("Swift");

		GameObject cameraObject = new GameObject("RaceCamera");
		// Tagged MainCamera so Camera.main finds it.
		cameraObject.tag = "MainCamera";
		cameraObject.AddComponent<Camera>().fieldOfView = 60f;
		RacerCamera racerCamera = cameraObject.AddComponent<RacerCamera>();
		// The speed lines sit 5 ahead of the camera.
		racerCamera.speedParticle = Child(cameraObject.transform, "SpeedLines", new Vector3(0f, 0f, 5f)).AddComponent<ParticleSystem>();
		racerCamera.shakePower = 0.1f;
		racerCamera.shakeCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		racerCamera.shakeHeightDropoff = AnimationCurve.Linear(0f, 1f, 1f, 0f);
		racerCamera.fovCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		racerCamera.fovMin = 60f;
		// The field of view is given a range of 60 to 75, with fovCurve as the curve between them.
		racerCamera.fovMax = 75f;
		CameraController cameras = new GameObject("CameraController").AddComponent<CameraController>();
		// The posts sit 20 beyond the tube's outer edge: 150 + 40 + 20 = 210 for Track1, and 260
		// for Track2.
		cameras.defaultPath = CameraPath(loopRadius + tubeRadius + 20f);

		// Coin rows of five, 10 apart, start at 60 and at half way. Single power-ups sit 30 past
		// the first and third quarter checkpoints.
		Spawner(Prefabs.Get("Coin"), "Coins", 60f, 10f, 5);
		Spawner(Prefabs.Get("Coin"), "MoreCoins", length / 2f, 10f, 5);
		Spawner(Prefabs.Get("AbilityPickup"), "PowerUps", length / 4f + 30f, 1f, 1);
		Spawner(Prefabs.Get("AbilityPickup"), "MorePowerUps", length * 0.75f + 30f, 1f, 1);

		GameObject overlayCamera = new GameObject("OverlayCamera");
		Camera ui = overlayCamera.AddComponent<Camera>();
		ui.orthographic = true;
		// Depth 10 draws this camera after the race camera, whose depth stays at the default 0, so
		// the overlay lands on top.
		ui.depth = 10f;
		GameObject overlay = Child(overlayCamera.transform, "Overlay", new Vector3(0f, 0f, 1f));
		overlay.AddComponent<MeshRenderer>();
		OverlayController overlayController = overlay.AddComponent<OverlayController>();
		overlayController.uiCamera = ui;
		// The overlay's material uses the Unlit/Transparent shader, found by name at build time.
		overlayController.material = new Material(Shader.Find("Unlit/Transparent"));
	}

	// A loop standing upright in the y-z plane, driven from its top towards +z, as four quarter arcs (Bezier handles
	// at 0.5523 r). Each surface's up points away from the loop's centre: the top of a solid tube, the far wall of a
	// tunnel.
	static TrackControlPoint[] Loop(bool solid, float r, float tube)
	{
		var points = new TrackControlPoint[4];
		for (int i = 0; i < 4; i++)
		{
			// Each arc covers 90 degrees. For i = 0 it runs from the top, (0, r, 0), to (0, 0, r),
			// so the first quarter heads towards +z and then down.
			float a = i * 90f * Mathf.Deg2Rad, b = (i + 1) * 90f * Mathf.Deg2Rad;
			Vector3 pa = new Vector3(0f, Mathf.Cos(a), Mathf.Sin(a)) * r, pb = new Vector3(0f, Mathf.Cos(b), Mathf.Sin(b)) * r;
			Vector3 ta = new Vector3(0f, -Mathf.Sin(a), Mathf.Cos(a)), tb = new Vector3(0f, -Mathf.Sin(b), Mathf.Cos(b));
			// solid picks the SoidArc surface; otherwise the tunnel surface is used.
			TrackSurface surface = solid ? (TrackSurface)new SoidArc() : new SurfaceTunnel();
			// Handles of 0.5523 r along each end tangent make the cubic close to a quarter circle.
			surface.curve = new CubicBezier(pa, pa + ta * 0.5523f * r, pb - tb * 0.5523f * r, pb);
			// Forward is the tangent, and up is the radius direction pa, which points away from
			// the centre.
			surface.startRotation = Quaternion.LookRotation(ta, pa);
			surface.endRotation = Quaternion.LookRotation(tb, pb);
			// The tube radius is the same at both ends, so the tube does not taper.
			surface.sizeStart = surface.sizeEnd = tube;
			points[i] = new TrackControlPoint(surface);
		}
		return points;
	}

	// Scenery shown by the race's state for every kind of event; it waits inactive until RaceController wakes it.
	static RaceEventToggle Toggle(GameObject trackObject, string name, RaceControllerState show, RaceControllerState hide, Track track)
	{
		GameObject go = Child(trackObject.transform, name);
		// Both toggles sit at the start, distance 0.
		Pose(go, track.GetTransformAtDistance(0f, 0f, true));
		go.AddComponent<MeshRenderer>();
		RaceEventToggle toggle = go.AddComponent<RaceEventToggle>();
		toggle.showState = show;
		toggle.hideState = hide;
		// All three event kinds are in the mask, so the scenery shows for whichever kind of race
		// runs.
		toggle.eventMask = RaceEventType.ClassicRace | RaceEventType.TimeExtension | RaceEventType.TimeTrial;
		go.SetActive(false);
		return toggle;
	}

	static PrefabInstanceSettings Pool(string prefab, int size)
	{
		// A pool entry: the prefab, built on first use, and how many copies to make ahead.
		return new PrefabInstanceSettings { prefab = Prefabs.Get(prefab), initalPoolSize = size };
	}

	// The trackside cameras the race camera turns to after the race: posts around the loop, beside it.
	static FixedCameraPath CameraPath(float radius)
	{
		GameObject path = new GameObject("CameraPath");
		for (int i = 0; i < 8; i++)
		{
			float a = i * 45f * Mathf.Deg2Rad;
			// Eight posts 45 degrees apart, all at x = 15, beside the loop's plane at x = 0.
			Child(path.transform, "Post" + i, new Vector3(15f, Mathf.Cos(a) * radius, Mathf.Sin(a) * radius));
		}
		return path.AddComponent<FixedCameraPath>();
	}

	static void Spawner(GameObject prefab, string name, float start, float spacing, int count)
	{
		CollectionSpawner spawner = new GameObject(name).AddComponent<CollectionSpawner>();
		spawner.prefab = prefab;
		spawner.startDistance = start;
		spawner.spacing = spacing;
		spawner.count = count;
		// Spawned items sit 1 above the surface.
		spawner.height = 1f;
	}

	// The race HUD, loaded beside the track: HUDController with every panel it finds below it, the pause button,
	// the race-over menu, the player's controls (off until the race starts) and the tap steering arrows.
	static void BuildHUD()
	{
		GameObject hud = new GameObject("HUD");
		hud.AddComponent<ControlGroup>();
		HUDController controller = hud.AddComponent<HUDController>();
		controller.uiCamera = Child(hud.transform, "UICamera").AddComponent<Camera>();
		controller.uiCamera.orthographic = true;
		// Final-lap messages are yellow and time-gate messages green; both share Message's timing.
		controller.finalLapAnimationData = Message(Color.yellow);
		controller.timeGateUIAnimationData = Message(Color.green);

		CountdownHUD countdown = Panel<CountdownHUD>(hud.transform, "Countdown");
		countdown.label = Label(countdown.transform, "Count");

		EventDetailsHUD details = Panel<EventDetailsHUD>(hud.transform, "EventDetails");
		details.gameObject.AddComponent<BoxCollider>();
		details.trackName = Label(details.transform, "TrackName");
		details.eventType = Label(details.transform, "EventType");
		details.description = Label(details.transform, "Description");
		// EventDetails takes taps through its collider, and its Start label prompts the player.
		Label(details.transform, "Start", "Tap to start");

		AbilityHUD ability = Panel<AbilityHUD>(hud.transform, "Ability");
		ability.gameObject.AddComponent<BoxCollider>();
		ability.icon = Sprite(ability.transform, "Icon");

		CoinCountHUD coins = Panel<CoinCountHUD>(hud.transform, "CoinCount");
		coins.coinLabel = Number(coins.transform, "Coins");
		Label(Panel<ClassicRaceHUD>(hud.transform, "ClassicRace").transform, "Title", "Race");

		LapCountHUD laps = Panel<LapCountHUD>(hud.transform, "Laps");
		laps.lapCurrent = Label(laps.transform, "Current");
		laps.lapCount = Label(laps.transform, "Total");

		RacePositionHUD position = Panel<RacePositionHUD>(hud.transform, "Position");
		// Four place numbers, one per spawn slot on the track; each is its own faded panel.
		position.positionNumbers = new TweenToggle[4];
		for (int i = 0; i < 4; i++)
		{
			GameObject number = Panel(position.transform, "Place" + (i + 1));
			// GetOrdinal's text carries size tags; stripping them leaves the plain ordinal for the
			// label.
			Label(number.transform, "Label", PlacementMarkerHUD.GetOrdinal(i + 1).Replace("<size=200>", "").Replace("</size>", ""));
			position.positionNumbers[i] = number.GetComponent<TweenToggle>();
		}

		RaceProgressHUD progress = Panel<RaceProgressHUD>(hud.transform, "Progress");
		progress.raceProgressBackground = Sprite(progress.transform, "Bar");
		progress.opponentIconPrefab = Prefabs.Get<RacerProgressIcon>("ProgressIcon");
		progress.playerIconPrefab = Prefabs.Get<RacerProgressIcon>("PlayerProgressIcon");

		SpeedHUD speed = Panel<SpeedHUD>(hud.transform, "Speed");
		speed.speedLabel = Label(speed.transform, "Speed");
		// The Engine off label gets an alpha tween, left disabled when built.
		speed.engineTween = Label(speed.transform, "EngineOff", "Engine off").gameObject.AddComponent<TweenAlpha>();
		speed.engineTween.enabled = false;

		GameObject scorePanel = Panel(hud.transform, "Score");
		scorePanel.AddComponent<ScoreHUD>().label = Label(scorePanel.transform, "Value");

		KingHUD king = Panel<KingHUD>(hud.transform, "King");
		king.avatar = Avatar(king.transform);
		king.playerName = Label(king.transform, "Name");
		king.value = Label(king.transform, "Value");

		MessageHUD messages = Panel<MessageHUD>(hud.transform, "Messages");
		messages.upperMessage = MessageSlot(messages.transform, "Upper", 100f);
		messages.lowerMessage = MessageSlot(messages.transform, "Lower", -100f);

		TimeTrialHUD timeTrial = Panel<TimeTrialHUD>(hud.transform, "TimeTrial");
		timeTrial.bestTimeField = Number(timeTrial.transform, "BestTime", ControlNumberLabel.Format.Time);
		timeTrial.currentTimeField = Number(timeTrial.transform, "CurrentTime", ControlNumberLabel.Format.Time);
		timeTrial.targetTimeField = Number(timeTrial.transform, "TargetTime", ControlNumberLabel.Format.Time);
		timeTrial.goalStar1 = Sprite(timeTrial.transform, "GoalStar1");
		timeTrial.goalStar2 = Sprite(timeTrial.transform, "GoalStar2");
		timeTrial.goalStar3 = Sprite(timeTrial.transform, "GoalStar3");
		timeTrial.targetStar1 = Sprite(timeTrial.transform, "TargetStar1");
		timeTrial.targetStar2 = Sprite(timeTrial.transform, "TargetStar2");
		timeTrial.targetStar3 = Sprite(timeTrial.transform, "TargetStar3");

		TimeExtensionHUD timeExtension = Panel<TimeExtensionHUD>(hud.transform, "TimeExtension");
		timeExtension.timeLeftDisplay = Number(timeExtension.transform, "TimeLeft", ControlNumberLabel.Format.Time);
		timeExtension.timeLeftTween = timeExtension.timeLeftDisplay.gameObject.AddComponent<TweenScale>();
		// Time left scales from 1.5 times its size over half a second when the tween runs; it
		// starts disabled.
		timeExtension.timeLeftTween.from = Vector3.one * 1.5f;
		timeExtension.timeLeftTween.duration = 0.5f;
		timeExtension.timeLeftTween.enabled = false;
		timeExtension.distanceDisplay = Number(timeExtension.transform, "Distance", ControlNumberLabel.Format.Distance);
		timeExtension.goalDisplay = Number(timeExtension.transform, "Goal", ControlNumberLabel.Format.Distance);
		timeExtension.goalStar1 = Sprite(timeExtension.transform, "GoalStar1");
		timeExtension.goalStar2 = Sprite(timeExtension.transform, "GoalStar2");
		timeExtension.goalStar3 = Sprite(timeExtension.transform, "GoalStar3");
		timeExtension.limitedTimeColor = Color.red;

		TimeExtensionProgressHUD distanceBar = Panel<TimeExtensionProgressHUD>(hud.transform, "TimeExtensionProgress");
		// The distance bar runs from -200 to 200 on x; the marker and the three star markers are
		// children of the same panel.
		distanceBar.start = Child(distanceBar.transform, "Start", new Vector3(-200f, 0f, 0f)).transform;
		distanceBar.end = Child(distanceBar.transform, "End", new Vector3(200f, 0f, 0f)).transform;
		distanceBar.marker = Sprite(distanceBar.transform, "Marker").transform;
		distanceBar.star1 = StarMarker(distanceBar.transform, "Star1");
		distanceBar.star2 = StarMarker(distanceBar.transform, "Star2");
		distanceBar.star3 = StarMarker(distanceBar.transform, "Star3");

		PlacementMarkerManager markers = Child(hud.transform, "PlacementMarkers").AddComponent<PlacementMarkerManager>();
		// Eight markers are pooled, twice the four spawn slots.
		markers.poolSize = 8;
		markers.placementMarkerPrefab = Prefabs.Get<PlacementMarkerHUD>("PlacementMarker");

		GameObject you = Child(hud.transform, "YouMarker");
		YouMarkerHUD youMarker = you.AddComponent<YouMarkerHUD>();
		youMarker.text = Child(you.transform, "Text").AddComponent<TextMesh>();
		youMarker.text.text = "YOU";
		youMarker.background = Child(you.transform, "Background");
		// Built inactive, like the message slots.
		you.SetActive(false);

		GameObject pause = Child(hud.transform, "Pause");
		pause.AddComponent<PauseHUD>();
		// The pause button fades on its own toggle and sends PauseRace to its parent by name.
		Fade(Button(pause.transform, "PauseButton", pause, "PauseRace", "II"));

		RaceOverMenu raceOver = Panel<RaceOverMenu>(hud.transform, "RaceOverMenu");
		Button(raceOver.transform, "Continue", raceOver.gameObject, "OnContinueButtonAction", "Continue");
		Button(raceOver.transform, "Restart", raceOver.gameObject, "OnRestartButtonAction", "Restart");

		// The player's input, on only between the race's start and end: the active device (keyboard, controller,
		// tilt, or the on-screen buttons below in touch mode).
		GameObject controls = Child(hud.transform, "Controls");
		controls.AddComponent<DeviceControls>();
		// Three soft buttons bound to the soft-button device: left, right and action.
		SoftButton(controls.transform, "LeftButton", ControlManager.SoftControlType.Left);
		SoftButton(controls.transform, "RightButton", ControlManager.SoftControlType.Right);
		SoftButton(controls.transform, "ActionButton", ControlManager.SoftControlType.Action);
		controls.SetActive(false);

		// The tap steering: two halves of the screen held to steer, shown with their hint arrows in touch mode.
		GameObject tap = Child(hud.transform, "TapControls");
		tap.AddComponent<TapControls>();
		controller.rotationArrows = tap;
		// The tap object is the HUD's rotation arrows; its two buttons' sprites are the solid
		// arrows, and each button sends OnSteerLeft or OnSteerRight to it by name.
		controller.rotationArrowsSolid = new[]
		{
			Button(tap.transform, "SteerLeft", tap, "OnSteerLeft", null, true).AddComponent<UISprite>(),
			Button(tap.transform, "SteerRight", tap, "OnSteerRight", null, true).AddComponent<UISprite>(),
		};
	}

	static MessageController.MessageAnimationData Message(Color color)
	{
		// A message slides from -30 to 0 over 0.4 s, fades in by 0.3 s, holds until 1.7 s and is
		// gone at 2 s.
		return new MessageController.MessageAnimationData
		{
			position = AnimationCurve.EaseInOut(0f, -30f, 0.4f, 0f),
			alpha = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.3f, 1f), new Keyframe(1.7f, 1f), new Keyframe(2f, 0f)),
			color = color,
		};
	}

	static MessageController MessageSlot(Transform parent, string name, float y)
	{
		// The upper slot sits at y = 100 and the lower at -100; each starts inactive.
		GameObject slot = Child(parent, name, new Vector3(0f, y, 0f));
		MessageController message = slot.AddComponent<MessageController>();
		message.label = Label(slot.transform, "Text");
		slot.SetActive(false);
		return message;
	}

	static TimeTrialStarMarker StarMarker(Transform parent, string name)
	{
		TimeTrialStarMarker marker = Child(parent, name).AddComponent<TimeTrialStarMarker>();
		marker.star = Sprite(marker.transform, "Star");
		return marker;
	}

	static void SoftButton(Transform parent, string name, ControlManager.SoftControlType type)
	{
		GameObject button = Child(parent, name);
		button.AddComponent<BoxCollider>();
		// The binding ties the button to one soft control on the soft-button device.
		UIInputBinding binding = button.AddComponent<UIInputBinding>();
		binding.device = ControlManager.SoftControlDevice.SoftButtons;
		binding.control = type;
		// The ControlElement gets a freshly made Neighbours set.
		button.AddComponent<ControlElement>().neighbours = new ControlElement.Neighbours();
		ControlButton look = button.AddComponent<ControlButton>();
		look.background = button.AddComponent<UISprite>();
		look.normalColor = Color.white;
		look.pressColor = Color.grey;
		// Pressed buttons turn grey and disabled ones become clear.
		look.disableColor = Color.clear;
		// The label shows the control type's name: Left, Right or Action.
		Label(button.transform, "Label", type.ToString());
	}
}
