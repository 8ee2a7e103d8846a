/*
 * Shows the pause button panel once the race has loaded and hides it at race end. PauseRace passes
 * the press on to RaceController.
 */
using UnityEngine;

public class PauseHUD : MonoBehaviour
{
    TweenToggle toggle;

    void Awake()
    {
        RaceController.OnRaceLoadComplete += OnRaceLoadComplete;
        RaceController.OnRaceEnd += OnRaceEnd;

        toggle = GetComponentInChildren<TweenToggle>();
    }

    void OnDestroy()
    {
        RaceController.OnRaceLoadComplete -= OnRaceLoadComplete;
        RaceController.OnRaceEnd -= OnRaceEnd;
    }

    public void PauseRace()
    {
        RaceController.Instance.PauseRace();
    }

    void OnRaceLoadComplete(RaceController raceController)
    {
        toggle.Show(false);
    }

    void OnRaceEnd(RaceController raceController)
    {
        toggle.Hide(false);
    }
}
