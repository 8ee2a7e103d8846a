/*
 * Scene singleton that sits in front of a leaderboard backend and mirrors best scores in the local
 * profile. Awake keeps the first instance, creates the Google Play backend, enables it and relays
 * its sync-start, sync-complete and sync-all events as static events, so listeners need no
 * instance reference. Submitting a result sends it online and also records a new local best.
 * isKing compares that local best with the stored best friend score. OnDestroy on the kept
 * instance disables the backend and clears Instance.
 */
using System;
using UnityEngine;

public class LeaderboardController : MonoBehaviour 
{
	#region Instance functions
	
	private ILeaderboardService service;
	
	public static LeaderboardController Instance
	{
		get;
		private set;
	}
	
	void Awake()
	{
		// A second copy removes only this component, and the first instance and its backend stay
		// in use.
		if(Instance == null)
		{
			Instance = this;
			Init();
			BindEvents();
		}
		else
		{
			Destroy(this);
		}
	}

	public static event Action onSyncAllComplete;

	public static event Action<League, AbstractEvent> onSyncComplete;

	public static event Action<League, AbstractEvent> onSyncStart;

	/// <summary>
	/// Ties never count as better: Highest order with 10 against 10 returns false, while Lowest
	/// order with 9.8 against 10.2 returns true.
	/// </summary>
	public static bool isBetterScore(LeaderboardOrder order, float newValue, float oldValue)
	{
		if(order == LeaderboardOrder.Highest)
		{
			return newValue > oldValue;
		}
		else
		{
			return newValue < oldValue;
		}
	}


	public void Submit(EventResult result, out bool isNewHighscore)
	{
		Debug.Log("Submitting score for " + result.leagueEvent.id + " with value " + result.leaderboardValue);
		service.Submit(result.league, result.leagueEvent, result.leaderboardValue);
		service.Sync(result.league, result.leagueEvent);
		
		isNewHighscore = false;
		// The local best is replaced only when none exists or the new value beats it. For example,
		// on a Lowest-ordered event with a stored 61.5, a new 60.2 replaces it and sets
		// isNewHighscore to true.
		if(!ProfileManager.hasEventHighscore(result.league, result.leagueEvent))
		{
			ProfileManager.SetEventHighscore(result.league, result.leagueEvent, result.leaderboardValue);
			isNewHighscore = true;
		}
		else
		{
			var current = ProfileManager.GetEventHighscore(result.league, result.leagueEvent);

			if(isBetterScore(result.leagueEvent.leaderboardOrder, result.leaderboardValue, current)) 
			{
				isNewHighscore = true;
				ProfileManager.SetEventHighscore(result.league, result.leagueEvent, result.leaderboardValue);
			}
		}
	}
	
	public void Show(AbstractEvent leagueEvent)
	{
		service.Show(leagueEvent.leaderboardId);
	}
	
	void OnDestroy()
	{
		if(Instance == this)
		{
			UnbindEvents();
			Instance = null;
		}
	}
	
	public bool isSupported
	{
		get
		{
			return service.isSupported;
		}
	}
	
	public bool isKing(League activeLeague, AbstractEvent leagueEvent)
	{
		float? playerScore = null;
		float? friendScore = null;
		
		if(ProfileManager.hasEventHighscore(activeLeague, leagueEvent))
		{
			playerScore = ProfileManager.GetEventHighscore(activeLeague, leagueEvent);
		}
		
		if(ProfileManager.hasFriendEventHighscore(activeLeague, leagueEvent))
		{
			friendScore = ProfileManager.GetFriendEventHighscoreValue(activeLeague, leagueEvent);
		}
		
		// With no local best the player is not king, even when there is no friend score. A local
		// best with no friend score is king, and equal scores are not.
		if(!playerScore.HasValue)
		{
			return false;
		}
		
		if(!friendScore.HasValue)
		{
			return true;
		}
		
		return isBetterScore(leagueEvent.leaderboardOrder, playerScore.Value, friendScore.Value);
	}
	
	private void Init()
	{
		service = new LeaderboardGooglePlay();
	}

	void Start()
	{

	}

	public Leaderboard GetLeaderboard(League league, AbstractEvent leagueEvent)
	{
		return service.Get(leagueEvent.leaderboardId);
	}
	
	private void BindEvents()
	{
		// The backend is enabled before its events are relayed, and UnbindEvents undoes both.
		service.Enable();
		service.onSyncAllComplete += service_OnSyncAllComplete;
        service.onSyncComplete += service_OnSyncComplete;
        service.onSyncStart += service_OnSyncStart;
	}
	
	private void UnbindEvents()
	{
		service.Disable();
		service.onSyncComplete -= service_OnSyncComplete;
		service.onSyncAllComplete -= service_OnSyncAllComplete;
		service.onSyncStart -= service_OnSyncStart;
	}

	void service_OnSyncAllComplete ()
	{
		if(onSyncAllComplete != null)
		{
			onSyncAllComplete();
		}
	}

	void service_OnSyncStart (League league, AbstractEvent leagueEvent)
	{
		if(onSyncStart != null)
		{
			onSyncStart(league, leagueEvent);
		}
	}

	void service_OnSyncComplete (League league, AbstractEvent leagueEvent)
	{
		if(onSyncComplete != null)
		{
			onSyncComplete(league, leagueEvent);
		}
	}
	

	public bool isSyncingEvent(League league, AbstractEvent leagueEvent)
	{
		return service.isSyncingEvent(league, leagueEvent);
	}

	public void SyncAll()
	{
		service.SyncAll();
	}

	public void Sync(League league, AbstractEvent leagueEvent)
	{
		service.Sync(league, leagueEvent);
	}

	#endregion
}
