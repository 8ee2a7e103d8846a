/*
 * Full-screen fade sheet driven by one alpha tween. FadeOut plays the tween in reverse, FadeIn
 * plays it forward, and onTweenFinished ends the cycle. After a fade in the object is deactivated;
 * after a fade out it stays up unless FadeOutIn set autoFadeIn, which then starts the fade in with
 * the same duration. The completion callback runs once and is then cleared, so in FadeOutIn it
 * marks only the end of the fade out.
 */
using UnityEngine;

public class UIFader : MonoBehaviour 
{	
	public UISprite sheet;	
	public TweenAlpha tween;
	bool isFadeIn = false;
	bool autoFadeOut = false;
    
    System.Action _fadeCompleteCallback;
    System.Action _clickCallback;
	
	public bool autoFadeIn {get;set;}
	
	void Start () {
		
	}
	
	public void onTweenFinished () {
		if (isFadeIn) {
			autoFadeIn = false;
			gameObject.SetActive(false);
		} else {
			if (autoFadeIn) {
				autoFadeIn = false;
				isFadeIn = true;
				tween.PlayForward();			
			}
		}
        
        if (_fadeCompleteCallback != null) 
        {
            _fadeCompleteCallback();
            _fadeCompleteCallback = null;
        }
	}

	public void TurnOnSplash (Color color) {		
		sheet.color = color;
		gameObject.SetActive(true);
		tween.enabled = false;
	}
    
    /// <summary>
    /// The click callback is one-shot, and a later fade replaces it with its own.
    /// </summary>
    public void OnClick () {        
        if (_clickCallback != null) 
        {
            _clickCallback();
            _clickCallback = null;
        }
    }
	
	public void FadeOutIn (Color colour, float duration, System.Action fadeOutCompleteCallback=null, System.Action clickCallback = null) {
		this.autoFadeIn = true;
		FadeOut(colour, duration, fadeOutCompleteCallback, clickCallback);
	}
	
	public void FadeIn (Color color, float duration, float delay, System.Action completeCallback = null, System.Action clickCallback = null) 
    {
		gameObject.SetActive(true);
        
        _clickCallback = clickCallback;
        _fadeCompleteCallback = completeCallback;
		
		sheet.color = color;
		tween.duration = duration;
		this.isFadeIn = true;
		tween.enabled = true;
		tween.delay = delay;
		tween.PlayForward();
		// Resetting after choosing the direction starts the fade from the first value of that
		// direction rather than wherever an earlier fade stopped.
		tween.ResetToBeginning();
	}

	public void FadeOut (Color color, float duration, System.Action completeCallback = null, System.Action clickCallback = null) {
		gameObject.SetActive(true);
        
        _clickCallback = clickCallback;
        _fadeCompleteCallback = completeCallback;
		
		sheet.color = color;
		tween.delay = 0;
		tween.duration = duration;
		this.isFadeIn = false;
		tween.enabled = true;
		tween.PlayReverse();
		tween.ResetToBeginning();
	}
}
