/*
 * Drives the booted game by clicks and runs of frames, then checks its services: options, fuel,
 * leaderboards, achievements, sign-in and sharing, ads, analytics, reminders, music and language.
 * Each test reads PlayerPrefs, the services' own state and the lines the services write to the
 * shared log. Data that boot itself must see is seeded before BootToTitle. The menu helpers build
 * on each other: OpenVehicleSelect calls OpenMap. EventOver opens the results screen straight from
 * a built result rather than a finished race. Most asserts search the whole log text, so a
 * matching line written anywhere earlier in the test satisfies them.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// The services of the booted game (the singletons the first scene makes) through the host's scenes, over their stand-ins.
public class ServiceTests : EngineTest
{
	/// <summary>
	/// Each access calls GameAssets.Get again with the same asset name; nothing is cached in a
	/// field.
	/// </summary>
	static League League1 { get { return GameAssets.Get<League>("League1"); } }
	static AbstractEvent Race { get { return GameAssets.Get<AbstractEvent>("League1Race"); } }
	static Vehicle Swift { get { return GameAssets.Get<Vehicle>("Swift"); } }

	/// <summary>
	/// Tests treat a null from Host.Find as the element not being shown.
	/// </summary>
	static bool Active(string path) { return Host.Find(path) != null; }

	/// <summary>
	/// Expects the landing menu to be open. After the two clicks it runs frames until the map's
	/// details panel has its action button, so callers can click it at once.
	/// </summary>
	static void OpenMap()
	{
		Click("Landing/Play");
		Click("LeagueSelect/Play");
		RunUntil(() => Active("Details/Action"));
	}

	/// <summary>
	/// Fails here, not at a later click, if the details action opened some menu other than vehicle
	/// select.
	/// </summary>
	static void OpenVehicleSelect()
	{
		OpenMap();
		Click("Details/Action");
		Assert.Equal(MenuType.PlaneSelect, UIMenuRoot.Title.activeMenu.type);
	}

	// Waits for the race to load and its pre-start to run.
	static void AwaitRace()
	{
		// Both checks are needed: Instance is null until the race scene exists, and a new instance
		// reaches PreStart only after that.
		RunUntil(() => RaceController.Instance != null && RaceController.Instance.state == RaceControllerState.PreStart);
		Frames(0.5f);
	}

	// The event-over screen opened with a result, as the race's end opens it.
	static void EventOver(float normal, float time)
	{
		// The active league and event are set to match the result, so the screen and the services
		// it calls see the same event.
		PlayState.current.SetActiveLeague(League1);
		PlayState.current.SetActiveEvent(Race);
		GlobalUI.EventOver(new EventResult { league = League1, leagueEvent = Race, normal = normal, leaderboardValue = time, resultString = "Result" });
		Frames(8f);
	}

	/// <summary>
	/// The title is checked first, so a test fails at the wrong dialog instead of clicking a button
	/// on it.
	/// </summary>
	static void Answer(string title, string button)
	{
		Assert.Equal(title, DialogManager.Instance.titleLabel.text);
		Click(button);
	}

	/// <summary>
	/// Counts matching lines, not occurrences, so a line holding the text twice counts once.
	/// </summary>
	int Count(string text) { return log.ToString().Split('\n').Count(l => l.Contains(text)); }

	[Fact]
	public void OptionsToggleSoundsRemindersAndAccountsAndRestorePurchases()
	{
		BootToTitle();
		bool? reminders = null;
		// Subscribed before any click. If the event never fires, reminders stays null and the
		// later Assert.False fails.
		OptionsManager.OnRemindersChanged += on => reminders = on;
		Click("Landing/Options");

		// Music off zeroes the playlist volume while the master level keeps the sound volume.
		// Sound off then mutes the listener. Music on again brings the listener back to 1 and the
		// playlist to the music volume, while the master level stays at 0 because sound is still
		// off.
		Click("OptionsMenu/Music");
		Assert.Equal(0, PlayerPrefs.GetInt("OPTIONS_MUSIC"));
		Assert.Equal(0f, MasterAudio.PlaylistMasterVolume);
		Assert.Equal(AudioManager.Instance.soundVolume, MasterAudio.MasterVolumeLevel);
		Click("OptionsMenu/Sound");
		Assert.Equal(0, PlayerPrefs.GetInt("OPTIONS_SOUNDS_FX"));
		Assert.Equal(0f, AudioListener.volume);
		Click("OptionsMenu/Music");
		Assert.Equal(1f, AudioListener.volume);
		Assert.Equal(AudioManager.Instance.musicVolume, MasterAudio.PlaylistMasterVolume);
		Assert.Equal(0f, MasterAudio.MasterVolumeLevel);

		Click("OptionsMenu/Reminders");
		Assert.Equal(0, PlayerPrefs.GetInt("OPTIONS_REMINDERS"));
		Assert.False(reminders);

		// Connecting logs in behind a wait dialog; disconnecting logs out.
		Click("OptionsMenu/Facebook");
		// By this click the Facebook login has finished. The second Twitter click below
		// disconnects Twitter again.
		Click("OptionsMenu/Twitter");
		Assert.True(OptionsManager.GetFacebookConnected());
		Assert.True(OptionsManager.GetTwitterConnected());
		Assert.False(DialogManager.isOpen);
		Click("OptionsMenu/Twitter");
		Assert.False(OptionsManager.GetTwitterConnected());
		Assert.Contains("[facebook] logged in", log.ToString());
		Assert.Contains("[twitter] logged out", log.ToString());

		// The billing service also tells its listeners that the restore finished.
		bool? restored = null;
		// The billing field is private, so reflection reads it from the store controller's
		// instance, letting the test subscribe before the restore click.
		var billing = (IBillingService)typeof(StoreController).GetField("billing", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(StoreController.Instance);
		billing.onRestoreComplete += ok => restored = ok;
		Click("OptionsMenu/RestorePurchases");
		Assert.Equal("Previous purchases have been restored.", DialogManager.Instance.textLabel.text);
		Assert.True(restored);
		Click("DialogButton");
		Click("OptionsMenu/Close");

		// The pause menu switches the control and camera modes.
		GlobalUI.Pause();
		// One second of frames lets the pause menu open before its buttons are clicked.
		Frames(1f);
		// One click on each button moves each mode one step, to Tilt and ChaseClose. Each label
		// then shows the matching language key.
		Click("PauseMenu/Controls");
		Click("PauseMenu/Camera");
		Assert.Equal((int)ControlMode.Tilt, PlayerPrefs.GetInt("OPTIONS_CONTROL_MODE"));
		Assert.Equal((int)CameraTarget.Mode.ChaseClose, PlayerPrefs.GetInt("OPTIONS_CAMERA_MODE"));
		Assert.Equal(LanguageKeys.ControlModeTilt, Text("PauseMenu/Controls/Label"));
		Assert.Equal(LanguageKeys.CameraModeClose, Text("PauseMenu/Camera/Label"));
	}

	[Fact]
	public void ARaceSpendsFuelWhichTheBarShows()
	{
		BootToTitle();
		OpenVehicleSelect();
		// A fresh profile starts with a full tank, and no recharge time is stored while it is
		// full.
		Assert.Equal("25/25", Text("FuelBar/Value"));
		Assert.False(PlayerPrefs.HasKey("FUEL_RECHARGE_UTC_TICKS_swift"));

		Click("PlaneSelect/Race");
		AwaitRace();
		// 25 before the race and 20 after, so one race costs 5 here.
		Assert.Equal(20, ProfileManager.GetVehicleFuel(Swift));
		// The tank is no longer full, so its recharge starts now.
		Assert.InRange((DateTime.UtcNow - ProfileManager.GetLastFuelRechargeTimeUTC(Swift)).TotalSeconds, 0, 60);
		Assert.Contains("[analytics] design race:start:league1:race", log.ToString());
	}

	[Fact]
	public void FuelRechargesForTheTimeSinceTheStoredRechargeAndKeepsThePartLeft()
	{
		// Seeded before boot so the fuel catch-up works from these stored values.
		ProfileManager.SetVehicleFuel(Swift, 10);
		ProfileManager.SetLastRefuelTime(Swift, DateTime.UtcNow.AddSeconds(-700));
		BootToTitle();
		OpenVehicleSelect();

		// 700 s at 300 s a unit: two units, and the timer keeps its last 100 s.
		Assert.Equal("12/25", Text("FuelBar/Value"));
		Assert.Equal(12, ProfileManager.GetVehicleFuel(Swift));
		// The stored time moves forward by the 600 s the two units used, leaving it about 100 s in
		// the past. The upper bound allows for the time boot and the menus take.
		Assert.InRange((DateTime.UtcNow - ProfileManager.GetLastFuelRechargeTimeUTC(Swift)).TotalSeconds, 95, 160);
		// The recharge slider shows the part of a unit already waited: about 100 / 300 ≈ 0.33,
		// with the same allowance.
		Assert.InRange(Host.Find("FuelBar/Recharge").GetComponent<UISlider>().value, 0.3f, 0.55f);
	}

	[Fact]
	public void AShortTankIsRefuelledByARewardedVideoBeforeTheRace()
	{
		// 3 is below the 5 a race costs, so the race button asks for fuel instead of starting.
		ProfileManager.SetVehicleFuel(Swift, 3);
		BootToTitle();
		OpenVehicleSelect();
		Assert.Equal("3/25", Text("FuelBar/Value"));

		Click("PlaneSelect/Race");
		Assert.Equal("Not enough fuel to race. Watch a video for 5 fuel?", DialogManager.Instance.textLabel.text);
		// DialogButton2 accepts the video offer.
		Click("DialogButton2");
		AwaitRace();

		Assert.Contains("[ads] Fyber video shown", log.ToString());
		Assert.Contains("[analytics] design ad:video:prompt:Refuel", log.ToString());
		Assert.Contains("[analytics] design ad:video:view:Refuel", log.ToString());
		// The video gave one race's fuel, which the race then spent.
		Assert.Equal(3, ProfileManager.GetVehicleFuel(Swift));
		// 3 + 5 − 5 = 3. Coins stay at the starting 1000, so this refuel cost no coins.
		Assert.Equal(1000, ProfileManager.GetSoftCurrency());
	}

	[Fact]
	public void ASubmittedScoreSyncsBackThroughTheQueueAndRestoresALostHighscore()
	{
		BootToTitle();
		LeaderboardController boards = LeaderboardController.Instance;
		bool isNew;
		// 83.5 s is sent as 83500, a factor of 1000. The submit also starts a sync of this event,
		// which is why the SyncAll straight after is refused.
		boards.Submit(new EventResult { league = League1, leagueEvent = Race, leaderboardValue = 83.5f }, out isNew);
		Assert.True(isNew);
		Assert.Contains("[gpg] score 83500 submitted to leaderboard_league1_race", log.ToString());
		Assert.True(boards.isSyncingEvent(League1, Race));
		boards.SyncAll();
		Assert.Contains("Cannot start sync, already syncing", log.ToString());
		// Half a second lets the queued sync finish and fill the cached board with the local
		// player's row.
		Frames(0.5f);
		Assert.False(boards.isSyncingEvent(League1, Race));
		Assert.Equal(83.5f, boards.GetLeaderboard(League1, Race).entries["local-player"].value);

		// A new install takes its highscore back from the board.
		PlayerPrefs.DeleteKey("HIGHSCORE_league1_race");
		// With the local highscore key gone, this sync copies the board's value back into the
		// profile.
		boards.SyncAll();
		Frames(0.5f);
		Assert.Equal(83.5f, ProfileManager.GetEventHighscore(League1, Race));

		// A slower time is sent but kept neither locally nor in the cached row.
		boards.Submit(new EventResult { league = League1, leagueEvent = Race, leaderboardValue = 90f }, out isNew);
		Frames(0.5f);
		// On a time board a lower value wins, so 90 after 83.5 is not new.
		Assert.False(isNew);
		Assert.Equal(83.5f, ProfileManager.GetEventHighscore(League1, Race));
		Assert.Equal(83.5f, boards.GetLeaderboard(League1, Race).entries["local-player"].value);
		boards.Show(Race);
		Assert.Contains("[gpg] leaderboard leaderboard_league1_race shown: Player 83500", log.ToString());

		// A distance board keeps the longer run.
		AbstractEvent extension = GameAssets.Get<AbstractEvent>("League1TimeExtension");
		// On this board 2345.67 is written as 234567, a factor of 100 where the time board used
		// 1000. The later, smaller 2000 does not replace it.
		boards.Submit(new EventResult { league = League1, leagueEvent = extension, leaderboardValue = 2345.67f }, out isNew);
		boards.Submit(new EventResult { league = League1, leagueEvent = extension, leaderboardValue = 2000f }, out isNew);
		boards.Show(extension);
		Assert.Contains("[gpg] leaderboard leaderboard_league1_timeextension shown: Player 234567", log.ToString());
	}

	[Fact]
	public void TheMapShowsTheLocalHighscoreAndTheCrownUntilAFriendBeatsIt()
	{
		// Seeded before boot. The map formats 83.5 s as 1:23.50s. With no friend's score stored,
		// the player holds the crown, so the share buttons and the node's crown show.
		ProfileManager.SetEventHighscore(League1, Race, 83.5f);
		BootToTitle();
		OpenMap();
		Assert.Equal("1:23.50s", Text("Details/LocalScore/Value"));
		Assert.Equal(LanguageKeys.KingHighscoreDialog, Text("Details/OnlineScore/Text"));
		Assert.True(Active("Details/Share"));
		Assert.True(Active("Event race/Crown"));

		// A friend's better time, as a sync stores it, takes the crown.
		ProfileManager.SetFriendEventHighscore(League1, Race, "friend-1", "Ace", 80f);
		// The sync refreshes the details text from the stored friend's score. 80 s is below 83.5
		// s, so the friend leads.
		LeaderboardController.Instance.Sync(League1, Race);
		Frames(0.5f);
		Assert.Equal(string.Format(LanguageKeys.NotKingHighscoreDialog, "Ace", "1:20.00s"), Text("Details/OnlineScore/Text"));
		// The title scene is reloaded so the map is built again from the changed scores before the
		// crown and share buttons are checked.
		Application.LoadLevel("TitleRoot");
		Frames(2f);
		OpenMap();
		Assert.False(Active("Details/Share"));
		Assert.False(Active("Event race/Crown"));
	}

	[Fact]
	public void AchievementsAreReportedFromResultsLeaguesAndVehicles()
	{
		// Two of the league's events are stored at three stars before boot. The asserts expect the
		// summary's result with normal 1 to bring all three league achievements together.
		foreach (string id in new[] { "League1TimeTrial", "League1TimeExtension" })
			ProfileManager.CompleteEvent(League1, GameAssets.Get<AbstractEvent>(id), EventResultType.ThreeStar);
		BootToTitle();
		EventOver(1f, 83.5f);
		foreach (string id in new[] { "first_three_stars", "league1_all_stars", "league1_complete" })
			Assert.Contains("[gpg] achievement achievement_" + id + " unlocked", log.ToString());
		GlobalUI.Back(true);
		Frames(1f);

		Vehicle falcon = GameAssets.Get<Vehicle>("Falcon");
		// The 2000 added coins make the purchase affordable. DialogButton2 confirms it and
		// DialogButton closes the dialog that follows.
		ProfileManager.AddSoftCurrency(2000);
		ShopService.PurchaseVehicle(falcon, ok => { });
		Frames(1f);
		Click("DialogButton2");
		Assert.Contains("[gpg] achievement achievement_buy_vehicle unlocked", log.ToString());
		Click("DialogButton");

		// With three stats unlocked directly, Special is the one bought through the shop. Once all
		// four named stats are owned, the full-upgrade achievement unlocks.
		foreach (StatType stat in new[] { StatType.Speed, StatType.Handling, StatType.Acceleration })
			ProfileManager.UnlockUpgrade(falcon, stat);
		ShopService.PurchaseUpgrade(falcon, StatType.Special, ok => { });
		Frames(1f);
		Click("DialogButton2");
		Assert.Contains("[gpg] achievement achievement_full_upgrade unlocked", log.ToString());
	}

	[Fact]
	public void ThePlayerIsSignedInAtStartAndTheirSavedAvatarIsShown()
	{
		string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
		Directory.CreateDirectory(dir);
		// A 4x2 PNG header is all the avatar loader reads.
		var png = new byte[24];
		new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R', 0, 0, 0, 4, 0, 0, 0, 2 }.CopyTo(png, 0);
		// The file is named after the player id, and the asserts below expect the avatar location
		// to resolve to it.
		File.WriteAllBytes(Path.Combine(dir, "local-player.png"), png);
		// Persistent storage is pointed at the new temp folder. The finally puts the old path back
		// and deletes the folder even if an assert fails.
		string saved = Application.persistentDataPath;
		Application.persistentDataPath = dir;
		try
		{
			BootToTitle();
			GameSocialController social = GameSocialController.Instance;
			Assert.True(social.isAuthenticated);
			Assert.Equal("local-player", social.PlayerId);
			PlayerData player = social.GetPlayerData("local-player");
			Assert.Equal("Player", player.alias);
			// GetFullPath normalises the stored location before it is compared with the path
			// written above.
			Assert.Equal(Path.Combine(dir, "local-player.png"), Path.GetFullPath(player.avatarLocation));
			Assert.Null(social.GetPlayerData("stranger"));

			Click("Landing/Achievements");
			Assert.Contains("[gpg] achievements shown", log.ToString());

			// The local highscore carries the player's avatar; the empty online score the default one and no challenge.
			OpenMap();
			// A width of 4 matches the header written above, so the texture came from that file.
			Assert.Equal(4, Host.Find("Details/LocalScore/Avatar/Image").GetComponent<UITexture>().mainTexture.width);
			Assert.False(Active("Details/LocalScore/Avatar/Default"));
			Assert.True(Active("Details/OnlineScore/Avatar/Default"));
			Assert.False(Active("Details/OnlineScore/Avatar/Image"));
			Assert.Equal("", Text("Details/OnlineScore/Text"));
		}
		finally
		{
			Application.persistentDataPath = saved;
			Directory.Delete(dir, true);
		}
	}

	[Fact]
	public void AResultAndAKingScoreAreSharedToFacebookAndTwitter()
	{
		// The next event is open already, so the map comes back to the race raced.
		ProfileManager.UnlockEvent(League1, GameAssets.Get<AbstractEvent>("League1TimeTrial"));
		BootToTitle();
		// The Facebook share posts at once. The Twitter share first opens a dialog titled Twitter,
		// and DialogButton1 confirms it.
		EventOver(0.5f, 83.5f);
		Click("EventOverMenu/ShareFacebook");
		Click("EventOverMenu/ShareTwitter");
		Answer("Twitter", "DialogButton1");
		Assert.Contains("[facebook] stream.publish posted: link=https://apps.example.invalid/racer/android, name=Tail Drift, caption=I just scored 1:23.50s on " + Race.track.name + " Classic Race!", log.ToString());
		Assert.Contains("[twitter] status posted: I just scored 1:23.50s on " + Race.track.name + " Classic Race!", log.ToString());
		Assert.False(DialogManager.isOpen);

		// Back at the league, the new highscore holds the crown and can be shared.
		GlobalUI.Back(true);
		// The title is reloaded, and frames run until the local score shows 1:23.50s, the
		// highscore the result saved.
		Application.LoadLevel("TitleRoot");
		RunUntil(() => Active("Details/LocalScore") && Text("Details/LocalScore/Value") == "1:23.50s");
		// With no rival score the crown message is posted. Facebook's caption ends with the game's
		// name, while the Twitter status leaves it out.
		Click("Details/Share/Facebook");
		Click("Details/Share/Twitter");
		Answer("Twitter", "DialogButton1");
		Assert.Contains("caption=I have the crown on " + Race.track.name + " Classic Race with 1:23.50s in Tail Drift!", log.ToString());
		Assert.Contains("[twitter] status posted: I have the crown on " + Race.track.name + " Classic Race with 1:23.50s!", log.ToString());
	}

	[Fact]
	public void InterstitialsShowAtTheMenusAndARewardedVideoPaysOnlyWhenWatched()
	{
		BootToTitle();
		Click("Landing/MoreGames");
		Assert.Contains("[ads] Chartboost more apps shown", log.ToString());
		OpenMap();
		foreach (string location in new[] { "StartUp", "LeageSelect", "League" })
			Assert.Contains("[ads] Chartboost interstitial shown at " + location, log.ToString());
		// An interstitial shown and not yet cached again gives way to Upsight content.
		AdController.Instance.ShowChartboost(AdController.Locations.Landing);
		// Only the last ad line is checked, because the first of these two calls also logs an
		// interstitial.
		AdController.Instance.ShowChartboost(AdController.Locations.Landing);
		Assert.EndsWith("[ads] Upsight content reentered_menu_english shown", log.ToString().Split('\n').Last(l => l.Contains("[ads]")).Trim());

		var watched = new System.Collections.Generic.List<bool>();
		// Each callback records its flag in call order. The asserts expect false for the first
		// request and true for the second, and a video still available afterwards.
		AdController.Instance.ShowRewardedVideo(watched.Add);
		AdController.Instance.ShowRewardedVideo(watched.Add);
		Frames(0.5f);
		Assert.Equal(new[] { false, true }, watched);
		Assert.True(AdController.Instance.CanShowRewardedVideo());
	}

	[Fact]
	public void AnalyticsReportTheGenuineCheckMenusAdsAndRaces()
	{
		BootToTitle();
		Click("Landing/Play");
		Click("LeagueSelect/Back");
		Assert.Contains("[analytics] design genuine:failed", log.ToString());
		Assert.Contains("[analytics] design LoadMenu:LeagueSelect 1", log.ToString());
		// Landing is logged twice, at boot and again on coming back from league select. Two
		// interstitial events are logged across the same walk.
		Assert.Equal(2, Count("[analytics] design LoadMenu:Landing 0"));
		Assert.Equal(2, Count("[analytics] design ad:interstitial"));

		EventOver(0f, 50f);
		// Continuing from a result with normal 0 logs the race as left.
		Click("EventOverMenu/Continue");
		Assert.Contains("[analytics] design race:leave:league1:race", log.ToString());

		// An event raced (the map opens at the neighbour it unlocked, left of which it lies) is replayed once confirmed.
		ProfileManager.CompleteEvent(League1, Race, EventResultType.OneStar);
		// The race is marked completed before the map opens, so Left reaches it and its action
		// asks for a replay first.
		OpenMap();
		Click("MapCard/Left");
		Click("Details/Action");
		Answer("Replay", "DialogButton2");
		Click("PlaneSelect/Race");
		AwaitRace();
		string text = log.ToString();
		// InRange makes the replay line present (index at least 0) and no later than the start
		// line.
		Assert.InRange(text.IndexOf("[analytics] design race:replay:league1:race"), 0, text.IndexOf("[analytics] design race:start:league1:race"));
	}

	[Fact]
	public void RemindersAreScheduledAtStartAndOnPauseOnlyWhileOn()
	{
		// The tank is 15 short of 25 and its recharge has just started, so at 300 s a unit the
		// refuel reminder falls about 4500 s ahead.
		ProfileManager.SetVehicleFuel(Swift, 10);
		ProfileManager.SetLastRefuelTime(Swift, DateTime.UtcNow);
		BootToTitle();
		foreach (string message in new[] { LanguageKeys.RetentionImmediateMessage, LanguageKeys.RetentionShortTermMessage, LanguageKeys.RetentionLongTermMessage })
			Assert.Equal(1, Count(" - " + message));
		// Fifteen units at 300 s each.
		string refuel = log.ToString().Split('\n').Single(l => l.EndsWith(" - " + LanguageKeys.RetentionRefuelMessage));
		// The time is the text between the log prefix and the " - " separator. It is parsed as
		// local time and compared with DateTime.Now.
		DateTime at = DateTime.Parse(refuel.Substring("Local Notification ".Length, refuel.IndexOf(" - ") - "Local Notification ".Length));
		Assert.InRange((at - DateTime.Now).TotalSeconds, 4400, 4510);

		// A pause while reminders are on schedules them again, so the long-term message now
		// appears twice.
		Runtime.Broadcast("OnApplicationPause", true);
		Assert.Equal(2, Count(" - " + LanguageKeys.RetentionLongTermMessage));
		OptionsManager.SetReminders(false);
		Runtime.Broadcast("OnApplicationPause", true);
		// Clearing still happens on the pause with reminders off; only the scheduling stops, so
		// the long-term count stays at 2.
		Assert.Equal(3, Count("Clearing all local notifications"));
		Assert.Equal(2, Count(" - " + LanguageKeys.RetentionLongTermMessage));
	}

	[Fact]
	public void RaceMusicIsMutedByPauseAndTheResultPicksTheResultsMusic()
	{
		BootToTitle();
		// LoadEvent starts the race straight from the title, without the menus.
		TitleUI.LoadEvent();
		AwaitRace();
		PlaylistController music = AudioManager.Instance.playlist;
		GroupBus raceFx = AudioManager.Instance.GetBus(AudioManager.AudioBus.RaceFX);
		Assert.Equal("Race Gameplay", music.CurrentPlaylist.playlistName);
		Assert.Equal(1f, music.PlaylistVolume);

		// Pausing mutes both the playlist and the race effects bus; the resume click unmutes both.
		RaceController.Instance.PauseRace();
		Frames(0.5f);
		Assert.True(music.isMuted);
		Assert.True(raceFx.isMuted);
		Click("PauseMenu/Resume");
		Assert.False(music.isMuted);
		Assert.False(raceFx.isMuted);

		EventOver(0.5f, 83.5f);
		Assert.Equal("Race Over Win", music.CurrentPlaylist.playlistName);
	}

	[Theory]
	[InlineData(null, "Russian", "Да", "ru-RU")]
	[InlineData("Spanish", "Spanish", "Sí", "es-ES")]
	public void TheLanguageComesFromTheSavedChoiceOrTheDevice(string saved, string language, string yes, string culture)
	{
		// With null no choice is saved, so the device language, set to Russian here, decides; a
		// saved Spanish overrides it. The device value is restored in finally even if boot fails.
		if (saved != null) OptionsManager.SetLanguage(saved);
		SystemLanguage device = Application.systemLanguage;
		Application.systemLanguage = SystemLanguage.Russian;
		try
		{
			BootToTitle();
		}
		finally
		{
			Application.systemLanguage = device;
		}
		Assert.Equal(language, Localization.language);
		Assert.Equal(yes, ServiceManager.Localise("Yes"));
		// An unknown key comes back unchanged.
		Assert.Equal("Unknown key", ServiceManager.Localise("Unknown key"));
		Assert.Equal(culture, ServiceManager.cultureInfo.Name);
		// The ad content name ends in the lowercased language name.
		Assert.Contains("[ads] Upsight content reentered_menu_" + language.ToLower(), log.ToString());

		// No remote config is reachable, so tuning and prices keep their defaults.
		Assert.Equal(GameAssets.Settings.defaultFuelPerRace, FuelManager.GetFuelCost());
		Assert.Equal(GameAssets.Settings.defaultSecondsPerFuel, FuelManager.GetRechargeTime());
		Assert.Equal(Swift.refuelPrice.androidDefaultValue, Swift.refuelPrice.value);
	}
}
