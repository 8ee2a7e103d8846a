/*
 * Runs the post-race results screen. Opening it hides the HUD, loads the event result and plays a
 * timed sequence: star reveal, coin count-up, an optional leaderboard, and finally the share and
 * continue buttons. LoadEventData passes the new result and the stored previous result to
 * ServiceManager.Apply, which fills in the highscore flag and the coin totals before and after,
 * which the count-up runs between. Closing the menu hides every element again so the next opening
 * starts from the same state. Continue fades out, closes the menu and returns to the title through
 * the race controller's current result.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EventOverUIController : MonoBehaviour {
	private EventResult eventResult;
	private EventResultType prevResult;

	/// <summary>
	/// ShowStarReward indexes 0, 1 and 2, so this array needs at least three stars.
	/// </summary>
	public GameObject[] stars;
	public TweenToggle toggle;
	public UILabel eventLabel;
	public UILabel coinLabel;
	public ControlNumberLabel currencyLabel;
	public TweenToggle continueButtonToggle;
	public TweenToggle restartButtonToggle;
	public TweenToggle cameraButtonToggle;
	public TweenToggle facebookButtonToggle;
	public TweenToggle twitterButtonToggle;
	public ParticleSystem coinParticles;

	private bool isNewHighscore;
	private int startCoins;
	private int endCoins;
	
	/// <summary>
	/// Filled once in Start with every Animation found under the star objects, so Animate and
	/// ResetAnimations can rewind them.
	/// </summary>
	private List<Animation> starAnimationComponents;
	
	
	private UILeaderboardController uiLeaderboard;
    private bool showLeaderboard = false;

    public void PostFacebook()
    {
        string leaderboardText = PlayState.current.activeEventResult.leagueEvent.FormatScore(PlayState.current.activeEventResult.leaderboardValue);
        FacebookController.Instance.PostRacePost(PlayState.current.activeEventResult.leagueEvent, leaderboardText);
    }

    public void PostTwitter()
    {
        string leaderboardText = PlayState.current.activeEventResult.leagueEvent.FormatScore(PlayState.current.activeEventResult.leaderboardValue);
        TwitterController.Instance.PostRacePost(PlayState.current.activeEventResult.leagueEvent, leaderboardText);
    }
	
	private void LoadEventData()
	{
		eventResult = PlayState.current.activeEventResult;
		// If no result is stored yet for this league and event, the previous result counts as
		// None.
		prevResult = ProfileManager.GetEventResult(PlayState.current.activeLeague, PlayState.current.activeEvent) ?? EventResultType.None;
		
		// This must run before the count-up reads startCoins and endCoins.
		ServiceManager.Apply(eventResult, prevResult, out isNewHighscore, out startCoins, out endCoins);
	}
	
	
	private void OnMenuOpen()
	{
        if (HUDController.Instance != null)
        {
            HUDController.Instance.HideHUDElements();
        }
		// Animate runs up to its first wait during this call, so LoadEventData has finished before
		// the leaderboard is cleared on the next line.
		StartCoroutine(Animate());
		uiLeaderboard.Clear();
	}
	
	private void OnMenuClose()
	{
		uiLeaderboard.Clear();
		
		ResetAnimations();
	}
	
	/// <summary>
	/// Hides the buttons, the panel toggle, the label and the stars, stops the particles and
	/// rewinds the star animations.
	/// </summary>
	private void ResetAnimations()
	{
		continueButtonToggle.Hide(true);
		restartButtonToggle.Hide(true);
		cameraButtonToggle.Hide(true);
		facebookButtonToggle.Hide(true);
		twitterButtonToggle.Hide(true);
		coinParticles.Stop();
		eventLabel.gameObject.SetActive(false);
		foreach (Animation animComp in starAnimationComponents)
		{
			animComp.Rewind();
		}
		foreach (GameObject star in stars)
		{
			star.SetActive(false);
		}
		toggle.Hide(true);
	}
	
	// Use this for initialization
	private void Start () {
		starAnimationComponents = new List<Animation>();
		foreach (GameObject star in stars) {
			// Deep search also collects Animation components on nested children, not only direct
			// ones.
			starAnimationComponents.AddRange(star.transform.FindComponents<Animation>(AMExtensions.SearchMode.Deep));
		}
		
		// This relies on UILeaderboardController.Awake having set Instance before this Start runs.
		uiLeaderboard = UILeaderboardController.Instance;
    }
	
	private IEnumerator Animate()
	{
		//rewind those stars
		foreach (Animation animComp in starAnimationComponents)
		{
			animComp.Rewind();
		}
		//hide those stars
		foreach (GameObject star in stars)
		{
			star.SetActive(false);
		}
		//hide those labels
		eventLabel.gameObject.SetActive(false);
		
		LoadEventData();
		
		if (uiLeaderboard.isSupported)
		{
            showLeaderboard = true;
		}
        else
        {
            Debug.Log(" !!!!!!!!!! Leaderboard Controller = " + uiLeaderboard.isSupported);
        }
		
		
		
		
		cameraButtonToggle.Show(false);
		
		//set up data on the coins panel
		currencyLabel.value = startCoins;
		
		//Start the animation!
		yield return new WaitForSeconds(0.5f);
		yield return StartCoroutine(ShowStarReward());
		
		yield return StartCoroutine(ShowCoinReward());
		if (showLeaderboard) yield return StartCoroutine(ShowLeaderboard());
        // The share buttons appear only for results ordered after None, that is, when at least one
        // star was earned.
        if(eventResult.result > EventResultType.None){
			twitterButtonToggle.Show(false);
			facebookButtonToggle.Show(false);
		}

		continueButtonToggle.Show(false);
	}
	
	private IEnumerator ShowLeaderboard()
	{
        // Waits one frame before the leaderboard is built and faded in.
        yield return null;
        yield return StartCoroutine(uiLeaderboard.Show(eventResult));
	}
	
	
	private IEnumerator ShowStarReward()
	{
		Debug.Log("Showing Star Reward");
		eventLabel.text = eventResult.resultString;
		coinLabel.text = eventResult.tier.coins.ToString();
		eventLabel.gameObject.SetActive(true);
		coinLabel.gameObject.SetActive(false);

		var toggleComplete = false;
		// The toggle reports the end of its tween through the callback, and the loop polls the
		// flag once per frame.
		toggle.Show(() => { toggleComplete = true; });

		while (!toggleComplete) {
			yield return null;
		}
		// One star lights only the middle star (index 1), two stars light the outer pair (0 and
		// 2), and three light all of them with a 0.25 s gap each. None plays the lose music and
		// lights no star.
		switch (eventResult.result){
		case EventResultType.None:
			AudioManager.Instance.LoadRaceOverLoseMusic();
			MyUpsightManager.instance.EndedLevel(false);
            MyUpsightManager.instance.RequestContent("race_lost");
			break;
		case EventResultType.OneStar:
			AudioManager.Instance.LoadRaceOverWinMusic();
            stars[1].SetActive(true);
			yield return new WaitForSeconds(0.25f);
			MyUpsightManager.instance.EndedLevel(true);
            MyUpsightManager.instance.RequestContent("race_won");
			break;
		case EventResultType.TwoStar:
			AudioManager.Instance.LoadRaceOverWinMusic();
			stars[0].SetActive(true);
			yield return new WaitForSeconds(0.25f);
			
			stars[2].SetActive(true);
			yield return new WaitForSeconds(0.25f);
            MyUpsightManager.instance.EndedLevel(true);
            MyUpsightManager.instance.RequestContent("race_won");
			break;
		case EventResultType.ThreeStar:
			AudioManager.Instance.LoadRaceOverSuperwinMusic();
			stars[0].SetActive(true);
			yield return new WaitForSeconds(0.25f);
			
			stars[1].SetActive(true);
			yield return new WaitForSeconds(0.25f);
			
			stars[2].SetActive(true);
			yield return new WaitForSeconds(0.25f);
            MyUpsightManager.instance.EndedLevel(true);
            MyUpsightManager.instance.RequestContent("race_won");
			break;
		}
		
		
		// The stars stay on screen for one second before the panel hides again.
		yield return new WaitForSeconds(1.0f);
		
		toggleComplete = false;
		toggle.Hide(() => { toggleComplete = true; });
		
		while (!toggleComplete) {
			yield return null;
		}
		eventLabel.gameObject.SetActive(false);
	}
	
	private IEnumerator ShowCoinReward()
	{
		Debug.Log("Showing Coin Reward");
		coinLabel.gameObject.SetActive(true);

		var toggleComplete = false;
		toggle.Show(() => { toggleComplete = true; });
		
		while (!toggleComplete) {
			yield return null;
		}
		Debug.Log("Showing Coin Particles");
		// The emission rate is half the tier's coins; for example, 100 coins give 50 particles per
		// second.
		coinParticles.emissionRate = eventResult.tier.coins * 0.5f;
		coinParticles.Play();
		
		int fromCurrency = startCoins;
		int toCurrency = endCoins;
		
		int currCoins = startCoins;
		
		float duration = 3f;
		float endTime = Time.time + duration;
		
		float coinSoundWaitMin = 0.05f;
		float coinSoundWaitMax = 0.15f;
		float nextCoinWait = 0f;
		while (Time.time < endTime)
		{
			if (nextCoinWait < Time.time)
			{
				// The coin sound repeats at random gaps between 0.05 and 0.15 s for as long as the
				// count-up runs.
				nextCoinWait = Time.time + PlayState.current.RandomRange(coinSoundWaitMin, coinSoundWaitMax);
				AudioManager.Instance.PlaySoundGroup(AudioManager.SoundGroup.fx_coin_collect);
			}
			// t falls from 1 to 0 over the 3 s. For example, from 200 to 500 coins, 1.5 s in gives
			// t = 0.5 and shows floor(350) = 350.
			float t =(endTime - Time.time) / duration;
			currCoins = Mathf.FloorToInt(Mathf.Lerp(fromCurrency, toCurrency, 1.0f - t));
			currencyLabel.value = currCoins;
			yield return null;
		}
		// The loop ends before t reaches 0, so the exact final total is set here.
		currencyLabel.value = endCoins;
	}
	
	void OnPressAction() {
		OnClick_Continue();
	}
	
	void OnPressStart() {
		OnClick_Continue();
	}

	void OnClickBack() {
		OnClick_Continue();
	}
	
    public void OnClick_Continue() {
		// The menu is closed, the exit logged and the title restored only after the fade out has
		// finished.
		GlobalUI.FadeOut(() => {
			GlobalUI.Back(true);

            AnalyticsController.Instance.LeaveEvent(PlayState.current.activeLeague, PlayState.current.activeEvent);

            var raceController = RaceController.Instance;
            // Unity's bool test is false for a missing or destroyed RaceController, which skips
            // the return to the title.
            if (raceController) TitleUI.ReturnViaEvent(raceController.currentResult);
		});
	}
	
	public void OnClick_Restart() {
	}

	public void OnChangeCamera() {
		RacerCamera.Instance.ShowNextPostRaceTarget();
	}
}
