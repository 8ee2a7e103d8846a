/*
 * Drives the league selection screen. Whenever the league list reports a change, OnChange
 * refreshes the arrows, titles, colour, the play or locked button and the star and bonus tallies
 * for that league. Input messages page the list left and right, confirm the current entry, or go
 * back. Select opens the league only when the profile says it is available.
 */
using UnityEngine;

[RequireComponent(typeof(UIMenuController))]
public class LeagueSelectUIController : MonoBehaviour
{
	UIMenuController controller;

    public LeagueList leagueList;
    public GameObject nextButton;
    public GameObject prevButton;
    public ControlLabel leagueTitle;
    public ControlLabel leagueClass;
    public TweenToggle statTween;
    public ColourShifter titleColurShift;

    public ControlLabel bonusTally;
    public ControlLabel starTally;

    public ControlButton playButton;
    public ControlButton lockedButton;

	void Start () 
    {		
		controller = GetComponent<UIMenuController> ();
	}
	
	void Update () 
    {	
	}

    public void OnChange(League league)
    {
        nextButton.gameObject.SetActive(leagueList.hasNext);
        prevButton.gameObject.SetActive(leagueList.hasPrev);
        leagueTitle.text = league.title;
        leagueClass.text = league.vehicleClass != null ? league.vehicleClass.title : string.Empty;
        titleColurShift.Shift(league.colour, false);

        // Play shows only for an available league that is not coming soon; otherwise the locked
        // button takes its place, so exactly one of the two is active.
        var leagueAvailable = ProfileManager.isLeagueAvailable(league);
        var showPlay = leagueAvailable && !league.isComingSoon;
        playButton.gameObject.SetActive(showPlay);
        lockedButton.gameObject.SetActive(!showPlay);
        
        
        if (!league.isComingSoon)
        {
            // For example, 4 stars earned of 12 possible reads "4/12". The bonus tally is "1/1"
            // only when the league has a reward and it has been claimed, otherwise "0/1".
            starTally.text = string.Format("{0}/{1}", ProfileManager.GetStarTotal(league), ProfileManager.GetStarMax(league));
            bonusTally.text = (league.reward != null && ProfileManager.isLeagueRewardClaimed(league, league.reward)) ? "1/1" : "0/1";

            leagueClass.gameObject.SetActive(!league.isComingSoon);
            statTween.Show();
        }
        else
        {
            statTween.Hide();
        }
    }

	public void Select () 
    {
        if (ProfileManager.isLeagueAvailable(leagueList.selected.league)) {
            TitleUI.League(leagueList.selected.league);
        }
    }

	public void OnClick_Select () 
    {
        Select();
    }

    void OnPressLeft () {
        leagueList.Prev();
    }
    void OnPressRight () {
        leagueList.Next();
    }
    
    void OnPressAction () {
        leagueList.Select(leagueList.selected);
    }
    
    void OnPressAction2 () {
       TitleUI.Back();
    }
    
    void OnPressStart () {
        OnPressAction();
    }
}
