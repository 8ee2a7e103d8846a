using System.Collections.Generic;

/// <summary>
/// The session's play selection (league, event, vehicle class, vehicle), the last race result and
/// the race boosts armed for the next race. `current` is made on first use, starting from the
/// profile's current league when the game settings are loaded.
/// </summary>
public class PlayState
{
	static PlayState instance;

	public static PlayState current
	{
		get
		{
			if (instance == null)
			{
				instance = new PlayState();
			}
			return instance;
		}
	}

	public League activeLeague { get; private set; }
	public AbstractEvent activeEvent { get; private set; }
	public VehicleClass activeVehicleClass { get; private set; }
	public Vehicle activeVehicle { get; private set; }
	public EventResult activeEventResult { get; private set; }
	public bool forceUpgradeHints { get; set; }

	// Boosts armed for the next race, and those handed to the race under way.
	readonly List<RaceBoost> boosts = new List<RaceBoost>();
	readonly List<RaceBoost> raceBoosts = new List<RaceBoost>();

	PlayState()
	{
		if (ServiceManager.Instance != null && ServiceManager.Instance.settings != null)
		{
			SetActiveLeague(ProfileManager.GetCurrentLeague());
		}
	}

	/// <summary>
	/// The league brings its vehicle class and the profile's vehicle for it. The event stays if it
	/// is one of the league's, else it becomes the league's first unlocked event not yet complete
	/// (or its first).
	/// </summary>
	public void SetActiveLeague(League league)
	{
		activeLeague = league;
		activeVehicleClass = league.vehicleClass;
		activeVehicle = ProfileManager.GetCurrentVehicle(league);
		if (activeEvent == null || !league.events.Contains(activeEvent))
		{
			activeEvent = league.events.Count > 0 ? league.events[0] : null;
			foreach (AbstractEvent leagueEvent in league.events)
			{
				if (ProfileManager.GetEventState(league, leagueEvent) == EventState.Unlocked)
				{
					activeEvent = leagueEvent;
					break;
				}
			}
		}
	}

	public void SetActiveEvent(AbstractEvent leagueEvent)
	{
		activeEvent = leagueEvent;
	}

	public void SetActiveVehicleClass(VehicleClass vehicleClass)
	{
		activeVehicleClass = vehicleClass;
		if (activeVehicle == null || !vehicleClass.vehicles.Contains(activeVehicle))
		{
			activeVehicle = vehicleClass.defaultVehicle != null ? vehicleClass.defaultVehicle : vehicleClass.vehicles[0];
		}
	}

	public void SetActiveVehicle(Vehicle vehicle)
	{
		activeVehicle = vehicle;
	}

	public void SetEventResult(EventResult result)
	{
		activeEventResult = result;
	}

	public void ClearRaceResult()
	{
		activeEventResult = null;
	}

	/// <summary>
	/// Called as a race starts: the armed boosts are spent on this race. They stay subscribed, so
	/// those for a later race state still fire.
	/// </summary>
	public void ClearBoosts()
	{
		raceBoosts.AddRange(boosts);
		boosts.Clear();
	}

	public float RandomRange(float min, float max)
	{
		return UnityEngine.Random.Range(min, max);
	}

	/// <summary>
	/// A reward with a boost arms the video boost for the next race.
	/// </summary>
	public static void Apply(Reward reward)
	{
		if (reward.boost && ServiceManager.Settings.videoBoost != null)
		{
			RaceBoost boost = ServiceManager.Settings.videoBoost;
			boost.Init();
			current.boosts.Add(boost);
		}
	}

	/// <summary>
	/// When the race ends, boosts it was given that never fired stop listening.
	/// </summary>
	public static void DetachEvents()
	{
		foreach (RaceBoost boost in current.raceBoosts)
		{
			boost.DetachEvents();
		}
		current.raceBoosts.Clear();
	}
}
