/*
 * Displays the player's speed as a colored NGUI label, and shows the engineTween object while the
 * engine's thrust is disabled. On enable it takes the player from RaceController, or waits for the
 * spawn event if there is none yet. It hides itself when the race ends, and Update rewrites the
 * label every frame through FormatSpeed.
 */
using UnityEngine;

public class SpeedHUD : BaseHUD {
	
	public string suffix = "kph";
	
	public UILabel speedLabel;
	
	public string defaultSpeedColor = "[FFFFFF]";
	public string overSpeedColor = "[FF9999]";
	
	public TweenAlpha engineTween;
	
	private TweenToggle toggle;
	
	private Racer player;

	void OnEnable()
	{
		RaceController.OnRaceEnd += OnRaceEnd;
		
		player = RaceController.Instance.Player;
		
		if(player == null) RaceController.OnPlayerSpawned += OnPlayerSpawned;
		
		engineTween.gameObject.SetActive(false);

	}
	
	void OnDisable()
	{
		RaceController.OnRaceEnd -= OnRaceEnd;
		RaceController.OnPlayerSpawned -= OnPlayerSpawned;
	}
	
	void OnPlayerSpawned(Racer racer)
	{
		player = racer;
	}
	
	public override void Show()
	{
		toggle = GetComponent<TweenToggle>();
		if(toggle == null) Debug.LogError("Null Toggle");
		
		toggle.Show(false);
		
		// This line needs a player; unlike Update, it has no null check.
		speedLabel.text = FormatSpeed(player.CurrentSpeed, player.engine.maxSpeed);
	}
	
	public override void Hide()
	{
		toggle = GetComponent<TweenToggle>();
		if(toggle == null) Debug.LogError("Null Toggle");
		
		toggle.Hide(false);
	}
	
	void Update()
	{
		if(player != null)
		{
			speedLabel.text = FormatSpeed(player.CurrentSpeed, player.engine.maxSpeed);
		
			if(player.engine.thrustEnabled)
			{	
				engineTween.gameObject.SetActive(false);

			}
			else
			{
				engineTween.gameObject.SetActive(true);
				engineTween.PlayForward();

			}
		}
	}
	
	void OnRaceEnd(RaceController raceController)
	{
		Hide();
	}

	public string FormatSpeed(float speed, float maxSpeed) {
		// The color is white at boost stage 0; above that it is the boost's fx color blended 60%
		// toward white. The shown number is speed times 5, rounded, so 20.3 shows 102. The [-] tag
		// closes the color, and the suffix is superscript.
		int stage = player.engine.boostStage;
		string engineColor  = "["+NGUIText.EncodeColor(
				stage > 0
				? Color.Lerp(
					player.engine.GetBoost(stage).fxColor,
					Color.white,
					0.6f
				  )
				: Color.white
				      )+"]";
		

		return engineColor + Mathf.RoundToInt(speed  * 5f) + "[-] [sup]" + suffix + "[/sup]";
	}
}
