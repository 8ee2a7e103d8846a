using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// The menus on the title and global roots, the dialog stack over them, and the league map that the
/// League menu loads, built as the scenes hold them.
public class MenuTests : EngineTest
{
	readonly League league;
	readonly List<ClassicRaceEvent> events = new List<ClassicRaceEvent>();
	readonly Reward reward;
	readonly Vehicle hawk, falcon;
	UIMenuController landing, leagueSelect, leagueMenu, planeMenu, options, languages;
	UI3DCameraController titleCamera;
	readonly Dictionary<MenuType, TitleMenuTarget> targets = new Dictionary<MenuType, TitleMenuTarget>();
	bool bootTitle = true;

	// The inspector fields the builders fill with a child object of that type.
	static readonly HashSet<Type> Wired = new HashSet<Type>
	{
		typeof(UISprite), typeof(UILabel), typeof(UITexture), typeof(ControlLabel), typeof(ControlNumberLabel),
		typeof(TweenToggle), typeof(ControlButton), typeof(LeagueNodeStars), typeof(LeagueStarCost),
		typeof(LeagueMapCardCost), typeof(ValueTicker), typeof(LeagueOnlineHighscore), typeof(LeagueLocalHighscore),
		typeof(SocialAvatar), typeof(EventSummaryPanel), typeof(StarCount), typeof(LeagueNodeDetailsController),
		typeof(VehicleNameplatePanel), typeof(RatingsRadial), typeof(UIRadialSlider),
	};

	public MenuTests()
	{
		// Statics that outlive the engine's reset: the services' one-time flag and the play state.
		typeof(ServiceManager).GetField("loaded", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		typeof(PlayState).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);

		league = Asset<League>("one");
		league.id = "one";
		league.title = "League One";
		league.scene = "MapOne";
		league.unlocked = league.isDefault = true;
		for (int i = 0; i < 10; i++)
		{
			var e = Asset<ClassicRaceEvent>("e" + i);
			e.id = "e" + i;
			e.unlocked = i == 0;
			e.AndroidLeaderboardId = "board" + i;
			e.track = Asset<TrackSettings>("track" + i);
			e.track.name = "Track " + i;
			e.victory = Asset<VictoryCondition>("victory" + i);
			for (int t = 0; t < 4; t++) e.victory.resultTiers.Add(new VictoryCondition.ResultTier { result = (EventResultType)t, defaultAndroidCoins = t * 100 });
			league.events.Add(e);
			events.Add(e);
		}
		reward = Asset<Reward>("chest");
		reward.rewardId = "chest";
		reward.defaultAndroidSoftCurrency = 250;

		league.vehicleClass = Asset<VehicleClass>("jets");
		league.vehicleClass.id = "jets";
		league.vehicleClass.vehicles = new List<Vehicle>();
		hawk = Vehicle(league.vehicleClass, "hawk", 0);
		falcon = Vehicle(league.vehicleClass, "falcon", 500);

		var settings = Asset<GameSettings>("settings");
		settings.leagues = new List<League> { league };
		settings.defaultLeague = league;
		settings.vehicleClasses = new List<VehicleClass> { league.vehicleClass };
		settings.startingCoins = 1000;

		Runtime.RegisterScene("GlobalRoot", BuildGlobal);
		Runtime.RegisterScene("TitleRoot", BuildTitle);
		Runtime.RegisterScene("MapOne", BuildMap);

		Runtime.BeginBuild();
		GameObject singletons = Runtime.Prefab("Singletons");
		singletons.AddComponent<AnalyticsController>();
		singletons.AddComponent<ChartboostController>();
		singletons.AddComponent<AdController>();
		singletons.AddComponent<MyUpsightManager>();
		singletons.AddComponent<MyFyberManager>();
		singletons.AddComponent<AchievementController>();
		var music = new MasterAudio.Playlist { playlistName = "Title" };
		music.MusicSettings.Add(new MasterAudio.MusicSetting { clip = AudioClip.Create("title", 44100, 1, 44100, false, false) });
		singletons.AddComponent<MasterAudio>().musicPlaylists.Add(music);
		singletons.AddComponent<LeaderboardController>();
		singletons.AddComponent<GameSocialController>();
		singletons.AddComponent<AudioManager>().playlist = singletons.AddComponent<PlaylistController>();
		var services = new GameObject("Services").AddComponent<ServiceManager>();
		services.settings = settings;
		services.GlobalRootScene = "GlobalRoot";
		services.singletons.Add(singletons);
		Runtime.EndBuild();
		Frames(0.1f);
	}

	static Vehicle Vehicle(VehicleClass vehicleClass, string id, int price)
	{
		var v = Asset<Vehicle>(id);
		v.id = v.vehicleName = id;
		v.vehicleClass = vehicleClass;
		v.brand = Asset<VehicleBrand>("brand");
		v.price = Price(price);
		v.speedUpgradePrice = v.handlingUpgradePrice = v.accelerationUpgradePrice = v.specialUpgradePrice = Price(100);
		v.rating = new Vehicle.Rating();
		v.skins = new List<Vehicle.Skin> { new Vehicle.Skin { id = "plain", name = "Plain", isDefault = true, price = Price(0) } };
		v.prefab = Runtime.Prefab(id + " Model").AddComponent<VehicleModelController>();
		v.prefab.vehicle = v;
		vehicleClass.vehicles.Add(v);
		return v;
	}

	static GameObject Child(Component parent, string name)
	{
		var go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	/// Gives every unset wired field of o its own child object, as the scenes' inspectors do.
	static void Fill(object o, Component parent)
	{
		foreach (FieldInfo f in o.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (f.GetValue(o) != null) continue;
			if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(f.FieldType));
			else if (f.FieldType == typeof(UISprite[])) f.SetValue(o, new UISprite[0]);
			else if (f.FieldType == typeof(GameObject)) f.SetValue(o, Child(parent, f.Name));
			else if (f.FieldType == typeof(Transform)) f.SetValue(o, Child(parent, f.Name).transform);
			else if (Wired.Contains(f.FieldType))
			{
				Component c = Child(parent, f.Name).AddComponent(f.FieldType);
				if (c is ControlButton) c.gameObject.AddComponent<ControlElement>();
				foreach (TweenToggle toggle in c.GetComponents<TweenToggle>())
				{
					toggle.remoteTweenObjects = new List<GameObject>();
					toggle.gameObject.AddComponent<TweenAlpha>().duration = 0.1f;
				}
				Fill(c, c);
				var stars = c as LeagueNodeStars;
				if (stars != null) stars.stars = new[] { stars.oneStar, stars.twoStar, stars.threeStar };
				f.SetValue(o, c);
			}
		}
	}

	/// A menu under its loader, which attaches it to the root when the scene starts.
	static UIMenuController Menu(MenuType type, MenuType back, UIMenuRoot.UIMenuRootType root, bool releaseOnClose = true)
	{
		var loader = new GameObject(type + " Loader").AddComponent<UIMenuLoader>();
		loader.targetUI = root;
		loader.menu = Child(loader, type.ToString()).AddComponent<UIMenuController>();
		loader.menu.type = type;
		loader.menu.defaultBackTarget = back;
		loader.menu.externalObjects = new List<Transform>();
		if (releaseOnClose) loader.menu.gameObject.AddComponent<UIDisableOnClose>();
		Child(loader.menu, "Back").AddComponent<UIBackButton>().target = root;
		return loader.menu;
	}

	void BuildGlobal()
	{
		var root = new GameObject("GlobalRoot").AddComponent<UIMenuRoot>();
		root.type = UIMenuRoot.UIMenuRootType.Global;
		root.fader = Child(root, "Fader").AddComponent<UIFader>();
		root.fader.sheet = root.fader.gameObject.AddComponent<UISprite>();
		root.fader.tween = root.fader.gameObject.AddComponent<TweenAlpha>();
		root.fader.tween.to = 0f;
		root.fader.tween.enabled = false;
		root.fader.tween.onFinished.Add(new EventDelegate(root.fader, "onTweenFinished"));

		options = Menu(MenuType.Options, MenuType.Options, UIMenuRoot.UIMenuRootType.Global);
		languages = Menu(MenuType.LanguageSelect, MenuType.Options, UIMenuRoot.UIMenuRootType.Global);
		languages.gameObject.AddComponent<LanguageUIController>();
		foreach (string id in new[] { LanguageId.Engligh, LanguageId.Spanish })
		{
			var button = Child(languages, id);
			button.AddComponent<UIToggle>();
			button.AddComponent<LanguageButton>().languageId = id;
		}
		UIMenuController dialogMenu = Menu(MenuType.Dialog, MenuType.Dialog, UIMenuRoot.UIMenuRootType.Global, false);
		var dialogs = dialogMenu.gameObject.AddComponent<DialogManager>();
		dialogMenu.defaultControlGroup = dialogs.GetComponent<ControlGroup>();
		Fill(dialogs, dialogs);
		foreach (var pair in new[] { "actionSingle:OnClick_SingleAction", "actionDouble1:OnClick_DoubleAction1", "actionDouble2:OnClick_DoubleAction2" })
		{
			string[] p = pair.Split(':');
			var pass = ((ControlButton)typeof(DialogManager).GetField(p[0]).GetValue(dialogs)).gameObject.AddComponent<UIEventPass>();
			pass.trigger = UIEventPass.Trigger.OnClick;
			pass.target = dialogs.gameObject;
			pass.methodName = p[1];
		}
	}

	UIMenuController TitleMenu(MenuType type, MenuType back)
	{
		UIMenuController menu = Menu(type, back, UIMenuRoot.UIMenuRootType.Title);
		var target = new GameObject(type + " Target").AddComponent<TitleMenuTarget>();
		target.menu = type;
		target.menuController = menu;
		target.allowFloat = false;
		target.transform.position = new Vector3((int)type * 100f, 0f, 0f);
		target.gameObject.AddComponent<TitleCameraTarget>().menu = type;
		targets[type] = target;
		return menu;
	}

	void BuildTitle()
	{
		var root = new GameObject("TitleRoot").AddComponent<UIMenuRoot>();
		root.type = UIMenuRoot.UIMenuRootType.Title;
		if (bootTitle) root.gameObject.AddComponent<TitleUIController>();

		landing = TitleMenu(MenuType.Landing, MenuType.Landing);
		leagueSelect = TitleMenu(MenuType.LeagueSelect, MenuType.Landing);
		leagueMenu = TitleMenu(MenuType.League, MenuType.LeagueSelect);
		planeMenu = TitleMenu(MenuType.PlaneSelect, MenuType.League);
		BuildPlaneSelect(planeMenu.gameObject.AddComponent<PlaneSelectController>());
		var leagueUI = leagueMenu.gameObject.AddComponent<LeagueUIController>();
		leagueUI.defaultLeague = league;
		Fill(leagueUI, leagueMenu);
		leagueUI.starCount.showMax = true;

		titleCamera = new GameObject("Camera").AddComponent<UI3DCameraController>();
		titleCamera.startPosition = new GameObject("Camera Start").transform;
		titleCamera.moveCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		titleCamera.moveDuration = 0.5f;
		titleCamera.target = targets[MenuType.Landing];
	}

	static void BuildPlaneSelect(PlaneSelectController select)
	{
		select.carrossel = Child(select, "Carrossel").AddComponent<PlaneCarrossel>();
		select.carrossel.content = Child(select.carrossel, "Content").transform;
		select.carrossel.previewTemplate = Child(select.carrossel, "Preview").AddComponent<VehiclePreview>();
		Fill(select.carrossel.previewTemplate, select.carrossel.previewTemplate);
		select.carrossel.previewTemplate.gameObject.SetActive(false);
		select.upgradeMenu = Child(select, "Upgrades").AddComponent<PlaneUpgradeMenu>();
		select.upgradeMenu.gameObject.AddComponent<ControlGroup>();
		select.upgradeMenu.buttons = new List<UpgradeButton>();
		foreach (StatType stat in new[] { StatType.Acceleration, StatType.Speed, StatType.Handling, StatType.Special })
		{
			var go = Child(select.upgradeMenu, stat.ToString());
			go.AddComponent<ControlElement>();
			go.AddComponent<ControlButton>();
			var button = go.AddComponent<UpgradeButton>();
			button.stat = stat;
			Fill(button, button);
			select.upgradeMenu.buttons.Add(button);
		}
		Fill(select, select);
	}

	static NodeController Node<T>(LeagueMapController map, string name, int col, int row) where T : NodeBehaviour
	{
		var go = Child(map, name);
		go.transform.localPosition = new Vector3(col * 100f, row * 100f, 0f);
		go.AddComponent<T>();
		var node = go.AddComponent<NodeController>();
		node.col = col;
		node.row = row;
		node.arrowFloatCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		node.graphics = new NodeController.Graphics();
		Fill(node.graphics, node);
		Fill(node, node);
		return node;
	}

	// The chest sits right of the first event and the second event above it.
	void BuildMap()
	{
		var map = new GameObject("Map").AddComponent<LeagueMapController>();
		map.league = league;
		NodeController start = Node<EventNode>(map, "start", 0, 0);
		start.GetComponent<EventNode>().leagueEvent = events[0];
		start.isDefaultNode = true;
		NodeController chest = Node<RewardNode>(map, "chest", 1, 0);
		chest.GetComponent<RewardNode>().reward = reward;
		chest.GetComponent<RewardNode>().claimCost = 15;
		NodeController next = Node<EventNode>(map, "next", 0, 1);
		next.GetComponent<EventNode>().leagueEvent = events[1];
		start.nodeRight = chest;
		start.nodeUp = next;
	}

	void Boot()
	{
		Application.LoadLevel("TitleRoot");
		Frames(1.5f);
	}

	static void Complete(League league, AbstractEvent e, EventResultType result)
	{
		ProfileManager.CompleteEvent(league, e, result);
	}

	LeagueUIController LeagueUI { get { return leagueMenu.GetComponent<LeagueUIController>(); } }

	LeagueMapController OpenMap()
	{
		TitleUI.League(league);
		Frames(1.5f);
		return LeagueUI.activeMap;
	}

	static GameObject BackButton(UIMenuController menu) { return menu.transform.Find("Back").gameObject; }

	[Fact]
	public void TheTitleOpensOnLandingAndBackClosesEachMenuInTurn()
	{
		Boot();
		Assert.Equal(MenuType.Landing, UIMenuRoot.Title.activeMenu.type);
		Assert.True(landing.gameObject.activeInHierarchy);
		Assert.False(leagueSelect.gameObject.activeInHierarchy);

		TitleUI.LeagueSelect();
		Frames(1f);
		Assert.Equal(MenuType.LeagueSelect, UIMenuRoot.Title.activeMenu.type);
		Assert.False(landing.gameObject.activeInHierarchy);
		Assert.Same(targets[MenuType.LeagueSelect].transform, titleCamera.transform.parent);

		GlobalUI.Options();
		Frames(0.2f);
		Assert.True(UIMenuRoot.Global.isOpen);
		UICamera.Click(BackButton(leagueSelect));
		Assert.Equal(MenuType.LeagueSelect, UIMenuRoot.Title.activeMenu.type);
		UICamera.Click(BackButton(options));
		Frames(0.2f);
		Assert.False(UIMenuRoot.Global.isOpen);
		Assert.False(options.gameObject.activeInHierarchy);

		UICamera.Click(BackButton(leagueSelect));
		Frames(1f);
		Assert.Equal(MenuType.Landing, UIMenuRoot.Title.activeMenu.type);
		Assert.True(landing.gameObject.activeInHierarchy);
		Assert.False(leagueSelect.gameObject.activeInHierarchy);
		Assert.Same(targets[MenuType.Landing].transform, titleCamera.transform.parent);

		UICamera.Click(BackButton(landing));
		Assert.Equal(MenuType.Landing, UIMenuRoot.Title.activeMenu.type);
		Assert.True(landing.gameObject.activeInHierarchy);
	}

	[Fact]
	public void BackFromAMenuOpenedAloneOpensItsDefaultBackTarget()
	{
		bootTitle = false;
		Boot();
		Assert.Null(UIMenuRoot.Title.activeMenu);

		UIMenuRoot.Title.Open(MenuType.LeagueSelect);
		Frames(0.2f);
		TitleUI.Back();
		Frames(0.2f);
		Assert.Equal(MenuType.Landing, UIMenuRoot.Title.activeMenu.type);
		Assert.True(landing.gameObject.activeInHierarchy);
		Assert.False(leagueSelect.gameObject.activeInHierarchy);
	}

	[Fact]
	public void DialogsStackOverTheMenuAndBackAnswersTheTopOne()
	{
		Boot();
		int quits = 0;
		Dialogs.ConfirmQuit(() => quits++);
		Frames(0.3f);
		Dialogs.GateUnlocked();
		Frames(0.3f);
		var dialogs = DialogManager.Instance;
		Assert.True(UIMenuRoot.Global.isOpen);
		Assert.Equal(MenuType.Landing, UIMenuRoot.Title.activeMenu.type);
		Assert.Equal("Gate unlocked!", dialogs.textLabel.text);
		Assert.True(dialogs.actionSingle.gameObject.activeInHierarchy);

		UICamera.Click(dialogs.actionSingle.gameObject);
		Frames(0.3f);
		Assert.True(DialogManager.isOpen);
		Assert.Equal("Are you sure you want to quit?", dialogs.textLabel.text);
		Assert.True(dialogs.actionDouble2.gameObject.activeInHierarchy);

		// Hardware back reaches the focused dialog and answers its second button.
		ControlGroup.focused.Press(ControlInput.Back);
		Frames(0.3f);
		Assert.Equal(1, quits);
		Assert.False(DialogManager.isOpen);
		Assert.False(UIMenuRoot.Global.isOpen);
		Assert.False(dialogs.gameObject.activeInHierarchy);
		Assert.True(landing.gameObject.activeInHierarchy);
	}

	[Fact]
	public void TheMapLoadsForItsLeagueMovesAlongOpenPathsAndRemembersTheNode()
	{
		// The second event stays to race, so both ways from the start open at once and the map
		// does not move on its own.
		foreach (int i in new[] { 0, 2, 3, 4 }) Complete(league, events[i], EventResultType.ThreeStar);
		Boot();
		LeagueMapController map = OpenMap();

		Assert.NotNull(map);
		Assert.Same(LeagueUI.mapSpawn, map.transform.parent);
		Assert.Equal("e0", map.currentNode.id);
		Assert.Same(events[0], PlayState.current.activeEvent);
		Assert.Equal("Track 0", LeagueUI.nodeDetails.title.text);
		Assert.Equal("12/30", LeagueUI.starCount.count.GetComponent<UILabel>().text);

		map.Move(NodeController.NodeDirection.Right);
		Assert.Equal("chest", map.currentNode.id);
		Assert.False(map.GetNode(0, 0).isSelected);
		Assert.Equal("Bonus Unclaimed", LeagueUI.nodeDetails.title.text);
		Assert.Equal("15", LeagueUI.nodeDetails.cost.ticker.GetComponent<UILabel>().text);

		// No connector leads up from the chest, and the locked way stays shut.
		map.Move(NodeController.NodeDirection.Up);
		Assert.Equal("chest", map.currentNode.id);
		map.Move(map.GetNode(0, 0));
		Assert.Equal("e0", map.currentNode.id);
		map.Move(map.GetNode(1, 0));

		Application.LoadLevel("TitleRoot");
		Frames(1.5f);
		map = OpenMap();
		Assert.Equal("chest", map.currentNode.id);
		Assert.True(map.currentNode.isSelected);
	}

	[Fact]
	public void AChestIsClaimedOnceWithEnoughStarsAndShakesWithout()
	{
		Complete(league, events[0], EventResultType.ThreeStar);
		Boot();
		LeagueMapController map = OpenMap();
		map.Move(NodeController.NodeDirection.Right);
		int coins = ProfileManager.GetSoftCurrency();

		LeagueUI.nodeDetails.OnAction();
		Assert.Equal(coins, ProfileManager.GetSoftCurrency());
		Assert.True(map.currentNode.notAllowedTween.isShown);

		for (int i = 1; i < 5; i++) Complete(league, events[i], EventResultType.ThreeStar);
		LeagueUI.nodeDetails.OnAction();
		Assert.Equal(coins + 250, ProfileManager.GetSoftCurrency());
		Assert.True(ProfileManager.isLeagueRewardClaimed(league, reward));
		Assert.Equal("Bonus Claimed", LeagueUI.nodeDetails.title.text);

		LeagueUI.nodeDetails.OnAction();
		Assert.Equal(coins + 250, ProfileManager.GetSoftCurrency());
	}

	[Fact]
	public void ACompletedEventOpensItsNeighbourWhoseActionGoesToVehicleSelect()
	{
		Complete(league, events[0], EventResultType.OneStar);
		Assert.False(ProfileManager.isEventUnlocked(league, events[1]));
		Boot();
		LeagueMapController map = OpenMap();
		Assert.True(ProfileManager.isEventUnlocked(league, events[1]));
		Assert.True(map.GetNode(0, 1).justUnlocked);

		map.Move(NodeController.NodeDirection.Up);
		Assert.Equal("e1", map.currentNode.id);
		Assert.Same(events[1], PlayState.current.activeEvent);

		LeagueUI.nodeDetails.OnAction();
		Assert.Equal(MenuType.PlaneSelect, UIMenuRoot.Title.activeMenu.type);
		Assert.Same(events[1], PlayState.current.activeEvent);
	}

	[Fact]
	public void AVehicleAndAnUpgradeBoughtWithCoinsAreSavedForTheLeague()
	{
		Boot();
		TitleUI.PlaneSelect(events[0]);
		Frames(1f);
		var select = planeMenu.GetComponent<PlaneSelectController>();
		Assert.Same(hawk, PlayState.current.activeVehicle);
		Assert.True(select.raceButton.activeSelf);

		select.OnClick_Next();
		Frames(1f);
		Assert.Same(falcon, PlayState.current.activeVehicle);
		Assert.True(select.buyButton.activeSelf);
		Assert.Same(hawk, ProfileManager.GetCurrentVehicle(league));

		select.OnClick_Buy();
		Frames(0.3f);
		UICamera.Click(DialogManager.Instance.actionDouble2.gameObject);
		Frames(0.5f);
		UICamera.Click(DialogManager.Instance.actionSingle.gameObject);
		Frames(0.5f);
		Assert.Equal(500, ProfileManager.GetSoftCurrency());
		Assert.Same(falcon, ProfileManager.GetCurrentVehicle(league));
		Assert.True(select.raceButton.activeSelf);

		select.OnClick_Upgrades();
		UpgradeButton speed = select.upgradeMenu.buttons[1];
		UICamera.Click(speed.gameObject);
		Assert.Equal(StatType.Speed, select.focusedUpgrade);
		Assert.True(speed.buy.gameObject.activeSelf);
		select.OnClick_BuyUpgrade();
		Frames(0.3f);
		UICamera.Click(DialogManager.Instance.actionDouble2.gameObject);
		Frames(0.5f);
		Assert.True(ProfileManager.isUpgradeUnlocked(falcon, StatType.Speed));
		Assert.Equal(400, ProfileManager.GetSoftCurrency());
		Assert.Equal("Rank 2", select.nameplate.vehicleRank.text);

		select.Back();
		Assert.Null(select.focusedUpgrade);
		Assert.Equal(MenuType.PlaneSelect, UIMenuRoot.Title.activeMenu.type);
		select.Back();
		Assert.Equal(MenuType.Landing, UIMenuRoot.Title.activeMenu.type);
	}

	[Fact]
	public void AChosenLanguageIsSavedAndTakesEffectAtOnce()
	{
		Boot();
		GlobalUI.LanguageSelect();
		Frames(0.2f);
		LanguageButton[] buttons = languages.GetComponentsInChildren<LanguageButton>();
		Assert.True(buttons[0].isSelected);

		UICamera.Click(buttons[1].gameObject);
		Assert.Equal(LanguageId.Spanish, OptionsManager.GetLanguage());
		Assert.Equal("Sí", ServiceManager.Localise("Yes"));
		Assert.False(buttons[0].isSelected);

		// The chosen language stays ticked when its button is clicked again.
		UICamera.Click(buttons[1].gameObject);
		Assert.True(buttons[1].isSelected);
		Assert.Equal(LanguageId.Spanish, OptionsManager.GetLanguage());
	}
}
