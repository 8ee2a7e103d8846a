using System;
using UnityEngine;
using Xunit;

/// The menu and map jobs that TitleSceneTests and BootSceneTests leave out, through the host's scenes:
/// the chest and the gate, back from a menu opened alone, the dialog stack over the quit question, the language.
public class MenuTests : EngineTest
{
	static League League1 { get { return GameAssets.Get<League>("League1"); } }

	static MenuType Active { get { return UIMenuRoot.Title.activeMenu.type; } }

	static NodeController CurrentNode { get { return UnityEngine.Object.FindObjectOfType<LeagueMapController>().currentNode; } }

	/// Boots with those results saved, opens League1's map and walks it with the map card.
	static void OpenMapAt(EventResultType race, EventResultType timeTrial, params string[] moves)
	{
		BootToTitle();
		ProfileManager.CompleteEvent(League1, League1.events[0], race);
		ProfileManager.CompleteEvent(League1, League1.events[1], timeTrial);
		// The time trial, passed on the way to the chest and the gate, holds the crown and so shows the share buttons.
		ProfileManager.SetEventHighscore(League1, League1.events[1], 60f);
		Click("Landing/Play");
		Click("LeagueSelect/Play");
		RunUntil(() => UnityEngine.Object.FindObjectOfType<LeagueMapController>() != null);
		foreach (string move in moves) Click("MapCard/" + move);
	}

	[Fact]
	public void TheChestShakesWithoutEnoughStarsAndIsClaimedOnceWithThem()
	{
		OpenMapAt(EventResultType.OneStar, EventResultType.OneStar, "Right", "Up");
		Reward chest = GameAssets.Get<Reward>("RewardLeague1Chest");
		Assert.Equal(chest.rewardId, CurrentNode.id);
		Assert.Equal("Bonus Unclaimed", Text("Details/Title"));
		Assert.Null(Host.Find("Details/Share"));
		int coins = ProfileManager.GetSoftCurrency();

		Click("Details/Action");
		Assert.True(CurrentNode.notAllowedTween.isShown);
		Assert.Equal(coins, ProfileManager.GetSoftCurrency());

		ProfileManager.CompleteEvent(League1, League1.events[0], EventResultType.TwoStar);
		Click("Details/Action");
		Assert.True(ProfileManager.isLeagueRewardClaimed(League1, chest));
		Assert.Equal(coins + 500, ProfileManager.GetSoftCurrency());
		Assert.Equal("Bonus Claimed", Text("Details/Title"));
		Click("Details/Action");
		Assert.Equal(coins + 500, ProfileManager.GetSoftCurrency());
	}

	[Fact]
	public void TheGateUnlockedByItsNeighbourOpensWithStarsAndOpensTheWayOn()
	{
		// A lost time trial is complete without stars: it unlocks the gate, but one star is short of its cost.
		OpenMapAt(EventResultType.OneStar, EventResultType.Runnerup, "Right", "Right");
		Assert.Equal("league1_gate", CurrentNode.id);
		Assert.Null(Host.Find("Details/Share"));
		Click("Details/Action");
		Assert.StartsWith("You only have 1 stars and need 2", DialogManager.Instance.textLabel.text);
		Assert.True(CurrentNode.notAllowedTween.isShown);
		Assert.False(ProfileManager.isGateOpen(League1, "league1_gate"));
		Click("DialogButton");

		ProfileManager.CompleteEvent(League1, League1.events[1], EventResultType.OneStar);
		Click("Details/Action");
		Assert.Equal("Gate unlocked!", DialogManager.Instance.textLabel.text);
		Assert.True(ProfileManager.isGateOpen(League1, "league1_gate"));
		Click("DialogButton");
		Click("Details/Action");
		Assert.Equal("You've already unlocked this gate.", DialogManager.Instance.textLabel.text);
		Click("DialogButton");

		Click("MapCard/Right");
		Assert.Equal("timeextension", CurrentNode.id);
	}

	[Fact]
	public void BackFromTheLeagueOpenedAloneAfterARaceGoesToItsDefaultBackTarget()
	{
		BootToTitle();
		PlayState.current.SetEventResult(new EventResult { league = League1, leagueEvent = League1.events[0], wasQuit = true });
		Application.LoadLevel("TitleRoot");
		RunUntil(() => UIMenuRoot.Title != null && UIMenuRoot.Title.activeMenu != null);
		Frames(1f);
		Assert.Equal(MenuType.League, Active);

		Click("League/Back");
		Assert.Equal(MenuType.LeagueSelect, Active);
		Assert.Equal(MenuType.LeagueSelect, UI3DCameraController.Instance.target.menu);
		Click("LeagueSelect/Back");
		Assert.Equal(MenuType.Landing, Active);
	}

	[Fact]
	public void ADialogOverTheQuitQuestionClosesFirstThenBackQuits()
	{
		BootToTitle();
		Click("Landing/Quit");
		Dialogs.InternetUnavailable();
		Frames(1f);
		Assert.Equal("Internet Not Available", DialogManager.Instance.titleLabel.text);

		Click("DialogButton");
		Assert.True(DialogManager.isOpen);
		Assert.Equal("Are you sure you want to quit?", DialogManager.Instance.textLabel.text);
		Assert.False(Runtime.quitRequested);
		PressHardwareBack();
		Assert.True(Runtime.quitRequested);
		Assert.False(DialogManager.isOpen);
	}

	[Fact]
	public void AChosenLanguageIsSavedAndTakesEffectAtOnce()
	{
		BootToTitle();
		Click("Landing/Options");
		Click("OptionsMenu/Language");
		Assert.True(Host.Find("LanguageMenu/English").GetComponent<UIToggle>().value);

		Click("LanguageMenu/Russian");
		Assert.Equal("Russian", OptionsManager.GetLanguage());
		Assert.Equal("Да", ServiceManager.Localise("Yes"));
		Assert.Equal("ru-RU", ServiceManager.cultureInfo.Name);
		Assert.False(Host.Find("LanguageMenu/English").GetComponent<UIToggle>().value);

		// The chosen language stays ticked when its button is clicked again.
		Click("LanguageMenu/Russian");
		Assert.True(Host.Find("LanguageMenu/Russian").GetComponent<UIToggle>().value);
		Assert.Equal("Russian", OptionsManager.GetLanguage());
	}
}
