/*
 * A panel that holds the upper and lower message controllers. HUDController calls the upper one
 * for lap and gate messages. Show and Hide slide the panel with its TweenToggle.
 */
using UnityEngine;

public class MessageHUD : BaseHUD
{
    public MessageController upperMessage;
    public MessageController lowerMessage;

    private TweenToggle toggle;
	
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
    
    private void OnRaceEnd(RaceController raceController)
    {
        Hide();
    }
}
