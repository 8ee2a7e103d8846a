/*
 * Keeps the player's progress in Unity PlayerPrefs behind static methods: currencies, unlock
 * flags, event states and results, current selections, fuel, highscores and rating prompts. Most
 * yes/no flags pass through UnlockKey, isUnlocked and SetUnlocked, which wrap an id in the
 * PROFILE_UNLOCK_{0} pattern and store 1 or 0. Other values use keys built with string.Format from
 * league, event, vehicle or skin ids. InitDataIfRequired seeds first-run defaults through
 * SetDefaultData once, guarded by DATA_INIT, and Reset wipes every key and seeds them again.
 * Commit calls PlayerPrefs.Save to flush pending writes to disk, while replay confirmations live
 * only in a static list for the running process.
 */
using UnityEngine;

using System.Collections.Generic;

using System;

public class ProfileManager : MonoBehaviour {

	/// <summary>
	/// These are unlock ids rather than full keys, so UnlockKey turns "doubler" into the stored key
	/// PROFILE_UNLOCK_doubler.
	/// </summary>
	public static readonly string UNLOCK_DOUBLER = "doubler";
	public static readonly string UNLOCK_AD_FREE = "adfree";

	private static readonly string KEY_DATA_VERSION = "DATA_VERSION";

	private static readonly string KEY_LEAGUE_LAST_SELECTION = "LEAGUE_SELECTION_{0}";
	private static readonly string KEY_UNLOCK = "PROFILE_UNLOCK_{0}";
	private static readonly string KEY_HARD_CURRENCY = "PROFILE_HARD_CURRENCY";
	private static readonly string KEY_SOFT_CURRENCY = "PROFILE_SOFT_CURRENCY";

	/// <summary>
	/// The league, vehicle class and vehicle patterns are passed through UnlockKey before storage,
	/// so a league with id "l1" is flagged under PROFILE_UNLOCK_LEAGUE_l1.
	/// </summary>
	private static readonly string KEY_LEAGUE_UNLOCK = "LEAGUE_{0}";
	private static readonly string KEY_VEHICLE_CLASS_UNLOCK = "VEHICLE_CLASS_{0}";
	private static readonly string KEY_VEHICLE_UNLOCK = "VEHICLE_{0}";
	private static readonly string KEY_VEHICLE_STAT_PROGRESSION = "VEHICLE_PROGRESSION_{0}_{1}";

	private static readonly string KEY_LEAGUE_COMPLETE = "LEAGUE_COMPLETE_{0}";
	/// <summary>
	/// State and result are kept under separate keys per league and event, e.g.
	/// STATE_LEAGUE_l1_EVENT_e2 and STATE_LEAGUE_l1_RESULT_e2, so the result can be deleted while
	/// the state remains.
	/// </summary>
	private static readonly string KEY_LEAGUE_EVENT_STATE = "STATE_LEAGUE_{0}_EVENT_{1}";
	private static readonly string KEY_LEAGUE_EVENT_RESULT = "STATE_LEAGUE_{0}_RESULT_{1}";


	private static readonly string KEY_LEAGUE_GATE_OPEN = "OPEN_LEAGUE_{0}_GATE_{1}";
	private static readonly string KEY_LEAGUE_GATE_UNLOCK = "UNLOCK_LEAGUE_{0}_GATE_{1}";

	private static readonly string KEY_LEAGUE_REWARD_CLAIMED = "CLAIMED_LEAGUE_{0}_REWARD_{1}";
	private static readonly string KEY_LEAGUE_REWARD_UNLOCK = "UNLOCK_LEAGUE_{0}_REWARD_{1}";

	/// <summary>
	/// Used as an unlock id, so it is stored as PROFILE_UNLOCK_HAS_PURCHASED.
	/// </summary>
	private static readonly string KEY_HAS_PURCHASED = "HAS_PURCHASED";
	private static readonly string KEY_IS_GENUINE = "IS_GENUINE";

	public static readonly string KEY_CURRENT_FUEL = "FUEL_VALUE_{0}";
	/// <summary>
	/// PlayerPrefs stores only int, float and string values, so the recharge time is kept as a
	/// string of UTC ticks.
	/// </summary>
	public static readonly string KEY_LAST_FUEL_RECHARGE = "FUEL_RECHARGE_UTC_TICKS_{0}";



	public static readonly string KEY_LAST_RATING_VERSION = "LAST_RATING_VERSION";

	public static readonly string KEY_RATING_PROMPT_COUNT = "KEY_RATING_PROMPT_COUNT";

	/// <summary>
	/// First-load values are written only by SetDefaultData, while the last-load values are
	/// overwritten by UpdatePlayMetaData; ticks are stored as strings for the same int range
	/// reason.
	/// </summary>
	private static readonly string KEY_FIRST_LOAD_UTC_TICKS = "FIRST_LOAD_UTC_TICKS";
	private static readonly string KEY_FIRST_VERSION = "FIRST_VERSION";
	private static readonly string KEY_FIRST_DATA_SCHEMA = "FIRST_DATA_SCHEMA";

	private static readonly string KEY_LAST_LOAD_UTC_TICKS = "LAST_LOAD_UTC_TICKS";
	private static readonly string KEY_LAST_VERSION = "LAST_VERSION";
	private static readonly string KEY_LAST_DATA_SCHEMA = "LAST_DATA_SCHEMA";

	private static readonly string KEY_HAS_IAP_NOTIFICATION = "HAS_IAP_NOTIFICATION";

	private static readonly string KEY_HAS_PLAYED_RACE = "HAS_PLAYED_RACE";

	private static readonly string KEY_SKIN_UNLOCKED = "SKIN_UNLOCK_{0}_{1}";
	private static readonly string KEY_STAT_UNLOCKED = "STAT_UNLOCK_{0}_{1}";

	private static readonly string KEY_ACTIVE_VEHICLE = "ACTIVE_VEHICLE_{0}";
	private static readonly string KEY_ACTIVE_LEAGUE = "ACTIVE_LEAGUE";
	private static readonly string KEY_ACTIVE_SKIN = "ACTIVE_SKIN_{0}";

	private static readonly string KEY_CONTRAIL_UNLOCKED = "CONTRAIL_UNLOCK_{0}_{1}";
	private static readonly string KEY_ACTIVE_CONTRAIL = "ACTIVE_CONTRAIL_{0}";

	public static readonly string KEY_EVENT_HIGHSCORE = "HIGHSCORE_{0}_{1}";
	public static readonly string KEY_EVENT_REPLAY_CONFIRM = "REPLAY_CONFIRM_{0}_{1}";

	public static readonly string KEY_EVENT_FRIEND_HIGHSCORE_VALUE = "ONLINE_HIGHSCORE_VALUE_{0}_{1}";
	public static readonly string KEY_EVENT_FRIEND_HIGHSCORE_ID = "ONLINE_HIGHSCORE_PLAYER_ID_{0}_{1}";
	public static readonly string KEY_EVENT_FRIEND_HIGHSCORE_NAME = "ONLINE_HIGHSCORE_PLAYER_NAME_{0}_{1}";

	private static readonly string KEY_IS_PREMIUM_UPGRADE = "IS_PREMIUM_UPGRADE";
	private static readonly string KEY_PREMIUM_NOTIFICATION_SHOWN = "PREMIUM_NOTIFICATION_SHOWN";

	/// <summary>
	/// Holds formatted replay-confirm keys in memory only, so confirmations are lost when the
	/// process ends and Add does not skip duplicates.
	/// </summary>
	private static List<string> notifiedList = new List<string>();

	void Awake() {
		
	}

	/// <summary>
	/// Wraps an id in the unlock pattern, e.g. "adfree" becomes PROFILE_UNLOCK_adfree.
	/// </summary>
	private static string UnlockKey(string key) {
		return string.Format(KEY_UNLOCK, key);
	}

	/// <summary>
	/// A flag counts as set only when the key exists and holds exactly 1; a missing key or a stored
	/// 0 reads as locked.
	/// </summary>
	private static bool isUnlocked(string key) {

		string pKey = UnlockKey (key);
		return PlayerPrefs.HasKey(pKey) && PlayerPrefs.GetInt(pKey) == 1;

	}
		
	/// <summary>
	/// Locking writes 0 instead of deleting the key, so a relocked flag remains present in
	/// PlayerPrefs.
	/// </summary>
	private static void SetUnlocked(string key, bool isUnlocked = true) {
		PlayerPrefs.SetInt(UnlockKey(key), isUnlocked ? 1 : 0);
	}



	/// <summary>
	/// A balance that was never written reads as 0.
	/// </summary>
	public static int GetHardCurrency() {
		if(!PlayerPrefs.HasKey(KEY_HARD_CURRENCY)) return 0;
		return PlayerPrefs.GetInt(KEY_HARD_CURRENCY);
	}

	public static void AddHardCurrency(int value) {
		Debug.Log("PlayerProfile: Added " + value + " hard currency");
		// Read-modify-write with no bounds check, so a negative value lowers the balance and can
		// take it below zero.
		PlayerPrefs.SetInt(KEY_HARD_CURRENCY, GetHardCurrency() + value);
	}

	public static void SetHardCurrency(int value) {
		PlayerPrefs.SetInt(KEY_HARD_CURRENCY, value);
	}

	public static int GetSoftCurrency() {
		if(!PlayerPrefs.HasKey(KEY_SOFT_CURRENCY)) return 0;
		return PlayerPrefs.GetInt(KEY_SOFT_CURRENCY);
	}

	public static void AddSoftCurrency(int value) {
		PlayerPrefs.SetInt(KEY_SOFT_CURRENCY, GetSoftCurrency() + value);
	}

	public static void SetVehicleFuel(Vehicle vehicle, int value) {
		string key = string.Format(KEY_CURRENT_FUEL, vehicle.id);
		PlayerPrefs.SetInt(key, value);
	}

	/// <summary>
	/// A vehicle with no stored fuel reads as full at maxFuel; that value is returned without being
	/// written.
	/// </summary>
	public static int GetVehicleFuel(Vehicle vehicle) {
		string key = string.Format(KEY_CURRENT_FUEL, vehicle.id);
		if(!PlayerPrefs.HasKey(key)) {
			return vehicle.maxFuel;
		}
		return PlayerPrefs.GetInt(key);
	}

	public static void SetSoftCurrency(int value) {
		PlayerPrefs.SetInt(KEY_SOFT_CURRENCY, value);
	}

	/// <summary>
	/// With no stored value GetString yields an empty string, long.Parse throws, and the catch logs
	/// and returns the current local time; stored ticks are read as UTC and converted to local
	/// time.
	/// </summary>
	public static System.DateTime GetFirstPlayTime() {
		try {
			long ticksSnapshot = long.Parse(PlayerPrefs.GetString(KEY_FIRST_LOAD_UTC_TICKS));
			return new System.DateTime(ticksSnapshot, System.DateTimeKind.Utc).ToLocalTime();
		}
		catch(System.Exception) {
			Debug.LogError("Could not get first play time");
			return System.DateTime.Now;
		}
	}

	public static void Commit() {
		Debug.Log("Saving player profile");
		PlayerPrefs.Save();
	}

	/// <summary>
	/// DeleteAll also clears DATA_INIT and every other key, not only profile entries; DATA_INIT is
	/// written again with the defaults, so the next start keeps what is earned after the reset.
	/// </summary>
	public static void Reset() {
		Debug.LogWarning("Resetting all data");
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("DATA_INIT", 1);
		SetDefaultData();
	}

	/// <summary>
	/// Only rewards with a non-empty unlockKey change saved state; others are just logged.
	/// </summary>
	public static void Apply(Reward reward) {
		Debug.Log("Profile Manager Applying Reward " + reward.rewardId);

		if(!string.IsNullOrEmpty(reward.unlockKey)) {
			SetUnlocked(reward.unlockKey);
		}

	}

	public static bool isRewardUnlocked(Reward reward) {

		if(!string.IsNullOrEmpty(reward.unlockKey)) {
			return isUnlocked(reward.unlockKey);
		}
			
		return false;

	}

	/// <summary>
	/// Every purchase sets the HAS_PURCHASED flag, even when the product carries no unlockKey of
	/// its own.
	/// </summary>
	public static void Apply(StoreProduct product) {
		Debug.Log("Profile Manager Applying Purchase " + product.productId);

		SetUnlocked(ProfileManager.KEY_HAS_PURCHASED);

		if(!string.IsNullOrEmpty(product.unlockKey)) {
			SetUnlocked(product.unlockKey);
		}
	}

	/// <summary>
	/// On a finished run the event is completed only when the result is not None, then tier coins
	/// are credited, twice when the doubler is owned. startCoins is read before crediting so the
	/// caller can show the change: balance 100, tier.coins 50, doubler on gives start 100, end 200.
	/// A quit run changes nothing and both outputs hold the current balance.
	/// </summary>
	public static void Apply(EventResult eventResult, EventResultType prevResult, out int startCoins, out int endCoins) {

		if(!eventResult.wasQuit) {

			if(eventResult.result != EventResultType.None) {
				CompleteEvent(eventResult.league, eventResult.leagueEvent, eventResult.result);
			}

			startCoins = GetSoftCurrency();
			AddSoftCurrency(eventResult.tier.coins);

			if(doubleUnlocked) {
				AddSoftCurrency(eventResult.tier.coins);
			}


			endCoins = GetSoftCurrency();

		}
		else {
			startCoins = GetSoftCurrency();
			endCoins = GetSoftCurrency();
		}
	}

	/// <summary>
	/// Adds the tier coins one more time, the same amount the doubler branch in Apply adds.
	/// </summary>
	public static void ApplyDoublerPurchaseAtSummary(EventResult eventResult) {
		AddSoftCurrency(eventResult.tier.coins);
	}

	/// <summary>
	/// Rank starts at 1 and adds one per unlocked upgrade among four stats, so it runs from 1 to 5;
	/// Speed and Handling unlocked gives 3.
	/// </summary>
	public static int GetVehicleRank (Vehicle vehicle) {
		int score = 1;
		
		if(isUpgradeUnlocked(vehicle, StatType.Acceleration)) {
			score++;
		}
		
		if(isUpgradeUnlocked(vehicle, StatType.Handling)) {
			score++;
		}
		
		if(isUpgradeUnlocked(vehicle, StatType.Speed)) {
			score++;
		}
		
		if(isUpgradeUnlocked(vehicle, StatType.Special)) {
			score++;
		}
		
		return score;
		
	}

	public static void SetVehicleProgression (StatType stat, Vehicle vehicle, int value) {
		string key = string.Format(KEY_VEHICLE_STAT_PROGRESSION, vehicle.id, stat);
		PlayerPrefs.SetInt(key, value);
	}

	/// <summary>
	/// Vehicles whose price is free count as unlocked with no stored flag.
	/// </summary>
	public static bool isVehicleUnlocked(Vehicle vehicle) {
		return vehicle.price.isFree || isUnlocked(string.Format(KEY_VEHICLE_UNLOCK, vehicle.id));
	}

	public static bool isVehicleClassUnlocked(VehicleClass vehicleClass) {
		return isUnlocked(string.Format(KEY_VEHICLE_CLASS_UNLOCK, vehicleClass.id));
	}

	/// <summary>
	/// Available needs the stored unlock flag and the league not flagged as coming soon.
	/// </summary>
	public static bool isLeagueAvailable(League league) {
		return isLeagueUnlocked(league) && !league.isComingSoon;
	}

	public static bool isLeagueComplete(League league) {
		return isUnlocked(string.Format(KEY_LEAGUE_COMPLETE, league.id));
	}

	public static bool isLeagueUnlocked(League league) {
		return isUnlocked(string.Format(KEY_LEAGUE_UNLOCK, league.id));
	}

	public static bool hasPlayedRace {
		get { return isUnlocked(KEY_HAS_PLAYED_RACE);  }
		set { SetUnlocked(KEY_HAS_PLAYED_RACE, value); }
	}

	public static bool hasIAPNotification {
		get { return isUnlocked(KEY_HAS_IAP_NOTIFICATION);  }
		set { SetUnlocked(KEY_HAS_IAP_NOTIFICATION, value); }
	}

	/// <summary>
	/// Complete events also count as unlocked.
	/// </summary>
	public static bool isEventUnlocked(League league, AbstractEvent leagueEvent) {
		EventState state = GetEventState(league, leagueEvent);
		return state == EventState.Unlocked || state == EventState.Complete;
	}

	public static bool isEventComplete(League league, AbstractEvent leagueEvent) {
		EventState state = GetEventState(league, leagueEvent);
		return state == EventState.Complete;
	}

	/// <summary>
	/// The first read writes a default from leagueEvent.unlocked, so later changes to that setting
	/// do not affect an event whose state is already stored.
	/// </summary>
	public static EventState GetEventState(League league, AbstractEvent leagueEvent) {
		string key = string.Format(KEY_LEAGUE_EVENT_STATE, league.id, leagueEvent.id);

		if(PlayerPrefs.HasKey(key)) {
			return (EventState) PlayerPrefs.GetInt(key);
		}
		else {
			if(leagueEvent.unlocked) {
				PlayerPrefs.SetInt(key, (int) EventState.Unlocked);
				return EventState.Unlocked;
			}
			else {
				PlayerPrefs.SetInt(key, (int) EventState.Locked);
				return EventState.Locked;
			}
		}

	}

	/// <summary>
	/// Returns null when the league or event is null (logged) or when no result is stored;
	/// otherwise the stored int is cast back to EventResultType.
	/// </summary>
	public static EventResultType? GetEventResult(League league, AbstractEvent leagueEvent) {

		if(league == null || leagueEvent == null) {
			Debug.LogError("Leauge or leauge event problem: " + league + " | " + leagueEvent);

			return null;
		}

		string key = string.Format(KEY_LEAGUE_EVENT_RESULT, league.id, leagueEvent.id);

		if(PlayerPrefs.HasKey(key)) {
			return (EventResultType) PlayerPrefs.GetInt(key);
		}
		else {
			return null;
		}
	}

	/// <summary>
	/// -1 marks a missing value, so InitDataIfRequired sees a mismatch on first run unless the
	/// configured version is also -1.
	/// </summary>
	public static int GetDataVersion() {
		if(!PlayerPrefs.HasKey(KEY_DATA_VERSION)) {
			return -1;
		}
		return PlayerPrefs.GetInt(KEY_DATA_VERSION);
	}

	public static void SetDataVersion(int version) {
		PlayerPrefs.SetInt(KEY_DATA_VERSION, version);
	}

	

	public static void CompleteLeague(League league) {
		SetUnlocked(string.Format(KEY_LEAGUE_COMPLETE, league.id));
	}

	/// <summary>
	/// Overwrites the last-load stamp, schema and build on every call, unlike the first-load
	/// values.
	/// </summary>
	public static void UpdatePlayMetaData() {
		PlayerPrefs.SetString(KEY_LAST_LOAD_UTC_TICKS, System.DateTime.UtcNow.Ticks.ToString());
		PlayerPrefs.SetString(KEY_LAST_DATA_SCHEMA, ServiceManager.Settings.dataVersion.ToString());
		PlayerPrefs.SetString(KEY_LAST_VERSION, BuildInfo.value);
	}
		

	/// <summary>
	/// Moves an event only from Locked to Unlocked; GetEventState runs first so its lazy default is
	/// written, and an Unlocked or Complete event is left as is with a warning.
	/// </summary>
	public static void UnlockEvent(League league, AbstractEvent leagueEvent) {
		EventState state = GetEventState(league, leagueEvent);
		if(state != EventState.Locked) {
			Debug.LogWarning("Unlocking event but in " + state);
			return;
		}

		string key = string.Format(KEY_LEAGUE_EVENT_STATE, league.id, leagueEvent.id);

		PlayerPrefs.SetInt(key, (int) EventState.Unlocked);
	}

	public static void SetDefaultMapSelection(League league, NodeController node) {
		PlayerPrefs.SetString(string.Format(KEY_LEAGUE_LAST_SELECTION, league.id), node.id);
	}

	/// <summary>
	/// Returns the stored node id, or null when the league is null or nothing was stored.
	/// </summary>
	public static string GetDefaultMapSelection(League league) {

		if(league == null) return null;

		string key = string.Format(KEY_LEAGUE_LAST_SELECTION, league.id);
		if(!PlayerPrefs.HasKey(key)) {
			return null;
		}
		else {
			return PlayerPrefs.GetString(key);
		}
	}

	/// <summary>
	/// The state is always set to Complete, but the result is only ever raised: with 2 stored, a
	/// new 1 keeps 2 and a new 3 stores 3. GetStarTotal sums these stored values.
	/// </summary>
	public static void CompleteEvent(League league, AbstractEvent leagueEvent, EventResultType result) {
		string key = string.Format(KEY_LEAGUE_EVENT_STATE, league.id, leagueEvent.id);
		string resultKey = string.Format(KEY_LEAGUE_EVENT_RESULT, league.id, leagueEvent.id);


		EventResultType? previousResult = GetEventResult(league, leagueEvent);

		PlayerPrefs.SetInt(key, (int) EventState.Complete);

		// A missing previous result compares as None, so any result above None is stored, and a
		// result of None itself is never stored.
		if(result > (previousResult.HasValue ? previousResult.Value : EventResultType.None)) {
			PlayerPrefs.SetInt(resultKey, (int) result);
		}


	}

	/// <summary>
	/// Returns the state to the event's configured default and deletes the result, so the event
	/// drops out of star totals and isEventPlayed; highscores are left untouched.
	/// </summary>
	public static void ResetEvent(League league, AbstractEvent leagueEvent) {
		string key = string.Format(KEY_LEAGUE_EVENT_STATE, league.id, leagueEvent.id);
		string resultKey = string.Format(KEY_LEAGUE_EVENT_RESULT, league.id, leagueEvent.id);

		PlayerPrefs.SetInt(key, leagueEvent.unlocked ? (int)EventState.Unlocked : (int)EventState.Locked);
		PlayerPrefs.DeleteKey(resultKey);

	}
		

	/// <summary>
	/// Unlocking a league also unlocks its vehicle class when it has one; LockLeague clears only
	/// the league flag.
	/// </summary>
	public static void UnlockLeague(League league) {
		SetUnlocked(string.Format(KEY_LEAGUE_UNLOCK, league.id));
		if(league.vehicleClass != null) {
			UnlockVehicleClass(league.vehicleClass);
		}
	}

	public static void UnlockVehicleClass(VehicleClass vehicleClass) {
		SetUnlocked(string.Format(KEY_VEHICLE_CLASS_UNLOCK, vehicleClass.id));
	}

	public static void UnlockVehicle(Vehicle vehicle) {
		SetUnlocked(string.Format(KEY_VEHICLE_UNLOCK, vehicle.id));
	}

	public static void LockLeague(League league) {
		SetUnlocked(string.Format(KEY_LEAGUE_UNLOCK, league.id), false);
	}

	/// <summary>
	/// Gates have two independent flags, unlocked and open, under different keys; nothing here
	/// makes one imply the other.
	/// </summary>
	public static bool isGateUnlocked(League league, string gateId) {
		return isUnlocked(string.Format(KEY_LEAGUE_GATE_UNLOCK, league.id, gateId));
	}

	public static void UnlockGate(League league, string gateId) {
		SetUnlocked(string.Format(KEY_LEAGUE_GATE_UNLOCK, league.id, gateId));
	}

	public static bool isGateOpen(League league, string gateId) {
		return isUnlocked(string.Format(KEY_LEAGUE_GATE_OPEN, league.id, gateId));
	}

	public static void OpenGate(League league, string gateId) {
		SetUnlocked(string.Format(KEY_LEAGUE_GATE_OPEN, league.id, gateId));
	}

	public static bool isLeagueRewardUnlocked(League league, Reward reward) {
		return isUnlocked(string.Format(KEY_LEAGUE_REWARD_UNLOCK, league.id, reward.rewardId));
	}

	public static void UnlockLeagueReward(League league, Reward reward) {
		SetUnlocked(string.Format(KEY_LEAGUE_REWARD_UNLOCK, league.id, reward.rewardId));
	}

	public static bool isLeagueRewardClaimed(League league, Reward reward) {
		return isUnlocked(string.Format(KEY_LEAGUE_REWARD_CLAIMED, league.id, reward.rewardId));
	}

	/// <summary>
	/// Claiming is idempotent: the flag is written and logged only the first time, and it does not
	/// check isLeagueRewardUnlocked.
	/// </summary>
	public static void ClaimLeagueReward(League league, Reward reward) {

		if(!isLeagueRewardClaimed(league, reward)) {
			Debug.Log ("Claiming reward " + reward.rewardId);
			SetUnlocked(string.Format(KEY_LEAGUE_REWARD_CLAIMED, league.id, reward.rewardId));
		}
	}

	public static void LockVehicleClass(VehicleClass vehicleClass) {
		SetUnlocked(string.Format(KEY_VEHICLE_CLASS_UNLOCK, vehicleClass.id), false);
	}

	/// <summary>
	/// SetDefaultData writes this flag as false on first run, and Apply(EventResult) reads it to
	/// double coin rewards.
	/// </summary>
	public static bool doubleUnlocked {
		get { return isUnlocked(UNLOCK_DOUBLER);  }
		set { SetUnlocked(UNLOCK_DOUBLER, value); }
	}

	public static bool adFreeUnlocked {
		get { return isUnlocked(UNLOCK_AD_FREE);  }
		set { SetUnlocked(UNLOCK_AD_FREE, value); }	}

	/// <summary>
	/// Free or default skins are always unlocked without a stored flag.
	/// </summary>
	public static bool isSkinUnlocked(Vehicle vehicle, Vehicle.Skin skin) {
		if(skin.price.isFree || skin.isDefault) {
			return true;
		}
		else {
			return isUnlocked(string.Format(KEY_SKIN_UNLOCKED, vehicle.id, skin.id));
		}
	}

	/// <summary>
	/// Compares by id; false when GetCurrentSkin yields null.
	/// </summary>
	public static bool isCurrentSkin(Vehicle vehicle, Vehicle.Skin skin) {
		Vehicle.Skin currentSkin = GetCurrentSkin(vehicle);
		if(currentSkin == null) return false;
		return currentSkin.id == skin.id;
	}

	public static void UnlockSkin(Vehicle vehicle, Vehicle.Skin skin) {
		SetUnlocked(string.Format(KEY_SKIN_UNLOCKED, vehicle.id, skin.id));
	}

	/// <summary>
	/// With no stored choice the vehicle's defaultSkin is returned; otherwise the stored id is
	/// resolved through vehicle.GetSkin.
	/// </summary>
	public static Vehicle.Skin GetCurrentSkin(Vehicle vehicle) {
		string key = string.Format(KEY_ACTIVE_SKIN, vehicle.id);

		if(!PlayerPrefs.HasKey(key)) {
			return vehicle.defaultSkin;
		}
		else {
			string skinId = PlayerPrefs.GetString(key);

			return vehicle.GetSkin(skinId);
		}
	}

	public static void SetCurrentSkin(Vehicle vehicle, Vehicle.Skin skin) {
		string key = string.Format(KEY_ACTIVE_SKIN, vehicle.id);
		PlayerPrefs.SetString(key, skin.id);
	}

	/// <summary>
	/// Scans the configured leagues for the stored id; a missing key or an id that matches no
	/// league falls back to defaultLeague.
	/// </summary>
	public static League GetCurrentLeague() {
		string key = KEY_ACTIVE_LEAGUE;
		
		if(PlayerPrefs.HasKey(key)) {
			string id = PlayerPrefs.GetString(key);
			foreach(League league in ServiceManager.Instance.settings.leagues) {
				if(league.id == id) {
					return league;
				}
			}
		}

		return ServiceManager.Instance.settings.defaultLeague;
	}

	public static void SetCurrentLeague(League league) {
		string key = KEY_ACTIVE_LEAGUE;
		PlayerPrefs.SetString(key, league.id);
	}

	/// <summary>
	/// A null league gives null; with no stored choice the first vehicle of the league's class is
	/// returned, which needs a vehicle class with at least one vehicle.
	/// </summary>
	public static Vehicle GetCurrentVehicle(League league) {
		if(league == null)
			return null;
		
		string key = string.Format(KEY_ACTIVE_VEHICLE, league.id);
		
		if(!PlayerPrefs.HasKey(key)) {
			return league.vehicleClass.vehicles[0];
		}
		else {
			string id = PlayerPrefs.GetString(key);
			
			return league.vehicleClass.GetVehicle(id);
		}
	}
	
	public static void SetCurrentVehicle(League league, Vehicle vehicle) {
		string key = string.Format(KEY_ACTIVE_VEHICLE, league.id);
		PlayerPrefs.SetString(key, vehicle.id);
	}

	/// <summary>
	/// Only overwrites the stored data version; it does not migrate or clear data on a mismatch.
	/// IS_GENUINE is written as "false" only when the check is available and fails, and is never
	/// reset here. DATA_INIT is set before seeding so defaults are applied once per data store.
	/// </summary>
	public static void InitDataIfRequired() {

		if(GetDataVersion() != ServiceManager.Instance.settings.dataVersion) {
			SetDataVersion(ServiceManager.Instance.settings.dataVersion);
		}

		if(Application.genuineCheckAvailable && !Application.genuine) {
			PlayerPrefs.SetString(KEY_IS_GENUINE, "false");
		}

		if(!PlayerPrefs.HasKey("DATA_INIT")) {
			PlayerPrefs.SetInt("DATA_INIT", 1);
			SetDefaultData();
		}
	}

	/// <summary>
	/// Seeds first-run state: doubler off, first-load stamps, configured unlocks and the default
	/// league, then the starting balance.
	/// </summary>
	private static void SetDefaultData() {
		SetUnlocked(ProfileManager.UNLOCK_DOUBLER, false);
		
		PlayerPrefs.SetString(KEY_FIRST_LOAD_UTC_TICKS, System.DateTime.UtcNow.Ticks.ToString());
		PlayerPrefs.SetString(KEY_FIRST_VERSION, BuildInfo.value);
		PlayerPrefs.SetString(KEY_FIRST_DATA_SCHEMA, ServiceManager.Settings.dataVersion.ToString());

		foreach(League league in ServiceManager.Settings.leagues) {
			if(league.unlocked) {
				// UnlockLeague also unlocks the league's vehicle class, so that class is flagged
				// before the vehicle class loop runs.
				UnlockLeague(league);
			}
		}

		foreach(VehicleClass vehicleClass in ServiceManager.Settings.vehicleClasses) {
			if(vehicleClass.unlocked) {
				UnlockVehicleClass(vehicleClass);
			}
		}

		// Each league flagged isDefault is set in turn, so when several are flagged the last one
		// in the list is kept.
		foreach(League league in ServiceManager.Settings.leagues) {
			if(league.isDefault) {
				SetCurrentLeague(league);
			}
		}

		// Sets rather than adds, so after Reset the balance is exactly startingCoins.
		SetSoftCurrency(ServiceManager.Settings.startingCoins);

	}

	public static void UnlockUpgrade(Vehicle vehicle, StatType stat, bool unlocked = true) {
		SetUnlocked(string.Format(KEY_STAT_UNLOCKED, vehicle.id, stat), unlocked);
	}

	/// <summary>
	/// Auto-upgrade stats count as unlocked whatever the stored flag holds, so passing false to
	/// UnlockUpgrade cannot relock them.
	/// </summary>
	public static bool isUpgradeUnlocked(Vehicle vehicle, StatType stat) {
		return vehicle.getAutoUgprade(stat) || isUnlocked(string.Format(KEY_STAT_UNLOCKED, vehicle.id, stat));
	}

	/// <summary>
	/// Overwrites without comparing to the stored score; callers decide whether the new value is
	/// better.
	/// </summary>
	public static void SetEventHighscore(League league, AbstractEvent leagueEvent, float value) {
		string key = string.Format(KEY_EVENT_HIGHSCORE, league.id, leagueEvent.id);
		PlayerPrefs.SetFloat(key, value);
	}

	public static bool hasEventHighscore(League league, AbstractEvent leagueEvent) {
		string key = string.Format(KEY_EVENT_HIGHSCORE, league.id, leagueEvent.id);

		return PlayerPrefs.HasKey(key);
	}

	/// <summary>
	/// PlayerPrefs.GetFloat returns 0 for a missing key, so check hasEventHighscore first to tell
	/// no score from a score of 0.
	/// </summary>
	public static float GetEventHighscore(League league, AbstractEvent leagueEvent) {
		string key = string.Format(KEY_EVENT_HIGHSCORE, league.id, leagueEvent.id);
		return PlayerPrefs.GetFloat(key);
	}

	/// <summary>
	/// The friend score is split over three keys; hasFriendEventHighscore checks only the value
	/// key.
	/// </summary>
	public static void SetFriendEventHighscore(League league, AbstractEvent leagueEvent, string playerId, string name, float value) {
		
		string key1 = string.Format(KEY_EVENT_FRIEND_HIGHSCORE_VALUE, league.id, leagueEvent.id);
		string key2 = string.Format(KEY_EVENT_FRIEND_HIGHSCORE_ID, league.id, leagueEvent.id);
		string key3 = string.Format(KEY_EVENT_FRIEND_HIGHSCORE_NAME, league.id, leagueEvent.id);

		PlayerPrefs.SetString(key2, playerId);
		PlayerPrefs.SetFloat(key1, value);
		PlayerPrefs.SetString(key3, name);
	}
	
	public static bool hasFriendEventHighscore(League league, AbstractEvent leagueEvent) {
		string key1 = string.Format(KEY_EVENT_FRIEND_HIGHSCORE_VALUE, league.id, leagueEvent.id);

		return PlayerPrefs.HasKey(key1);
	}
	
	public static float GetFriendEventHighscoreValue(League league, AbstractEvent leagueEvent) {
		string key1 = string.Format(KEY_EVENT_FRIEND_HIGHSCORE_VALUE, league.id, leagueEvent.id);
		return PlayerPrefs.GetFloat(key1);
	}


	public static string GetFriendEventHighscoreId(League league, AbstractEvent leagueEvent) {
		string key2 = string.Format(KEY_EVENT_FRIEND_HIGHSCORE_ID, league.id, leagueEvent.id);
		
		return PlayerPrefs.GetString(key2);
	}
	
	public static string GetFriendEventHighscoreName(League league, AbstractEvent leagueEvent) {
		string key3 = string.Format(KEY_EVENT_FRIEND_HIGHSCORE_NAME, league.id, leagueEvent.id);
		
		return PlayerPrefs.GetString(key3);
	}

	/// <summary>
	/// Three stars per event, so a league with 5 events has a maximum of 15.
	/// </summary>
	public static int GetStarMax(League league) {
		return league.events.Count * 3;
	}

	public static int GetStarMax() {

		int total = 0;

		foreach(League league in ServiceManager.Settings.leagues) {

			total += GetStarMax(league);
		}

		return total;
	}

	public static int GetStarTotal() {


		int total = 0;
		
		foreach(League league in ServiceManager.Settings.leagues) {
		
			total += GetStarTotal(league);
		}

		return total;
	}

	/// <summary>
	/// Adds each stored result's int value; events without a result add 0 and a league with no
	/// events list totals 0.
	/// </summary>
	public static int GetStarTotal(League league) {

		int total = 0;

		if(league.events == null) return 0;

		foreach(AbstractEvent leagueEvent in league.events) {
			EventResultType? result = GetEventResult(league, leagueEvent);
			if(result.HasValue) {
				total += (int) result.Value;
			}

		}
		return total;
	}

	/// <summary>
	/// Played means a result is stored, so events completed with None or cleared by ResetEvent
	/// count as unplayed.
	/// </summary>
	public static bool isEventPlayed(League league, AbstractEvent leagueEvent) {

		return GetEventResult(league, leagueEvent).HasValue;
	}

	/// <summary>
	/// Kept in memory only, not in PlayerPrefs.
	/// </summary>
	public static void SetReplayConfirm(League league, AbstractEvent leagueEvent) {
		string key = string.Format(KEY_EVENT_REPLAY_CONFIRM, league.id, leagueEvent.id);

		notifiedList.Add(key);
	}

	public static bool hasEventReplayConfirm(League league, AbstractEvent leagueEvent) {
		string key = string.Format(KEY_EVENT_REPLAY_CONFIRM, league.id, leagueEvent.id);

		return notifiedList.Contains(key);
	}

	/// <summary>
	/// Stored ticks are read back as UTC. With no stored value the current time is written and
	/// returned, starting the recharge clock; an unparsable value is logged and the current time
	/// returned without rewriting it.
	/// </summary>
	public static System.DateTime GetLastFuelRechargeTimeUTC(Vehicle vehicle) {
		string key = string.Format(KEY_LAST_FUEL_RECHARGE, vehicle.id);
		if(PlayerPrefs.HasKey(key)) {
			string val = PlayerPrefs.GetString(key);
			long ticks;
			if(long.TryParse(val, out ticks)) {
				return new System.DateTime(ticks, System.DateTimeKind.Utc);
			}
			else {
				Debug.LogError("Could not parse " + val);
			}
		}
		else {
			SetLastRefuelTime(vehicle, System.DateTime.UtcNow);
		}

		return System.DateTime.UtcNow;

	}

	public static void SetLastRefuelTime(Vehicle vehicle, System.DateTime time) {
		string val = time.Ticks.ToString();
		string key = string.Format(KEY_LAST_FUEL_RECHARGE, vehicle.id);
		PlayerPrefs.SetString(key, val);
	}

	/// <summary>
	/// Read directly under its own key rather than through UnlockKey, so a stored 1 is required.
	/// </summary>
	public static bool isPremium() {
		if(!PlayerPrefs.HasKey(KEY_IS_PREMIUM_UPGRADE)) {
			return false;
		}

		return PlayerPrefs.GetInt(KEY_IS_PREMIUM_UPGRADE) == 1;

	}

	public static bool PremiumNotificationShown() {
		return isUnlocked(KEY_PREMIUM_NOTIFICATION_SHOWN);
	}

	public static void MarkPremiumNotificationAsShown() {
		SetUnlocked(KEY_PREMIUM_NOTIFICATION_SHOWN);
	}

	public static void GivePremiumReward() {
		AddSoftCurrency(ServiceManager.Settings.premiumRewardCoins);
	}

	/// <summary>
	/// Rated means the stored rating version is at or above the current ratingVersion setting; with
	/// no stored value the player counts as not rated.
	/// </summary>
	public static bool hasGivenRating() {
		if(!PlayerPrefs.HasKey(KEY_LAST_RATING_VERSION)) {
			return false;
		}

		int ratedVersion = PlayerPrefs.GetInt(KEY_LAST_RATING_VERSION); 

		return ratedVersion >= ServiceManager.Settings.ratingVersion;
	}

	/// <summary>
	/// Stores the current ratingVersion, so raising that setting later makes hasGivenRating false
	/// again.
	/// </summary>
	public static void MarkAsRated() {
		PlayerPrefs.SetInt(KEY_LAST_RATING_VERSION, ServiceManager.Settings.ratingVersion);
	}

	/// <summary>
	/// Returns true on every ratingPromptFrequency-th call until rated. With frequency 3: stored 0
	/// gives no prompt and stores 1, 1 stores 2, 2 prompts and stores 3, and 3 wraps to 0 so the
	/// cycle repeats. ratingPromptFrequency must be positive, since zero makes the modulo throw
	/// DivideByZeroException.
	/// </summary>
	public static bool CheckRatingPrompt() {

		if(hasGivenRating()) {
			return false;
		}

		int count = 0;

		if(PlayerPrefs.HasKey(KEY_RATING_PROMPT_COUNT)) {
			count = PlayerPrefs.GetInt(KEY_RATING_PROMPT_COUNT);
		}

		count %= ServiceManager.Settings.ratingPromptFrequency;

		bool toPrompt = (count == (ServiceManager.Settings.ratingPromptFrequency-1));

		count++;

		PlayerPrefs.SetInt(KEY_RATING_PROMPT_COUNT, count);

		return toPrompt;
	}

	/// <summary>
	/// Complete only when all four stats counted by GetVehicleRank are unlocked, stored or
	/// automatic.
	/// </summary>
	public static bool isVehicleUpgradeComplete(Vehicle vehicle) {
		return isUpgradeUnlocked(vehicle, StatType.Acceleration) &&
				isUpgradeUnlocked(vehicle, StatType.Special) &&
				isUpgradeUnlocked(vehicle, StatType.Handling) &&
				isUpgradeUnlocked(vehicle, StatType.Speed);


	}

}
