using UnityEngine;

/// <summary>
/// The language select menu: its LanguageButtons act as one radio group. Choosing one saves the
/// language and refreshes it at once.
/// </summary>
public class LanguageUIController : MonoBehaviour {
	LanguageButton[] buttons;
	bool updating;

	void Awake() {
		buttons = GetComponentsInChildren<LanguageButton>(true);
		foreach (var button in buttons) {
			var b = button;
			b.GetComponent<UIToggle>().onChange.Add(new EventDelegate(() => OnButtonChange(b)));
		}
	}

	void OnMenuOpen() {
		ShowSelected(OptionsManager.GetLanguage());
	}

	void OnButtonChange(LanguageButton button) {
		if (updating) {
			return;
		}
		if (button.isSelected) {
			OptionsManager.SetLanguage(button.languageId);
			ServiceManager.RefreshLanguage();
		}
		// The chosen language stays ticked even when its own button is clicked again.
		ShowSelected(OptionsManager.GetLanguage());
	}

	void ShowSelected(string languageId) {
		updating = true;
		foreach (var button in buttons) {
			button.GetComponent<UIToggle>().value = button.languageId == languageId;
		}
		updating = false;
	}

	public void OnClick_Close() {
		GlobalUI.Back();
	}
}
