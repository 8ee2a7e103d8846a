/*
 * Shows the current lap and the total lap count. Show reads the total from the current event and
 * resets the label to 1. While the panel is enabled it listens for lap completions, keeps the
 * count no higher than the total, and updates the label only for the player. It hides itself at
 * race end.
 */
using UnityEngine;

public class LapCountHUD : BaseHUD
{
    public ControlLabel lapCurrent;
    public ControlLabel lapCount;

    private TweenToggle toggle;

    /// <summary>
    /// This stays 1 until Show reads the real lap count from the event.
    /// </summary>
    private int maxLaps = 1;
    private int currentLap = 1;

    /// <summary>
    /// Events are bound to the enabled state, so a disabled panel gets no lap or race-end calls.
    /// </summary>
    private void OnEnable()
    {
        Racer.OnLapComplete += OnLapComplete;
        RaceController.OnRaceEnd += OnRaceEnd;
    }

    private void OnDisable()
    {
        Racer.OnLapComplete -= OnLapComplete;
        RaceController.OnRaceEnd -= OnRaceEnd;
    }

    public override void Show()
    {
        toggle = GetComponent<TweenToggle>();

        if(toggle == null)
        {
            Debug.LogError("Null Toggle");
        }

        toggle.Show(false);

        maxLaps = RaceController.Instance.currentEvent.LapCount;

        lapCurrent.text = "1";
        lapCount.text = maxLaps.ToString();
    }

    public override void Hide()
    {
        toggle = GetComponent<TweenToggle>();

        if(toggle == null)
        {
            Debug.LogError("Null Toggle");
        }
        
        toggle.Hide(false);
    }

    /// <summary>
    /// The count is stored for any racer, but the label only changes for the player. With 3 laps, a
    /// nextLap of 4 after the finish is held at 3.
    /// </summary>
    void OnLapComplete(Racer racer, int nextLap)
    {
        currentLap = nextLap;

        if(currentLap > maxLaps)
        {
            currentLap = maxLaps;
        }

        if(racer.isPlayer)
        {
            UpdateLabel();
        }
    }

    void UpdateLabel()
    {
        // A lap of zero or less shows an empty label.
        if(currentLap > 0)
        {
            lapCurrent.text = currentLap.ToString();
        }
        else
        {
            lapCurrent.text = string.Empty;
        }
    }
    
    private void OnRaceEnd(RaceController raceController)
    {
        Hide();
    }
}
