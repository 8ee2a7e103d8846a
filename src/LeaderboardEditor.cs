/*
 * Offline backend that fakes leaderboard data locally. Sync uses MakeStuffUp to fill the cache
 * with 25 random entries when an event's id has no cached board, then raises onSyncAllComplete,
 * and SyncAll only raises that event. Submit does not send the value anywhere: it writes the
 * scaled value to PlayerPrefs under a key made from LB_PREFIX and the leaderboard id. No request
 * is ever in flight, so isSyncing and isSyncingEvent stay false.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class LeaderboardEditor : ILeaderboardService 
{
	/// <summary>
	/// Keyed by leaderboard id and created on the first fabricated board, so it is null until then
	/// and Get returns null.
	/// </summary>
	private Dictionary<string, Leaderboard> scoreCache;

	bool abortSync;

	public event System.Action onSyncAllComplete;
    public event System.Action<League, AbstractEvent> onSyncComplete;
    public event System.Action<League, AbstractEvent> onSyncStart;
	public event System.Action onSubmitSuccess;
	public event System.Action<string> onSubmitFailed;

	public bool isSyncingEvent(League league, AbstractEvent leagueEvent)
	{
		return false;
	}

	public void SyncAll()
	{
		if(onSyncAllComplete != null)
		{
			onSyncAllComplete();
		}
	}

	public void Sync(League league, AbstractEvent leagueEvent)
	{
		if(league == null || leagueEvent == null)
		{
			return;
		}

		var leaderboard = Get(leagueEvent.leaderboardId);
		if(leaderboard == null)
		{
			// A board is fabricated once per id, and later syncs reuse the cached one.
			MakeStuffUp(league, leagueEvent);
		}

		if(onSyncAllComplete != null)
		{
			onSyncAllComplete();
		}
	}

	private void MakeStuffUp(League league, AbstractEvent leagueEvent)
	{
		if(league == null || leagueEvent == null)
		{
			return;
		}

		var leaderboard = new Leaderboard();
		leaderboard.entries = new Dictionary<string, LeaderboardEntry>();
		leaderboard.league = league;
		leaderboard.leagueEvent = leagueEvent;
		// Entries are keyed "0" to "24". Values fall between 1 and 100 and ranks between 1 and
		// 999, because the int Range excludes its upper bound. About half the entries are flagged
		// as friends.
		for(int i = 0; i < 25; i++)
		{
			var entry = new LeaderboardEntry();
			entry.isFriend = UnityEngine.Random.value > .5f ? true : false;
			entry.playerId = i.ToString();
			entry.value = UnityEngine.Random.Range(1f, 100f);
			entry.rank = UnityEngine.Random.Range(1, 1000);

			leaderboard.entries.Add(i.ToString(), entry);
		}

		if(scoreCache == null)
		{
			scoreCache = new Dictionary<string, Leaderboard>();
		}
		if(scoreCache.ContainsKey(leagueEvent.leaderboardId))
		{
			scoreCache[leagueEvent.leaderboardId] = leaderboard;
		}
		else
		{
			scoreCache.Add(leagueEvent.leaderboardId, leaderboard);
		}
	}

	private void RetrieveScoresForPlayerId(string playerId, string leaderboardId)
	{
		
	}

	private void RetrieveScores(bool friendsOnly, int start, int end)
	{
		
	}

	public Leaderboard Get(string leaderboard)
	{
		if(scoreCache != null && scoreCache.ContainsKey(leaderboard))
		{
			return scoreCache[leaderboard];
		}
		else
		{
			return null;
		}
	}

	public bool isSupported {
		get {
			return true;
		}
	}

	private enum SyncOperationType
	{
		Personal = 1,
		Friends = 2,
	}

	private Queue<SyncOperation> syncQueue = new Queue<SyncOperation>();

	private class SyncOperation
	{
		public AbstractEvent leagueEvent;
		public SyncOperationType type;
		public League league;
	}

	private SyncOperation currOp = null;

	public void Submit(League league, AbstractEvent leagueEvent, float value)
	{
		if(league == null || leagueEvent == null)
		{
			return;
		}

		Debug.Log("Sending " + ToValue(value, leagueEvent.leaderboardType) + " for leaderboard " + leagueEvent.leaderboardId);

		// The value is stored as the decimal text of the scaled long. For example, 12.345 on a
		// Time board becomes "1234" because the cast truncates toward zero.
		PlayerPrefs.SetString(LB_PREFIX + leagueEvent.leaderboardId, ToValue(value, leagueEvent.leaderboardType).ToString());
	}

	private float FromValue(long value, LeaderboardType type)
	{
		switch(type)
		{
		case LeaderboardType.Time:
			return value / 100f;
		case LeaderboardType.Distance:
			return value / 100f;
		default:
			Debug.LogError("Unsupported Leaderboard Type " + type);
			return 0;
		}
	}

	/// <summary>
	/// Time and Distance both scale by 100, and any other type logs an error and yields 0.
	/// </summary>
	private long ToValue(float value, LeaderboardType type)
	{
		switch(type)
		{
		case LeaderboardType.Time:
			return (long)(value * 100f);
		case LeaderboardType.Distance:
			return (long)(value * 100f);
		default:
			Debug.LogError("Unsupported Leaderboard Type " + type);
			return 0;
		}
	}
	private static string LB_PREFIX = "BOGUS_LEADERBOARD_";

	public void Enable()
	{

	}
	
	public void Disable()
	{

	}

	public void Show(string leaderboardId)
	{
		Debug.Log("Cannot Show Leaderboard in the Editor");
	}

	public bool isSyncing
	{
		get
		{
			return false;
		}
	}
}
