/*
 * Turns off both leaderboard objects and then turns on the Google Play one, so only googlePlay
 * ends up active.
 */
using UnityEngine;

public class OpenLeaderboardSelector : MonoBehaviour {

	public GameObject gameCenter;
	public GameObject googlePlay;

	void Awake()
	{
		this.gameCenter.SetActive(false);
		this.googlePlay.SetActive(false);
		
		googlePlay.SetActive(true);
	}

	// Use this for initialization
	void Start () {
	
	}
}
