/*
 * Holds the game's fixed text: language names, display and format strings in static fields, and
 * lookups that turn race event types and stat types into labels or descriptions.
 * GetDefaultLanguage maps the device's system language onto one of the LanguageId names and falls
 * back to the English entry. Some strings carry bracketed tags and numbered {n} placeholders for
 * composite formatting.
 */
using System;
using UnityEngine;

public static class LanguageId
{
	/// <summary>
	/// The field name is spelled Engligh, and GetDefaultLanguage refers to it by that spelling.
	/// </summary>
	public static readonly string Engligh = "English";
	public static readonly string Spanish = "Spanish";
	public static readonly string German = "German";
	public static readonly string French = "French";
	public static readonly string Italian = "Italian";
	public static readonly string Japanese = "Japanese";
	public static readonly string Korean = "Korean";
	public static readonly string TraditionalChinese = "Traditional Chinese";
	public static readonly string SimplifiedChinese = "Simplified Chinese";
	/// <summary>
	/// GetDefaultLanguage maps a Portuguese system language to this entry, not to Portuguese.
	/// </summary>
	public static readonly string Brazilian = "Brazilian";
	public static readonly string Portuguese = "Portuguese";
	public static readonly string Russian = "Russian";
	public static readonly string Turkish = "Turkish";
}

public static class LanguageKeys
{
	/// <summary>
	/// Culture and MoreGamesURL are upper-case keys, while most other keys are the English text
	/// itself.
	/// </summary>
	public static readonly string Culture = "CULTURE";
	public static readonly string MoreGamesURL = "MORE_GAMES_URL";
	public static readonly string Race = "Race";
	public static readonly string Replay = "Replay";
	public static readonly string Player = "Player";
	public static readonly string TakeOff = "take off";
	public static readonly string Yes = "Yes";
	public static readonly string No = "No";
	public static readonly string BonusUnclaimed = "Bonus Unclaimed";
	public static readonly string BonusClaimed = "Bonus Claimed";

	public static readonly string Open = "Open";
	public static readonly string Collect = "Collect";
	public static readonly string Collected = "Collected";
	public static readonly string YourBest = "Your Best";
	public static readonly string NotEnoughCoins = "Not Enough Coins";

	/// <summary>
	/// Fields without readonly, such as these two and the event texts below, can be reassigned at
	/// run time; the readonly ones cannot.
	/// </summary>
	public static string NextLeague = "Next League";
	public static string LeagueUnlocked = "League Unlocked";

	public static readonly string Owned = "Owned";
	public static readonly string Unlocked = "Unlocked";
	public static readonly string Locked = "Locked"; 
	public static readonly string Unlock = "Unlock";

	/// <summary>
	/// The key named Friend holds the text "King".
	/// </summary>
	public static readonly string Friend = "King";

	public static readonly string TailDrift = "Tail Drift";

	/// <summary>
	/// Five placeholders, {0} through {4}, must all be supplied by the caller.
	/// </summary>
	public static readonly string NativePurchaseText = "You need {0} more coins to complete your purchase. Buy {1} for {2}{3}{4}?";

	/// <summary>
	/// Each phrase opens with a bracketed six-digit hex tag and ends with [-], so tags and closers
	/// pair up one to one.
	/// </summary>
	public static readonly string KingHighscoreDialog = "[453c32]You have the [-][ce6100]crown[-][453c32] until a [-][0072d6]friend[-][453c32] beats your [-][000000]highscore[-][453c32].[-]";
	/// <summary>
	/// {0} and {1} sit inside their own tagged spans, so the substituted text takes that span's
	/// tag.
	/// </summary>
	public static readonly string NotKingHighscoreDialog = "[0072d6]{0}[-][736556] has your [-][ce6100]crown[-][736556]! Beat [-][000000]{1}[-][736556] to get it back.[-]";

	public static string EventDescClassic = "Finish in the top 3 to earn stars";
	public static string EventDescTimeExtension = "Travel as far as you can before the timer hits zero, use the time gates and boost pads to gain extra distance";
	public static string EventDescTimeTrial = "Master your racing line to turn in the fastest lap time";
	public static string EventLockedDescription = "[000000]Earn [E0A000]stars[-] to unlock [000000]this gate[-]";
	public static string EventUnlockedDescription = "[000000]This gate has been unlocked[-]";
	public static string RewardDescription = "[000000]Earn [E0A000]stars[-] to claim [E0A000]{0}[-] [000000]coins[-]";
	public static string RewardClaimedDescription = "[000000]You've claimed the bonus of [E0A000]{0}[-] [000000]coins[-]";
	public static string TourCompleteDescription = "[000000]{0} Complete. {1} is now available.[-]";
	public static string TourCompleteComingSoonDescription = "[000000]{0} complete. More will come soon.[-]";
	public static string TourCompleteComingEnd = "[000000]Congratulations! You've completed {0}.[-]";
	public static string VehicleRank = "Rank {0}";

	/// <summary>
	/// The star labels pair one star with third place and three stars with first, with [sup] tags
	/// around the ordinal suffix.
	/// </summary>
	public static string EventOneStarClassic = "3[sup]rd[/sup]";
	public static string EventTwoStarClassic = "2[sup]nd[/sup]";
	public static string EventThreeStarClassic = "1[sup]st[/sup]";
	public static string CameraModeClose = "NEAR";
	public static string CameraModeFar = "FAR";
	public static string CameraModeCockpit = "COCKPIT";
	public static string ControlModeTouch = "TOUCH";
	public static string ControlModeTilt = "TILT";
	public static string ControlModeGamepad = "GAMEPAD";
	public static string RetentionImmediateMessage = "The engine is running! Come jump in the pilot seat!";
	public static string RetentionShortTermMessage = "The skies are waiting - time to jump in the pilot seat!";
	public static string RetentionLongTermMessage = "Pilot! Are you fast enough?! Time to take to the skies.";
	public static string RetentionRefuelMessage = "Pilot! Everything is refuelled and ready to race!";

	/// <summary>
	/// {0}, {1} and {2} are filled by the caller; the Twitter and Facebook variants take the same
	/// arguments in the same order.
	/// </summary>
	public static string TwitterKing = "I have the crown on {0} {1} with {2}! #TailDrift - www.racinggame.example";
	public static string FacebookKing = "I have the crown on {0} {1} with {2} in Tail Drift!";

	public static string TwitterPostRace = "I just scored {0} on {1} {2}! #TailDrift - www.racinggame.example";
	public static string FacebookPostRace = "I just scored {0} on {1} {2}!";

	public static string LanraRexiTunesURL = "itms://itunes.apple.com/artist/example-publisher/id000000000";

	/// <summary>
	/// Returns a display name for each of the three race event types handled; any other value
	/// reaches the throw.
	/// </summary>
	public static string Get (RaceEventType raceEventType)
	{
		switch (raceEventType)
		{
			case RaceEventType.ClassicRace:
				return "Classic Race";
			case RaceEventType.TimeExtension:
				return "Time Extension";
			case RaceEventType.TimeTrial:
				return "Time Trial";
		}

		throw new NotImplementedException();
	}


	public static string Get (StatType stat)
	{
		switch (stat)
		{
			case StatType.Acceleration:
				return "Acceleration";
			case StatType.Speed:
				return "Speed";
			case StatType.Handling:
				return "Handling";
			// The Special stat is labelled "Boost", which matches its description text.
			case StatType.Special:
				return "Boost";
			// Unmatched stats get the literal text "NULL", not a null reference.
			default:
				return "NULL";
		}
	}


	public static string GetDescription (StatType stat)
	{
		switch (stat)
		{
			case StatType.Acceleration:
				return "Upgrade your acceleration for those quick starts and for zooming out of turns.";
			case StatType.Speed:
				return "Upgrade your top speed to quickly overtake on the straights.";
			case StatType.Handling:
				return "Upgrade your handling to turn quickly and master your racing line.";
			case StatType.Special:
				return "Upgrade your boosts to last longer.";
			default:
				return "NULL";
		}
	}

	/// <summary>
	/// Reads Application.systemLanguage on each call and returns a LanguageId name. Chinese in
	/// general becomes Simplified Chinese and Portuguese becomes Brazilian. Languages such as
	/// Spanish, which have an ID but no case here, fall to the default.
	/// </summary>
	public static string GetDefaultLanguage()
	{
		switch (Application.systemLanguage)
		{
			case SystemLanguage.Chinese: return LanguageId.SimplifiedChinese;
			case SystemLanguage.English: return LanguageId.Engligh;
			case SystemLanguage.French: return LanguageId.French;
			case SystemLanguage.German: return LanguageId.German;
			case SystemLanguage.Italian: return LanguageId.Italian;
			case SystemLanguage.Japanese: return LanguageId.Japanese;
			case SystemLanguage.Korean: return LanguageId.Korean;
			case SystemLanguage.Portuguese: return LanguageId.Brazilian;
			case SystemLanguage.Russian: return LanguageId.Russian;
			case SystemLanguage.Turkish: return LanguageId.Turkish;
			default: return LanguageId.Engligh; //Defaults to English
		}
	}

	/// <summary>
	/// Returns the reassignable description text for the three handled event types, and an empty
	/// string for any other, rather than throwing as Get does.
	/// </summary>
	public static string GetEventDescription (RaceEventType raceEventType)
	{
		switch (raceEventType)
		{
			case RaceEventType.ClassicRace:
				return LanguageKeys.EventDescClassic;
			case RaceEventType.TimeExtension:
				return LanguageKeys.EventDescTimeExtension;
			case RaceEventType.TimeTrial:
				return LanguageKeys.EventDescTimeTrial;
		}

		return string.Empty;
	}
}
