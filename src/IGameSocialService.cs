/*
 * Contract for a player-identity backend: sign-in with success and failure events, local player
 * id, per-player data lookup, achievements, and Enable/Disable hooks.
 */
using System;

public interface IGameSocialService {

	event Action onAuthenticationSuccess;
	event Action<string> onAuthenticationFail;

	event Action onPlayerDataLoaded;

	bool isAuthenticated {
		get;
	}

	string PlayerId {
		get;
	}

	PlayerData getPlayerInfo(string playerId);

	void Authenticate();

	void Sync();

	void unlockAchievement(Achievement achievement);

	void showAchievements();

	void Enable();
	void Disable();
}
