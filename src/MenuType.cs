using UnityEngine;

/// <summary>
/// Every menu the two roots can open. The values are stored in scenes and sent to analytics.
/// </summary>
public enum MenuType {
	Landing,
	LeagueSelect,
	League,
	PlaneSelect,
	Options,
	LanguageSelect,
	InputTrap,
	Credits,
	Pause,
	EventOver,
	Dialog
}
