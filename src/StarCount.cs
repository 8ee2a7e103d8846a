/*
 * Shows the active league's star total on a ticker, as "total/max" when showMax is set. Update
 * watches showMax and reformats the ticker when it changes.
 */
using UnityEngine;

public class StarCount : MonoBehaviour {
    public ValueTicker count;
    public bool showMax;

    private bool _showMax;

    private void Start() {
    }

    private void Awake() {
        _showMax = showMax;
    }

    private void Update() {
        if (_showMax != showMax) {
            _showMax = showMax;
            Refresh();
        }
    }
    
    public void Refresh() {
        if (showMax) {
            count.format = "0/";
            count.format += ProfileManager.GetStarMax(PlayState.current.activeLeague);
        }
        else {
            count.format = "0";
        }

        // The ticker counts from its startValue to the current total.
        count.SetData(count.startValue, ProfileManager.GetStarTotal(PlayState.current.activeLeague), false);
    }      
}
