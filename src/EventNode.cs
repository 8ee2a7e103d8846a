using UnityEngine;

/// <summary>
/// Map node of one league event. It is selectable once the event is unlocked and complete once it
/// has been raced; selecting it makes it the active event, and activating it goes to vehicle
/// select (asking first, once a session, before an event already raced is replayed).
/// </summary>
public class EventNode : NodeBehaviour {
	public AbstractEvent leagueEvent;

	public override bool isSelectable {
		get { return ProfileManager.isEventUnlocked(league, leagueEvent); }
	}

	public override bool isComplete {
		get { return ProfileManager.isEventComplete(league, leagueEvent); }
	}

	public override string id {
		get { return leagueEvent.id; }
	}

	/// <summary>
	/// An unlocked event not raced yet carries the new-node breadcrumb.
	/// </summary>
	public override void Regenerate(NodeController controller) {
		if (isSelectable && !ProfileManager.isEventPlayed(league, leagueEvent)) {
			controller.MarkAsNew();
		}
	}

	public override void Refresh() {
		controller.setIcon(leagueEvent.iconSprite, leagueEvent.iconSpriteWidth, leagueEvent.iconSpriteHeight);
		controller.stars.SetStarValue(ProfileManager.GetEventResult(league, leagueEvent));
		controller.stars.Show(isComplete, true);
		controller.ShowCrown(LeaderboardController.Instance.isKing(league, leagueEvent));
	}

	public override void Select() {
		PlayState.current.SetActiveEvent(leagueEvent);
	}

	public override void Activate() {
		if (ProfileManager.isEventPlayed(league, leagueEvent) && !ProfileManager.hasEventReplayConfirm(league, leagueEvent)) {
			var replayLeague = league;
			Dialogs.ReplayRace(() => {
				ProfileManager.SetReplayConfirm(replayLeague, leagueEvent);
				AnalyticsController.Instance.ReplayEvent(replayLeague, leagueEvent);
				TitleUI.PlaneSelect(leagueEvent);
			});
		} else {
			TitleUI.PlaneSelect(leagueEvent);
		}
	}

	/// <summary>
	/// A completed neighbour unlocks this event, once.
	/// </summary>
	public override void SiblingComplete() {
		if (!isSelectable) {
			ProfileManager.UnlockEvent(league, leagueEvent);
			controller.MarkAsNew(true);
		}
	}

	public override void ShowLeaderboard() {
		LeaderboardController.Instance.Show(leagueEvent);
	}

	public override void SetDetails(LeagueNodeDetailsController detailsController) {
		bool played = ProfileManager.isEventPlayed(league, leagueEvent);

		detailsController.SetIcon(leagueEvent.iconSprite, leagueEvent.iconSpriteWidth, leagueEvent.iconSpriteHeight);
		detailsController.SetTitle(leagueEvent.track.name, LanguageKeys.Get(leagueEvent.EventType));
		detailsController.SetEventSummary(league, leagueEvent);
		detailsController.SetStarResult(ProfileManager.GetEventResult(league, leagueEvent));
		detailsController.SetLocalLeaderboard(ProfileManager.hasEventHighscore(league, leagueEvent)
			? leagueEvent.FormatScore(ProfileManager.GetEventHighscore(league, leagueEvent))
			: null);
		detailsController.SetOnlineLeaderboard(league, leagueEvent);
		detailsController.SetActionText(played ? LanguageKeys.Replay : LanguageKeys.Race, isSelectable);
	}
}
