// Scenes of the game built in code (see Scenes): the title scene with its menus and 3D camera, and the league maps.
using System.Collections.Generic;
using UnityEngine;
using static SceneParts;

public static class TitleScenes
{
	public static void Register()
	{
		// Each scene name is paired with a builder. The map lambdas fix the league, the reward
		// asset for its chest, the chest's claim cost and the next league; League2 passes null, so
		// its end node gets no next league.
		Runtime.RegisterScene("TitleRoot", BuildTitle);
		Runtime.RegisterScene("LeagueMap1", () => BuildMap("League1", "RewardLeague1Chest", 3, "League2"));
		Runtime.RegisterScene("LeagueMap2", () => BuildMap("League2", "RewardLeague2Chest", 6, null));
	}

	// Small shapes.

	// A button that takes the controller's focus too.
	static ControlButton FocusButton(Transform parent, string name, GameObject target, string method, string caption = null)
	{
		// The caption, target and method go straight to SceneParts.Button, so a null target adds
		// no UIEventPass. The object also gets a ControlElement with a fresh Neighbours value and
		// a ControlButton, and callers needing the object use the returned component's gameObject.
		var go = Button(parent, name, target, method, caption);
		go.AddComponent<ControlElement>().neighbours = new ControlElement.Neighbours();
		return go.AddComponent<ControlButton>();
	}

	/// <summary>
	/// Unlike SceneParts.Fade, this adds no UIPanel, and it adds a TweenAlpha only when fade is
	/// above zero. It always adds a new one rather than reusing an existing one as SceneParts.Tween
	/// does. With the default fade of 0, only the TweenToggle is added.
	/// </summary>
	static TweenToggle Toggle(GameObject go, bool disableOnHide = true, float fade = 0f)
	{
		if (fade > 0f)
		{
			var alpha = go.AddComponent<TweenAlpha>();
			alpha.from = 0f;
			alpha.to = 1f;
			alpha.duration = fade;
		}
		var toggle = go.AddComponent<TweenToggle>();
		// The remote list starts empty, as in SceneParts.Fade.
		toggle.remoteTweenObjects = new List<GameObject>();
		toggle.disableOnHide = disableOnHide;
		return toggle;
	}

	static LeagueNodeStars Stars(Transform parent)
	{
		// The stars' toggle keeps the object active when hidden, since disableOnHide is false.
		var go = Child(parent, "Stars");
		Toggle(go, false);
		var stars = go.AddComponent<LeagueNodeStars>();
		// All three stars show the same "star" sprite; only their object names differ.
		stars.oneStar = Sprite(go.transform, "Star1", "star");
		stars.twoStar = Sprite(go.transform, "Star2", "star");
		stars.threeStar = Sprite(go.transform, "Star3", "star");
		// The array holds the same three sprites in order, one to three.
		stars.stars = new[] { stars.oneStar, stars.twoStar, stars.threeStar };
		stars.activeColour = new Color(1f, 0.85f, 0.2f, 1f);
		stars.inactiveColour = new Color(0.3f, 0.3f, 0.3f, 1f);
		return stars;
	}

	static UISlider Slider(Transform parent, string name)
	{
		// The Foreground child shows the "bar" sprite and becomes the slider's foreground widget.
		var slider = Child(parent, name).AddComponent<UISlider>();
		slider.foregroundWidget = Sprite(slider.transform, "Foreground", "bar");
		return slider;
	}

	static UIRadialSlider Radial(Transform parent, string name)
	{
		var radial = Child(parent, name).AddComponent<UIRadialSlider>();
		// The loop makes five segments named Segment1 to Segment5; i = 0 gives "Segment1". All of
		// them use the "segment" sprite.
		radial.segments = new UISprite[5];
		for (int i = 0; i < radial.segments.Length; i++) radial.segments[i] = Sprite(radial.transform, "Segment" + (i + 1), "segment");
		return radial;
	}

	// A title menu: its loader (attaches it to the Title root), its controller, its input group and
	// a backdrop whose fade the menu's open and close follow.
	static GameObject Menu(MenuType type, MenuType back)
	{
		// The loader is a root object named after the type, for example "LandingLoader". The menu
		// object is its child and carries the type name alone, for example "Landing".
		var loader = Child(null, type + "Loader").AddComponent<UIMenuLoader>();
		// Title matches the type that BuildTitle gives the TitleRoot's UIMenuRoot.
		loader.targetUI = UIMenuRoot.UIMenuRootType.Title;
		var go = Child(loader.transform, type.ToString());
		var menu = go.AddComponent<UIMenuController>();
		menu.type = type;
		// The back target is the menu the controller falls back to; Landing passes itself.
		menu.defaultBackTarget = back;
		menu.externalObjects = new List<Transform>();
		// The input group is on the menu object itself, not on a child.
		menu.defaultControlGroup = go.AddComponent<ControlGroup>();
		loader.menu = menu;
		var backdrop = Child(go.transform, "Backdrop");
		backdrop.AddComponent<UISprite>().spriteName = "backdrop";
		// The backdrop fades from 0 to 1 over 0.25 seconds and stays active when hidden. The
		// binding on the menu object holds this toggle.
		go.AddComponent<MenuTweenBinding>().tween = Toggle(backdrop, false, 0.25f);
		return go;
	}

	// The Title back button; the hardware back clicks it.
	static void BackButton(Transform menu)
	{
		// With no target, Button adds no UIEventPass, so the click is left to UIBackButton with
		// its Title target. HardwareBack makes the hardware back send OnClick to this same object.
		HardwareBack(Button(menu, "Back", null, null, "Back")).AddComponent<UIBackButton>().target = UIMenuRoot.UIMenuRootType.Title;
	}

	// The title scene.

	static void BuildTitle()
	{
		var root = Child(null, "TitleRoot");
		// Its type, Title, is the one every title menu's loader targets.
		root.AddComponent<UIMenuRoot>().type = UIMenuRoot.UIMenuRootType.Title;
		root.AddComponent<TitleUIController>();

		// Each builder goes through Menu, so the four menus hang under their own loader roots, not
		// under TitleRoot.
		var menus = new Dictionary<MenuType, GameObject>
		{
			{ MenuType.Landing, BuildLanding() },
			{ MenuType.LeagueSelect, BuildLeagueSelect() },
			{ MenuType.League, BuildLeague() },
			{ MenuType.PlaneSelect, BuildPlaneSelect() },
		};

		// The 3D title world: a view per menu that the camera moves to, and the sky camera.
		var world = Child(null, "TitleWorld");
		var start = Child(world.transform, "CameraStart");
		// This local position, (0, 20, -60), becomes the camera mover's start.
		start.transform.localPosition = new Vector3(0f, 20f, -60f);
		var cameraGo = Child(world.transform, "TitleCamera");
		var titleCamera = cameraGo.AddComponent<Camera>();
		var mover = cameraGo.AddComponent<UI3DCameraController>();
		mover.startPosition = start.transform;
		// The move eases in and out from 0 to 1 and lasts 0.6 seconds, with a float distance of
		// 0.5.
		mover.moveCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
		mover.moveDuration = 0.6f;
		mover.floatDistance = 0.5f;
		// n counts the views as the dictionary is enumerated, so the view positions follow its
		// enumeration order.
		int n = 0;
		foreach (var pair in menus)
		{
			var view = Child(world.transform, pair.Key + "View");
			// The post-increment spaces the views 40 units apart on x: the first sits at (0, 10,
			// -30), the second at (40, 10, -30), and so on.
			view.transform.localPosition = new Vector3(40f * n++, 10f, -30f);
			var menuTarget = view.AddComponent<TitleMenuTarget>();
			menuTarget.menu = pair.Key;
			// The controller is read from the object returned by Menu, which holds the
			// UIMenuController.
			menuTarget.menuController = pair.Value.GetComponent<UIMenuController>();
			view.AddComponent<TitleCameraTarget>().menu = pair.Key;
			// Only the Landing view becomes the mover's first target.
			if (pair.Key == MenuType.Landing) mover.target = menuTarget;
		}
		var sky = Child(null, "SkyCamera");
		sky.AddComponent<Camera>();
		// The sky camera is a separate root. It is given the title camera as its target.
		sky.AddComponent<TitleSkyCamera>().targetCamera = titleCamera;
	}

	static GameObject BuildLanding()
	{
		// Landing is its own back target.
		var go = Menu(MenuType.Landing, MenuType.Landing);
		var t = go.transform;
		go.AddComponent<LandingUIController>();
		// The target is the menu object, so the click sends "OnLeague" there. Button has already
		// added a "Label" child with "Play"; the two labels below are added beside it with empty
		// text.
		var play = Button(t, "Play", go, "OnLeague", "Play");
		var playButton = play.AddComponent<LandingPlayButton>();
		playButton.leagueName = Label(play.transform, "LeagueName");
		playButton.eventName = Label(play.transform, "EventName");
		Button(t, "Options", go, "OnOptions", "Options");
		Button(t, "Credits", go, "OnCredits", "Credits");
		Button(t, "MoreGames", go, "OnMoreGames", "More Games");
		Button(t, "Achievements", go, "OnAchievements", "Achievements");
		Button(t, "Quit", go, "OnQuit", "Quit");
		return go;
	}

	static GameObject BuildLeagueSelect()
	{
		// Back from league select goes to Landing.
		var go = Menu(MenuType.LeagueSelect, MenuType.Landing);
		var t = go.transform;
		var controller = go.AddComponent<LeagueSelectUIController>();

		var listGo = Child(t, "LeagueList");
		listGo.AddComponent<UIScrollView>();
		var list = listGo.AddComponent<LeagueList>();
		list.scrollView = listGo.GetComponent<UIScrollView>();
		list.leagueButtons = new List<LeagueButton>();
		// One button is made per league in the settings. When there are none, the list stays
		// empty.
		for (int i = 0; i < GameAssets.Settings.leagues.Count; i++)
		{
			League league = GameAssets.Settings.leagues[i];
			// The buttons are spaced 300 units on x. For i = 2, the button is named
			// "LeagueButton3" and sits at x = 600.
			var buttonGo = Child(listGo.transform, "LeagueButton" + (i + 1), new Vector3(300f * i, 0f, 0f));
			buttonGo.AddComponent<BoxCollider>();
			var button = buttonGo.AddComponent<LeagueButton>();
			button.league = league;
			button.unlocked = Child(buttonGo.transform, "Unlocked").AddComponent<UITexture>();
			button.locked = Child(buttonGo.transform, "Locked").AddComponent<UITexture>();
			button.completeMedal = Child(buttonGo.transform, "CompleteMedal");
			Label(buttonGo.transform, "Name", league.title);
			list.leagueButtons.Add(button);
		}
		controller.leagueList = list;
		// These two send "Next" and "Prev" to the list object, not to the menu object.
		controller.nextButton = Button(t, "Next", listGo, "Next");
		controller.prevButton = Button(t, "Previous", listGo, "Prev");

		var titleBar = Child(t, "TitleBar");
		titleBar.AddComponent<UISprite>().spriteName = "titleBar";
		// The title bar gets a 0.3-second colour tween and a toggle with no alpha tween. Because
		// disableOnHide is false, it stays active when hidden.
		titleBar.AddComponent<TweenColor>().duration = 0.3f;
		Toggle(titleBar, false);
		controller.titleColurShift = titleBar.AddComponent<ColourShifter>();
		controller.leagueTitle = Label(titleBar.transform, "Title");
		controller.leagueClass = Label(titleBar.transform, "Class");

		var stats = Child(t, "Stats");
		// The stats fade in over 0.2 seconds and are disabled when hidden.
		controller.statTween = Toggle(stats, true, 0.2f);
		controller.starTally = Label(stats.transform, "StarTally");
		controller.bonusTally = Label(stats.transform, "BonusTally");

		controller.playButton = FocusButton(t, "Play", go, "OnClick_Select", "Play");
		// With no target, the Locked button forwards nothing. It is only a focusable caption.
		controller.lockedButton = FocusButton(t, "Locked", null, null, "Locked");
		BackButton(t);
		return go;
	}

	static GameObject BuildLeague()
	{
		// Back from the league menu goes to league select.
		var go = Menu(MenuType.League, MenuType.LeagueSelect);
		var t = go.transform;
		var controller = go.AddComponent<LeagueUIController>();
		controller.defaultLeague = GameAssets.Get<League>("League1");
		controller.leagueTitle = Label(t, "Title");
		controller.mapSpawn = Child(t, "MapSpawn").transform;
		var mapCamera = Child(t, "MapCamera");
		// The map camera sits 500 units behind the menu on local z.
		mapCamera.transform.localPosition = new Vector3(0f, 0f, -500f);
		mapCamera.AddComponent<Camera>();
		mapCamera.AddComponent<LeagueCameraFollower>();

		var starCount = Child(t, "StarCount");
		controller.starCount = starCount.AddComponent<StarCount>();
		controller.starCount.showMax = true;
		// The number shown is a ValueTicker on the "Count" child.
		controller.starCount.count = Child(starCount.transform, "Count").AddComponent<ValueTicker>();

		controller.nodeDetails = BuildNodeDetails(t);

		var drag = Child(t, "DragArea");
		drag.AddComponent<BoxCollider>();
		drag.AddComponent<LeagueDragDetector>();

		var card = Child(t, "MapCard");
		var cardController = card.AddComponent<LeagueMapCardController>();
		cardController.leagueController = controller;
		// Each of the eight buttons sends "MoveMap" plus its direction to the card, for example
		// "MoveMapUpLeft". None of them has a caption.
		foreach (string dir in new[] { "Up", "Down", "Left", "Right", "UpLeft", "UpRight", "DownLeft", "DownRight" })
			Button(card.transform, dir, card, "MoveMap" + dir);
		Button(card.transform, "Mid", card, "MapMid");
		Button(card.transform, "Go", card, "ActivateNode", "Go");
		BackButton(t);
		return go;
	}

	static LeagueNodeDetailsController BuildNodeDetails(Transform parent)
	{
		var go = Child(parent, "Details");
		var t = go.transform;
		var details = go.AddComponent<LeagueNodeDetailsController>();
		details.title = Label(t, "Title");
		details.subtitle = Label(t, "Subtitle");
		details.eventSymbol = Child(t, "Symbol");
		// No sprite is given, so the icon shows the sprite named "Icon".
		details.eventIcon = Sprite(details.eventSymbol.transform, "Icon");
		details.genericMessage = Child(t, "Message");
		details.genericText = Label(details.genericMessage.transform, "Text");

		var summaryGo = Child(t, "EventSummary");
		var summary = summaryGo.AddComponent<EventSummaryPanel>();
		summary.detailsLabel = Label(summaryGo.transform, "Description");
		summary.line1Target = Label(summaryGo.transform, "Target1");
		summary.line2Target = Label(summaryGo.transform, "Target2");
		summary.line3Target = Label(summaryGo.transform, "Target3");
		// The three reward numbers use the default Integer format and sit beside the three target
		// labels.
		summary.line1Reward = Number(summaryGo.transform, "Reward1");
		summary.line2Reward = Number(summaryGo.transform, "Reward2");
		summary.line3Reward = Number(summaryGo.transform, "Reward3");
		details.eventSummaryPanel = summary;

		details.stars = Stars(t);
		var cost = Child(t, "Cost").AddComponent<LeagueMapCardCost>();
		cost.ticker = Child(cost.transform, "Value").AddComponent<ValueTicker>();
		details.cost = cost;

		var online = Child(t, "OnlineScore").AddComponent<LeagueOnlineHighscore>();
		online.text = Label(online.transform, "Text");
		// Avatar adds an "Avatar" child with "Image" and "Default" textures.
		online.avatar = Avatar(online.transform);
		online.loading = Child(online.transform, "Loading");
		online.share = Child(online.transform, "Share");
		details.onlineScore = online;
		var local = Child(t, "LocalScore").AddComponent<LeagueLocalHighscore>();
		local.highscoreValue = Label(local.transform, "Value");
		local.avatar = Avatar(local.transform);
		details.localScore = local;

		details.leaderboardButton = Button(t, "Leaderboard", go, "OnClick_Leaderboard", "Leaderboard");
		// This "Share" is a plain holder for the two share buttons under the details. It differs
		// from the "Share" child under OnlineScore.
		details.shareButton = Child(t, "Share");
		Button(details.shareButton.transform, "Twitter", go, "OnClick_ShareTwitter", "Twitter");
		Button(details.shareButton.transform, "Facebook", go, "OnClick_ShareFacebook", "Facebook");
		// The action button gets no caption from Button. Its label is added next under the same
		// "Label" name Button would use.
		details.actionButton = FocusButton(t, "Action", go, "OnClick_Action");
		details.actionButtonText = Label(details.actionButton.transform, "Label");
		return details;
	}

	static GameObject BuildPlaneSelect()
	{
		// Back goes to the league menu. Unlike the other menus, the "Back" button below sends
		// "OnPressBack" to the menu and has no hardware back.
		var go = Menu(MenuType.PlaneSelect, MenuType.League);
		var t = go.transform;
		var controller = go.AddComponent<PlaneSelectController>();

		var carrosselGo = Child(t, "Carousel");
		var carrossel = carrosselGo.AddComponent<PlaneCarrossel>();
		carrossel.content = Child(carrosselGo.transform, "Content").transform;
		var template = Child(carrosselGo.transform, "Preview");
		var preview = template.AddComponent<VehiclePreview>();
		preview.vehicleSpawn = Child(template.transform, "Spawn").transform;
		preview.vehicleName = Label(template.transform, "Name");
		preview.vehicleBrand = Label(template.transform, "Brand");
		preview.vehicleLevel = Label(template.transform, "Level");
		// The preview template is fully set up and then deactivated before it is handed to the
		// carousel.
		template.SetActive(false);
		carrossel.previewTemplate = preview;
		controller.carrossel = carrossel;

		var nameplate = Child(t, "Nameplate").AddComponent<VehicleNameplatePanel>();
		nameplate.vehicleClass = Label(nameplate.transform, "Class");
		nameplate.vehicleName = Label(nameplate.transform, "Name");
		nameplate.vehicleBrand = Label(nameplate.transform, "Brand");
		nameplate.vehicleRank = Label(nameplate.transform, "Rank");
		controller.nameplate = nameplate;

		Button(t, "Next", go, "OnClick_Next", ">");
		Button(t, "Previous", go, "OnClick_Previous", "<");
		controller.buyButton = Button(t, "Buy", go, "OnClick_Buy", "Buy");
		// The price is a number under the Buy button. The skin price is placed the same way below.
		controller.price = Number(controller.buyButton.transform, "Price");
		controller.raceButton = Button(t, "Race", go, "OnClick_Race", "Race");
		controller.upgradesButton = Button(t, "Upgrades", go, "OnClick_Upgrades", "Upgrades");
		controller.skinName = Label(t, "Skin");
		Button(t, "NextSkin", go, "OnClick_NextSkin", "Skin");
		controller.skinBuyButton = Button(t, "BuySkin", go, "OnClick_BuySkin", "Buy Skin");
		controller.skinPrice = Number(controller.skinBuyButton.transform, "Price");
		Button(t, "Back", go, "OnPressBack", "Back");

		controller.upgradeMenu = BuildUpgradeMenu(t, go);

		var fuel = Child(t, "FuelBar").AddComponent<FuelBar>();
		// The three sliders are built in this order: highlight, fuel, recharge. Each has a "bar"
		// foreground.
		fuel.highlightBar = Slider(fuel.transform, "Highlight");
		fuel.fuelBar = Slider(fuel.transform, "Fuel");
		fuel.rechargeBar = Slider(fuel.transform, "Recharge");
		fuel.value = Label(fuel.transform, "Value");
		fuel.highlightOk = Color.green;
		fuel.highlightInvalid = Color.red;
		controller.fuelBar = fuel;
		var fuelCost = Child(t, "FuelCost").AddComponent<FuelCostLabel>();
		// The cost label starts with the settings' default fuel per race as text.
		fuelCost.value = Label(fuelCost.transform, "Value", GameAssets.Settings.defaultFuelPerRace.ToString());
		return go;
	}

	static PlaneUpgradeMenu BuildUpgradeMenu(Transform parent, GameObject planeSelect)
	{
		var go = Child(parent, "UpgradeMenu");
		// The upgrade menu has its own input group, separate from the plane select menu's.
		go.AddComponent<ControlGroup>();
		var menu = go.AddComponent<PlaneUpgradeMenu>();
		menu.buttons = new List<UpgradeButton>();
		int i = 0;
		// There are four stat buttons, each named and captioned with its stat.
		foreach (StatType stat in new[] { StatType.Speed, StatType.Acceleration, StatType.Handling, StatType.Special })
		{
			var button = FocusButton(go.transform, stat.ToString(), null, null, stat.ToString()).gameObject;
			// Each button sits 60 units below the previous one: Speed at y = 0, Acceleration at
			// -60, Handling at -120 and Special at -180.
			button.transform.localPosition = new Vector3(0f, -60f * i++, 0f);
			var upgrade = button.AddComponent<UpgradeButton>();
			upgrade.stat = stat;
			upgrade.price = Number(button.transform, "Price");
			upgrade.owned = Label(button.transform, "Owned", "Owned");
			upgrade.highlight = Sprite(button.transform, "Highlight");
			upgrade.rating = Child(button.transform, "Rating").AddComponent<RatingsRadial>();
			upgrade.rating.current = Radial(upgrade.rating.transform, "Current");
			upgrade.rating.upgrade = Radial(upgrade.rating.transform, "Upgrade");
			// The nested Buy button sends "OnClick_BuyUpgrade" to the plane select menu object,
			// not to the upgrade menu.
			upgrade.buy = Button(button.transform, "Buy", planeSelect, "OnClick_BuyUpgrade", "Buy").transform;
			menu.buttons.Add(upgrade);
		}
		FocusButton(go.transform, "UpgradeBack", go, "OnClick_Back", "Back").gameObject.AddComponent<UpgradeBackButton>();
		// The upgrade menu starts inactive.
		go.SetActive(false);
		return menu;
	}

	// A league map: a small grid of nodes (the league's events in a row with a gate before the last,
	// the chest above the second event, the league's end last), joined by straight connectors.

	static void BuildMap(string leagueId, string rewardId, int chestCost, string nextLeagueId)
	{
		League league = GameAssets.Get<League>(leagueId);
		// The map's root object is named after the league's scene field.
		var map = Child(null, league.scene).AddComponent<LeagueMapController>();
		map.league = league;
		var t = map.transform;

		var row = new List<NodeController>();
		for (int i = 0; i < league.events.Count; i++)
		{
			// A gate is inserted just before the last event. With four events, the columns are E1
			// = 0, E2 = 1, E3 = 2, Gate = 3, E4 = 4 and NextLeague = 5. With one event, the gate
			// takes column 0.
			if (i == league.events.Count - 1)
			{
				var gate = MapNode(t, "Gate", row.Count, 0).gameObject.AddComponent<GateNode>();
				gate.gateId = league.id + "_gate";
				// The gate's id is the league id plus "_gate", and it costs 2 stars.
				gate.starCost = 2;
				row.Add(gate.GetComponent<NodeController>());
			}
			var node = MapNode(t, "Event " + league.events[i].id, row.Count, 0);
			node.gameObject.AddComponent<EventNode>().leagueEvent = league.events[i];
			// Only the first event is the default node.
			node.isDefaultNode = i == 0;
			row.Add(node);
		}
		var end = MapNode(t, "NextLeague", row.Count, 0);
		end.gameObject.AddComponent<NextLeagueNode>().nextLeague = nextLeagueId != null ? GameAssets.Get<League>(nextLeagueId) : null;
		row.Add(end);
		// Each node is joined to the next on its right, so n nodes get n - 1 connectors.
		for (int i = 0; i + 1 < row.Count; i++) Connect(t, row[i], NodeController.NodeDirection.Right, row[i + 1]);

		// The chest sits at column 1, row 1, so it is directly above row[1].
		var chest = MapNode(t, "Chest", 1, 1);
		var reward = chest.gameObject.AddComponent<RewardNode>();
		reward.reward = GameAssets.Get<Reward>(rewardId);
		reward.claimCost = chestCost;
		// row[1] is the second event when the league has three or more events; with one or two
		// events it is the gate. The league needs at least one event, or row holds only the end
		// node and row[1] is out of range.
		Connect(t, row[1], NodeController.NodeDirection.Up, chest);
	}

	static void Connect(Transform map, NodeController a, NodeController.NodeDirection dir, NodeController b)
	{
		// The connector is a child of the map named after both nodes. It is stored on both of
		// them.
		var connector = Child(map, "Connector " + a.name + " " + b.name).AddComponent<StraightNodeConnector>();
		// Any direction other than Right is wired as Up and Down. Only Right and Up are passed
		// here.
		if (dir == NodeController.NodeDirection.Right)
		{
			a.nodeRight = b; a.connectorRight = connector;
			b.nodeLeft = a; b.connectorLeft = connector;
		}
		else
		{
			a.nodeUp = b; a.connectorUp = connector;
			b.nodeDown = a; b.connectorDown = connector;
		}
	}

	static NodeController MapNode(Transform map, string name, int col, int row)
	{
		// Nodes sit 150 units apart per column and row, so column 3, row 0 is at x = 450.
		var go = Child(map, name, new Vector3(150f * col, 150f * row, 0f));
		var t = go.transform;
		var node = go.AddComponent<NodeController>();
		node.col = col;
		node.row = row;
		var g = new NodeController.Graphics();
		// Each direction gets a solid and a dashed line sprite, and there are four arrows below.
		g.solidUp = Sprite(t, "SolidUp", "lineSolid");
		g.solidDown = Sprite(t, "SolidDown", "lineSolid");
		g.solidLeft = Sprite(t, "SolidLeft", "lineSolid");
		g.solidRight = Sprite(t, "SolidRight", "lineSolid");
		g.dashedUp = Sprite(t, "DashedUp", "lineDashed");
		g.dashedDown = Sprite(t, "DashedDown", "lineDashed");
		g.dashedLeft = Sprite(t, "DashedLeft", "lineDashed");
		g.dashedRight = Sprite(t, "DashedRight", "lineDashed");
		g.arrowUp = Arrow(t, node, NodeController.NodeDirection.Up);
		g.arrowDown = Arrow(t, node, NodeController.NodeDirection.Down);
		g.arrowLeft = Arrow(t, node, NodeController.NodeDirection.Left);
		g.arrowRight = Arrow(t, node, NodeController.NodeDirection.Right);
		// These four sprites show sprites of their own names.
		g.circle = Sprite(t, "Circle");
		g.fill = Sprite(t, "Fill");
		g.circleSelected = Sprite(t, "CircleSelected");
		g.icon = Sprite(t, "Icon");
		node.graphics = g;
		// The select circle is the same sprite as graphics.circleSelected.
		node.selectCircle = g.circleSelected;
		node.minSelectAlpha = 0.4f;
		node.arrowFloatCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
		node.arrowFloatSpeed = 1f;
		node.arrowFloatStartDisance = 45f;
		node.arrowFloatMaxDistance = 10f;
		node.lockedColour = new Color(0.4f, 0.4f, 0.4f, 1f);
		node.unlockedColour = Color.white;
		node.iconLockedColour = new Color(0.3f, 0.3f, 0.3f, 1f);
		node.iconUnlockedColour = Color.white;

		// The "Shake" child scales from 1 to 1.2 over 0.2 seconds. Its toggle keeps it active when
		// hidden.
		var shake = Child(t, "Shake");
		var scale = shake.AddComponent<TweenScale>();
		scale.from = Vector3.one;
		scale.to = Vector3.one * 1.2f;
		scale.duration = 0.2f;
		node.notAllowedTween = Toggle(shake, false);
		node.newBreadcrumb = Child(t, "New");
		node.crown = Child(t, "Crown");
		node.loadingCrown = Child(t, "Loading");
		// Each node gets its own set of stars.
		node.stars = Stars(t);
		var costGo = Child(t, "Cost");
		// The cost toggle uses the default, so it is disabled when hidden.
		Toggle(costGo);
		node.cost = costGo.AddComponent<LeagueStarCost>();
		node.cost.label = Label(costGo.transform, "Value");
		return node;
	}

	static UISprite Arrow(Transform node, NodeController controller, NodeController.NodeDirection direction)
	{
		// The object is named from the enum, for example "ArrowUp", and shows the "arrow" sprite.
		// Its LeagueDirectionArrow holds the direction and the owning node.
		var arrow = Sprite(node, "Arrow" + direction, "arrow");
		var mover = arrow.gameObject.AddComponent<LeagueDirectionArrow>();
		mover.direction = direction;
		mover.controller = controller;
		return arrow;
	}
}
