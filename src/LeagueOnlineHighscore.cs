/*
 * Shows the friends' highscore for one league event: either the player's own king message with a
 * share button, or the best friend's name and score. Its league and event come from SetData. It
 * redraws on SetData, on enable and whenever a leaderboard sync starts or completes for that same
 * league and event.
 */
using UnityEngine;

public class LeagueOnlineHighscore : MonoBehaviour {

    public ControlLabel text;
    public SocialAvatar avatar;
    League activeLeague;
    AbstractEvent activeEvent;
    public GameObject loading;
    public GameObject share;

	// Use this for initialization
	void Start () {
	}
	void onSyncAllComplete()
	{
		Refresh();
	}

    /// <summary>
    /// Subscriptions are paired with OnDisable, so a hidden component gets no sync callbacks.
    /// </summary>
    void OnEnable() 
    {
        LeaderboardController.onSyncComplete += LeaderboardController_onSyncComplete;      
        LeaderboardController.onSyncStart += LeaderboardController_onSyncStart;       
        Refresh();
    }

    void OnDisable()
    {
        LeaderboardController.onSyncComplete -= LeaderboardController_onSyncComplete;
        LeaderboardController.onSyncStart -= LeaderboardController_onSyncStart;
    }

    /// <summary>
    /// Both the sync's pair and the held pair must be set, and they match only when both the league
    /// id and the event id agree. The complete handler below applies the same rule.
    /// </summary>
    void LeaderboardController_onSyncStart(League syncLeague, AbstractEvent syncLeagueEvent)
    {
        if (syncLeague == null || syncLeagueEvent == null)
        {
            return;
        }

        if (activeLeague == null || activeEvent == null)
        {
            return;
        }

        if (activeLeague.id == syncLeague.id && activeEvent.id == syncLeagueEvent.id)
        {
            Refresh();
        }
    }

    void LeaderboardController_onSyncComplete(League syncLeague, AbstractEvent syncLeagueEvent)
    {
        if (syncLeague == null || syncLeagueEvent == null)
        {
            return;
        }

        if (activeLeague == null || activeEvent == null)
        {
            return;
        }

        if (activeLeague.id == syncLeague.id && activeEvent.id == syncLeagueEvent.id)
        {
            Refresh();
        }
    }

    public void SetData(League league, AbstractEvent leagueEvent)
    {
        activeEvent = leagueEvent;
        activeLeague = league;
        Refresh();
    }

    public void Clear()
    {
        activeEvent = null;
        activeLeague = null;
        Refresh();
    }

    /// <summary>
    /// With no league or event held this returns without changing anything. The loading indicator
    /// follows the sync state of this event.
    /// </summary>
    public void Refresh()
    {
        if (activeLeague == null || activeEvent == null)
        {
            return;
        }

        var isSyncing = LeaderboardController.Instance.isSyncingEvent(activeLeague, activeEvent);

        loading.SetActive(isSyncing);

        var isKing = LeaderboardController.Instance.isKing(activeLeague, activeEvent);
        var friendHasHighscore = ProfileManager.hasFriendEventHighscore(activeLeague, activeEvent);
        
        // As king, the player's own avatar is shown with the king message and the share button.
        if (isKing) 
        {
			var playerId = GameSocialController.Instance.PlayerId;
			var time = ProfileManager.GetEventHighscore(activeLeague, activeEvent);

			avatar.SetPlayerId(playerId);
        
			text.text = ServiceManager.Localise(LanguageKeys.KingHighscoreDialog);
			share.gameObject.SetActive(true);
		}
        else 
        {	        
			// When leaderboards are unsupported this deactivates the component's own object, which
			// also triggers OnDisable and drops the sync subscriptions.
			this.gameObject.SetActive(LeaderboardController.Instance.isSupported);	   
			
			var friendId = ProfileManager.GetFriendEventHighscoreId(activeLeague, activeEvent);
			var friendValue = ProfileManager.GetFriendEventHighscoreValue(activeLeague, activeEvent);
			var friendName = ProfileManager.GetFriendEventHighscoreName(activeLeague, activeEvent);

            var friendData = GameSocialController.Instance.GetPlayerData(friendId);
            string name = string.Empty;

            share.gameObject.SetActive(false);
			avatar.SetPlayerId(friendId);

			if (friendData != null)
			{
				// A loaded profile supplies the alias. The stored id is still used for the avatar.
				name = friendData.alias;
			}
			else
			{
				// If no profile is loaded for the friend, this falls back to the stored name, then
				// to the localised Friend word. The avatar is cleared.
				name = string.IsNullOrEmpty(friendName) ? ServiceManager.Localise(LanguageKeys.Friend) : friendName;
				avatar.Clear();
			}

			// The localised template gets the name as its first argument and the formatted friend
			// score as its second. With no friend highscore the text is empty.
			text.text = friendHasHighscore ? string.Format(ServiceManager.Localise(LanguageKeys.NotKingHighscoreDialog), name, activeEvent.FormatScore(friendValue)) : string.Empty;
		}
	}
}
