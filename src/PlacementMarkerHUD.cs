/*
 * A floating label that rides on one racer and shows that racer's place, but only when the racer
 * is one of the two places directly ahead of the player. Lap completions update the text at once.
 * Position changes only mark it dirty, and the manager's periodic RefreshPosition applies them.
 * LateUpdate keeps the text upright toward the camera.
 */
using UnityEngine;

public class PlacementMarkerHUD : BaseHUD
{
    private Racer targetRacer;
    public TextMesh text;
    public GameObject background;

    /// <summary>
    /// This is set on the player's first lap event. Until then, position changes are ignored.
    /// </summary>
    private bool playerHasStarted;
    private bool placementIsDirty;

    public Transform cachedTransform;
    public Transform textTransform;

    private void Awake()
    {
        cachedTransform = transform;
        textTransform = text.transform;
    }

    void Start()
    {

    }

    void OnDestroy()
    {

    }

    private void OnEnable()
    {
        Racer.OnPositionChange += Racer_OnPositionChange;
        Racer.OnLapComplete += Racer_OnLapComplete;
    }

    private void OnDisable()
    {
        Racer.OnPositionChange -= Racer_OnPositionChange;
        Racer.OnLapComplete -= Racer_OnLapComplete;
    }

    void LateUpdate()
    {
        Vector3 up = RacerCamera.Instance != null ? RacerCamera.Instance.cachedTransform.up : Vector3.up;
        // The text faces along the marker's forward, using the camera's up, or world up when there
        // is no camera.
        textTransform.rotation = Quaternion.LookRotation(cachedTransform.forward, up);
    }

    /// <summary>
    /// Parents the marker to the racer and resets its local transform so it sits at the racer's
    /// origin. The text and background stay empty until the first update.
    /// </summary>
    public void Attach(Racer racer)
    {
        cachedTransform.parent = racer.cachedTransform;

        cachedTransform.localPosition = Vector3.zero;
        cachedTransform.localRotation = Quaternion.identity;
        cachedTransform.localScale = Vector3.one;

        targetRacer = racer;

        text.text = string.Empty;

        background.SetActive(false);
    }

    void Racer_OnLapComplete(Racer racer, int nextLap)
    {
        if(racer.isPlayer)
        {
            playerHasStarted = true;
        }

        // Any racer's lap completion refreshes this marker at once.
        UpdatePlaceText();
    }

    void Racer_OnPositionChange(Racer racer, int oldPositiion, int newPosition)
    {
        if(!playerHasStarted)
        {
            return;
        }

        placementIsDirty = true;        
    }

    void UpdatePlaceText()
    {
        int myPos = targetRacer.PositionInRace;
        int playerPos = RaceController.Instance.Player.PositionInRace;
        string value = string.Empty;

        // If the player is 5th, the racers in 4th and 3rd show a label, while 2nd and 6th do not.
        // The player's own marker never shows one.
        if(!targetRacer.isPlayer && myPos < playerPos && myPos >= playerPos - 2)
        {
            value = GetOrdinal(targetRacer.PositionInRace);
            background.SetActive(true);
        }
        else
        {
            background.SetActive(false);
        }

        text.text = value;
    }

    /// <summary>
    /// The manager calls this on a timer, so queued changes appear at most one period late.
    /// </summary>
    public void RefreshPosition()
    {
        if(placementIsDirty)
        {
            UpdatePlaceText();
            placementIsDirty = false;
        }
    }
    
    /// <summary>
    /// The tens-digit test sends 11 to 19 (and 111 to 119) to "th". So 22 gives "22nd", 12 gives
    /// "12th" and 113 gives "113th". The suffix is wrapped in a rich-text size tag.
    /// </summary>
    public static string GetOrdinal(int number)
    {
        string suffix = "th"; 
        
        if((number % 100) / 10 != 1) 
        { 
            switch(number % 10) 
            { 
                case 1: suffix = "st";
                break; 
                case 2: suffix="nd";
                break; 
                case 3: suffix="rd";
                break; 
            }
        }
        
        return number + "<size=200>" + suffix + "</size>";
    }
}
