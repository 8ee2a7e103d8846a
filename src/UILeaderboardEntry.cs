/*
 * One leaderboard row. Awake hides the three labels and creates a social avatar inside the
 * container. SetData shows the labels with the given rank, name and value and passes the player id
 * to the avatar. Refresh colours the background from isEvenEntry.
 */
using UnityEngine;

public class UILeaderboardEntry : MonoBehaviour {
	
	[SerializeField]
	SocialAvatar socialAvatarPrefab;
	[SerializeField]
	Transform socialAvatarContainer;
	
	[SerializeField]
	ControlNumberLabel rankLabel;
	
	[SerializeField]
	ControlLabel nameLabel;
	
	[SerializeField]
	ControlNumberLabel valueLabel;
	
	[SerializeField]
	UISprite background;
	
	[SerializeField]
	Color backgroundColorEven;
	
	[SerializeField]
	Color backgroundColorOdd;
	
	public SocialAvatar socialAvatar {
		get;
		private set;
	}

	public bool isEvenEntry = false;
	
	public void SetData (string playerId, string name, int rank, float value)
	{
		// The labels were hidden in Awake, so a row shows no text until SetData has been called.
		rankLabel.enabled = true;
		nameLabel.enabled = true;
		valueLabel.enabled = true;
		
		nameLabel.text = name;
		rankLabel.value = rank;
		valueLabel.value = value;
		
		if( socialAvatar != null ) {
			socialAvatar.SetPlayerId(playerId);
		} else {
			Debug.LogWarning("Could not set social avatar because it has not been instantiated");
		}
	}
	
	void Awake () {
		rankLabel.enabled = false;
		nameLabel.enabled = false;
		valueLabel.enabled = false;
		
		// The avatar copy is placed at the container's origin at unit scale, so it takes the
		// container's position and size.
		socialAvatar = Instantiate(socialAvatarPrefab) as SocialAvatar;
		Transform at = socialAvatar.GetComponent<Transform>();
		at.parent = socialAvatarContainer;
		at.localPosition = Vector3.zero;
		at.localScale = Vector3.one;
	}
	
	void Start ()
	{
		// Refresh runs only once from Start, so changing isEvenEntry later needs another Refresh
		// call.
		Refresh();
	}
	
	public void Refresh () {
		background.color = isEvenEntry ? backgroundColorEven : backgroundColorOdd;
	}
}
