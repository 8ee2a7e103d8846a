/*
 * Runs the race HUD and is reachable through the static Instance. Awake looks up each HUD panel
 * below this object and subscribes to race, lap, control and time-gate events. At race start it
 * enables player input and shows the panels that fit the event type; at race end it disables input
 * again. Control-mode or device changes recompute whether the on-screen rotation arrows appear,
 * and when they do, a coroutine fades them out. Every subscription made in Awake is removed in
 * OnDestroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HUDController : MonoBehaviour
{
	public Camera uiCamera;

    private RaceOverMenu raceOverMenu;
    public TweenToggle postRaceMenu;

    public GameObject rotationArrows;
    public UISprite[] rotationArrowsSolid;

    public MessageController.MessageAnimationData finalLapAnimationData;
    public MessageController.MessageAnimationData timeGateUIAnimationData;

    private DeviceControls deviceControls;

    private ControlGroup controlGroup;
    private DefaultControls defaultControls;

    private SpeedHUD speedHUD;
    private CountdownHUD countdownHUD;
    private CoinCountHUD coinCountHUD;
    private LapCountHUD lapCountHUD;
    private RacePositionHUD positionHUD;
    private RaceProgressHUD progressHUD;
    private TimeExtensionHUD timeExtensionHUD;
    private TimeTrialHUD timeTrialHUD;
    private MessageHUD messageHUD;
    private EventDetailsHUD eventDetailsHUD;
    private TimeExtensionProgressHUD timeExtensionProgressHUD;
    private KingHUD kingHUD;
    private ClassicRaceHUD classicRaceHUD;

    /// <summary>
    /// Holds every BaseHUD found below this object, whether or not it also has its own field, so
    /// HideHUDElements can hide them all in one pass.
    /// </summary>
    private List<BaseHUD> hudElements;

    [HideInInspector]
    public AbilityHUD abilityHUD;

    private PlacementMarkerManager placementMarkerManager;

    private ClassicRaceEvent classicRaceEvent;
    private TimeTrialEvent timeTrialEvent;
    private TimeExtensionEvent timeExtensionEvent;

    /// <summary>
    /// Awake assigns this, so the last controller to wake becomes the one other code reaches.
    /// </summary>
    public static HUDController Instance { get; set; }

    void Awake()
    {
        // This and the static race, options, control and gate events below are all removed in
        // OnDestroy, so a destroyed HUD is no longer called.
        Racer.OnLapComplete += OnLapComplete;
        
        Instance = this;

        controlGroup = GetComponent<ControlGroup>();

        // These lookups run in Awake, so the panels are in place before Start and before any race
        // event can reach the handlers below.
        countdownHUD = this.FindComponentInChildren<CountdownHUD>(AMExtensions.SearchMode.Deep);
        lapCountHUD = this.FindComponentInChildren<LapCountHUD>(AMExtensions.SearchMode.Deep);
        positionHUD = this.FindComponentInChildren<RacePositionHUD>(AMExtensions.SearchMode.Deep);
		raceOverMenu = this.FindComponentInChildren<RaceOverMenu>(AMExtensions.SearchMode.Deep);
        progressHUD = this.FindComponentInChildren<RaceProgressHUD>(AMExtensions.SearchMode.Deep);
        timeExtensionHUD = this.FindComponentInChildren<TimeExtensionHUD>(AMExtensions.SearchMode.Deep);
        timeTrialHUD = this.FindComponentInChildren<TimeTrialHUD>(AMExtensions.SearchMode.Deep);
        coinCountHUD = this.FindComponentInChildren<CoinCountHUD>(AMExtensions.SearchMode.Deep);
        abilityHUD = this.FindComponentInChildren<AbilityHUD>(AMExtensions.SearchMode.Deep);
        speedHUD = this.FindComponentInChildren<SpeedHUD>(AMExtensions.SearchMode.Deep);
        messageHUD = this.FindComponentInChildren<MessageHUD>(AMExtensions.SearchMode.Deep);
        deviceControls = this.FindComponentInChildren<DeviceControls>(AMExtensions.SearchMode.Deep);
        eventDetailsHUD = this.FindComponentInChildren<EventDetailsHUD>(AMExtensions.SearchMode.Deep);
        placementMarkerManager = this.FindComponentInChildren<PlacementMarkerManager>(AMExtensions.SearchMode.Deep);
        timeExtensionProgressHUD = this.FindComponentInChildren<TimeExtensionProgressHUD>(AMExtensions.SearchMode.Deep);
        kingHUD = this.FindComponentInChildren<KingHUD>(AMExtensions.SearchMode.Deep);
        classicRaceHUD = this.FindComponentInChildren<ClassicRaceHUD>(AMExtensions.SearchMode.Deep);

        hudElements = this.FindComponents<BaseHUD>(AMExtensions.SearchMode.Deep);

        RaceController.OnRaceStart += OnRaceStart;
        RaceController.OnRaceEnd += OnRaceEnd;
        OptionsManager.OnControlModeChange += OnChangeControlMode;
        ControlManager.OnControllerDetatched += OnControllerDetatched;
        ControlManager.OnActiveDeviceChanged += OnActiveDeviceChanged;
        TimeGate.OnGatePassed += OnTimeGatePassed;

        // The countdown panel shows during Awake, while the event details wait until Start, after
        // every Awake in the scene has run.
        countdownHUD.Show();
    }

    void Start()
    {
        eventDetailsHUD.Show();
    }

    /// <summary>
    /// Only the player's laps count, and nextLap is not read. In a 3-lap event the message shows
    /// once the player's CurrentLap equals 3.
    /// </summary>
    void OnLapComplete(Racer racer, int nextLap)
    {
        if(racer.isPlayer && racer.CurrentLap == RaceController.Instance.currentEvent.LapCount)
        {
			messageHUD.upperMessage.DisplayMessage("FINAL LAP", 50, finalLapAnimationData);
        }
    }

    void OnDestroy()
    {
        RaceController.OnRaceStart -= OnRaceStart;
        RaceController.OnRaceEnd -= OnRaceEnd;
        OptionsManager.OnControlModeChange -= OnChangeControlMode;
        ControlManager.OnControllerDetatched -= OnControllerDetatched;
        ControlManager.OnActiveDeviceChanged -= OnActiveDeviceChanged;
        TimeGate.OnGatePassed -= OnTimeGatePassed;
        Racer.OnLapComplete -= OnLapComplete;
    }

    void OnPressBack()
    {
        RaceController.Instance.PauseRace();
    }

    void OnPressAction2()
    {
        RaceController.Instance.PauseRace();
    }

    /// <summary>
    /// Focuses the control group, enables input and always shows the king panel. The switch then
    /// adds the panels for the event type. The cast event is stored, and timeExtensionEvent is
    /// later read by OnTimeGatePassed. Coin, speed and message panels show for every type, so a
    /// type outside the switch gets only these.
    /// </summary>
    private void OnRaceStart(RaceController raceController)
    {
        controlGroup.Focus();

        AbstractEvent abstractEvent = raceController.currentEvent;

        EnabledPlayerInput(true);

        kingHUD.Show();

        switch(abstractEvent.EventType)
        {
            case RaceEventType.ClassicRace:
                classicRaceEvent = (ClassicRaceEvent)abstractEvent;
                lapCountHUD.Show();
                positionHUD.Show();
                progressHUD.Show();
                abilityHUD.Show();
                classicRaceHUD.Show();
                break;
            case RaceEventType.TimeExtension:
                timeExtensionEvent = (TimeExtensionEvent)abstractEvent;
                timeExtensionHUD.Show();
                timeExtensionProgressHUD.Show();
                break;
            case RaceEventType.TimeTrial:
                timeTrialEvent = (TimeTrialEvent)abstractEvent;
                lapCountHUD.Show();
                timeTrialHUD.Show();
                break;
        }

        coinCountHUD.Show();
        speedHUD.Show();
        messageHUD.Show();
    }

    /// <summary>
    /// Input is switched by activating or deactivating the whole DeviceControls object: on at race
    /// start, off at race end.
    /// </summary>
    private void EnabledPlayerInput(bool value)
    {
        deviceControls.gameObject.SetActive(value);
    }

    private void OnRaceEnd(RaceController raceController)
    {
        EnabledPlayerInput(false);
    }

    private void OnChangeControlMode(ControlMode mode)
    {
        RefreshControls();
    }

    public IEnumerator Countdown(int seconds)
    {
        yield return StartCoroutine(countdownHUD.StartCountdown());
    }

    /// <summary>
    /// Each racer registered here takes one marker from the pool, which then follows that racer.
    /// </summary>
    public void RegisterRacer(Racer racer)
    {
        placementMarkerManager.AttachMarker(racer);
    }

    /// <summary>
    /// Nothing shows for a failed gate, or if no TimeExtension race has started on this controller.
    /// With a timePerGate of 5 the text reads "+5 Seconds".
    /// </summary>
    private void OnTimeGatePassed(bool gatePassed)
    {
        if(gatePassed && timeExtensionEvent != null)
        {
            messageHUD.upperMessage.DisplayMessage("+" + timeExtensionEvent.timePerGate + " Seconds", 30, timeGateUIAnimationData);
        }
    }

    /// <summary>
    /// Control-mode changes, device changes and controller detaches all lead to RefreshControls.
    /// </summary>
    private void OnActiveDeviceChanged(ControlMode mode)
    {
        RefreshControls();
    }
    
    private void OnControllerDetatched()
    {
        RefreshControls();
    }

    /// <summary>
    /// Only deactivates the arrows. A running fade coroutine ends its loop once the arrows are
    /// inactive and then disables the sprites.
    /// </summary>
    public void HideControls()
    {
        rotationArrows.SetActive(false);
    }

    public void HideHUDElements()
    {
        foreach(BaseHUD hudElement in hudElements)
        {
            hudElement.Hide();
        }
    }

    /// <summary>
    /// The arrows show only when no controller is connected and the mode is Tap; every other
    /// combination hides them. The fade is stopped and started by name so that each refresh
    /// restarts the full delay. StopCoroutine with a string stops only coroutines that were started
    /// with that string.
    /// </summary>
    public void RefreshControls()
    {
        ControlMode mode = OptionsManager.GetControlMode();

        bool controllerNotConnected = !ControlManager.controllerConnected;
        bool tapControlMode = mode == ControlMode.Tap;
        bool showArrows = controllerNotConnected && tapControlMode;
        
        rotationArrows.SetActive(showArrows);

        if(showArrows)
        {
            StopCoroutine("FadeOutInputArrows");
            StartCoroutine("FadeOutInputArrows");
        }
    }

    /// <summary>
    /// The arrows stay solid white for 10 seconds, then fade over 5 seconds, then both sprites are
    /// disabled. Only indexes 0 and 1 of rotationArrowsSolid are used, so the array needs at least
    /// two entries.
    /// </summary>
    private IEnumerator FadeOutInputArrows()
    {
        float delay = 10f;
        float duration = 5f;
        rotationArrowsSolid[0].enabled = true;
        rotationArrowsSolid[1].enabled = true;
        rotationArrowsSolid[0].color = Color.white;
        rotationArrowsSolid[1].color = Color.white;

        yield return new WaitForSeconds(delay);

        float startTime = Time.time;
        float endTime = startTime + duration;

        // The alpha comes from the time left in the fade measured against its 5-second length, so
        // it drops toward zero near the end. The loop stops early if the arrows are deactivated,
        // and the sprites are disabled either way.
        while(rotationArrows.activeInHierarchy && Time.time < endTime)
        {
            float alpha = (endTime - Time.time).PercentageOf(duration);
            Color color = Color.white.WithAlpha(alpha);
            rotationArrowsSolid[0].color = color;
            rotationArrowsSolid[1].color = color;
            yield return null;
        }

        rotationArrowsSolid[0].enabled = false;
        rotationArrowsSolid[1].enabled = false;
    }
}
