// Scenes of the game's boot built in code (see Scenes): the splash with the service manager, and the global UI root with its fader, dialog and global menus.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using static SceneParts;

/// <summary>
/// Builds the boot scenes entirely in code. Register hands Runtime one builder per scene name, and
/// each builder creates its scene's objects, wires their fields and returns nothing. Whatever a
/// builder makes is reached only through the objects it creates and the fields it sets.
/// </summary>
public static class BootScenes
{
	/// <summary>
	/// The names given here are the names the scenes are loaded by. GlobalRoot is also passed on by
	/// name to the service manager in BuildSplash, so renaming one means renaming the other.
	/// </summary>
	public static void Register()
	{
		Runtime.RegisterScene("Splash", BuildSplash);
		Runtime.RegisterScene("GlobalRoot", BuildGlobalRoot);
	}

	// The first scene: the services, then the splash screens that lead to the title.
	static void BuildSplash()
	{
		ServiceManager manager = new GameObject("ServiceManager").AddComponent<ServiceManager>();
		// The first GameAssets call triggers the one-time load of the whole data file. That load
		// also builds any prefabs the data names, links vehicle models to their vehicles and fills
		// the lower-is-better leaderboard list. Later calls are plain dictionary lookups.
		manager.settings = GameAssets.Settings;
		// Get casts the stored asset to the requested type. A missing id throws
		// KeyNotFoundException and an asset of another type throws InvalidCastException, both
		// while the scene is being built.
		manager.defaultEvent = GameAssets.Get<AbstractEvent>("League1Race");
		// The field takes the AudioManager component, not its GameObject; the same prefab also
		// carries the music player, playlists and buses built in AudioManagerPrefab.
		manager.audioManagerPrefab = AudioManagerPrefab();
		// Must match the name BuildGlobalRoot is registered under in Register.
		manager.GlobalRootScene = "GlobalRoot";
		// In start order: each one's Start may use those before it (ads cache a video through Fyber).
		manager.singletons = new List<GameObject>
		{
			Service<ControlManager>(null),
			Service<MyUpsightManager>(null),
			Service<AnalyticsController>(null),
			Service<StoreController>(null),
			Service<GameSocialController>(null),
			Service<LeaderboardController>(null),
			Service<AchievementController>(a => a.firstThreeStars = GameAssets.Get<Achievement>("AchFirstThreeStars")),
			Service<FacebookController>(null),
			Service<TwitterController>(null),
			Service<MyFyberManager>(null),
			Service<ChartboostController>(c =>
			{
				c.androidId = "YOUR_CHARTBOOST_APP_ID";
				c.androidSignature = "YOUR_CHARTBOOST_APP_SIGNATURE";
				// Interstitial locations to load ahead, all taken from AdController.Locations; the
				// AdController service itself comes later in the list.
				c.preloadInterstitalList = new List<string> { AdController.Locations.StartUp, AdController.Locations.Landing,
					AdController.Locations.LeageSelect, AdController.Locations.League, AdController.Locations.PlaneSelect, AdController.Locations.EventOver };
			}),
			Service<VungleController>(v => v.androidAppId = "YOUR_VUNGLE_APP_ID"),
			Service<AdController>(null),
			Service<FuelManager>(null),
			Service<LocalNotificationController>(null),
		};

		GameObject splash = new GameObject("Splash");
		SplashController controller = splash.AddComponent<SplashController>();
		// The scene the splash hands over to, named only as a string, so a mismatch with a
		// registered scene name is not caught here.
		controller.nextScene = "TitleRoot";
		// Two screens, studio first and then publisher, in array order. SplashScreen builds each
		// one inactive, so neither shows until something activates it.
		controller.splashScreens = new[] { SplashScreen(splash, "Studio", "Studio logo"), SplashScreen(splash, "Publisher", "Publisher logo") };
		GameObject mask = Child(splash.transform, "Mask");
		// A solid black sprite laid over the splash screens, which the alpha tween on the next
		// lines fades.
		mask.AddComponent<UISprite>().color = Color.black;
		// Forward uncovers the screen, reverse covers it again.
		controller.maskAlpha = Tween(mask, 1f, 0f, 1f);
		// Skip sends OnSkip to the splash object by name. The method name is a string, so the
		// compiler does not catch a renamed method on the controller.
		Button(splash.transform, "Skip", splash, "OnSkip");
	}

	/// <summary>
	/// Each screen is a child of the splash holding one label. Returning it inactive keeps it from
	/// showing as soon as the scene is built.
	/// </summary>
	static GameObject SplashScreen(GameObject splash, string name, string text)
	{
		GameObject screen = Child(splash.transform, name);
		Label(screen.transform, "Logo", text);
		screen.SetActive(false);
		return screen;
	}

	/// <summary>
	/// Builds a service prefab named after the component type; for example,
	/// Service&lt;AdController&gt; gives a prefab named AdController. It adds that component and
	/// runs the optional setup on it, so fields are filled before the manager sees it. It returns
	/// the GameObject, which is what the manager's list holds. A null setup leaves the component's
	/// fields as they are.
	/// </summary>
	static GameObject Service<T>(System.Action<T> setup) where T : Component
	{
		GameObject prefab = Runtime.Prefab(typeof(T).Name);
		T service = prefab.AddComponent<T>();
		if (setup != null) setup(service);
		return prefab;
	}

	// The audio manager with the music player it drives: the playlists and buses the game names.
	static AudioManager AudioManagerPrefab()
	{
		// One prefab carries MasterAudio with its playlists and buses, the AudioManager and its
		// PlaylistController. The returned component reaches all of them through its GameObject.
		GameObject prefab = Runtime.Prefab("AudioManager");
		MasterAudio master = prefab.AddComponent<MasterAudio>();
		// Five playlist names; each becomes a playlist with exactly one track.
		foreach (string playlist in new[] { "Title", "Race Gameplay", "Race Over Loss", "Race Over Win", "Race Over Superwin" })
		{
			var list = new MasterAudio.Playlist { playlistName = playlist };
			// The track is a generated clip: 44100 * 120 = 5,292,000 samples at 44100 Hz is 120
			// seconds of stereo, created as a non-3D, streamed clip.
			list.MusicSettings.Add(new MasterAudio.MusicSetting { clip = AudioClip.Create(playlist + " music", 44100 * 120, 2, 44100, false, true) });
			master.musicPlaylists.Add(list);
		}
		// Two group buses, one for race effects and one for interface sounds, each named by the
		// string given here.
		master.groupBuses.Add(new GroupBus { busName = "Race FX" });
		master.groupBuses.Add(new GroupBus { busName = "UI FX" });
		AudioManager audio = prefab.AddComponent<AudioManager>();
		// The playlist controller sits on the same prefab and is handed to the AudioManager
		// directly rather than looked up.
		audio.playlist = prefab.AddComponent<PlaylistController>();
		return audio;
	}

	// The global UI root, kept across scenes: the fader, the dialog and the global menus, each attached by its loader.
	static void BuildGlobalRoot()
	{
		GameObject rootObject = new GameObject("GlobalRoot");
		UIMenuRoot root = rootObject.AddComponent<UIMenuRoot>();
		// Marked Global, so code that asks UIMenuRoot for the global root finds this one;
		// Host.PrintScreen does this.
		root.type = UIMenuRoot.UIMenuRootType.Global;

		GameObject faderObject = Child(rootObject.transform, "Fader");
		UIFader fader = faderObject.AddComponent<UIFader>();
		fader.sheet = faderObject.AddComponent<UISprite>();
		fader.sheet.color = Color.black;
		// The fader is a black sheet whose tween takes the same arguments as the splash mask's but
		// lasts 0.4 seconds instead of one.
		fader.tween = Tween(faderObject, 1f, 0f, 0.4f);
		// When the tween ends it calls the fader's onTweenFinished, named as a string.
		fader.tween.onFinished.Add(new EventDelegate(fader, "onTweenFinished"));
		// The collider lets the fader, while active, take the touches that would otherwise reach
		// the menus under it.
		faderObject.AddComponent<BoxCollider>();
		// Built inactive, so nothing is covered until the fader is used.
		faderObject.SetActive(false);
		root.fader = fader;

		// Every menu is built, each as a child of the root, before any loader exists.
		var menus = new List<UIMenuController>
		{
			Dialog(rootObject),
			Options(rootObject),
			LanguageSelect(rootObject),
			InputTrap(rootObject),
			Credits(rootObject),
			Pause(rootObject),
			EventOver(rootObject),
		};
		// The loaders come after the menus, so each menu has started before its loader hides it.
		foreach (UIMenuController menu in menus)
		{
			// One loader per menu, named after it (Dialog gives DialogLoader). Each loader points
			// back at its menu and at the global root type.
			UIMenuLoader loader = Child(rootObject.transform, menu.name + "Loader").AddComponent<UIMenuLoader>();
			loader.menu = menu;
			loader.targetUI = UIMenuRoot.UIMenuRootType.Global;
		}
	}

	static UIMenuController Dialog(GameObject root)
	{
		GameObject menu = Child(root.transform, "Dialog");
		DialogManager dialogs = menu.AddComponent<DialogManager>();
		// Dialog is the one menu not made by Menu: it adds only DialogManager, then looks up the
		// controller and control group. Those components must therefore come onto the object with
		// DialogManager; if they did not, the next line would throw on a null controller.
		UIMenuController controller = menu.GetComponent<UIMenuController>();
		// The menu's type doubles as its default back target, as in Menu.
		controller.type = controller.defaultBackTarget = MenuType.Dialog;
		controller.defaultControlGroup = menu.GetComponent<ControlGroup>();
		dialogs.parentUI = UIMenuRoot.UIMenuRootType.Global;

		GameObject back = Child(menu.transform, "BackPanel");
		// A black back panel at 60% alpha dims whatever lies behind the window, and its collider
		// takes the touches aimed past the dialog.
		back.AddComponent<UISprite>().color = new Color(0f, 0f, 0f, 0.6f);
		back.AddComponent<BoxCollider>();
		// The back panel and the window each get their own fade, so the dimming and the window run
		// on separate tweens.
		dialogs.backpanelTween = Fade(back, true);

		GameObject window = Child(menu.transform, "Window");
		dialogs.windowTween = Fade(window, true);
		dialogs.titleLabel = Label(window.transform, "Title");
		dialogs.textLabel = Label(window.transform, "Text");
		// One button serves single-choice dialogs and a pair serves two-choice ones. Each sends
		// its own click method to the dialog object, and its label comes back through out so
		// DialogManager holds the button text.
		dialogs.actionSingle = DialogButton(window, "DialogButton", menu, "OnClick_SingleAction", out dialogs.actionSingleText);
		dialogs.actionDouble1 = DialogButton(window, "DialogButton1", menu, "OnClick_DoubleAction1", out dialogs.actionDouble1Text);
		dialogs.actionDouble2 = DialogButton(window, "DialogButton2", menu, "OnClick_DoubleAction2", out dialogs.actionDouble2Text);
		return controller;
	}

	/// <summary>
	/// Builds the button, adds its label child, then adds the ControlButton. The label goes out
	/// through the parameter because the result is the ControlButton.
	/// </summary>
	static ControlButton DialogButton(GameObject window, string name, GameObject dialog, string method, out ControlLabel label)
	{
		GameObject button = Button(window.transform, name, dialog, method);
		label = Label(button.transform, "Label");
		return button.AddComponent<ControlButton>();
	}

	static UIMenuController Options(GameObject root)
	{
		// Built through Menu, so it gets the controller, control group and fade every global menu
		// has, plus the Options title.
		GameObject menu = Menu(root, "OptionsMenu", MenuType.Options, "Options");
		OptionsUIController options = menu.AddComponent<OptionsUIController>();
		// Five toggles, each a child with a collider and a label, handed to the options controller
		// through its fields.
		options.musicEnabled = Check(menu, "Music", "Music");
		options.soundEnabled = Check(menu, "Sound", "Sound");
		options.notifications = Check(menu, "Reminders", "Reminders");
		options.facebookConnected = Check(menu, "Facebook", "Facebook");
		options.twitterConnected = Check(menu, "Twitter", "Twitter");
		// Unlike the other buttons here, Language also gets a ControlButton, which the options
		// controller keeps.
		options.languageButton = Button(menu.transform, "Language", menu, "OnClick_ChangeLanguage", "Language").AddComponent<ControlButton>();
		Button(menu.transform, "RestorePurchases", menu, "OnClick_RestorePurchases", "Restore Purchases");
		// The Close button is passed through HardwareBack, as on the other global menus that have
		// a Close button.
		HardwareBack(Button(menu.transform, "Close", menu, "OnClickClose", "Close"));
		return menu.GetComponent<UIMenuController>();
	}

	static UIMenuController LanguageSelect(GameObject root)
	{
		GameObject menu = Menu(root, "LanguageMenu", MenuType.LanguageSelect, "Language");
		menu.AddComponent<LanguageUIController>();
		// Thirteen languages, one toggle each, created in this order.
		foreach (string language in new[] { LanguageId.Engligh, LanguageId.Spanish, LanguageId.German, LanguageId.French, LanguageId.Italian,
			LanguageId.Japanese, LanguageId.Korean, LanguageId.TraditionalChinese, LanguageId.SimplifiedChinese, LanguageId.Brazilian,
			LanguageId.Portuguese, LanguageId.Russian, LanguageId.Turkish })
		{
			// Each toggle is named after its language id and shows that id as its text; the
			// LanguageButton on it carries the same id.
			Check(menu, language, language).gameObject.AddComponent<LanguageButton>().languageId = language;
		}
		HardwareBack(Button(menu.transform, "Close", menu, "OnClick_Close", "Close"));
		return menu.GetComponent<UIMenuController>();
	}

	static UIMenuController InputTrap(GameObject root)
	{
		// No title: Menu adds a title label only when one is given.
		GameObject menu = Menu(root, "InputTrapMenu", MenuType.InputTrap, null);
		menu.AddComponent<InputTrapUIController>();
		// A single button with a prompt, which sends OnClick_Trap to the menu object.
		Button(menu.transform, "Trap", menu, "OnClick_Trap", "Tap to continue");
		return menu.GetComponent<UIMenuController>();
	}

	static UIMenuController Credits(GameObject root)
	{
		GameObject menu = Menu(root, "CreditsMenu", MenuType.Credits, "Credits");
		Label(menu.transform, "Thanks", "Thanks for playing");
		// Close has no target object or method. It closes through the UIBackButton added to the
		// object HardwareBack returns, aimed at the global root.
		HardwareBack(Button(menu.transform, "Close", null, null, "Close")).AddComponent<UIBackButton>().target = UIMenuRoot.UIMenuRootType.Global;
		return menu.GetComponent<UIMenuController>();
	}

	static UIMenuController Pause(GameObject root)
	{
		GameObject menu = Menu(root, "PauseMenu", MenuType.Pause, "Paused");
		Button(menu.transform, "Resume", menu, "OnClick_Resume", "Resume");
		Button(menu.transform, "Restart", menu, "OnClick_Restart", "Restart");
		Button(menu.transform, "Quit", menu, "OnClick_Quit", "Quit");
		Button(menu.transform, "Options", menu, "OnClick_Options", "Options");
		// Camera and Controls are built without text. Their Label children are created afterwards
		// and given to the pause controller, so their text is not fixed here.
		GameObject camera = Button(menu.transform, "Camera", menu, "OnClick_Camera");
		GameObject controls = Button(menu.transform, "Controls", menu, "OnClick_Controls");
		PauseUIController pause = menu.AddComponent<PauseUIController>();
		pause.cameraModeLabel = Label(camera.transform, "Label");
		pause.controlModeLabel = Label(controls.transform, "Label");
		// The Controls button also gets an icon sprite, held by the pause controller as the
		// control-mode sprite.
		pause.controlModeSprite = Child(controls.transform, "Icon").AddComponent<UISprite>();
		return menu.GetComponent<UIMenuController>();
	}

	static UIMenuController EventOver(GameObject root)
	{
		GameObject menu = Menu(root, "EventOverMenu", MenuType.EventOver, null);
		EventOverUIController over = menu.AddComponent<EventOverUIController>();

		GameObject reward = Child(menu.transform, "Reward");
		// The reward block fades as one: its toggle covers the stars, the result label and the
		// coin label under it.
		over.toggle = Fade(reward, true);
		over.stars = new[] { Child(reward.transform, "Star1"), Child(reward.transform, "Star2"), Child(reward.transform, "Star3") };
		// Every star starts as the same Star sprite; they are told apart only by their order in
		// the array.
		foreach (GameObject star in over.stars) star.AddComponent<UISprite>().spriteName = "Star";
		over.eventLabel = Label(reward.transform, "Result");
		over.coinLabel = Label(reward.transform, "Coins");
		over.currencyLabel = Number(menu.transform, "Wallet");
		// The coin particles sit on the menu, outside the reward block, so they are not part of
		// its fade.
		over.coinParticles = Child(menu.transform, "CoinParticles").AddComponent<ParticleSystem>();

		// Each button gets a sprite and its own fade toggle, so the controller holds them one by
		// one. Each sends its method to the menu object by name.
		over.continueButtonToggle = ToggledButton(menu, "Continue", "OnClick_Continue", "Continue");
		over.restartButtonToggle = ToggledButton(menu, "Restart", "OnClick_Restart", "Restart");
		over.cameraButtonToggle = ToggledButton(menu, "Camera", "OnChangeCamera", "Camera");
		over.facebookButtonToggle = ToggledButton(menu, "ShareFacebook", "PostFacebook", "Facebook");
		over.twitterButtonToggle = ToggledButton(menu, "ShareTwitter", "PostTwitter", "Twitter");

		GameObject board = Child(menu.transform, "Leaderboard");
		board.AddComponent<UIScrollView>();
		UILeaderboardController leaderboard = board.AddComponent<UILeaderboardController>();
		// The TweenAlpha is looked up, not added, so it must already be on the board once the
		// components above are added. Disabling it keeps it from running until it is enabled
		// again.
		board.GetComponent<TweenAlpha>().enabled = false;
		// The leaderboard's row prefab is made once, here, when the menu is built.
		leaderboard.leaderboardEntryPrefab = LeaderboardEntryPrefab();
		return menu.GetComponent<UIMenuController>();
	}

	/// <summary>
	/// Adds a sprite to the button and returns the fade toggle that Fade puts on it.
	/// </summary>
	static TweenToggle ToggledButton(GameObject menu, string name, string method, string text)
	{
		GameObject button = Button(menu.transform, name, menu, method, text);
		button.AddComponent<UISprite>();
		return Fade(button, true);
	}

	// A row of the post-race leaderboard, with its own avatar made from the avatar prefab.
	static UILeaderboardEntry LeaderboardEntryPrefab()
	{
		// The avatar prefab comes first because the entry prefab keeps a reference to its
		// SocialAvatar component.
		GameObject avatarPrefab = Runtime.Prefab("SocialAvatar");
		SocialAvatar avatar = avatarPrefab.AddComponent<SocialAvatar>();
		avatar.image = Child(avatarPrefab.transform, "Image").AddComponent<UITexture>();
		avatar.defaultImage = Child(avatarPrefab.transform, "Default").AddComponent<UITexture>();

		GameObject prefab = Runtime.Prefab("LeaderboardEntry");
		UILeaderboardEntry entry = prefab.AddComponent<UILeaderboardEntry>();
		// These fields are set through Set by name, by reflection, so a renamed field only fails
		// when this runs.
		Set(entry, "socialAvatarPrefab", avatar);
		Set(entry, "socialAvatarContainer", Child(prefab.transform, "Avatar").transform);
		Set(entry, "rankLabel", Number(prefab.transform, "Rank"));
		Set(entry, "nameLabel", Label(prefab.transform, "Name"));
		Set(entry, "valueLabel", Number(prefab.transform, "Value"));
		Set(entry, "background", prefab.AddComponent<UISprite>());
		// Row backgrounds alternate between 20% and 10% white for even and odd rows.
		Set(entry, "backgroundColorEven", new Color(1f, 1f, 1f, 0.2f));
		Set(entry, "backgroundColorOdd", new Color(1f, 1f, 1f, 0.1f));
		return entry;
	}

	// A global menu: its controller, its control group for input focus, and a fade that releases it once closed.
	static GameObject Menu(GameObject root, string name, MenuType type, string title)
	{
		// Every global menu except Dialog is built here.
		GameObject menu = Child(root.transform, name);
		UIMenuController controller = menu.AddComponent<UIMenuController>();
		// The menu's own type is also where back leads by default.
		controller.type = controller.defaultBackTarget = type;
		controller.defaultControlGroup = menu.AddComponent<ControlGroup>();
		menu.AddComponent<MenuTweenBinding>().tween = Fade(menu, false);
		// A null title skips the label, as for InputTrap and EventOver.
		if (title != null) Label(menu.transform, "Title", title);
		return menu;
	}

	static UIToggle Check(GameObject parent, string name, string text)
	{
		// A toggle is a child with a collider, a label and the UIToggle, which is returned.
		GameObject check = Child(parent.transform, name);
		check.AddComponent<BoxCollider>();
		Label(check.transform, "Label", text);
		return check.AddComponent<UIToggle>();
	}

	// Sets a serialized private field, as the inspector would.
	static void Set(Object target, string field, object value)
	{
		// GetField with Instance, Public and NonPublic finds fields declared on the target's own
		// type, but not private fields of a base class. A wrong name gives null and a
		// NullReferenceException; a value of the wrong type makes SetValue throw
		// ArgumentException.
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
	}
}
