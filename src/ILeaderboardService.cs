/// <summary>
/// Leaderboard backend contract; providers raise onSyncStart and onSyncComplete per board and
/// onSyncAllComplete once the queue is empty.
/// </summary>
public interface ILeaderboardService {

	event System.Action onSubmitSuccess;
	event System.Action<string> onSubmitFailed;

	event System.Action<League, AbstractEvent> onSyncComplete;
	event System.Action<League, AbstractEvent> onSyncStart;
	event System.Action onSyncAllComplete;

	void Enable();
	void Disable();

	bool isSupported {
		get;
	}

	void Submit(League league, AbstractEvent leagueEvent, float value);

	void Show(string leaderboardId);

	/// <summary>
	/// Returns null when the board has not been loaded.
	/// </summary>
	Leaderboard Get(string leaderboard);

	/// <summary>
	/// True while loads are queued or in flight.
	/// </summary>
	bool isSyncing {
		get;
	}

	/// <summary>
	/// Syncs all leagues and events
	/// </summary>
	void SyncAll();
	
	/// <summary>
	/// Syncs the specified league and event
	/// </summary>
	/// <param name="league">League.</param>
	/// <param name="leagueEvent">League event.</param>
	void Sync(League league, AbstractEvent leagueEvent);
	
	/// <summary>
	/// Determines whether this instance is syncing event the specified league and leagueEvent.
	/// </summary>
	/// <returns><c>true</c> if this instance is syncing event the specified league and leagueEvent; otherwise, <c>false</c>.</returns>
	/// <param name="league">League.</param>
	/// <param name="leagueEvent">League event.</param>
	bool isSyncingEvent(League league, AbstractEvent leagueEvent);
}
