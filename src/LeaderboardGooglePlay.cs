/*
 * Google Play Games leaderboard backend that submits scores as scaled integers and downloads them
 * one leaderboard at a time. Sync requests are queued as SyncOp items. SyncNext peeks at the head
 * of the queue and asks Play Games for its scores. The load success or failure callback then
 * dequeues that head, reports onSyncComplete and calls SyncNext again, so the head of opQueue is
 * the request in flight and an empty queue raises onSyncAllComplete. A successful load rebuilds
 * the cached board for that id and reconciles each score with the profile's local best and best
 * friend score. Enable must run before syncing, because only its handlers dequeue requests.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LeaderboardGooglePlay : ILeaderboardService 
{
	/// <summary>
	/// Non-empty while a load is pending, and isSyncing and the duplicate check both read it.
	/// </summary>
	Queue<SyncOp> opQueue = new Queue<SyncOp>();
	/// <summary>
	/// Maps a leaderboard id to the last board loaded for it, and Get hands out deep copies.
	/// </summary>
	Dictionary<string, Leaderboard> scoreCache = new Dictionary<string, Leaderboard>();

	public event System.Action onSubmitSuccess;
	public event System.Action<string> onSubmitFailed;
	public event System.Action<League, AbstractEvent> onSyncComplete;
	public event System.Action<League, AbstractEvent> onSyncStart;
	public event System.Action onSyncAllComplete;
	
	/// <summary>
	/// Bind Play Game Services Callback Listeners
	/// </summary>
	public void Enable()
	{
		// SocialServiceGooglePlay subscribes to the same success event to cache player names and
		// avatars from these scores.
		GPGManager.loadScoresSucceededEvent += GPGManager_loadScoresSucceededEvent;
		GPGManager.loadScoresFailedEvent += GPGManager_loadScoresFailedEvent;
	}
	
	/// <summary>
	/// Unbind Play Game Services Callback Listeners
	/// </summary>
	public void Disable()
	{
		GPGManager.loadScoresSucceededEvent -= GPGManager_loadScoresSucceededEvent;
		GPGManager.loadScoresFailedEvent -= GPGManager_loadScoresFailedEvent;
	}
	
	void GPGManager_loadScoresFailedEvent (string leaderboardId, string error)
	{
		Debug.Log("Load score failed for leaderboard " + leaderboardId + " with error " + error);
		// Results are matched to requests only by queue order. A mismatched id is logged, but the
		// head is still consumed so the chain keeps moving.
		if(opQueue.Count == 0)
		{
			Debug.LogError("Received load score failed while not expecting a result on leaderboard " + leaderboardId + " with error " + error);
		}
		else
		{
			var next = opQueue.Dequeue();
			if(next.leagueEvent.leaderboardId != leaderboardId)
			{
				Debug.LogError("Leaderboard ID mismatched between " + leaderboardId + " and " + next.leagueEvent.leaderboardId);
			}
			else
			{
				Debug.LogWarning("Failed to load leaderboard " + leaderboardId + " with error " + error);
			}

            // A failed load still counts as complete for listeners, and any cached board for that
            // id stays as it was.
            if(onSyncComplete != null)
            {
                onSyncComplete(next.league, next.leagueEvent);
            }

			SyncNext();
		}
	}

	void GPGManager_loadScoresSucceededEvent(List<GPGScore> scores)
	{
		if(opQueue.Count == 0)
		{
			var leaderboardId = string.Empty;
			if(scores.Count > 0)
			{
				leaderboardId = scores[0].leaderboardId;
			}

			Debug.LogError("Received load score success while not expecting a result: '" + leaderboardId + "'");
		}
		else
		{
			var next = opQueue.Dequeue();

			Debug.Log("GC: Leaderboard loaded for " + next.leagueEvent.leaderboardId);

			// The previous board for this id is replaced, not merged, so players missing from this
			// result drop out, and an empty result leaves an empty board.
			var leaderboard = new Leaderboard() { league = next.league, leagueEvent = next.leagueEvent, lastSync = Time.time, entries = new Dictionary<string, LeaderboardEntry>() };
			scoreCache[next.leagueEvent.leaderboardId] = leaderboard;

			Debug.Log("Received " + scores.Count + " leaderboard scores");
			foreach(var score in scores)
			{
				float value = 0;
				// Play Games values are converted back to game units: a Distance of 12345 becomes
				// 123.45, and a Time of 61500 becomes 61.5. Other types are skipped.
				if(next.leagueEvent.leaderboardType == LeaderboardType.Distance)
				{
					value = FromDistance(score.value);
				}
				else if(next.leagueEvent.leaderboardType == LeaderboardType.Time)
				{
					value = FromTime(score.value);
				}
				else
				{
					Debug.LogError("Unexpected event type " + next.leagueEvent.leaderboardType + " with event " + next.leagueEvent.id);
					continue;
				}
				
				// Every loaded entry is marked as a friend, including the local player.
				var entry = new LeaderboardEntry() 
				{
					isFriend = true,
					playerId = score.playerId,
					rank = (int)score.rank,
					value = value,
				};
				leaderboard.entries[score.playerId] = entry;

				Debug.Log(string.Format("LEADERBOARD SCORE: {0} is {1} with {2}", score.displayName, score.rank, value));

				// Reconciliation may overwrite this entry's value in the cached board with a
				// better local best.
				SyncLeaderboardEntry(next.league, next.leagueEvent, leaderboard, entry);
			}
			
			if(onSyncComplete != null)
	        {
	            onSyncComplete(next.league, next.leagueEvent);
	        }
			
			SyncNext();
		}
	}

	class SyncOp
	{
		public League league;
		public AbstractEvent leagueEvent;
	}

	/// <summary>
	/// For the local player, the online score seeds the profile best when none exists. A better
	/// local best replaces the value shown in the cached board but is not resubmitted; for example,
	/// with Highest order, a local 120 and an online 100 make the entry show 120. For anyone else,
	/// the profile's best friend score is set when absent or beaten, with the alias taken from
	/// GameSocialController or left empty.
	/// </summary>
	private static void SyncLeaderboardEntry(League league, AbstractEvent leagueEvent, Leaderboard leaderboard, LeaderboardEntry entry)
	{
		var localPlayerId = PlayGameServices.getLocalPlayerInfo().playerId;
		if(entry.playerId == localPlayerId)
		{
			var currentScore = ProfileManager.GetEventHighscore(league, leagueEvent);
			float onlineValue = entry.value;

			if(ProfileManager.hasEventHighscore(league, leagueEvent))
			{
				Debug.Log("Checking if we need to update the leaderboard with a local score");
				Debug.Log("Checking " + onlineValue + " vs " + entry.value);
				Debug.Log("Original highscore local value: " + currentScore);

				bool isBetter;
				if(leagueEvent.leaderboardOrder == LeaderboardOrder.Highest)
				{
					isBetter = currentScore > onlineValue;
				}
				else
				{
					isBetter = currentScore < onlineValue;
				}

				if(isBetter)
				{
					Debug.Log("Local score is better than the leaderboard score");
					leaderboard.entries[entry.playerId].value = currentScore;
				}
				else
				{
					Debug.Log("Local score is up to date");
				}
			}
			else
			{
				Debug.Log("Retrieving highscore from the leaderboard");
				ProfileManager.SetEventHighscore(league, leagueEvent, entry.value);
			}
		}
		else
		{
			var value = entry.value;
			Debug.Log("Syncing friend " + entry.playerId + " with value " + value);
			
			var player = GameSocialController.Instance.GetPlayerData(entry.playerId);
			var alias = string.Empty;
			if(player != null)
			{
				alias = player.alias;
				Debug.Log("Found friend data " + alias + ":" + player.alias);
			}

			if(!ProfileManager.hasFriendEventHighscore(league, leagueEvent))
			{
				Debug.Log("We don't have a friend score, so just setting one now");
				ProfileManager.SetFriendEventHighscore(league, leagueEvent, entry.playerId, alias, value);
			}
			else
			{
				var currHighscore = ProfileManager.GetFriendEventHighscoreValue(league, leagueEvent);
				
				Debug.Log("Checking if current score of " + currHighscore + " is better than " + value);
				
				if(LeaderboardController.isBetterScore(leagueEvent.leaderboardOrder, value, currHighscore))
				{
					Debug.Log("Updating the best friend score to player " + entry.playerId);
					ProfileManager.SetFriendEventHighscore(league, leagueEvent, entry.playerId, alias, value);
				}
				else
				{
					Debug.Log("Friend score is not better");
				}
			}
		}
	}
	
	public bool isSupported {
		get {
			return true;
		}
	}

	private long ToTime(float value)
	{
		// For now just use milliseconds. Hard to do conversion and ensure there's a 1000 step period
		return (long)(value * 1000);
	}

	private long ToDistance(float value)
	{
		// For now just use centimeters. Hard to do conversion and ensure there's a 1000 step period
		return (long)(value * 100f);
	}

	private float FromTime(long value)
	{
		return value / 1000f;
	}

	private float FromDistance(long value)
	{
		return value / 100f;
	}

	/// <summary>
	/// Submit a result for a league event. 
	/// Converts the float value to a high resolution long and then submits the score to play games
	/// </summary>
	/// <param name="league">League.</param>
	/// <param name="leagueEvent">League event.</param>
	/// <param name="value">Value.</param>
	public void Submit(League league, AbstractEvent leagueEvent, float value)
	{
        long play_games_value = 0;
		switch(leagueEvent.leaderboardType)
		{
        // Any type other than Time or Distance throws before anything is submitted.
        default:
            throw new NotSupportedException();
		case LeaderboardType.Time:
			// The cast truncates, so 12.3456 seconds submits 12345 and 2.999 metres submits 299.
			play_games_value = ToTime(value);
			break;
		case LeaderboardType.Distance:
			play_games_value = ToDistance(value);
			break;
		}
		
		PlayGameServices.submitScore(leagueEvent.leaderboardId, play_games_value);

	}

	public void Show(string leaderboardId)
	{
		PlayGameServices.showLeaderboard(leaderboardId, GPGLeaderboardTimeScope.AllTime);
	}

	Leaderboard Clone(Leaderboard source)
	{
		return new Leaderboard(source);
	}

	/// <summary>
	/// Gets a copy of the cached leaderboard, or null if it has not been loaded.
	/// </summary>
	/// <returns>The cached leaderboard value.</returns>
	/// <param name="leaderboard">Leaderboard identifier.</param>
	public Leaderboard Get(string leaderboard)
	{
		if(scoreCache != null && scoreCache.ContainsKey(leaderboard))
		{
			// The copy duplicates every entry, so changes made by callers never reach the cache.
			return Clone(scoreCache[leaderboard]);
		}
		else
		{
			return null;
		}
	}
	
	public bool isSyncing
	{
		get
		{
			return opQueue.Count > 0;
		}
	}
	
	public void SyncAll()
	{
		// A full sync is refused, not merged, while any request is queued, even a single Sync.
		if(isSyncing)
		{
			Debug.Log("Cannot start sync, already syncing");
			return;
		}
			
		// add all league events to the queue
		foreach(var l in ServiceManager.Settings.leagues)
		{
			// Leagues flagged as coming soon are skipped. If nothing gets queued, SyncNext raises
			// onSyncAllComplete at once.
			if(l.isComingSoon)
			{
				continue;
			}
			
			foreach(var e in l.events)
			{
				QueueSync(l, e);
			}
		}
		
		SyncNext();
	}

	public void Sync(League league, AbstractEvent leagueEvent)
	{
		// Duplicates are detected by leaderboard id among the queued requests, including the one
		// in flight.
		if(isSyncingEvent(league, leagueEvent))
		{
			return;
		}

		// This is read before enqueuing. If a load is already pending, its callback chain will
		// reach this request, and calling SyncNext now would issue a second load for the head.
		var wasSyncing = isSyncing;

		QueueSync(league, leagueEvent);

		if(!wasSyncing)
		{
			SyncNext();
		}
	}
	
	public bool isSyncingEvent(League league, AbstractEvent leagueEvent)
	{
		foreach(var q in opQueue)
		{
			if(q.leagueEvent.leaderboardId == leagueEvent.leaderboardId)
			{
				return true;
			}
		}
		
		return false;
	}
	
	void QueueSync(League league, AbstractEvent leagueEvent)
	{
		var op = new SyncOp()
		{
			league = league,
			leagueEvent = leagueEvent,
		};
		opQueue.Enqueue(op);
	}
	
	void SyncNext()
	{
		if(opQueue.Count == 0)
		{
			if(onSyncAllComplete != null)
			{
				onSyncAllComplete();
			}
			return;
		}
		
		// The request is peeked, not dequeued, so it stays at the head where the result callbacks
		// pair with it, and isSyncing stays true meanwhile.
		var op = opQueue.Peek();

		if(onSyncStart != null)
		{
			onSyncStart(op.league, op.leagueEvent);
		}

		Debug.Log("Starting sync for leaderboard " + op.leagueEvent.leaderboardId);
		PlayGameServices.loadScoresForLeaderboard( op.leagueEvent.leaderboardId, GPGLeaderboardTimeScope.AllTime, true, false);
	}
	
}
