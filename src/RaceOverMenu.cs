/*
 * At race end it passes the current result to GlobalUI.EventOver. Show and Hide slide the panel.
 * Continue returns through TitleUI with that result.
 */
using UnityEngine;

public class RaceOverMenu : MonoBehaviour
{
    private TweenToggle toggleTween;
    private EventResult result;

    void Awake()
    {
        toggleTween = GetComponent<TweenToggle>();

        RaceController.OnRaceEnd += OnRaceEnd;
    }

    void OnDestroy()
    {
        RaceController.OnRaceEnd -= OnRaceEnd;
    }

    void OnRaceEnd(RaceController rc) 
    {
        GlobalUI.EventOver(rc.currentResult);
    }


    public void Show()
    {
        toggleTween.Show(false);
    }

    public void Hide()
    {
        toggleTween.Hide(false);
    }

    public void OnContinueButtonAction()
    {		
        RaceController c = RaceController.Instance;

        // A Unity object tests false when it is null or destroyed.
        if (c)
        {
            TitleUI.ReturnViaEvent(c.currentResult);
        }
    }
	
	public void OnRestartButtonAction()
	{
	}
}
