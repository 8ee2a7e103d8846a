using UnityEngine;

/// <summary>
/// The star price shown beside a map node, brought in and out by its tween.
/// </summary>
[RequireComponent(typeof(TweenToggle))]
public class LeagueStarCost : MonoBehaviour {
	public UILabel label;

	public void SetCost(int cost) {
		label.text = cost.ToString();
	}

	public void Show(bool show, bool immediate = false) {
		if (show) {
			GetComponent<TweenToggle>().Show(immediate);
		} else {
			GetComponent<TweenToggle>().Hide(immediate);
		}
	}
}
