/*
 * Runs a race scene. It registers itself as the static Instance, loads the HUD scene additively,
 * spawns the player and AI racers for the current event, and drives a coroutine state machine from
 * loading through post-race. Each phase is a private method found by reflection from the state
 * name, and it runs until something changes state; the loop then broadcasts OnRaceStateChanged and
 * runs the next phase. The event gets StartEvent in PreStart, UpdateEvent on each racing frame,
 * NotifyFinishedEvent after the player finishes and ExitEvent on destroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class RaceController : MonoBehaviour {
	public delegate void RaceControllerEventHandler(RaceController raceController);
	public delegate void RaceStateChangedEventHandler(RaceController raceController, RaceControllerState currentState);
	public delegate void RacerEventHandler(Racer racer);

	// Events
	public static event RaceControllerEventHandler OnRaceLoadStart;
	public static event RaceControllerEventHandler OnRaceLoadComplete;
	
	public static event RaceControllerEventHandler OnRaceStart;
	public static event RaceControllerEventHandler OnRaceEnd;
	
	public static event RacerEventHandler OnPlayerSpawned;
	public static event RacerEventHandler OnPlayerDestroyed;
	public static event RacerEventHandler OnAISpawned;
	public static event RacerEventHandler OnAIDestroyed;

	public static event RaceStateChangedEventHandler OnRaceStateChanged;

	/// <summary>
	/// Falls back to the inspector's defaultEvent when PlayState has no active event, so a race
	/// still has an event when none was chosen.
	/// </summary>
	public AbstractEvent currentEvent
	{
		get
		{
			if (PlayState.current == null || PlayState.current.activeEvent == null)
				return defaultEvent;
			
			return PlayState.current.activeEvent;
		}
	}
	
	public Vehicle currentVehicle
	{
		get
		{
			if (PlayState.current == null || PlayState.current.activeVehicle == null)
				return defaultVehicle;
			
			return PlayState.current.activeVehicle;
		}
	}

	/// <summary>
	/// Starts at Loading. The state coroutines check it every frame and end once it changes.
	/// StartRace and OnRacerFinishedRace set it from outside the coroutines.
	/// </summary>
	public RaceControllerState state = RaceControllerState.Loading;
	public EventResult currentResult;
	
	public Vehicle defaultVehicle;
	public AbstractEvent defaultEvent;

	public Racer racerPrefab;
	public RacerGhost ghostPrefab;

	public RaceState raceState;
	public RacerCamera RacerCamera { get; private set; }
	public Racer Player { get; private set; }
	public RacerGhost RacerGhost { get; private set; }
	public  List<Racer> racers;
	public  CollectionSpawner timeGates;
	public AIRaceScript aiRaceScript;
	/// <summary>
	/// Counts the AI racers spawned. It numbers their names and gates aiRaceScript.Update.
	/// </summary>
	private int aiCounter;

	public static RaceController Instance { get; set; }
	public bool IsPaused { get; private set; }

	public InstanceGroup instanceGroup { get; private set; }

	// Test settings
	public bool enableTestConfig;

	// CACHED REFS
	public string hudSceneName = "HUD";

	/// <summary>
	/// The race pauses when the app goes to the background and does not resume by itself on return.
	/// </summary>
	void OnApplicationPause(bool isPaused)
	{
		if (isPaused)
			PauseRace();
	}

	// Use this for initialization
	void Awake()
	{
		// Instance is set first so anything reacting to OnRaceLoadStart can reach this controller.
		// When PlayState has no event, currentEvent yields defaultEvent, so the check below writes
		// the default into PlayState whenever one is assigned; the vehicle is handled the same
		// way.
		Instance = this;

		// Check state
		if (PlayState.current.activeEvent == null && currentEvent != null)
			PlayState.current.SetActiveEvent(defaultEvent);

		// Make sure we have a valid ref to vehicle and track
		if (PlayState.current.activeVehicle == null && currentVehicle != null)
			PlayState.current.SetActiveVehicle(defaultVehicle);

		instanceGroup = GetComponent<InstanceGroup>();

		// Each scene gets a fresh RaceState, and currentResult stays null until the player
		// finishes.
		raceState = new RaceState();
		currentResult = null;
		
		// Setup what we need
		Application.LoadLevelAdditive(hudSceneName);

		// LoadLevelAdditive completes later, so LoadingState waits for HUDController.Instance
		// before spawning racers.
		if (OnRaceLoadStart != null)
			OnRaceLoadStart(this);

		// These are static events. OnDestroy removes each one so the destroyed controller is not
		// called after the scene ends.
		Racer.OnFinishedRace += OnRacerFinishedRace;
		PauseUIController.OnQuit += OnPauseControllerQuit;
		PauseUIController.OnRestart += OnPauseControllerRestart;
		PauseUIController.OnResume += OnPauseControllerResume;
		OptionsManager.OnControlModeChange += OnControlModeChange;

		aiRaceScript = new AIRaceScript();
	}
	
	void OnControlModeChange(ControlMode mode)
	{
		// Reads the mode back from OptionsManager instead of using the argument.
		ControlManager.Instance.SetDeviceControlMode(OptionsManager.GetControlMode());
	}

	void OnDestroy()
	{
		// The control mode is set to None on teardown; RacingState turns it back on in the next
		// race.
		if (ControlManager.Instance != null)
			ControlManager.Instance.SetDeviceControlMode(ControlMode.None);

		Racer.OnFinishedRace -= OnRacerFinishedRace;
		PauseUIController.OnQuit -= OnPauseControllerQuit;
		PauseUIController.OnRestart -= OnPauseControllerRestart;
		PauseUIController.OnResume -= OnPauseControllerResume;
		OptionsManager.OnControlModeChange -= OnControlModeChange;

		// Lets the event remove its static subscriptions.
		if (currentEvent != null)
			currentEvent.ExitEvent();

		PlayState.DetachEvents();			
	}
	
	/// <summary>
	/// Unity runs Awake on an inactive object only when it is first activated. Switching the
	/// toggles on here lets each one subscribe to OnRaceStateChanged before the state machine
	/// starts; each toggle then hides itself in its own Start.
	/// </summary>
	void Start()
	{
		// VERY IMPORTANT!!!!
		foreach (RaceEventToggle eventToggle in Track.Instance.toggles)
			eventToggle.gameObject.SetActive(true);

		// Sync Leaderboard
		if (PlayState.current != null && PlayState.current.activeLeague != null && currentEvent != null)
			LeaderboardController.Instance.Sync(PlayState.current.activeLeague, currentEvent);
		
		// Start the state machine
		StartCoroutine(StartStateMachine());
	}
	
	/// <summary>
	/// Loops forever. Each pass announces the current state, then waits for that state's coroutine
	/// to finish before reading state again.
	/// </summary>
	IEnumerator StartStateMachine()
	{
		while(true) {
			if (OnRaceStateChanged != null)
				OnRaceStateChanged(this, state);

			yield return StartCoroutine((IEnumerator)GetStateMethod(state).Invoke(this, null));
		}
	}
	
	/// <summary>
	/// Finds a private instance method named after the enum value, e.g. Racing gives RacingState.
	/// Every state value needs such a method returning IEnumerator; otherwise GetMethod returns
	/// null and the Invoke call throws.
	/// </summary>
	System.Reflection.MethodInfo GetStateMethod(RaceControllerState state)
	{
		string methodName = state.ToString() + "State";
		return GetType().GetMethod(methodName, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
	}
	
	IEnumerator LoadingState()
	{
		// Polls each frame until the additively loaded HUD exists, then spawns racers and moves to
		// PreStart. The load-complete event and fade-in follow once the loop exits.
		while(state == RaceControllerState.Loading) {
			if (HUDController.Instance != null)
            {
                SpawnStartingRacers();

				state = RaceControllerState.PreStart;
            }

			yield return null;
		}

		if (OnRaceLoadComplete != null)
			OnRaceLoadComplete(this);
		
		GlobalUI.FadeIn(0.8f, 0.2f);
	}
	
	IEnumerator PreStartState()
	{

		// Runs once on entering PreStart: fuel is spent and the event subscribes before the race
		// can begin.
		AnalyticsController.Instance.StartEvent(PlayState.current.activeLeague, PlayState.current.activeEvent);
		AudioManager.Instance.MuteBus(AudioManager.AudioBus.RaceFX, false);
		AudioManager.Instance.LoadRaceMusic();
		HUDController.Instance.HideControls();

		// Clean up
		PlayState.current.ClearBoosts();
		FuelManager.ConsumeFuel(PlayState.current.activeVehicle);

		// Initialize race event
		currentEvent.StartEvent();

		// Don't start until state has changed!
		while(state == RaceControllerState.PreStart)
			yield return null;

		// Dialogs for lefty and righty controls
		if (!ProfileManager.hasPlayedRace && ControlManager.SupportsTouchTilt)
		{
			// On a first race with tilt support, the player picks tilt or tap, and this coroutine
			// waits until either callback clears the captured pauseState. Countdown cannot run
			// until this returns, even though state already reads Countdown.
			bool pauseState = true;
			Dialogs.SelectInput(() => { 
				OptionsManager.SetControlMode(ControlMode.Tilt);
				ProfileManager.hasPlayedRace = true;
				pauseState = false;
			}, () => { 
				OptionsManager.SetControlMode(ControlMode.Tap);
				ProfileManager.hasPlayedRace = true;
				pauseState = false;
			});
			
			while(pauseState)
				yield return null;
		}
	}

	IEnumerator CountdownState()
	{
		AudioManager.Instance.NextTrack();
		
		// Start running AI
		aiRaceScript.Init(Player, racers);

		// Do a countdown
		int count = 3;
		// The body runs once: after the HUD counts down from 3, state becomes Racing and the loop
		// ends.
		while(state == RaceControllerState.Countdown) {
			yield return StartCoroutine(HUDController.Instance.Countdown(count));
			state = RaceControllerState.Racing;
		}
	}
	
	IEnumerator RacingState()
	{
		ControlManager.Instance.SetDeviceControlMode(OptionsManager.GetControlMode());
		HUDController.Instance.RefreshControls();
		
		// Raised after the control mode is restored; ClassicRaceEvent records raceStartTime from
		// it.
		if (OnRaceStart != null)
			OnRaceStart(this);

		while(state == RaceControllerState.Racing)
		{
			currentEvent.UpdateEvent();

			// AI logic runs only when at least one AI racer was spawned.
			if (aiCounter > 0)
				aiRaceScript.Update(Player, currentEvent);
			
			yield return null;
		}
		
		// Raised once state leaves Racing, e.g. after the player finishes.
		if (OnRaceEnd != null)
			OnRaceEnd(this);
	}
	
	IEnumerator FinishedState()
	{
		// The event's finish handler fills currentResult during the same finish event that set
		// state to Finished. This coroutine only starts on a later frame, so currentResult is
		// already filled here.
		if (currentResult.result == EventResultType.None)
		{
			AnalyticsController.Instance.FailEvent(PlayState.current.activeLeague, PlayState.current.activeEvent, currentResult.leaderboardValue);
		}
		else
		{
			AnalyticsController.Instance.WinEvent(PlayState.current.activeLeague, PlayState.current.activeEvent, currentResult.result, currentResult.leaderboardValue);
		}

		AudioManager.Instance.NextTrack();
		ControlManager.Instance.SetDeviceControlMode(ControlMode.None);

		// Called once here to place the racers still driving; PostRaceState keeps calling it every
		// frame.
		currentEvent.NotifyFinishedEvent();

		while(state == RaceControllerState.Finished)
			yield return null;
	}
	
	IEnumerator PostRaceState()
	{
		while(state == RaceControllerState.PostRace) {
            currentEvent.NotifyFinishedEvent();
		    yield return null;
		}
	}
	
	public void StartRace()
	{
		// Moves PreStart to Countdown; PreStartState's wait loop sees the change on the next
		// frame.
		state = RaceControllerState.Countdown;
	}
	
	public void PauseRace()
	{
		// Ignored while a GlobalUI dialog is open.
		if (GlobalUI.isOpen)
			return;
		
		IsPaused = true;
	
		// timeScale 0 stops scaled time, including Time.time, which freezes the race clock.
		Time.timeScale = 0;
		GlobalUI.Pause();

		AudioManager.Instance.MuteMusic(true);
		AudioManager.Instance.MuteBus(AudioManager.AudioBus.RaceFX, true);
	}
	
	public void ResumePausedRace()
	{
		// Only clears the flag and restores time; audio is unmuted in OnPauseControllerResume.
		IsPaused = false;
		
		Time.timeScale = 1;
	}

	void OnPauseControllerQuit()
	{
		AnalyticsController.Instance.AbandonEvent(PlayState.current.activeLeague, PlayState.current.activeEvent);
		// timeScale is global, so it is reset before leaving; otherwise the next scene would start
		// frozen.
		Time.timeScale = 1;
		TitleUI.ReturnViaEvent(new EventResult() { leagueEvent = PlayState.current.activeEvent, league = PlayState.current.activeLeague, wasQuit = true});
	}
	void OnPauseControllerRestart()
	{
		AnalyticsController.Instance.AbandonAndRetryEvent(PlayState.current.activeLeague, PlayState.current.activeEvent);
		Time.timeScale = 1;
		AudioManager.Instance.MuteMusic(false);
		AudioManager.Instance.MuteBus(AudioManager.AudioBus.RaceFX, false);
		// As on the way back to the title, the listener leaves the race camera before the scene goes.
		AudioManager.ReleaseListener();
		// PlayState still holds the event and vehicle, so the loader brings the same race back.
		TitleUI.LoadEvent();
	}
	void OnPauseControllerResume()
	{
		AudioManager.Instance.MuteMusic(false);
		AudioManager.Instance.MuteBus(AudioManager.AudioBus.RaceFX, false);
		ResumePausedRace();
	}
	
	#region Spawn and Despawn
	public void SpawnStartingRacers()
	{
		// Sets Unity's random sequence to the event seed before any AI configuration is generated.
		UnityEngine.Random.seed = currentEvent.seed;

		// create racer instances
		racers = new List<Racer>();

		Track track = Track.Instance;
		Vehicle playerVehicle = PlayState.current.activeVehicle;
		RacerConfig playerConfig = RacerConfig.LoadPlayerConfig(currentVehicle);

		// need to generate vehicles
		List<Vehicle> aiVehicles = new List<Vehicle>();
		
		// check ai league for vehicles
		var vehicles = currentEvent.aiLeauge.vehicleClass.vehicles;

		// effectively a round robin selection of the ai racers.
		Racer.aiUpdateFrequency = Mathf.Max(1, Mathf.CeilToInt(currentEvent.aiCount / 3f));
		
		// Enough copies of the class's vehicles for every AI, e.g. aiCount 7 with 3 vehicles gives
		// 3 copies, i.e. 9 vehicles.
		for(int i = 0; i < Mathf.Ceil((float) currentEvent.aiCount / vehicles.Count); i++)
			aiVehicles.AddRange(currentEvent.aiLeauge.vehicleClass.vehicles);

		// Racer.aiUpdateFrequency, set just above, is ceil(aiCount / 3) with a minimum of 1:
		// aiCount 7 gives 3, and aiCount 0 gives 1.
		AMExtensions.Shuffle<Vehicle>(aiVehicles);
		
		Queue<Vehicle> aiVehiclesQueue = new Queue<Vehicle>(aiVehicles);
		
		// Walks the spawn points in order; an AI's slot number is i, minus one once past the
		// player's index. E.g. playerSpawnIndex 5 and aiCount 5: points 0–4 get AI, point 5 gets
		// the player, and later points stay empty. No player spawns if playerSpawnIndex is not
		// below spawnPoints.Count.
		for (int i=0; i < track.spawnPoints.Count; i++)
		{
			bool isPlayer = i == currentEvent.playerSpawnIndex;

			if (i - (i > currentEvent.playerSpawnIndex ? 1 : 0) < currentEvent.aiCount || isPlayer)
			{
				// An empty queue is refilled from the same shuffled list, so AI vehicles repeat in
				// the same order.
				if (aiVehiclesQueue.Count == 0)
					aiVehiclesQueue = new Queue<Vehicle>(aiVehicles);
				
				SpawnRacer(Track.Instance.spawnPoints[i], isPlayer, isPlayer ? playerConfig : RacerConfig.GenerateAIConfig(i, currentEvent, aiVehiclesQueue));
			}
		}
	}

	/// <summary>
	/// Replaces any existing ghost and places the new one on the first recorded pose, so history
	/// needs at least one position and rotation.
	/// </summary>
	public void SpawnGhost(RacerGhost.HistoryStatic history, RacerConfig config)
	{
		// Cleanup old ghost
		if (RacerGhost != null && RacerGhost.gameObject != null)
			Destroy(RacerGhost.gameObject);

		RacerGhost ghost = Instantiate(ghostPrefab) as RacerGhost;
		ghost.cachedTransform.position = history.position[0];
		ghost.cachedTransform.rotation = history.rotation[0];
		ghost.config = config;
		ghost.replayHistory = history;
		
		RacerGhost = ghost;
	}

	public void SpawnRacer(VectorTransform spawnPoint, bool asPlayer, RacerConfig config)
	{
		Racer racerInstance = Instantiate(racerPrefab) as Racer;
		// Lifted by spawnHeight along the spawn point's up axis and turned to face its forward
		// axis.
		racerInstance.cachedTransform.position = spawnPoint.position + spawnPoint.up * Track.Instance.spawnHeight;
		racerInstance.cachedTransform.rotation = Quaternion.LookRotation(spawnPoint.forward, spawnPoint.up);
		racerInstance.config = config;

		racers.Add(racerInstance);
		
		if (asPlayer)
		{
			racerInstance.isPlayer = true;
			racerInstance.gameObject.name = "Racer Player";

			// A second player only logs an error; Player is still replaced by the new racer.
			if (Player != null)
				Debug.LogError("Player Already exists!");
			
			Player = racerInstance;

			if (OnPlayerSpawned != null)
				OnPlayerSpawned(racerInstance);
		}
		else
		{
			// aiCounter numbers AI names from 0. Once any AI exists it is nonzero, which lets
			// RacingState run the AI script.
			racerInstance.gameObject.name = "Racer AI " + aiCounter++;
			racerInstance.FixedTick++;
			
			// add RacerController to AIs
			racerInstance.gameObject.AddComponent<AIControls>();

			if (OnAISpawned != null)
				OnAISpawned(racerInstance);
		}
	}
	#endregion
	
	#region Event Handlers
	private void OnRacerFinishedRace(Racer racer)
	{
		Debug.Log(racer.gameObject.name + " Finished Race! " + racer.PositionInRace);
		
		// force player out of control.
		if (racer.isPlayer)
		{
			// The player's car is handed to AIControls so it keeps driving after the finish, and
			// state goes to Finished at once instead of waiting for the other racers.
			AIControls ai = Player.gameObject.AddComponent<AIControls>();
			ai.ForceStart(false);

			// force the race state so that we don't have to wait for 5th place.
			state = RaceControllerState.Finished;
		}
	}
	#endregion
}
