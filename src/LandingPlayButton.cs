/*
 * Shows the active league's title and the active event's track name in two labels, refreshed each
 * time the menu opens.
 */
using UnityEngine;

public class LandingPlayButton : MonoBehaviour {
	
	public ControlLabel leagueName;
	public ControlLabel eventName;
	
	// Use this for initialization
	void Start () {
		
	}
	
	private void Refresh () {
		leagueName.text = PlayState.current.activeLeague.title;
		eventName.text = PlayState.current.activeEvent.track.name;
	}
	
	private void OnMenuOpen () {
		Refresh();
	}
	
	public void OnClick () {
	
    }
}
