/*
 * Static shortcuts that open and close menus on UIMenuRoot.Global and run its fader with a black
 * colour and default timings. EventOver stores the result in PlayState before opening the menu, so
 * the results screen can read it as it opens.
 */
using UnityEngine;
using System;

public static class GlobalUI {
	
	public static void Options () {
		UIMenuRoot.Global.Open(MenuType.Options);
	}
	public static void LanguageSelect () {
		UIMenuRoot.Global.Open(MenuType.LanguageSelect);
	}
	public static void InputTrap () {
		UIMenuRoot.Global.Open(MenuType.InputTrap);
	}
	public static void Credits () {
		UIMenuRoot.Global.Open(MenuType.Credits);
	}
	
	public static void Pause () {
		UIMenuRoot.Global.Open(MenuType.Pause);
	}
	
	public static void EventOver (EventResult eventResult) {
		PlayState.current.SetEventResult(eventResult);

        UIMenuRoot.Global.Open(MenuType.EventOver);
	}
	
	public static void Back (bool immediate = false) {
		UIMenuRoot.Global.CloseActive(immediate);
	}
	
	public static void FadeIn (float duration, float delay, Action callback = null) {
		UIMenuRoot.Global.fader.FadeIn(Color.black, duration, delay, callback, null);
	}
	
	public static void FadeIn (Action callback = null) {
		// By default, the fade-in lasts 0.4 s and starts after a 0.3 s delay.
		UIMenuRoot.Global.fader.FadeIn(Color.black, 0.4f, 0.3f, callback, null);
	}
	
	public static void FadeOut (float duration, Action callback = null) {
		UIMenuRoot.Global.fader.FadeOut(Color.black, duration, callback, null);
	}
	public static void FadeOut (Action callback = null) {
		// By default, the fade-out lasts 0.4 s with no delay.
		UIMenuRoot.Global.fader.FadeOut(Color.black, 0.4f, callback, null);
	}
	
	public static void FadeOutIn (Action onFadeOut = null, Action onClick = null) {
		// This overload fixes the colour to black and the duration to 0.4 s.
		UIMenuRoot.Global.fader.FadeOutIn(Color.black, 0.4f, onFadeOut, onClick);
	}

	public static void FadeOutIn (Color colour, float duration, Action onFadeOut = null, Action onClick = null) {
		UIMenuRoot.Global.fader.FadeOutIn(colour, duration, onFadeOut, onClick);
	}

    public static bool isOpen {
        get { return UIMenuRoot.Global.isOpen; }
    }

}
