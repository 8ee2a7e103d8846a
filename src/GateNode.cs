using UnityEngine;

/// <summary>
/// Map node that bars the way until it is opened with stars. A completed neighbour unlocks it (it
/// can then be selected); activating it opens it when the league's stars reach its cost, which
/// completes it and so opens the way past it.
/// </summary>
public class GateNode : NodeBehaviour {
	public string gateId;
	public int starCost;
	public string lockedIcon = "gateLocked";
	public string openIcon = "gateOpen";
	public int iconWidth = 60;
	public int iconHeight = 70;

	public override bool isSelectable {
		get { return ProfileManager.isGateUnlocked(league, gateId); }
	}

	public override bool isComplete {
		get { return ProfileManager.isGateOpen(league, gateId); }
	}

	public override string id {
		get { return gateId; }
	}

	public override bool useStars {
		get { return false; }
	}

	public override bool useStarCost {
		get { return true; }
	}

	public override bool useLeaderboards {
		get { return false; }
	}

	/// <summary>
	/// The cost label shows on a closed gate that is not selected.
	/// </summary>
	public override void Refresh() {
		controller.setIcon(isComplete ? openIcon : lockedIcon, iconWidth, iconHeight);
		controller.cost.SetCost(starCost);
		controller.cost.Show(!isComplete && !controller.isSelected);
	}

	public override void Activate() {
		if (isComplete) {
			Dialogs.GateAlreadyUnlocked();
			return;
		}
		int stars = ProfileManager.GetStarTotal(league);
		if (stars >= starCost) {
			ProfileManager.OpenGate(league, gateId);
			Dialogs.GateUnlocked();
		} else {
			controller.AnimateNotAllowed();
			Dialogs.NotEnoughStarsToUnlock(starCost, stars);
		}
	}

	public override void SiblingComplete() {
		if (!isSelectable) {
			ProfileManager.UnlockGate(league, gateId);
			controller.MarkAsNew(true);
		}
	}

	public override void SetDetails(LeagueNodeDetailsController detailsController) {
		if (isComplete) {
			detailsController.SetTitle(LanguageKeys.Unlocked);
			detailsController.SetStarPaid();
			detailsController.SetTranslatedDescription(ServiceManager.Localise(LanguageKeys.EventUnlockedDescription));
			detailsController.SetActionText(LanguageKeys.Unlocked, true);
		} else {
			detailsController.SetTitle(LanguageKeys.Locked);
			detailsController.SetStarCost(starCost);
			detailsController.SetTranslatedDescription(ServiceManager.Localise(LanguageKeys.EventLockedDescription));
			detailsController.SetActionText(LanguageKeys.Unlock, isSelectable);
		}
	}
}
