/*
 * Plays a sequence of splash screens and then loads nextScene. After preloadWait seconds the first
 * screen is shown and the mask tween plays forward. Each finished forward play starts the reverse,
 * and each finished reverse hides the current screen and shows the next, so two screens take four
 * tween completions. An empty list or a skip loads the scene at once.
 */
using UnityEngine;
using System.Collections;


public class SplashController : MonoBehaviour {

	public TweenAlpha maskAlpha;
	public GameObject[] splashScreens;
	int splashIndex = 0;
	
	public string nextScene;
	
	bool fadingOut = false;

    public float preloadWait = 2.0f;

	void Start () {
		if (splashScreens.Length == 0) {
			MoveToLanding();
			return;
		}
		maskAlpha.onFinished.Add(new EventDelegate(TweenComplete));
		StartCoroutine(RunSplash());
	}

	IEnumerator RunSplash () 
    {
        yield return new WaitForSeconds(this.preloadWait);		
		splashScreens[splashIndex].SetActive(true);
		maskAlpha.PlayForward();
	}

	void TweenComplete () {
		if (fadingOut) {
			fadingOut = false;
			splashScreens[splashIndex].SetActive(false);
			splashIndex ++;
			if (splashIndex < splashScreens.Length) {
				splashScreens[splashIndex].SetActive(true);
				maskAlpha.PlayForward();
			} else {
				MoveToLanding();
			}
		} else {
			fadingOut = true;
			maskAlpha.PlayReverse();
		}
	}


	void MoveToLanding () {
		Application.LoadLevel(nextScene);
	}

	void OnSkip () {
		MoveToLanding();
	}
}
