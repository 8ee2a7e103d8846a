/*
 * Boots the game and clicks through the title's menus: landing, league select, the league map and
 * vehicle select. It checks the active menu type, the 3D camera's target, texts and the profile.
 * MapOf yields a map only once it shows the wanted league, so OpenMap waits on it. ReturnToTitle
 * reloads the title scene and waits for its menu, so map state saved in the profile is read again.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// The title's jobs through the host's scenes: the game booted from its first scene, driven by clicks.
public class TitleSceneTests : EngineTest
{
	static League League1 { get { return GameAssets.Get<League>("League1"); } }

	/// <summary>
	/// Read on each access, so it always gives the menu open at that moment.
	/// </summary>
	static MenuType Active { get { return UIMenuRoot.Title.activeMenu.type; } }

	static void OpenMap()
	{
		Click("Landing/Play");
		Click("LeagueSelect/Play");
		RunUntil(() => MapOf(League1) != null);
	}

	static LeagueMapController MapOf(League league)
	{
		var map = UnityEngine.Object.FindObjectOfType<LeagueMapController>();
		// Null both when no map exists yet and when the map shows another league.
		return map != null && map.league == league ? map : null;
	}

	[Fact]
	public void MenusLeadFromLandingToVehicleSelectAndBackCloses()
	{
		BootToTitle();
		Assert.Equal(MenuType.Landing, Active);
		OpenMap();
		Assert.Equal(MenuType.League, Active);
		// A menu that has been left is no longer found by Host.Find.
		Assert.Null(Host.Find("LeagueSelect"));
		Click("Details/Action");
		Assert.Equal(MenuType.PlaneSelect, Active);
		Assert.Equal(MenuType.PlaneSelect, UI3DCameraController.Instance.target.menu);

		Click("PlaneSelect/Back");
		Assert.Equal(MenuType.League, Active);
		Assert.Null(Host.Find("PlaneSelect"));
		// The hardware back goes back one menu, as the Back buttons do.
		PressHardwareBack();
		Assert.Equal(MenuType.LeagueSelect, Active);
		Click("LeagueSelect/Back");
		Assert.Equal(MenuType.Landing, Active);
		Assert.Equal(MenuType.Landing, UI3DCameraController.Instance.target.menu);
	}

	[Fact]
	public void TheHardwareBackClosesEachGlobalMenuToTheMenuBelow()
	{
		BootToTitle();
		foreach (string menu in new[] { "Options", "Credits" })
		{
			Click("Landing/" + menu);
			PressHardwareBack();
			Assert.False(UIMenuRoot.Global.isOpen);
			Assert.False(DialogManager.isOpen);
			Assert.Equal(MenuType.Landing, Active);
		}
		Click("Landing/Options");
		Click("OptionsMenu/Language");
		// From the language menu opened inside options, back returns to options, not to landing.
		PressHardwareBack();
		Assert.Equal(MenuType.Options, UIMenuRoot.Global.activeMenu.type);
	}

	[Fact]
	public void LeagueSelectStepsThroughLeaguesAndALockedOneDoesNotOpen()
	{
		BootToTitle();
		Click("Landing/Play");
		Assert.Equal("Bronze League", Text("LeagueSelect/TitleBar/Title"));
		Assert.Equal("0/9", Text("Stats/StarTally"));

		Click("LeagueSelect/Next");
		Assert.Equal("Silver League", Text("LeagueSelect/TitleBar/Title"));
		Assert.Equal("league2", ProfileManager.GetCurrentLeague().id);
		// Silver has no Play button on a fresh profile, and clicking its button leaves league
		// select open.
		Assert.Null(Host.Find("LeagueSelect/Play"));
		Click("LeagueButton2");
		Assert.Equal(MenuType.LeagueSelect, Active);

		Click("LeagueSelect/Previous");
		Assert.Equal("Bronze League", Text("LeagueSelect/TitleBar/Title"));
		Assert.Null(Host.Find("LeagueButton1/CompleteMedal"));
		Click("LeagueButton1");
		Assert.Equal(MenuType.League, Active);

		// A league whose every event has a place shows its medal.
		foreach (AbstractEvent leagueEvent in League1.events) ProfileManager.CompleteEvent(League1, leagueEvent, EventResultType.OneStar);
		// Going back to league select shows it again, now with the medal.
		PressHardwareBack();
		Assert.NotNull(Host.Find("LeagueButton1/CompleteMedal"));
	}

	static void ReturnToTitle()
	{
		Application.LoadLevel("TitleRoot");
		RunUntil(() => UIMenuRoot.Title != null && UIMenuRoot.Title.activeMenu != null);
		Frames(1f);
	}

	[Fact]
	public void LeagueMapSelectsTheDefaultOrRememberedNodeMovesAndStartsAnEvent()
	{
		BootToTitle();
		League league = League1;
		OpenMap();
		// A fresh league opens on the race node, and Up and Right do not move it from there.
		Assert.Equal("race", MapOf(league).currentNode.id);
		Click("MapCard/Up");
		Click("MapCard/Right");
		Assert.Equal("race", MapOf(league).currentNode.id);

		// A completed event opens its neighbour, and the map moves there on its next load.
		ProfileManager.CompleteEvent(league, league.events[0], EventResultType.TwoStar);
		ReturnToTitle();
		OpenMap();
		// The two stars count as 2/9, and the map now opens on the time trial the race unlocked.
		Assert.Equal("timetrial", MapOf(league).currentNode.id);
		Assert.Equal("2/9", Text("StarCount/Count"));
		Click("MapCard/Left");
		Assert.Equal("race", MapOf(league).currentNode.id);
		Click("MapCard/Right");
		Assert.Equal("timetrial", MapOf(league).currentNode.id);
		Assert.Equal("Time Trial", Text("Details/Subtitle"));

		ReturnToTitle();
		OpenMap();
		// The reload keeps the time trial, so the node moved to was stored.
		Assert.Equal("timetrial", MapOf(league).currentNode.id);
		Click("Details/Action");
		Assert.Equal(MenuType.PlaneSelect, Active);
		Assert.Same(league.events[1], PlayState.current.activeEvent);
	}

	static void OpenVehicleSelect(int extraCoins = 0)
	{
		BootToTitle();
		// The extra coins are added after boot and before the map opens.
		ProfileManager.AddSoftCurrency(extraCoins);
		OpenMap();
		Click("Details/Action");
		Assert.Equal(MenuType.PlaneSelect, Active);
	}

	[Fact]
	public void TheNextSkinDressesTheShownModelAndAVehicleIsBoughtWithCoinsAndSaved()
	{
		OpenVehicleSelect(1000);
		// The data's skins carry no art, so the gold one gets a material to be told apart by.
		Vehicle.Skin gold = GameAssets.Get<Vehicle>("Swift").skins[1];
		gold.materialStandard = new Material(Shader.Find("Diffuse"));
		Click("PlaneSelect/NextSkin");
		Assert.Equal("Gold Swift", Text("PlaneSelect/Skin"));
		// Single fails if there is no swift model or more than one.
		var model = UnityEngine.Object.FindObjectsOfType<VehicleModelController>().Single(m => m.vehicle.id == "swift");
		Assert.Same(gold.materialStandard, model.bodyRenderers[0].sharedMaterial);

		Vehicle falcon = GameAssets.Get<Vehicle>("Falcon");
		Click("PlaneSelect/Next");
		Assert.Same(falcon, PlayState.current.activeVehicle);
		// The model left behind goes back to its own skin.
		Assert.NotSame(gold.materialStandard, model.bodyRenderers[0].sharedMaterial);
		Assert.Null(Host.Find("PlaneSelect/Race"));

		Click("PlaneSelect/Buy");
		Click("DialogButton2");
		Assert.True(ProfileManager.isVehicleUnlocked(falcon));
		// 1000 + 1000 − 1500 = 500. Buying also makes the falcon the league's current vehicle.
		Assert.Equal(500, ProfileManager.GetSoftCurrency());
		Assert.Same(falcon, ProfileManager.GetCurrentVehicle(League1));
		Assert.NotNull(Host.Find("PlaneSelect/Race"));
	}

	[Fact]
	public void AnUpgradeIsBoughtWithCoins()
	{
		OpenVehicleSelect();
		Vehicle swift = GameAssets.Get<Vehicle>("Swift");
		int rank = ProfileManager.GetVehicleRank(swift);
		Click("PlaneSelect/Upgrades");
		Click("UpgradeMenu/Speed");
		Click("Speed/Buy");
		Click("DialogButton2");
		Assert.True(ProfileManager.isUpgradeUnlocked(swift, StatType.Speed));
		// 1000 − 500 = 500; no extra coins were added in this test.
		Assert.Equal(500, ProfileManager.GetSoftCurrency());
		Assert.Equal(rank + 1, ProfileManager.GetVehicleRank(swift));
		Assert.Equal("Owned", Text("Speed/Owned"));
	}
}
