using UnityEngine;

/// <summary>
/// Map node at the end of a league. A completed neighbour completes the league and unlocks the
/// next one; activating it then goes to the next league, showing the loading crown while its map
/// loads.
/// </summary>
public class NextLeagueNode : NodeBehaviour {
	public League nextLeague;
	public string icon = "nextLeague";
	public int iconWidth = 70;
	public int iconHeight = 70;

	bool loading;

	bool nextAvailable {
		get { return nextLeague != null && ProfileManager.isLeagueAvailable(nextLeague); }
	}

	public override bool isSelectable {
		get { return ProfileManager.isLeagueComplete(league); }
	}

	public override bool isComplete {
		get { return ProfileManager.isLeagueComplete(league); }
	}

	public override string id {
		get { return "next_" + league.id; }
	}

	public override bool isLoading {
		get { return loading; }
	}

	public override bool useStars {
		get { return false; }
	}

	public override bool useLeaderboards {
		get { return false; }
	}

	public override void Refresh() {
		controller.setIcon(icon, iconWidth, iconHeight);
	}

	public override void SiblingComplete() {
		if (!isComplete) {
			ProfileManager.CompleteLeague(league);
			if (nextLeague != null && !nextLeague.isComingSoon) {
				ProfileManager.UnlockLeague(nextLeague);
			}
			controller.MarkAsNew(true);
		}
	}

	/// <summary>
	/// The crown stays until this map is replaced by the next league's.
	/// </summary>
	public override void Activate() {
		if (nextAvailable && !loading) {
			loading = true;
			controller.Refresh();
			TitleUI.League(nextLeague);
		}
	}

	public override void SetDetails(LeagueNodeDetailsController detailsController) {
		detailsController.SetStarPaid();
		if (nextLeague == null) {
			detailsController.SetTitle(league.title);
			detailsController.SetTranslatedDescription(string.Format(ServiceManager.Localise(LanguageKeys.TourCompleteComingEnd), league.title));
			detailsController.SetActionText(LanguageKeys.NextLeague, false);
		} else if (nextLeague.isComingSoon) {
			detailsController.SetTitle(league.title);
			detailsController.SetTranslatedDescription(string.Format(ServiceManager.Localise(LanguageKeys.TourCompleteComingSoonDescription), league.title));
			detailsController.SetActionText(LanguageKeys.NextLeague, false);
		} else {
			detailsController.SetTitle(nextAvailable ? LanguageKeys.LeagueUnlocked : LanguageKeys.NextLeague, nextLeague.title);
			detailsController.SetTranslatedDescription(string.Format(ServiceManager.Localise(LanguageKeys.TourCompleteDescription), league.title, nextLeague.title));
			detailsController.SetActionText(LanguageKeys.NextLeague, nextAvailable && isSelectable);
		}
	}
}
