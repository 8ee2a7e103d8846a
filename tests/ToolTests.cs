/*
 * Exercises the game's utility code inside the engine harness inherited from EngineTest. Each fact
 * builds its own objects, often between Runtime.BeginBuild and EndBuild, then advances simulated
 * time with Frames, RunUntil or Runtime.Step before it asserts. Near compares vectors by distance
 * rather than by exact equality, and the RunUntil override passes a sixty-second limit to the
 * inherited wait. The later facts boot to the title scene with BootToTitle and drive menus through
 * GUI and UICamera clicks, so they rely on game assets such as League1 and League1Race being
 * loadable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MiniXML;
using UnityEngine;
using Xunit;

/// The curves, helpers and small effects the game's code offers.
public class ToolTests : EngineTest
{
	/// <summary>
	/// Passes only when the distance is strictly below tolerance, so a zero tolerance can never
	/// pass. The message prints both vectors.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual, float tolerance)
	{
		Assert.True((expected - actual).magnitude < tolerance, "expected " + expected + " but was " + actual);
	}

	// Races run long: their waits allow a minute.
	static new void RunUntil(Func<bool> done, float limit = 60f) { EngineTest.RunUntil(done, limit); }

	[Fact]
	public void PolyCurvePassesSmoothlyThroughItsControlPointsInItsParentsSpace()
	{
		var parent = new GameObject("Deform").transform;
		// Moving the parent ten along x checks that UpdatePoints places the control points in the
		// parent's space: local zero becomes (10,0,0) and local (10,0,10) becomes (20,0,10).
		parent.position = new Vector3(10, 0, 0);
		var curve = new PolyCurve();
		curve.controlPoints = new List<Vector3> { Vector3.zero, new Vector3(0, 0, 10), new Vector3(10, 0, 10) };
		curve.UpdatePoints(parent);

		List<Vector3> points = curve.GetPoints();
		Near(new Vector3(10, 0, 0), points[0], 1e-4f);
		Near(new Vector3(20, 0, 10), points[points.Count - 1], 1e-4f);
		Assert.Contains(points, p => (p - new Vector3(10, 0, 10)).magnitude < 1e-4f);
		// Smoothness is measured as the turn between consecutive segments, which must stay under
		// twice subdivisionAngle. Starting at 2 makes sure both segments exist.
		for (int i = 2; i < points.Count; i++)
			Assert.True(Vector3.Angle(points[i - 1] - points[i - 2], points[i] - points[i - 1]) < 2f * curve.subdivisionAngle);
		// Rounding the corner is longer than the two straight legs, and symmetric about it.
		Assert.InRange(curve.CurveLength, 20.1f, 22f);
		// Both legs are ten long, so the corner lies halfway by arc length. The 0.2 tolerance
		// allows for sampling along the rounded path.
		Near(new Vector3(10, 0, 10), curve.GetPointAtDistance(curve.CurveLength / 2f), 0.2f);

		// With no control points the curve still holds two points two units apart along local z.
		// Sampling at 5, past its length of 2, returns the end at (10,0,2).
		curve.controlPoints.Clear();
		curve.UpdatePoints(parent);
		Assert.Equal(2, curve.PointCount);
		Assert.Equal(2f, curve.CurveLength, 4);
		Near(new Vector3(10, 0, 2), curve.GetPointAtDistance(5f), 1e-4f);
	}

	[Fact]
	public void AMExtensionsSearchHierarchiesAndListsAsTheGameUsesThem()
	{
		var root = new GameObject("Root");
		var a = new GameObject("A");
		a.transform.parent = root.transform;
		var deep = new GameObject("Target");
		deep.transform.parent = a.transform;
		// A second object named Target hangs directly under the root, after A. This lets the Deep
		// and Shallow searches be told apart by which match they return.
		var direct = new GameObject("Target");
		direct.transform.parent = root.transform;
		BoxCollider deepBox = deep.AddComponent<BoxCollider>();
		BoxCollider directBox = direct.AddComponent<BoxCollider>();

		// Deep returns the Target nested under A rather than the later direct child, so it
		// descends into A first. Shallow returns the direct child.
		Assert.Same(deep.transform, root.transform.FindInChildren("Target", AMExtensions.SearchMode.Deep));
		Assert.Same(direct.transform, root.FindInChildren("Target", AMExtensions.SearchMode.Shallow));
		// The search starts below the object it is called on, so the root's own name does not
		// match.
		Assert.Null(root.transform.FindInChildren("Root", AMExtensions.SearchMode.Deep));
		Assert.Same(deepBox, root.FindComponentInChildren<BoxCollider>(AMExtensions.SearchMode.Deep));
		// The direct child carries a BoxCollider, yet the Shallow component searches find nothing.
		// Deep lists the nested collider before the direct one.
		Assert.Null(root.transform.FindComponentInChildren<BoxCollider>(AMExtensions.SearchMode.Shallow));
		Assert.Equal(new List<BoxCollider> { deepBox, directBox }, root.transform.FindComponents<BoxCollider>(AMExtensions.SearchMode.Deep));
		Assert.Empty(root.FindComponents<BoxCollider>(AMExtensions.SearchMode.Shallow));

		// This collider is added only now, so none of the searches above could have returned it.
		BoxCollider rootBox = root.AddComponent<BoxCollider>();
		// The parent search includes the starting object, so deep's own collider comes before the
		// root's.
		Assert.Same(deepBox, deep.transform.FindComponentInParents<BoxCollider>());
		// A has no collider, so the search climbs to the root. Asking for the base type Collider
		// still matches the BoxCollider.
		Assert.Same(rootBox, a.transform.FindComponentInParents<Collider>());
		Assert.Equal(new List<BoxCollider> { deepBox, rootBox }, deep.transform.FindComponentsInParents<BoxCollider>());
		Assert.Null(a.transform.FindComponentInParents<Camera>());

		var list = new List<int> { 1, 2, 3, 4 };
		// Shuffle's order is random, so sorting afterwards checks only that the same elements
		// remain.
		list.Shuffle();
		list.Sort();
		Assert.Equal(new List<int> { 1, 2, 3, 4 }, list);
		Assert.Equal(1, list.GetFirst());
		Assert.Equal(4, list.GetLast());
		// NextWrapped(3) from the last index wraps to index 0, giving 1. PrevWrapped(0) wraps to
		// the last index, giving 4.
		Assert.Equal(1, list.NextWrapped(3));
		Assert.Equal(4, list.PrevWrapped(0));
		// The result is a fraction of one, 3 of 4 giving 0.75, not a value out of 100.
		Assert.Equal(0.75f, 3.PercentageOf(4));
		Assert.Throws<ArgumentOutOfRangeException>(() => new List<int>().GetLast());
		// The rgb channels move halfway from white to clear, but with false the alpha stays at
		// white's 1.
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1f), Color.white.Blend(Color.clear, 0.5f, false));
	}

	[Fact]
	public void MiniXMLBuildsATreeAndWritesItIndentedWithItsAttributes()
	{
		// Passing a parent to the constructor appends the node to that parent's Children. Passing
		// null makes a root.
		var league = new XMLElement("league", null);
		league.Attributes["id"] = "1";
		var race = new XMLElement("event", league);
		race.Attributes["type"] = "race";
		new XMLElement("reward", race);
		var gate = new XMLElement("event", league);

		Assert.Same(league, gate.Parent);
		Assert.Equal(new List<XMLNode> { race, gate }, league.Children);
		Assert.Equal("race", race.Attributes["type"]);
		// Without the flag only the bare element name is written, despite the attribute and
		// children. With true the whole tree is written: a tab per depth, quoted attributes,
		// childless elements closed as "<name />", and a trailing newline.
		Assert.Equal("<league/>", league.ToXMLString());
		Assert.Equal("<league id=\"1\">\n\t<event type=\"race\">\n\t\t<reward />\n\t</event>\n\t<event />\n</league>\n", league.ToXMLString(true));

		// Text nodes attach to their parent on construction too, and are written on their own
		// indented line.
		var title = new XMLText("Canyon Run", gate);
		Assert.Equal(XMLNodeType.Text, gate.Children[0].type);
		Assert.Equal("Canyon Run", title.value);
		Assert.Null(title.Children);
		Assert.Contains("\t<event>\n\t\tCanyon Run\n\t</event>\n", league.ToXMLString(true));
		// Text nodes cannot take children: constructing one under title throws
		// NullReferenceException.
		Assert.Throws<NullReferenceException>(() => new XMLText("nested", title));
	}

	[Fact]
	public void MiniJsonExtensionsRoundTripAndRefuseTheWrongRoot()
	{
		var table = new Hashtable { { "coins", 500 }, { "items", new ArrayList { "a", "b" } } };
		Hashtable back = table.toJson().hashtableFromJson();
		// The parsed number may come back as another numeric type, so it is converted before
		// comparing.
		Assert.Equal(500, Convert.ToInt32(back["coins"]));
		Assert.Equal(new ArrayList { "a", "b" }, (ArrayList)back["items"]);
		Assert.Equal("x", new Dictionary<string, string> { { "id", "x" } }.toJson().hashtableFromJson()["id"]);
		Assert.Equal(2, "[1, 2]".arrayListFromJson().Count);
		// The parsers return null instead of throwing, both for a root of the other kind and for
		// malformed text.
		Assert.Null("[1, 2]".hashtableFromJson());
		Assert.Null("{\"a\": 1}".arrayListFromJson());
		Assert.Null("{broken".hashtableFromJson());
	}

	[Fact]
	public void DrawLineAntiAliasesByCoverageInEitherDirection()
	{
		var texture = new Texture2D(8, 8);
		// The line is horizontal on row 2 and runs from x=1 to 5.25, so the interior pixels are
		// fully covered.
		GUITools.DrawLine(texture, new Vector2(1, 2), new Vector2(5.25f, 2), Color.red);
		Assert.Equal(new Color(1, 0, 0, 1), texture.GetPixel(3, 2));
		Assert.Equal(0f, texture.GetPixel(3, 3).a);
		// The end pixels are covered from their centre's half-pixel edge to the line's end.
		Assert.Equal(0.5f, texture.GetPixel(1, 2).a, 3);
		// Worked: pixel 1 spans 0.5 to 1.5 and the line starts at 1, leaving 0.5. Pixel 5 spans
		// 4.5 to 5.5 and the line ends at 5.25, leaving 0.75.
		Assert.Equal(0.75f, texture.GetPixel(5, 2).a, 3);

		// Steep and drawn downwards: traced along y, written back in its own column.
		GUITools.DrawLine(texture, new Vector2(6, 5), new Vector2(6, 1), Color.blue);
		// Only rows 2 to 4 are checked, leaving out the end rows. The neighbouring column must
		// stay untouched.
		for (int y = 2; y <= 4; y++)
		{
			Assert.Equal(Color.blue, texture.GetPixel(6, y));
			Assert.Equal(0f, texture.GetPixel(7, y).a);
		}

		// Half way between rows, the pixel is shared evenly.
		GUITools.DrawLine(texture, new Vector2(0, 4), new Vector2(4, 6), Color.green);
		// The slope is one half from (0,4), so at x=1 the line sits at y=4.5. Rows 4 and 5 each
		// get alpha 0.5.
		Assert.Equal(0.5f, texture.GetPixel(1, 4).a, 3);
		Assert.Equal(0.5f, texture.GetPixel(1, 5).a, 3);
	}

	[Fact]
	public void AnEffectsTransitionsBlendTheirTargetsByTimeInTheEffectsColourEvenWhileHidden()
	{
		AnimationCurve linear = AnimationCurve.Linear(0, 0, 1, 1);
		var fx = new GameObject("Effect");
		FXController controller = fx.AddComponent<FXController>();
		var glow = new GameObject("Glow");
		glow.transform.parent = fx.transform;
		var renderer = glow.AddComponent<MeshRenderer>();
		renderer.sharedMaterial = new Material(Shader.Find("Glow"));
		renderer.sharedMaterial.SetFloat("_Intensity", 0f);
		var colour = glow.AddComponent<MaterialColorTransition>();
		colour.curve = linear;
		colour.SetColors(Color.clear, Color.white);
		colour.renderers = new Renderer[] { renderer };
		colour.useDefaultColorProperty = true;
		colour.propertyName = "_TintColor";
		var intensity = glow.AddComponent<MaterialFloatTransition>();
		intensity.curve = linear;
		intensity.propertyName = "_Intensity";
		// Intensity runs from 0 to 2 along the linear curve, so time 0.5 gives 1.
		intensity.one = 2f;
		intensity.renderers = new Renderer[] { renderer };

		var sparks = new GameObject("Sparks");
		sparks.transform.parent = fx.transform;
		// Sparks starts inactive and Hide deactivates the root. The asserts below show SetTime
		// still reaches these components.
		sparks.SetActive(false);
		ParticleSystem particles = sparks.AddComponent<ParticleSystem>();
		var particleColour = sparks.AddComponent<ParticleSystemColorTransition>();
		particleColour.curve = linear;
		particleColour.SetColors(Color.clear, Color.white);
		particleColour.particleSystems = new[] { particles };
		TrailRenderer trail = sparks.AddComponent<TrailRenderer>();
		var size = sparks.AddComponent<TrailSizeTransition>();
		size.curve = linear;
		size.zero = new TrailSizeTransition.TrailSize { startSize = 1f, endSize = 0f };
		// Start width runs from 1 to 3 and end width from 0 to 1, so at 0.5 they are 2 and 0.5.
		size.one = new TrailSizeTransition.TrailSize { startSize = 3f, endSize = 1f };
		size.trails = new[] { trail };
		var length = sparks.AddComponent<TrailTimeTransition>();
		length.curve = linear;
		// Trail time runs from 0.5 to 1.5, giving 1 at half time.
		length.zero = 0.5f;
		length.one = 1.5f;
		length.trails = new[] { trail };

		// The colour is set before the time, while the whole effect is hidden.
		controller.Hide();
		controller.SetColor(Color.red);
		controller.SetTime(0.5f);
		Assert.False(fx.activeSelf);
		// Clear to white at 0.5 would be grey at half alpha. The asserted value keeps red's rgb
		// with the blended alpha 0.5.
		Assert.Equal(new Color(1, 0, 0, 0.5f), renderer.material.color);
		Assert.Equal(1f, renderer.material.GetFloat("_Intensity"));
		Assert.Equal(new Color(1, 0, 0, 0.5f), particles.startColor);
		Assert.Equal(2f, trail.startWidth);
		Assert.Equal(0.5f, trail.endWidth);
		Assert.Equal(1f, trail.time);
		controller.Show();
		Assert.True(fx.activeSelf);
	}

	[Fact]
	public void ColourShifterTweensTheBarToEachNewColourInTurn()
	{
		Runtime.BeginBuild();
		var bar = new GameObject("TitleBar");
		UISprite sprite = bar.AddComponent<UISprite>();
		// The tween lasts 0.3 s, so each 0.5 s wait below gives it time to finish before the
		// colour is read.
		bar.AddComponent<TweenColor>().duration = 0.3f;
		// With disableOnHide off, the bar must still be active after all three shifts, as the last
		// assert checks.
		bar.AddComponent<TweenToggle>().disableOnHide = false;
		ColourShifter shifter = bar.AddComponent<ColourShifter>();
		Runtime.EndBuild();
		Frames(0.1f);

		foreach (Color colour in new[] { Color.red, Color.blue, Color.green })
		{
			shifter.Shift(colour);
			Frames(0.5f);
			Assert.Equal(colour, sprite.color);
		}
		Assert.True(bar.activeSelf);
	}

	[Fact]
	public void RotatorTurnsAtItsSpeedAboutEachChosenAxis()
	{
		Rotator spinner = new GameObject("Spinner").AddComponent<Rotator>();
		spinner.speed = 90f;
		spinner.y = true;
		Rotator tipper = new GameObject("Tipper").AddComponent<Rotator>();
		tipper.speed = 90f;
		tipper.x = true;
		Frames(1f);
		// At 90 degrees a second, one second is a quarter turn about y, carrying forward from +z
		// to +x.
		Near(Vector3.right, spinner.transform.forward, 0.05f);
		// X turns about Vector3.left, so a positive speed lifts the nose.
		Near(Vector3.up, tipper.transform.forward, 0.05f);
	}

	[Fact]
	public void PlaneCameraManagerTurnsSmoothlyTowardTheTargetItIsGiven()
	{
		Runtime.BeginBuild();
		PlaneCameraManager manager = new GameObject("MenuCamera").AddComponent<PlaneCameraManager>();
		manager.defaultPosition = new GameObject("Default").transform;
		manager.defaultPosition.position = new Vector3(0, 0, 10);
		manager.dragViewPivot = new GameObject("Pivot").transform;
		Runtime.EndBuild();
		// Right after the build the camera looks along +z.
		Near(Vector3.forward, manager.transform.forward, 1e-3f);

		Transform plane = new GameObject("Plane").transform;
		plane.position = new Vector3(10, 0, 0);
		manager.LookAt(plane);
		Frames(0.1f);
		// After 0.1 s forward has begun swinging toward x but has not arrived, so the turn is
		// gradual rather than a snap.
		Assert.InRange(manager.transform.forward.x, 0.05f, 0.9f);
		Frames(2f);
		// Two more seconds let the camera settle facing the plane at +x.
		Near(Vector3.right, manager.transform.forward, 0.01f);
	}

	[Fact]
	public void BillboardTakesTheDefaultLayerCamerasRotationOrWarnsWithoutOne()
	{
		Billboard lone = new GameObject("Lone").AddComponent<Billboard>();
		Frames(0.1f);
		// With no camera on the Default layer only a warning is logged. The check at the end shows
		// lone does not pick up a camera added later.
		Assert.Contains("Could not find camera on layer Default for billboard", log.ToString());

		Camera camera = new GameObject("Camera").AddComponent<Camera>();
		camera.transform.rotation = Quaternion.Euler(20, 130, 0);
		Billboard sign = new GameObject("Sign").AddComponent<Billboard>();
		Frames(0.1f);
		Assert.Equal(camera.transform.rotation, sign.transform.rotation);
		Assert.Equal(Quaternion.identity, lone.transform.rotation);
	}

	[Fact]
	public void FloaterHopsBetweenPointsAHundredToAHundredAndFiftyUnitsFromItsStart()
	{
		Runtime.BeginBuild();
		var rock = new GameObject("Rock");
		rock.transform.localPosition = new Vector3(0, 500, 0);
		rock.AddComponent<Floater>().floatCurve = AnimationCurve.Linear(0, 0, 1, 1);
		Runtime.EndBuild();
		// One step after the build leaves the rock at its starting position.
		Runtime.Step(Host.FrameTime);
		Assert.Equal(new Vector3(0, 500, 0), rock.transform.localPosition);

		Vector3 last = rock.transform.localPosition;
		// Each 20 s wait must find the rock 100 to 150 from its start, with 99 and 151 as margins,
		// and more than 1 away from its previous spot.
		for (int hop = 0; hop < 3; hop++)
		{
			Frames(20f);
			Assert.InRange((rock.transform.localPosition - new Vector3(0, 500, 0)).magnitude, 99f, 151f);
			Assert.True((rock.transform.localPosition - last).magnitude > 1f);
			last = rock.transform.localPosition;
		}
	}

	[Fact]
	public void SkyCamerasFollowTheirCameraAtAFractionOfItsMovement()
	{
		var sky = new GameObject("RaceSky");
		sky.AddComponent<Camera>();
		SkyCamera raceSky = sky.AddComponent<SkyCamera>();
		// DontDestroyOnLoad keeps the race sky through the scene loads below. It begins disabled.
		UnityEngine.Object.DontDestroyOnLoad(sky);
		Assert.False(raceSky.enabled);

		BootToTitle();
		TitleSkyCamera titleSky = UnityEngine.Object.FindObjectOfType<TitleSkyCamera>();
		// The title sky sits at a tenth of its target camera's position and copies that camera's
		// rotation.
		Near(titleSky.targetCamera.transform.position * 0.1f, titleSky.transform.localPosition, 1e-3f);
		Assert.Equal(titleSky.targetCamera.transform.rotation, titleSky.transform.rotation);

		ProfileManager.hasPlayedRace = true;
		PlayState.current.SetActiveEvent(GameAssets.Get<AbstractEvent>("League1Race"));
		TitleUI.LoadEvent();
		// Loading the event enables the race sky, and RunUntil waits up to a minute for it.
		RunUntil(() => raceSky.enabled);
		Frames(0.5f);
		Camera race = RacerCamera.Instance.camera;
		Near(race.transform.position * 0.1f, sky.transform.localPosition, 1e-3f);
		Assert.True(Quaternion.Angle(race.transform.rotation, sky.transform.rotation) < 0.01f);
		Assert.Equal(race.fieldOfView, sky.GetComponent<Camera>().fieldOfView);

		// Back in the title scene, the race sky is disabled again.
		Application.LoadLevel("TitleRoot");
		Frames(0.5f);
		Assert.False(raceSky.enabled);
	}

	[Fact]
	public void GameManagersOptionsButtonOpensTheOptionsMenu()
	{
		BootToTitle();
		new GameObject("GameManager").AddComponent<GameManager>();
		Frames(0.5f);
		// No menu is open until the Options click.
		Assert.Null(UIMenuRoot.Global.activeMenu);
		GUI.ClickGUI("Options");
		Frames(1f);
		Assert.Equal(MenuType.Options, UIMenuRoot.Global.activeMenu.type);
	}

	[Fact]
	public void DevLeagueHelperArrowKeysWalkTheLeagueMap()
	{
		BootToTitle();
		League league = GameAssets.Get<League>("League1");
		// The league's first event is marked complete before the map opens.
		ProfileManager.CompleteEvent(league, league.events[0], EventResultType.OneStar);
		UICamera.Click(Host.Find("Landing/Play"));
		Frames(1f);
		UICamera.Click(Host.Find("LeagueSelect/Play"));
		RunUntil(() => UnityEngine.Object.FindObjectOfType<LeagueMapController>() != null);
		Frames(1f);
		LeagueMapController map = UnityEngine.Object.FindObjectOfType<LeagueMapController>();
		// The map's own keyboard navigation is held off, so the moves are the helper's.
		ControlManager.BlockInput();
		new GameObject("Dev").AddComponent<DevLeagueHelper>().controller = map;
		NodeController start = map.currentNode;

		// Left moves to start's left node and right returns. Down leaves the node unchanged and
		// shows notAllowedTween instead.
		PressKey(KeyCode.LeftArrow);
		Assert.Same(start.nodeLeft, map.currentNode);
		PressKey(KeyCode.RightArrow);
		Assert.Same(start, map.currentNode);
		PressKey(KeyCode.DownArrow);
		Assert.Same(start, map.currentNode);
		Assert.True(start.notAllowedTween.isShown);
	}

	[Fact]
	public void LeaderboardEditorMakesUpOneBoardPerEventAndKeepsSubmittedScoresAsHundredths()
	{
		League league = GameAssets.Get<League>("League1");
		AbstractEvent race = league.events[0];
		var editor = new LeaderboardEditor();
		int completions = 0;
		editor.onSyncAllComplete += () => completions++;

		// Without a league, Sync neither makes a board nor fires onSyncAllComplete.
		editor.Sync(null, race);
		Assert.Equal(0, completions);
		Assert.Null(editor.Get(race.leaderboardId));

		editor.Sync(league, race);
		Leaderboard board = editor.Get(race.leaderboardId);
		// The first Sync with a league makes up 25 entries valued 1 to 100. The second Sync keeps
		// the same board, and each of the two fires the event once.
		Assert.Equal(25, board.entries.Count);
		Assert.All(board.entries.Values, e => Assert.InRange(e.value, 1f, 100f));
		editor.Sync(league, race);
		Assert.Same(board, editor.Get(race.leaderboardId));
		Assert.Equal(2, completions);

		// A score of 12.345 is stored in PlayerPrefs as the string "1234", keyed by the
		// BOGUS_LEADERBOARD_ prefix and the board id.
		editor.Submit(league, race, 12.345f);
		Assert.Equal("1234", PlayerPrefs.GetString("BOGUS_LEADERBOARD_" + race.leaderboardId));
	}
}
