using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// Abilities and boosts, the AI's use of them, the race HUD and the event-over screen, through the host's scenes:
/// the game booted, an event started from the title, the race driven through the frame loop.
public class AbilityTests : EngineTest
{
	static League League1 { get { return GameAssets.Get<League>("League1"); } }

	// Races run long: their waits allow a minute.
	static new void RunUntil(Func<bool> done, float limit = 60f) { EngineTest.RunUntil(done, limit); }

	static void Boot()
	{
		Scenes.Register();
		Application.LoadLevel(Scenes.First);
		RunUntil(() => UIMenuRoot.Title != null && UIMenuRoot.Title.activeMenu != null);
		// Skips the first race's choice between touch and tilt.
		ProfileManager.hasPlayedRace = true;
	}

	static RaceController Race(string eventId)
	{
		PlayState.current.SetActiveEvent(GameAssets.Get<AbstractEvent>(eventId));
		TitleUI.LoadEvent();
		RunUntil(() => RaceController.Instance != null && RaceController.Instance.state == RaceControllerState.PreStart);
		Frames(1f);
		RaceController race = RaceController.Instance;
		UICamera.Click(Host.Find("EventDetails"));
		RunUntil(() => race.state == RaceControllerState.Racing, 5f);
		// The race's start goes out on the next frame.
		Frames(0.1f);
		return race;
	}

	static RaceController StartRace(string eventId)
	{
		Boot();
		return Race(eventId);
	}

	static AbilityConfig Ability(string id) { return GameAssets.Get<AbilityConfig>(id); }

		static bool Stunned(Racer racer) { return racer.animation.IsPlaying("Stunned"); }

	// Continues from the event-over screen back to the title, which opens the league of the event.
	static void Continue()
	{
		UICamera.Click(Host.Find("EventOverMenu/Continue"));
		RunUntil(() => Application.loadedLevelName == "TitleRoot" && UIMenuRoot.Title != null && UIMenuRoot.Title.activeMenu != null, 10f);
		Frames(0.5f);
		Assert.Equal(MenuType.League, UIMenuRoot.Title.activeMenu.type);
		Assert.Same(League1, PlayState.current.activeLeague);
		Assert.Null(PlayState.current.activeEventResult);
	}

	static void AwaitContinue() { RunUntil(() => Host.Find("EventOverMenu/Continue") != null, 20f); }

	[Fact]
	public void APickupHandsARacerAnAbilityFromTheListForItsPlace()
	{
		RaceController race = StartRace("League1Race");
		var places = new Dictionary<Racer, int>();
		foreach (Racer racer in race.racers)
		{
			Racer r = racer;
			r.OnCollect += c => { if (c is AbilityPickup && !r.config.HasPowerup) places[r] = r.PositionInRace; };
		}
		RunUntil(() => places.Keys.Any(r => r.config.HasPowerup), 30f);
		Racer taker = places.Keys.First(r => r.config.HasPowerup);
		GameSettings settings = ServiceManager.Settings;
		int place = places[taker];
		var list = place == 1 ? settings.frontPositionAbilities : place == 4 ? settings.backPositionAbilities : settings.middlePositionAbilities;
		Assert.Contains(taker.config.GetPowerupAbility().config, list);

		// The front, the middle and the back each draw from their own list; an event without bombs leaves out the mines.
		AbstractEvent e = race.currentEvent;
		Assert.Equal(settings.frontPositionAbilities, settings.GetPositionAbilityList(1, e));
		Assert.Equal(settings.middlePositionAbilities, settings.GetPositionAbilityList(3, e));
		Assert.Equal(settings.backPositionAbilities, settings.GetPositionAbilityList(4, e));
		e.disableBombs = true;
		Assert.Equal(new[] { Ability("MagnetAbility") }, settings.GetPositionAbilityList(1, e));
		Assert.DoesNotContain(settings.GetPositionAbilityList(2, e), a => a is AbilityShock);
	}

	[Fact]
	public void TheAbilityButtonFiresAStunProjectileThatStunsTheFirstRacerItReaches()
	{
		RaceController race = StartRace("League1Race");
		Racer player = race.Player;
		Frames(3f);
		// The player drops back, so that racers are ahead of it.
		Input.SetKey(KeyCode.DownArrow, true);
		Frames(2f);
		Input.SetKey(KeyCode.DownArrow, false);
		player.config.SetPowerupAbility(Ability("StunAbility"));
		Frames(0.1f);
		Assert.Equal("AbilityStun", Host.Find("Ability/Icon").GetComponent<UISprite>().spriteName);

		Racer ahead = race.racers.Single(r => r.PositionInRace == player.PositionInRace - 1);
		UICamera.Click(Host.Find("Ability"));
		Runtime.Step(Host.FrameTime);
		Assert.False(player.config.HasPowerup);
		Assert.Null(Host.Find("Ability/Icon"));
		ProjectileStun projectile = UnityEngine.Object.FindObjectOfType<ProjectileStun>();
		Assert.NotNull(projectile);

		RunUntil(() => race.racers.Any(r => r.engine.shockPower > 0f), 5f);
		Assert.Same(ahead, race.racers.Single(r => r.engine.shockPower > 0f));
		Assert.True(Stunned(ahead));
		Runtime.Step(Host.FrameTime);
		Assert.False(projectile.gameObject.activeSelf);
		Frames(3.2f);
		Assert.Equal(0f, ahead.engine.shockPower);
	}

	[Fact]
	public void AnAIRacerDropsItsMinesWhichShockTheRacerThatReachesThem()
	{
		RaceController race = StartRace("League1Race");
		Racer player = race.Player;
		Func<Racer, float> offLine = r => Mathf.Abs(Mathf.Repeat(r.engine.rotationNormal - player.engine.rotationNormal + 0.5f, 1f) - 0.5f);
		// The player drops back, so that mines dropped ahead of it are armed when it gets there.
		Input.SetKey(KeyCode.DownArrow, true);
		Frames(2f);
		Input.SetKey(KeyCode.DownArrow, false);
		Racer dropper = race.racers.Where(r => r.PositionInRace < player.PositionInRace).OrderBy(offLine).First();
		dropper.config.SetPowerupAbility(Ability("ShockAbility"));

		// The AI fires what it holds at its next power-up check.
		RunUntil(() => !dropper.config.HasPowerup, 6f);
		float line = dropper.engine.rotationNormal;
		Frames(0.6f);
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<ShockMine>());

		// Kept on the dropper's line, the player runs into a mine.
		RunUntil(() =>
		{
			float delta = Mathf.Repeat(line - player.engine.rotationNormal + 0.5f, 1f) - 0.5f;
			Input.SetKey(KeyCode.RightArrow, delta > 0.01f);
			Input.SetKey(KeyCode.LeftArrow, delta < -0.01f);
			return Stunned(player);
		}, 10f);
		Input.SetKey(KeyCode.RightArrow, false);
		Input.SetKey(KeyCode.LeftArrow, false);
		Assert.False(Stunned(dropper));
	}

	[Fact]
	public void AMineReachedJustBeforeItsLifetimeEndsBlastsOnceAndItsEffectSlotSpawnsAFreshInstance()
	{
		Boot();
		PlayState.current.SetActiveEvent(GameAssets.Get<AbstractEvent>("League1Race"));
		TitleUI.LoadEvent();
		// Before the start the racers stand still on the grid.
		RunUntil(() => RaceController.Instance != null && RaceController.Instance.state == RaceControllerState.PreStart);
		RaceController race = RaceController.Instance;
		Racer player = race.Player;
		GameObject mine = race.instanceGroup.Spawn(((AbilityShock)Ability("ShockAbility")).shockMinePrefab, player.transform.position + Vector3.up * 50f);

		// Reached 0.6 s before its lifetime ends, it blasts; its own timer running out then blasts no more.
		Frames(9.4f);
		mine.transform.position = player.transform.position;
		Frames(0.1f);
		Assert.True(player.fxController.stunnedFX.IsVisible);
		Frames(1.2f);
		Assert.False(mine.activeSelf);
		Assert.False(player.fxController.stunnedFX.IsVisible);

		// An effect hidden with its instance lets the pool hand that object on, and is shown again on a fresh one.
		Ability effect = player.fxController.stunnedFX;
		GameObject first = effect.instance;
		effect.Hide(player.transform, true);
		Racer other = race.racers.First(r => r.fxController.stunnedFX.instance == null);
		other.ApplyStun(0f);
		Assert.Same(first, other.fxController.stunnedFX.instance);
		effect.Show(player.transform);
		Assert.NotSame(first, effect.instance);
		Assert.Same(player.transform, effect.instance.transform.parent);
	}

	[Fact]
	public void TurboMagnetAndEnergyActOnThePlayerForTheirTime()
	{
		RaceController race = StartRace("League1TimeTrial");
		Racer player = race.Player;
		// Both rows of coins moved 7 m to the side of the player's line.
		foreach (string row in new[] { "Coins", "MoreCoins" })
			foreach (Transform coin in GameObject.Find(row).transform) coin.position += coin.right * 7f;

		Frames(4f);
		float speed = player.CurrentSpeed;
		player.config.SetPowerupAbility(Ability("TurboAbility"));
		PressKey(KeyCode.Space, Host.FrameTime);
		Assert.False(player.config.HasPowerup);
		Assert.Equal(1, player.engine.boostStage);
		Frames(2f);
		Assert.True(player.CurrentSpeed > speed + 8f);
		Frames(1.5f);
		Assert.Equal(0, player.engine.boostStage);

		// The coins beside the line are out of reach until the magnet widens the player's reach.
		RunUntil(() => player.trackPointInfo.distance > 380f, 20f);
		Assert.Equal(0, race.raceState.coins);
		player.config.SetPowerupAbility(Ability("MagnetAbility"));
		PressKey(KeyCode.Space, Host.FrameTime);
		Assert.Equal(10f, player.coinCollider.radius);
		RunUntil(() => player.trackPointInfo.distance > 530f, 10f);
		Assert.Equal(5, race.raceState.coins);
		Frames(8f);
		Assert.Equal(3f, player.coinCollider.radius);

		player.config.SetPowerupAbility(Ability("EnergyAbility"));
		PressKey(KeyCode.Space, Host.FrameTime);
		Assert.Equal(0.5f, player.abilityRechargeFactor);
		Frames(8f);
		Assert.Equal(1f, player.abilityRechargeFactor);
	}

	[Fact]
	public void AVideoBoostRewardTurbosThePlayerAtTheStart()
	{
		Boot();
		ServiceManager.Apply(GameAssets.Get<Reward>("RewardVideoBoost"));
		RaceController race = Race("League1Race");
		// The race's start boost on top of the video boost's turbo.
		Assert.Equal(2, race.Player.engine.boostStage);
		Assert.All(race.racers.Where(r => !r.isPlayer), r => Assert.Equal(1, r.engine.boostStage));
		Assert.Contains("EXECUTING RACE BOOST Turbo Start ABILITY!", log.ToString());
	}

	[Fact]
	public void TheHUDShowsPlaceScoreKingRivalMarkersAndTheFinalLap()
	{
		AbstractEvent e = GameAssets.Get<AbstractEvent>("League1Race");
		ProfileManager.SetFriendEventHighscore(League1, e, "friend-1", "Ace", 80f);
		RaceController race = StartRace("League1Race");
		Racer player = race.Player;
		Assert.Equal("Ace", Text("King/Name"));
		Assert.Equal("1:20.00s", Text("King/Value"));

		Frames(4f);
		Assert.NotNull(Host.Find("Position/Place" + player.PositionInRace));
		int shown = int.Parse(Text("Score/Value"));
		Assert.InRange(shown, 1, race.raceState.score);

		// A marker over each rival one or two places ahead of the player gives its place.
		Func<Racer, string> expected = r => r.PositionInRace < player.PositionInRace && r.PositionInRace >= player.PositionInRace - 2
			? PlacementMarkerHUD.GetOrdinal(r.PositionInRace) : "";
		RunUntil(() => player.PositionInRace > 1 && race.racers.Where(r => !r.isPlayer)
			.All(r => r.GetComponentInChildren<PlacementMarkerHUD>().text.text == expected(r)), 20f);

		RunUntil(() => player.CurrentLap == 2);
		Frames(0.5f);
		Assert.Equal("FINAL LAP", Text("Messages/Upper/Text"));
	}

	[Fact]
	public void AGatePassedShowsTheSecondsAddedAndFlashesTheOverlay()
	{
		RaceController race = StartRace("League1TimeExtension");
		Material overlay = OverlayController.Instance.material;
		Assert.Equal(Color.clear, overlay.color);
		RunUntil(() => race.raceState.timeGatesHit == 1, 10f);
		Frames(0.1f);
		Assert.Equal("+10 Seconds", Text("Messages/Upper/Text"));
		Assert.True(overlay.color.g > overlay.color.r && overlay.color.a > 0f);
		Frames(0.5f);
		Assert.Equal(Color.clear, overlay.color);
	}

	[Fact]
	public void TheEventOverScreenShowsStarsCoinsAndTheBoardThenTheLeagueAsksForARating()
	{
		// Every few won races ask for a rating: this one is such a race.
		PlayerPrefs.SetInt(ProfileManager.KEY_RATING_PROMPT_COUNT, GameAssets.Settings.ratingPromptFrequency - 1);
		RaceController race = StartRace("League1TimeTrial");
		int coins = ProfileManager.GetSoftCurrency();
		RunUntil(() => race.state == RaceControllerState.Finished);
		Assert.Equal(EventResultType.ThreeStar, race.currentResult.result);

		RunUntil(() => Host.Find("EventOverMenu/Reward/Star3") != null, 10f);
		Frames(0.1f);
		Assert.NotNull(Host.Find("EventOverMenu/Reward/Star1"));
		Assert.NotNull(Host.Find("EventOverMenu/Reward/Star2"));
		Assert.Equal(race.currentResult.resultString, Text("EventOverMenu/Reward/Result"));
		Assert.Equal(coins + 200, ProfileManager.GetSoftCurrency());

		// The wallet counts up from the coins before the race to the coins after it.
		RunUntil(() => Host.Find("EventOverMenu/Reward/Coins") != null, 5f);
		Assert.Equal("200", Text("EventOverMenu/Reward/Coins"));
		ControlNumberLabel wallet = Host.Find("EventOverMenu/Wallet").GetComponent<ControlNumberLabel>();
		Frames(1.5f);
		Assert.InRange(wallet.value, coins + 1, coins + 199);
		Frames(2f);
		Assert.Equal(coins + 200, wallet.value);

		// The post-race board lists the player's time.
		RunUntil(() => UnityEngine.Object.FindObjectOfType<UILeaderboardEntry>() != null, 5f);
		UILeaderboardEntry row = UnityEngine.Object.FindObjectOfType<UILeaderboardEntry>();
		Assert.Equal(race.currentResult.leaderboardValue, row.transform.Find("Value").GetComponent<ControlNumberLabel>().value, 2);
		AwaitContinue();
		Assert.NotNull(Host.Find("EventOverMenu/ShareTwitter"));
		AbstractEvent e = race.currentEvent;
		Assert.Equal(EventResultType.ThreeStar, ProfileManager.GetEventResult(League1, e));
		Assert.Equal(race.currentResult.leaderboardValue, ProfileManager.GetEventHighscore(League1, e));

		Continue();
		Assert.True(NativeDialogs.IsOpen);
		NativeDialogs.Answer("Review");
		Assert.True(ProfileManager.hasGivenRating());
		Assert.Contains("[host] OpenURL " + ServiceManager.Settings.reviewUrl, log.ToString());
	}

	[Fact]
	public void AFailedEventBelowTheRecommendedRankEndsWithTheUpgradeHint()
	{
		RaceController race = StartRace("League1TimeExtension");
		Input.SetKey(KeyCode.DownArrow, true);
		RunUntil(() => race.state == RaceControllerState.Finished);
		Input.SetKey(KeyCode.DownArrow, false);
		Assert.Equal(EventResultType.TwoFailed, race.currentResult.result);

		RunUntil(() => Host.Find("EventOverMenu/Reward/Result") != null, 10f);
		Frames(1f);
		Assert.Null(Host.Find("EventOverMenu/Reward/Star1"));
		AwaitContinue();
		Continue();
		Assert.Equal("Upgrade Recommended", DialogManager.Instance.titleLabel.text);
		Assert.True(PlayState.current.forceUpgradeHints);
		Assert.False(NativeDialogs.IsOpen);
	}
}
