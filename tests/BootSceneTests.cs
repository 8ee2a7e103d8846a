using UnityEngine;
using Xunit;

/// The boot scenes as the program runs them: the splash with the services, the global UI root and its dialog.
public class BootSceneTests : EngineTest
{
	static void Boot()
	{
		Scenes.Register();
		Application.LoadLevel(Scenes.First);
	}

	[Fact]
	public void BootWritesTheFirstRunProfileThenOpensTheTitleUnderTheGlobalUI()
	{
		Boot();
		League league = GameAssets.Get<League>("League1");
		Assert.Equal(1, PlayerPrefs.GetInt("DATA_INIT"));
		Assert.Equal(GameAssets.Settings.startingCoins, ProfileManager.GetSoftCurrency());
		Assert.True(ProfileManager.isLeagueUnlocked(league));
		Assert.True(ProfileManager.isVehicleClassUnlocked(league.vehicleClass));
		Assert.False(ProfileManager.isLeagueUnlocked(GameAssets.Get<League>("League2")));
		Assert.Equal("league1", PlayerPrefs.GetString("ACTIVE_LEAGUE"));

		Frames(8f);
		Assert.True(UIMenuRoot.isLoaded(UIMenuRoot.UIMenuRootType.Global));
		Assert.Equal("TitleRoot", Application.loadedLevelName);
		Assert.NotNull(UIMenuRoot.Global.FindMenu(MenuType.Options));
		Assert.NotNull(DialogManager.Instance);
		Assert.Equal(MenuType.Landing, UIMenuRoot.Title.activeMenu.type);
		Assert.Equal("Title", AudioManager.Instance.playlist.CurrentPlaylist.playlistName);

		// A reset writes the first-run profile again, so the next start's check keeps the coins earned after it.
		ProfileManager.Reset();
		ProfileManager.AddSoftCurrency(100);
		ProfileManager.InitDataIfRequired();
		Assert.Equal(GameAssets.Settings.startingCoins + 100, ProfileManager.GetSoftCurrency());
	}

	[Fact]
	public void SplashShowsEachScreenThenLoadsTheNextScene()
	{
		Boot();
		Frames(2.5f);
		Assert.NotNull(Host.Find("Studio"));
		Assert.Null(Host.Find("Publisher"));
		Frames(2f);
		Assert.Null(Host.Find("Studio"));
		Assert.NotNull(Host.Find("Publisher"));
		Assert.Equal("Splash", Application.loadedLevelName);
		Frames(2f);
		Assert.Equal("TitleRoot", Application.loadedLevelName);
	}

	[Fact]
	public void SkippingTheSplashLoadsTheNextSceneAtOnce()
	{
		Boot();
		Frames(0.5f);
		UICamera.Click(Host.Find("Skip"));
		Assert.Equal("TitleRoot", Application.loadedLevelName);
		Assert.True(UIMenuRoot.isLoaded(UIMenuRoot.UIMenuRootType.Global));
	}

	[Fact]
	public void ModalDialogClosesByItsButtonsOrBack()
	{
		Boot();
		Frames(0.5f);
		Dialogs.InternetUnavailable();
		Frames(0.5f);
		Assert.Equal("Internet Not Available", DialogManager.Instance.titleLabel.text);
		Assert.Null(Host.Find("DialogButton1"));
		Assert.False(DialogManager.isWaitDialog);
		UICamera.Click(Host.Find("DialogButton"));
		Frames(0.5f);
		Assert.False(DialogManager.isOpen);
		Assert.False(DialogManager.isWaitDialog);
		Assert.Null(Host.Find("Dialog"));

		bool replayed = false;
		Dialogs.ReplayRace(() => replayed = true);
		Frames(0.5f);
		Assert.Null(Host.Find("DialogButton"));
		UICamera.Click(Host.Find("DialogButton1"));
		Frames(0.5f);
		Assert.False(DialogManager.isOpen);
		Assert.False(replayed);

		Dialogs.InternetUnavailable();
		Frames(0.5f);
		PressKey(KeyCode.Escape, 0.5f);
		Assert.False(DialogManager.isOpen);
		Assert.False(UIMenuRoot.Global.isOpen);
	}
}
