/*
 * Shows a bar of racer progress icons once the player completes their first lap, and removes them
 * when the race ends. Show only subscribes to the lap and race-end events; the first player lap
 * shows the TweenToggle and starts a coroutine that waits a frame, then spawns one icon per racer
 * under this object. Race end hides the toggle, and the icons are destroyed only when that hide
 * tween completes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(TweenToggle))]
public class RaceProgressHUD : BaseHUD {
	
	public UIWidget raceProgressBackground;
	public RacerProgressIcon opponentIconPrefab;
	public RacerProgressIcon playerIconPrefab;
	
	private TweenToggle toggle;
	private List<RacerProgressIcon> icons;

	private bool isVisible = false;
	
	public override void Show()
	{
		Racer.OnLapComplete += OnLapComplete;
		RaceController.OnRaceEnd += OnRaceEnd;
	}

	void OnDestroy()
	{
		Racer.OnLapComplete -= OnLapComplete;
		RaceController.OnRaceEnd -= OnRaceEnd;
	}

	void OnLapComplete(Racer racer, int nextLap)
	{
		// isVisible makes this run once: opponent laps and any later player laps are ignored, so
		// icons are never spawned twice.
		if(isVisible || !racer.isPlayer) return;
		isVisible = true;

		toggle = GetComponent<TweenToggle>();
		if(toggle == null) Debug.LogError("Null Toggle");
		toggle.Show(false);
		
		StartCoroutine(Init());

	}
	
	IEnumerator Init()
	{
		RaceController rc = RaceController.Instance;
		if(rc == null) Debug.LogError("Null RaceController");
		
		// wait a frame to allow HUD to Show
		yield return null;
		
		icons = new List<RacerProgressIcon>();
		foreach (Racer racer in rc.racers) {
			RacerProgressIcon prefab = racer.isPlayer ? playerIconPrefab : opponentIconPrefab;

			RacerProgressIcon icon = Instantiate(prefab) as RacerProgressIcon;
			icon.transform.parent = transform;
			icon.transform.localPosition = Vector3.zero;
			icon.transform.localScale = Vector3.one;
			icon.transform.localRotation = Quaternion.identity;
			
			icon.Init(racer, raceProgressBackground);
			icons.Add(icon);
		}
	}
	
	public override void Hide()
	{
		toggle = GetComponent<TweenToggle>();
		if(toggle == null) Debug.LogError("Null Toggle");
		toggle.Hide(false);
	}

	void OnRaceEnd(RaceController raceController)
	{
		toggle = GetComponent<TweenToggle>();
		if(toggle == null) Debug.LogError("Null Toggle");
		
		toggle.Hide(false);
		// Subscribing here, after Hide, lets OnHideComplete unsubscribe itself and destroy the
		// icons, so they stay on screen while the bar tweens out.
		toggle.OnHideComplete += OnHideComplete;

	}

	void OnHideComplete(TweenToggle sender)
	{
		if(toggle == null) Debug.LogError("Null Toggle");
		
		toggle.OnHideComplete -= OnHideComplete;
		
		foreach(RacerProgressIcon icon in icons)
			Destroy(icon.gameObject);
	}
}
