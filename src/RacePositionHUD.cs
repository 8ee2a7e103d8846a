/*
 * Shows the player's place as one of several number toggles. Each index holds the tween for one
 * place, starting with 1st at index 0. Position events for the player switch the display to the
 * new number and hide the previous one.
 */
using UnityEngine;

public class RacePositionHUD : BaseHUD
{
    public TweenToggle[] positionNumbers;

    /// <summary>
    /// -1 means no number is shown yet.
    /// </summary>
    private int currentPosition = -1;

    private TweenToggle toggle;
    
    private void OnEnable()
    {
        Racer.OnPositionChange += OnPositionChange;
    }

    private void OnDisable()
    {
        Racer.OnPositionChange -= OnPositionChange;
    }

    public override void Show()
    {
        toggle = GetComponent<TweenToggle>();

        if(toggle == null)
        {
            Debug.LogError("Null Toggle");
        }

        toggle.Show(false);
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

    void OnPositionChange(Racer racer, int oldPositiion, int newPosition)
    {
        // Only the player's positions above zero are passed on.
        if(racer.isPlayer && newPosition > 0)
        {
            SetPosition(newPosition);
        }
    }

    public void SetPosition(int value)
    {      
        AbstractEvent eventData = RaceController.Instance.currentEvent;
        
        //positionNumbers is 0-indexed
        value -= 1;
        
        // If the player moves to 3rd, index 2 shows, as long as the array has more than 2 entries.
        // A place past the end of the array leaves the old number showing. The same place again
        // changes nothing.
        if(value < positionNumbers.Length && value != currentPosition)
        {            
            // On the first call currentPosition is -1, so HidePosition returns at once.
            HidePosition(currentPosition);
            currentPosition = value;
            ShowPosition(currentPosition);
        }
    }

    void ShowPosition(int value)
    {
        if(value < 0 || value >= positionNumbers.Length)
        {
            return;
        }

        TweenToggle numberDisplay = positionNumbers[value];
        numberDisplay.Show(false);
    }

    void HidePosition(int value)
    {        
        if(value < 0 || value >= positionNumbers.Length)
        {
            return;
        }

        TweenToggle numberDisplay = positionNumbers[value];
        numberDisplay.Hide(false);
    }
}
