/*
 * Leaderboard backend that reports itself unsupported and does nothing. Submits, shows and syncs
 * are ignored, Get returns null, nothing is ever syncing, and none of its events is ever raised.
 */
using System;

public class LeaderboardSteam : ILeaderboardService 
{
	public event Action onSubmitSuccess;
	public event Action<string> onSubmitFailed;
	public event Action<League, AbstractEvent> onSyncComplete;
	public event Action<League, AbstractEvent> onSyncStart;
	public event Action onSyncAllComplete;

	public void Enable()
	{
		
	}
	
	public void Disable()
	{
		
	}

	public bool isSupported {
		get {
			return false;
		}
	}
	
	public void Submit(League league, AbstractEvent leagueEvent, float value)
	{
		
	}
	
	public void Show(string leaderboardId)
	{
		
	}
	
	public Leaderboard Get(string leaderboard)
	{
		return null;
	}

	public bool isSyncing {
		get {
			return false;
		}
	}

	public void SyncAll()
	{
		
	}

	public void Sync(League league, AbstractEvent leagueEvent)
	{

	}

	public bool isSyncingEvent(League league, AbstractEvent leagueEvent)
	{
		return false;
	}
}
