/*
 * Keeps a row of league buttons with one of them selected, and reports selection changes to the
 * LeagueSelectUIController found in the parents. Buttons call Select when focused. Next and Prev
 * focus the neighbour of the selected index, and selecting the same button twice counts as a
 * confirm. When the menu opens, focus goes to the profile's current league, or to the default
 * league if there is none.
 */
using UnityEngine;
using System.Collections.Generic;

public class LeagueList : MonoBehaviour {

	public LeagueButton selected {get; private set;}

	public List<LeagueButton> leagueButtons;
	public UIScrollView scrollView;

	private int selectedIndex = 0;
	/// <summary>
	/// These mirror the bounds checks in Next and Prev. selectedIndex is 0 until the first Select.
	/// </summary>
	public bool hasNext { get { return selectedIndex < leagueButtons.Count - 1; } }
	public bool hasPrev { get { return selectedIndex > 0; } }

	LeagueSelectUIController controller;

	void Awake()
	{
		this.controller = NGUITools.FindInParents<LeagueSelectUIController>(this.gameObject);
	}

	void SetDefault()
	{
		selected = null;
		var current = ProfileManager.GetCurrentLeague();

		LeagueButton button = null;

		// With no current league, the first button whose league is marked default wins. Otherwise
		// the button holding the current league wins.
		foreach (var l in leagueButtons)
		{
			if (current == null && l.league.isDefault)
			{
				button = l;
				break;
			}

			if (current != null && l.league == current)
			{
				button = l;
				break;
			}
		}

		// If no button matches, an error is logged, nothing gets focus and selected stays null.
		if (button == null)
		{
			Debug.LogError("No default league found");
			return;
		}

		button.Focus();
	}

	/// <summary>
	/// A new button updates selected and selectedIndex and tells the controller. Selecting the
	/// button that is already selected calls controller.Select instead.
	/// </summary>
	public void Select(LeagueButton button)
	{
		if (this.selected != button)
		{
			this.selected = button;
			this.selectedIndex = leagueButtons.IndexOf(selected);

			for (int i = 0; i < this.leagueButtons.Count; i++)
			{
				// Only the selected button and its direct neighbours keep colliders enabled. For
				// selectedIndex 2, buttons 1 to 3 stay clickable.
				this.leagueButtons[i].collider.enabled = i >= (selectedIndex - 1) && i <= (selectedIndex + 1);
			}
        
			this.controller.OnChange(this.selected.league);
		}
		else 
		{
			this.controller.Select();
		}
	}

	public void Next()
	{
		if (selectedIndex < leagueButtons.Count - 1)
		{
			this.leagueButtons[selectedIndex + 1].Focus();
		}
	}

	public void Prev()
	{
		if (selectedIndex > 0)
		{
			this.leagueButtons[selectedIndex - 1].Focus();
		}
	}

	public void Refresh() 
	{
		foreach(var b in this.leagueButtons)
		{
			b.Refresh();
		}
	}

	void OnMenuOpen()
	{
		SetDefault();
	}

	// Use this for initialization
	void Start () {
	
	}
}
