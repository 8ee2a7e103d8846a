using System;
using UnityEngine;
using Xunit;

/// The race HUD through the host's scenes: the game booted, its event loaded, the HUD driven.
public class HudRaceTests : EngineTest
{
	static RaceController LoadEvent()
	{
		Scenes.Register();
		Application.LoadLevel(Scenes.First);
		RunUntil(() => UIMenuRoot.Title != null && UIMenuRoot.Title.activeMenu != null);
		// Skips the first race's choice between touch and tilt.
		ProfileManager.hasPlayedRace = true;
		TitleUI.LoadEvent();
		RunUntil(() => RaceController.Instance != null && RaceController.Instance.state == RaceControllerState.PreStart);
		return RaceController.Instance;
	}

	[Fact]
	public void DismissingTheEventDetailsStartsACountdownThatEndsInRacing()
	{
		RaceController race = LoadEvent();
		var details = UnityEngine.Object.FindObjectOfType<EventDetailsHUD>();
		var countdown = UnityEngine.Object.FindObjectOfType<CountdownHUD>();
		Frames(3f);
		Assert.Equal(RaceControllerState.PreStart, race.state);

		UICamera.Click(details.gameObject);
		Runtime.Step(Host.FrameTime);
		Assert.Equal(RaceControllerState.Countdown, race.state);
		Frames(2.5f);
		Assert.Equal(RaceControllerState.Countdown, race.state);
		Assert.Equal("1", countdown.label.text);

		Frames(1f);
		Assert.Equal(RaceControllerState.Racing, race.state);
		Assert.Same(HUDController.Instance.GetComponent<ControlGroup>(), ControlGroup.focused);
		Frames(2f);
		Assert.False(details.gameObject.activeInHierarchy);
		Assert.False(countdown.gameObject.activeInHierarchy);
	}

	[Fact]
	public void TheKeyboardDismissesTheDetailsAndBackPausesTheRace()
	{
		RaceController race = LoadEvent();
		// Back during the intro reaches only the intro's group, which has no use for it.
		PressKey(KeyCode.Escape, Host.FrameTime);
		Assert.Equal(1f, Time.timeScale);

		PressKey(KeyCode.Return, Host.FrameTime);
		Assert.Equal(RaceControllerState.Countdown, race.state);
		Frames(4f);
		Assert.Equal(RaceControllerState.Racing, race.state);

		PressKey(KeyCode.Escape, Host.FrameTime);
		Assert.True(race.IsPaused);
		Assert.Equal(0f, Time.timeScale);
	}
}
