// The host's side of the engine stand-in: sets up the platform, runs frames and carries out the input commands.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Host
{
	/// <summary>
	/// Every step the host runs is 1/30 s of simulated time, so one simulated second is 30 frames.
	/// </summary>
	public const float FrameTime = 1f / 30f;

	public static void Setup(string prefsPath)
	{
		Runtime.Out = Console.Out;
		// The prefs file's directory also becomes the persistent data path, so both live side by
		// side. Scenes are registered only after both paths are set.
		PlayerPrefs.FilePath = Path.GetFullPath(prefsPath);
		Application.persistentDataPath = Path.GetDirectoryName(PlayerPrefs.FilePath);
		Scenes.Register();
	}

	public static void Wait(float seconds) { Runtime.Run(seconds, FrameTime); }

	/// <summary>
	/// Parsed with the invariant culture, so 0.5 reads the same under any locale; bad text throws
	/// FormatException.
	/// </summary>
	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// Carries out one command line; false ends the program.
	public static bool Command(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		// Everything after the first word, with its inner spaces kept, so click and press can name
		// objects whose names contain spaces.
		string rest = line.Trim().Substring(words[0].Length).Trim();
		switch (words[0])
		{
			case "wait":
				Wait(Number(words[1]));
				break;
			case "key":
				var key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1], true);
				Input.SetKey(key, true);
				// The key is held for the given seconds, or one frame by default, then released,
				// and one more frame runs so the release is seen.
				Wait(words.Length > 2 ? Number(words[2]) : FrameTime);
				Input.SetKey(key, false);
				Runtime.Step(FrameTime);
				break;
			case "tilt":
				// The game plays in landscape: tilting right lowers the device's y axis (see TiltController).
				Input.acceleration = new Vector3(Input.acceleration.x, -Number(words[1]), Input.acceleration.z);
				break;
			case "click":
			case "press":
			case "drag":
				// Drag takes its target from the second word only, since the next two words are
				// the drag vector; click and press use the whole rest.
				GameObject target = Find(words[0] == "drag" ? words[1] : rest);
				// A click that finds no object is passed to the immediate-mode GUI instead.
				if (target == null && words[0] == "click") GUI.ClickGUI(rest);
				else if (target == null) { Console.WriteLine("No active object " + rest); break; }
				else if (words[0] == "click") UICamera.Click(target);
				else if (words[0] == "drag") UICamera.Drag(target, new Vector2(Number(words[2]), Number(words[3])));
				else
				{
					// A press holds for exactly one frame before releasing.
					UICamera.Press(target, true);
					Runtime.Step(FrameTime);
					UICamera.Press(target, false);
				}
				Runtime.Step(FrameTime);
				break;
			case "answer":
				NativeDialogs.Answer(rest);
				Runtime.Step(FrameTime);
				break;
			case "screen":
				PrintScreen();
				break;
			case "quit":
				return false;
			default:
				Console.WriteLine("Unknown command: " + words[0]);
				break;
		}
		// Also stops the program when the game itself asked to quit.
		return !Runtime.quitRequested;
	}

	/// Finds the active GameObject of that name or path.
	public static GameObject Find(string nameOrPath)
	{
		GameObject go = GameObject.Find(nameOrPath);
		if (go != null) return go;
		// Falls back to scanning every transform for an exact name or a path ending in /name; the
		// slash keeps Close from matching NoClose. The first match found wins.
		return UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject)
			.FirstOrDefault(g => g.name == nameOrPath || PathOf(g).EndsWith("/" + nameOrPath));
	}

	static string PathOf(GameObject g)
	{
		return g.transform.parent == null ? g.name : PathOf(g.transform.parent.gameObject) + "/" + g.name;
	}

	public static void RunToLanding()
	{
		// Runs 30 simulated seconds of frames, about 900 steps.
		for (float t = 0f; t < 30f; t += FrameTime) Runtime.Step(FrameTime);
	}

	public static void PrintScreen()
	{
		Console.WriteLine("== scene: " + Application.loadedLevelName);
		foreach (UIMenuRoot.UIMenuRootType type in new[] { UIMenuRoot.UIMenuRootType.Title, UIMenuRoot.UIMenuRootType.Global })
		{
			UIMenuRoot root = UIMenuRoot.Get(type);
			if (root != null && root.activeMenu != null) Console.WriteLine("== " + type + " menu: " + root.activeMenu.type);
		}
		if (DialogManager.isOpen) Console.WriteLine("== dialog: " + DialogManager.Instance.titleLabel.text + " - " + DialogManager.Instance.textLabel.text);
		if (NativeDialogs.IsOpen) Console.WriteLine("== a native dialog is open");
		foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>())
			if (label.enabled && !string.IsNullOrEmpty(label.text)) Console.WriteLine("label " + PathOf(label.gameObject) + ": " + label.text);
	}
}
