// Stand-in for the Native Dialogs plugin: shows its message box on the host's output and answers with the button the host presses (Answer).
using System;
using UnityEngine;

public class NativeDialogs
{
	static NativeDialogs instance;
	string[] buttons;
	Action<string> callback;

	public static NativeDialogs Instance { get { return instance ?? (instance = new NativeDialogs()); } }

	public static bool IsOpen { get { return Instance.callback != null; } }

	public void ShowMessageBox(string title, string message, string[] buttons, bool cancellable, Action<string> callback)
	{
		this.buttons = buttons;
		this.callback = callback;
		Runtime.Out.WriteLine("[Native dialog] " + title);
		Runtime.Out.WriteLine("  " + message);
		Runtime.Out.WriteLine("  buttons: [" + string.Join("] [", buttons) + "]");
	}

	// The host presses a button by its text (case ignored); the game's callback gets the button's own text.
	public static void Answer(string buttonText)
	{
		NativeDialogs box = Instance;
		string button = box.callback == null ? null : Array.Find(box.buttons, b => string.Equals(b, buttonText, StringComparison.OrdinalIgnoreCase));
		if (button == null)
		{
			Runtime.Out.WriteLine(box.callback == null ? "[Native dialog] no dialog is open" : "[Native dialog] no button '" + buttonText + "'");
			return;
		}
		Action<string> answer = box.callback;
		box.callback = null;
		Runtime.Out.WriteLine("[Native dialog] pressed '" + button + "'");
		answer(button);
	}
}
