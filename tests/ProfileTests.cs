/*
 * Checks ProfileManager's stored progress against PlayerPrefs: unlock flags and vehicles, each
 * event's state and result, star totals, and the coins a race result pays. Event and League build
 * throwaway assets whose ids form the stored keys, such as STATE_LEAGUE_one_EVENT_stored for event
 * "stored" in league "one". The first asserts of zero currency and absent keys expect each test to
 * start from an empty store.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// ProfileManager's wallet, unlock flags and event progress over PlayerPrefs.
public class ProfileTests : EngineTest
{
	/// <summary>
	/// Two result tiers: a normal from 0 gives TwoFailed with 10 coins, from 0.5 TwoStar with 100,
	/// so the race test's 0.7 lands in the second.
	/// </summary>
	static ClassicRaceEvent Event(string id, bool unlocked)
	{
		var e = Asset<ClassicRaceEvent>(id);
		e.id = id;
		e.unlocked = unlocked;
		e.victory = Asset<VictoryCondition>("victory");
		e.victory.resultTiers.Add(new VictoryCondition.ResultTier { value = 0f, result = EventResultType.TwoFailed, defaultAndroidCoins = 10 });
		e.victory.resultTiers.Add(new VictoryCondition.ResultTier { value = 0.5f, result = EventResultType.TwoStar, defaultAndroidCoins = 100 });
		return e;
	}

	static League League(params AbstractEvent[] events)
	{
		var league = Asset<League>("league");
		// "one" is the league part of every stored key these tests read or seed.
		league.id = "one";
		league.events = new List<AbstractEvent>(events);
		return league;
	}

	[Fact]
	public void AFlagIsUnlockedOnlyByAStoredOne()
	{
		Assert.False(ProfileManager.doubleUnlocked);
		Assert.False(PlayerPrefs.HasKey("PROFILE_UNLOCK_doubler"));
		ProfileManager.doubleUnlocked = true;
		Assert.Equal(1, PlayerPrefs.GetInt("PROFILE_UNLOCK_doubler"));
		// Writing false still leaves the key in place; only a stored 1 reads as unlocked, so
		// adfree seeded with 2 stays locked.
		ProfileManager.doubleUnlocked = false;
		Assert.True(PlayerPrefs.HasKey("PROFILE_UNLOCK_doubler"));
		Assert.False(ProfileManager.doubleUnlocked);
		PlayerPrefs.SetInt("PROFILE_UNLOCK_adfree", 2);
		Assert.False(ProfileManager.adFreeUnlocked);

		var free = Asset<Vehicle>("free");
		free.id = "free";
		free.price = Price(0);
		var priced = Asset<Vehicle>("priced");
		priced.id = "priced";
		priced.price = Price(500);
		priced.autoUpgradeSpeed = true;
		Assert.True(ProfileManager.isVehicleUnlocked(free));
		Assert.False(ProfileManager.isVehicleUnlocked(priced));
		// With autoUpgradeSpeed set, unlocking also unlocks the Speed upgrade but not Handling,
		// and the rank then reads 2.
		ProfileManager.UnlockVehicle(priced);
		Assert.True(ProfileManager.isVehicleUnlocked(priced));
		Assert.True(ProfileManager.isUpgradeUnlocked(priced, StatType.Speed));
		Assert.False(ProfileManager.isUpgradeUnlocked(priced, StatType.Handling));
		Assert.Equal(2, ProfileManager.GetVehicleRank(priced));
	}

	[Fact]
	public void AnEventStateIsWrittenOnItsFirstReadAndAStoredLockHolds()
	{
		var open = Event("open", true);
		var stored = Event("stored", true);
		var league = League(open, stored);
		// Seeded before any read, this stored Locked outweighs the event's own unlocked flag.
		PlayerPrefs.SetInt("STATE_LEAGUE_one_EVENT_stored", (int)EventState.Locked);

		Assert.Equal(EventState.Unlocked, ProfileManager.GetEventState(league, open));
		// The first read stored Unlocked, so clearing the asset's flag no longer locks the event.
		open.unlocked = false;
		Assert.True(ProfileManager.isEventUnlocked(league, open));
		Assert.False(ProfileManager.isEventUnlocked(league, stored));

		ProfileManager.UnlockEvent(league, stored);
		Assert.Equal(EventState.Unlocked, ProfileManager.GetEventState(league, stored));
		ProfileManager.CompleteEvent(league, stored, EventResultType.OneStar);
		// Unlocking a completed event does not set it back from complete.
		ProfileManager.UnlockEvent(league, stored);
		Assert.True(ProfileManager.isEventComplete(league, stored));
	}

	[Fact]
	public void OnlyABetterResultIsKeptAndResultsAddUpToStars()
	{
		var first = Event("first", true);
		var second = Event("second", true);
		var league = League(first, second);
		Assert.Null(ProfileManager.GetEventResult(league, first));
		Assert.False(ProfileManager.isEventPlayed(league, first));

		ProfileManager.CompleteEvent(league, first, EventResultType.TwoStar);
		// The weaker OneStar is dropped, and TwoFailed makes the second event complete but not
		// played.
		ProfileManager.CompleteEvent(league, first, EventResultType.OneStar);
		ProfileManager.CompleteEvent(league, second, EventResultType.TwoFailed);
		Assert.Equal(EventResultType.TwoStar, ProfileManager.GetEventResult(league, first));
		Assert.True(ProfileManager.isEventComplete(league, second));
		Assert.False(ProfileManager.isEventPlayed(league, second));

		ProfileManager.CompleteEvent(league, second, EventResultType.ThreeStar);
		// The total is first's TwoStar (2) plus second's ThreeStar (3), giving 5.
		Assert.Equal(5, ProfileManager.GetStarTotal(league));
		Assert.Equal(6, ProfileManager.GetStarMax(league));
	}

	[Fact]
	public void ARaceResultPaysItsTierTwiceWithTheDoublerAndNothingOnAQuit()
	{
		var race = Event("race", true);
		var league = League(race);
		Assert.Equal(0, ProfileManager.GetSoftCurrency());
		Assert.Equal(0, ProfileManager.GetHardCurrency());
		ProfileManager.AddSoftCurrency(50);

		int start, end;
		var result = new EventResult { league = league, leagueEvent = race, normal = 0.7f };
		// A normal of 0.7 meets the 0.5 tier, so the result is TwoStar and its 100 coins take 50
		// to 150.
		ProfileManager.Apply(result, EventResultType.None, out start, out end);
		Assert.Equal(50, start);
		Assert.Equal(150, end);
		Assert.Equal(EventResultType.TwoStar, ProfileManager.GetEventResult(league, race));

		ProfileManager.doubleUnlocked = true;
		// With the doubler the same tier pays 200, taking 150 to 350.
		ProfileManager.Apply(result, EventResultType.TwoStar, out start, out end);
		Assert.Equal(350, end);

		result.wasQuit = true;
		// A quit pays nothing, so start and end both stay at 350.
		ProfileManager.Apply(result, EventResultType.TwoStar, out start, out end);
		Assert.Equal(350, start);
		Assert.Equal(350, ProfileManager.GetSoftCurrency());
	}
}
