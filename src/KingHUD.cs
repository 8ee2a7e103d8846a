using UnityEngine;

/// <summary>
/// Shows the best score to beat: the player's own when LeaderboardController reports them as king,
/// otherwise a friend's.
/// </summary>
public class KingHUD : BaseHUD
{
    public SocialAvatar avatar;
    public ControlLabel playerName;
    public ControlLabel value;

	void Start()
	{
	    
	}
	
	void Update()
	{
	
	}

    public override void Show()
    {
        base.Show();

        Refresh();
    }

    void Refresh()
    {
        League l = PlayState.current.activeLeague;
        AbstractEvent eventData = PlayState.current.activeEvent;
        // With no active league or event the labels keep their earlier contents.
        if (l == null || eventData == null)
            return;
            
        bool hasKingData = LeaderboardController.Instance.isKing(l,eventData);
        bool hasFriendData = ProfileManager.hasFriendEventHighscore(l,eventData);
        
        if(hasKingData)
        {
            string userID = GameSocialController.Instance.PlayerId;
            float score = ProfileManager.GetEventHighscore(l,eventData);
            
            value.text = eventData.FormatScore(score);
            
            playerName.text = ServiceManager.Localise(LanguageKeys.YourBest,null);
            avatar.SetPlayerId(userID);
        }
        else if(hasFriendData)
        {
            string userID = ProfileManager.GetFriendEventHighscoreId(l,eventData);
            float score = ProfileManager.GetFriendEventHighscoreValue(l,eventData);
            string scoreName = ProfileManager.GetFriendEventHighscoreName(l,eventData);
            
            //attempt to find highscore value's name
            PlayerData hightscorePlayerData = GameSocialController.Instance.GetPlayerData(userID);
            
            //hightscorePlayerData may nor may not be null
            string displayname = string.Empty;
            avatar.SetPlayerId(userID);
            
            if(hightscorePlayerData != null)
            {
                displayname = hightscorePlayerData.alias;
            }
            //player not found, so fall back to the stored name
            else
            {
                // A missing stored name falls back to the localised Friend word, and the
                // avatar is cleared instead of keeping the friend's id.
                displayname = (string.IsNullOrEmpty(scoreName)) ? ServiceManager.Localise(LanguageKeys.Friend) : scoreName;
                avatar.Clear();
            }
            
            playerName.text = displayname;
            value.text = eventData.FormatScore(score);
        }
        else
        {
            Hide();
        }
    }
}
