/*
 * Shows a player's avatar and highscore text, with "-" when the text is null or empty. The score
 * property reads back the shown label, so in that case it returns "-".
 */
using UnityEngine;

public class LeagueLocalHighscore : MonoBehaviour {
    public ControlLabel highscoreValue;
    public SocialAvatar avatar;

    public string score {
        get { return highscoreValue.text; }
    }

    private void Start() {
    }

    public void SetData(string playerId, string highscoreText) {
        avatar.SetPlayerId(playerId);

        if (string.IsNullOrEmpty(highscoreText)) {
            highscoreValue.text = "-";
        }
        else {
            highscoreValue.text = highscoreText;
        }
    }
}  
