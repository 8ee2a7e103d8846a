/*
 * Fills the details panel for the map node that is currently selected. Refresh hides every
 * optional section, then asks the node to call back into the Set methods, which switch on and fill
 * only the sections that node needs. Button handlers act on that node and on the active event:
 * activating it, opening its leaderboard or sharing the local score.
 */
using UnityEngine;

public class LeagueNodeDetailsController : MonoBehaviour {

    public EventSummaryPanel eventSummaryPanel;

    /// <summary>
    /// Must be assigned through SetNode before Refresh or any click handler runs, since they all
    /// call into it.
    /// </summary>
    NodeController currentNode;
    public ControlButton actionButton;
    public ControlLabel subtitle;
    public ControlLabel title;
    public ControlLabel actionButtonText;
    public UISprite eventIcon;
    public GameObject eventSymbol;
    public GameObject genericMessage;
    public GameObject shareButton;
    public UILabel genericText;
    public LeagueNodeStars stars;
    public LeagueMapCardCost cost;
    public LeagueOnlineHighscore onlineScore;
    public LeagueLocalHighscore localScore;
    public GameObject leaderboardButton;

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// Does nothing when leaderboards are unsupported. The leaderboard opens only if the
    /// authentication callback reports success.
    /// </summary>
    public void OnClick_Leaderboard()
    {
        if (LeaderboardController.Instance.isSupported)
        {
            GameSocialController.Instance.CheckAuthentication(delegate(bool ok) {
                if (ok)
                {
                    currentNode.ShowLeaderboard();
                }
            });
        }
	}

	/// <summary>
	/// Each optional section is hidden before SetDetails so that sections from the previously shown
	/// node do not linger. The cost widget is not in this list and is toggled only by the star
	/// setters.
	/// </summary>
	public void Refresh(bool immediate = false)
	{
        stars.gameObject.SetActive(false);
        genericMessage.SetActive(false);
        eventSummaryPanel.gameObject.SetActive(false);
        eventSymbol.gameObject.SetActive(false);
        localScore.gameObject.SetActive(false);
        onlineScore.gameObject.SetActive(false);
        leaderboardButton.SetActive(false);
        shareButton.SetActive(false);

		currentNode.SetDetails(this);
	}

    public void OnClick_Action()
    {
        OnAction();
    }

    /// <summary>
    /// Both share handlers post the score shown in the local highscore together with PlayState's
    /// active event, and only after the internet check passes.
    /// </summary>
    public void OnClick_ShareTwitter()
    {
        if (Dialogs.CheckInternet())
        {
            TwitterController.Instance.KingPost(PlayState.current.activeEvent, localScore.score);
        }
    }

    public void OnClick_ShareFacebook()
    {
        if (Dialogs.CheckInternet())
        {
            FacebookController.Instance.KingPost(PlayState.current.activeEvent, localScore.score);
        }
    }

    /// <summary>
    /// Activation is followed by SetDetails without Refresh's hiding pass, so sections already
    /// visible stay on unless the node turns them off. A disabled button plays the node's
    /// not-allowed animation instead.
    /// </summary>
    public void OnAction()
    {
        if (actionButton.isEnabled)
        {
            currentNode.Activate();
            currentNode.SetDetails(this);
        }
        else
        {
            currentNode.AnimateNotAllowed();
        }
    }

	public void SetNode(NodeController node)
	{
		currentNode = node;
		Refresh();
	}

    public void SetIcon(string icon, int width, int height)
    {
        eventSymbol.SetActive(true);
        eventIcon.spriteName = icon;
        eventIcon.width = width;
        eventIcon.height = height;
    }

	public void SetTitle(string titleText, string subtitleText = null)
	{
		title.text = titleText;
		// A null subtitle clears the label rather than leaving the old text in place.
		subtitle.text = subtitleText ?? string.Empty;
	}

	public void SetActionText(string text, bool enabled = true)
	{
		actionButtonText.text = text;
        // The enabled flag also decides which branch OnAction takes.
        actionButton.isEnabled = enabled;
	}

    public void SetLocalLeaderboard(string highscoreText = null)
    {
        localScore.gameObject.SetActive(true);
        localScore.SetData(GameSocialController.Instance.PlayerId, highscoreText);
    }

    public void SetOnlineLeaderboard(League league, AbstractEvent leagueEvent)
    {
        // Leaderboard button and online score appear only where leaderboards are supported. The
        // share button also needs the player to be king of this event.
        leaderboardButton.gameObject.SetActive(LeaderboardController.Instance.isSupported);
        onlineScore.gameObject.SetActive(LeaderboardController.Instance.isSupported);
        shareButton.gameObject.SetActive(LeaderboardController.Instance.isSupported && LeaderboardController.Instance.isKing(league, leagueEvent));

        onlineScore.SetData(league, leagueEvent);
    }

	/// <summary>
	/// Hides both the stars and the cost, so neither appears for a node that has been paid for.
	/// </summary>
	public void SetStarPaid()
	{
        stars.gameObject.SetActive(false);
        cost.gameObject.SetActive(false);
	}

    /// <summary>
    /// The cost replaces the stars. SetStarResult does the reverse.
    /// </summary>
    public void SetStarCost(int openCost)
    {
        stars.gameObject.SetActive(false);

        cost.gameObject.SetActive(true);
        cost.UpdateValue(openCost);
    }

    public void SetEventSummary(League league, AbstractEvent leagueEvent)
    {
        eventSummaryPanel.gameObject.SetActive(true);
        eventSummaryPanel.SetData(league, leagueEvent);
    }

    public void SetStarResult(EventResultType? result)
    {
        cost.gameObject.SetActive(false);
        stars.gameObject.SetActive(true);

        stars.SetStarValue(result);
        // Shows the stars with a tween, not immediately.
        stars.Show(true, false);
    }

    public void SetTranslatedDescription(string text)
    {
        genericMessage.SetActive(true);
        genericText.text = text;
    }
}
