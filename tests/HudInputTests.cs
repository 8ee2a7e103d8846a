/*
 * Tests of menu and HUD input built straight from new GameObjects, with no scene loaded. The tests
 * cover which ControlGroup holds the focus, how ControlManager sends key presses only to that
 * group, how ControlElement neighbours move the selection, and how UIInputBinding and the tilt
 * feed the steering control in each ControlMode. Frames advance through Runtime.Step, so a press
 * made with PressKey is seen during the frame it is held.
 */
using System.Collections.Generic;
using InControl;
using UnityEngine;
using Xunit;

/// <summary>
/// Records, in order, each back, action or click message that reaches its object, so a test can
/// assert which object a press reached.
/// </summary>
public class PressProbe : MonoBehaviour
{
	public List<string> got = new List<string>();
	void OnPressBack() { got.Add("Back"); }
	void OnPressAction() { got.Add("Action"); }
	void OnClick() { got.Add("Click"); }
}

public class HudInputTests : EngineTest
{
	/// <summary>
	/// Builds a bare object holding one component, optionally under a parent, so each test sets up
	/// its own groups and elements.
	/// </summary>
	static T Make<T>(string name, Transform parent = null) where T : Component
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		return go.AddComponent<T>();
	}

	[Fact]
	public void FocusMovesToTheNewGroupAndDiscardGivesItBack()
	{
		var hud = Make<ControlGroup>("HUD");
		var pause = Make<ControlGroup>("Pause");
		var dialog = Make<ControlGroup>("Dialog");

		hud.Focus();
		// Focusing a second group takes the focus away from the first, and the groups form a stack
		// that Discard pops.
		pause.Focus();
		Assert.True(pause.isFocused);
		Assert.False(hud.isFocused);

		pause.Discard();
		Assert.Same(hud, ControlGroup.focused);

		// Discarding a group below the top leaves the focus where it is, and it is not returned to later.
		pause.Focus();
		dialog.Focus();
		pause.Discard();
		Assert.True(dialog.isFocused);
		dialog.Discard();
		Assert.Same(hud, ControlGroup.focused);

		// A destroyed group gives the focus back too.
		pause.Focus();
		Object.DestroyImmediate(pause.gameObject);
		Assert.Same(hud, ControlGroup.focused);
	}

	[Fact]
	public void KeyPressReachesOnlyTheFocusedGroupUnlessInputIsBlocked()
	{
		Make<ControlManager>("Input");
		var hud = Make<PressProbe>("HUD");
		var pause = Make<PressProbe>("Pause");
		hud.gameObject.AddComponent<ControlGroup>().Focus();
		pause.gameObject.AddComponent<ControlGroup>().Focus();
		Runtime.Step(Host.FrameTime);

		// The press is held for a single frame, and only the focused pause group gets Back.
		PressKey(KeyCode.Escape, Host.FrameTime);
		Assert.Equal(new[] { "Back" }, pause.got);
		Assert.Empty(hud.got);

		pause.GetComponent<ControlGroup>().Discard();
		PressKey(KeyCode.Escape, Host.FrameTime);
		Assert.Equal(new[] { "Back" }, hud.got);

		// While input is blocked, a press held for a frame never counts as pressed, and the count
		// after release shows that it is not delivered late either.
		ControlManager.BlockInput();
		Input.SetKey(KeyCode.Escape, true);
		Runtime.Step(Host.FrameTime);
		Assert.False(ControlManager.Instance.wasPressed(ControlInput.Back));
		Input.SetKey(KeyCode.Escape, false);
		Runtime.Step(Host.FrameTime);
		ControlManager.ReleaseInput();
		Assert.Single(hud.got);
	}

	[Fact]
	public void DirectionsMoveTheSelectionThroughNeighboursAndActionActivatesIt()
	{
		Make<ControlManager>("Input");
		var group = Make<ControlGroup>("Menu");
		var menu = group.gameObject.AddComponent<PressProbe>();
		var play = Make<ControlElement>("Play", group.transform);
		var options = Make<ControlElement>("Options", group.transform);
		var optionsProbe = options.gameObject.AddComponent<PressProbe>();
		var hidden = Make<ControlElement>("Hidden", group.transform);
		hidden.gameObject.SetActive(false);
		// An element outside any group is never selected and lets the action press pass.
		Make<ControlElement>("Loose");
		play.defaultSelection = true;
		// The down neighbour is the inactive element, which lets the second down press test that
		// inactive elements are skipped.
		play.neighbours = new ControlElement.Neighbours { right = options, down = hidden };
		options.clickOnActivate = true;
		group.Focus();
		Runtime.Step(Host.FrameTime);

		// With nothing selected, the first direction selects the default element.
		PressKey(KeyCode.DownArrow, Host.FrameTime);
		Assert.Same(play, group.currentElement);
		// An inactive neighbour is not selected.
		PressKey(KeyCode.DownArrow, Host.FrameTime);
		Assert.Same(play, group.currentElement);
		PressKey(KeyCode.RightArrow, Host.FrameTime);
		Assert.True(options.isSelected);

		// With clickOnActivate set, Action on the selected element sends it a click, and the
		// group's own probe still gets Action.
		PressKey(KeyCode.Return, Host.FrameTime);
		Assert.Equal(new[] { "Click" }, optionsProbe.got);
		Assert.Equal(new[] { "Action" }, menu.got);
	}

	[Fact]
	public void ControlModeSwitchesBetweenTouchAndTiltSources()
	{
		var manager = Make<ControlManager>("Input");
		var left = Make<UIInputBinding>("Left");
		left.device = ControlManager.SoftControlDevice.SoftButtons;
		left.control = ControlManager.SoftControlType.Left;

		// Touch: the held on-screen button steers left, and tilting does nothing.
		manager.SetDeviceControlMode(ControlMode.Tap);
		left.SendMessage("OnPress", true);
		// This tilt is set during Tap mode to show that it has no effect there, since the steering
		// value comes only from the held button.
		Input.acceleration = new Vector3(0f, -0.3f, 0f);
		Runtime.Step(Host.FrameTime);
		Assert.Equal(-1f, InputManager.ActiveDevice[InputControlType.None].Value);

		// Tilt: the held press is dropped and new ones are ignored; the tilt steers, scaled by the sensitivity option.
		Input.acceleration = Vector3.zero;
		manager.SetDeviceControlMode(ControlMode.Tilt);
		left.SendMessage("OnPress", true);
		Runtime.Step(Host.FrameTime);
		Assert.False(InputManager.Devices.Exists(d => d[InputControlType.Left].IsPressed || d[InputControlType.None].Value != 0f));
		OptionsManager.SetTiltSensativity(2f);
		Input.acceleration = new Vector3(0f, -0.3f, 0f);
		Runtime.Step(Host.FrameTime);
		// A tilt of 0.3 at sensitivity 2 gives a steering value of 0.6, compared to three decimal
		// places.
		Assert.Equal(0.6f, InputManager.ActiveDevice[InputControlType.None].Value, 3);

		manager.SetDeviceControlMode(ControlMode.None);
		Runtime.Step(Host.FrameTime);
		// In None mode neither source steers, so the value falls back to zero.
		Assert.Equal(0f, InputManager.ActiveDevice[InputControlType.None].Value);
		Input.ResetInputAxes();
	}
}
