/*
 * Simulates a hovering racer. Each frame, Update sums the registered control inputs into clamped
 * steer and thrust values and passes them to the Engine. It also places a ground shadow with a
 * downward raycast and banks the art transform. FixedUpdate looks up the nearest track point and
 * advances the engine. It records ghost history and pushes the engine into reverse when a slow
 * racer faces an obstacle. PassCheckPoint advances the checkpoint pair only in order, and
 * RaceDistance combines that with CurrentLap so Compare can rank racers. Checkpoint, lap, position
 * and finish changes go out through static events that every racer shares.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(Rigidbody))]
public class Racer : MonoBehaviour, IComparer<Racer> 
{
    /// <summary>
    /// Both times start at -1, meaning "not yet set". RaceTime checks for values above zero to tell
    /// whether the race has started or ended.
    /// </summary>
    private float raceStartTime = -1;
    private float raceEndTime = -1;

    public RacerConfig config;

    public bool isPlayer;
    public bool isGhost;
    
    [HideInInspector]
    public Transform cachedTransform;
    [HideInInspector]
    public Rigidbody cachedRigidbody;

    protected Track track;

    public List<BaseControls> controlInputs;

    public Transform artTransform;
    public Transform shadowTransform;

    public CameraTarget cameraTarget;
    public FixedCameraTarget fixedCameraTarget;

    public float alignmentSmoothing = 3.0f;
    public float hoverHeight = 1;
    public AnimationCurve hoverDampingCurve = AnimationCurve.EaseInOut(0, 20.0f, 50, 0);

    public AnimationCurve thrustAltitudeCurve;
    public AnimationCurve steerAltitudeCurve;

    public RacerGhost.HistoryLive historyCurrent;
    public RacerGhost.HistoryStatic historyBest;

    public AnimationCurve hoverPowerCurve;

    [HideInInspector]
    public float inputThrust;
    [HideInInspector]
    public float inputSteer;
    public AnimationCurve inputBankingCurve = AnimationCurve.Linear(-1,-1,1,1);
    
    public float cockpitBankingFactor = 0.5f;

    public AnimationCurve inputTurningCurve = AnimationCurve.Linear(-1, -1, 1, 1);

    public float inputBankingSmoothing = 0.2f;
    private float inputBankingVelocity;
    private float inputTurningVelocity;

    protected CheckPoint previousCheckPoint;
    protected CheckPoint currentCheckPoint;

    public RacerAudioController audioController;
    public RacerFXController fxController;
    [HideInInspector]
    public VehicleModelController modelController;
    public SphereCollider coinCollider;
    public LayerMask shadowCastMask;
    public LayerMask collisionCastMask;
    public float coinCollectionRadius = 3;
    public float collisionCastDistance = 5;

    private Vector3 lastContactNormal = Vector3.zero;

    public Engine engine;

    [HideInInspector]
    public float turnSmooth;

    [HideInInspector]
    public bool abilityIsActive;

    [HideInInspector]
    public float abilityActivateTime;

    [HideInInspector]
    public float timeScale = 1;

    /// <summary>
    /// This value is static, so it sets the throttled update interval for every non-camera racer at
    /// once.
    /// </summary>
    public static int aiUpdateFrequency = 5;

    public float FinishDistance { get; private set; }

    public float abilityRechargeFactor = 1;


    /// <summary>
    /// Does nothing if the config has no powerup ability or the ability has no charges left. The
    /// powerup notification is sent only when Activate reports success.
    /// </summary>
    public void ActivateAbility()
    {
        Ability ability = config.GetPowerupAbility();

        if (ability == null)
            return;

        if (ability.charges > 0)
        {
            //Note, running Activate before calling NotifyAbilityUsed
            //makes sure that the proper limits have been put in place
            //before this function executes begins tracking load
            if (ability.Activate(this, () => { return; }))
            {
                NotifiyAbilityUsed(ability);
            }
        }
    }

    public void NotifiyAbilityUsed(Ability ability)
    {
        // DontRequireReceiver lets the message go out even when no component on this object
        // handles OnActivatePowerup.
        gameObject.SendMessage("OnActivatePowerup", ability, SendMessageOptions.DontRequireReceiver);
    }
   
    public int FixedTick { get; set; }
    /// <summary>
    /// The setter rescales velocity and mass by the ratio of the new scale to the old one. For
    /// example, going from 1 to 0.5 halves both, and returning to 1 doubles them back.
    /// </summary>
    public float TimeScale 
    { 
        get 
        {
            return timeScale;
        } 
        set 
        {
            float timeFactor = value / timeScale;
            rigidbody.velocity *= timeFactor;
            rigidbody.mass *= timeFactor;
            timeScale = value;
        } 
    }

    public bool RecordHistory { get; set; }

    public bool AutoDrive { get; set; }

    private int currentLap;
    /// <summary>
    /// The setter raises OnLapComplete even when the value has not changed. It then resets
    /// FixedTick, which also realigns the AI update cadence, and starts a fresh live history so
    /// each lap's ghost is recorded separately.
    /// </summary>
    public int CurrentLap 
    { 
        get
        {
            return currentLap;
        }
        set
        {
            currentLap = value;

            if (OnLapComplete != null)
            {
                OnLapComplete(this, value);
            }

            FixedTick = 0;
            historyCurrent = new RacerGhost.HistoryLive();
        }
    }

    private int positionInRace;
    /// <summary>
    /// The event fires before the field is overwritten, so handlers receive both the old and new
    /// positions. Changes are ignored once the racer has finished, which freezes the final placing.
    /// </summary>
    public int PositionInRace
    {
        get 
        {
            return positionInRace;
        }
        set
        {
            if (value != positionInRace && !finishedRace)
            {
                if (OnPositionChange != null)
                {
                    OnPositionChange(this, positionInRace, value);
                }
                positionInRace = value;
            }
        }
    }

    /// <summary>
    /// Turns lap count plus position along the track into one growing number. Right after crossing
    /// checkpoint 0, the nearest track point can still lie near the end of the loop. Example:
    /// trackLength 1000, lap 2, current checkpoint 0, distance 900. Since 900 &gt; 750, it becomes
    /// -100, then -100 + 1000 = 900. Results below zero, such as on lap 0, are clamped to 0.
    /// </summary>
    public float RaceDistance
    {
        get
        {
            float distance = trackPointInfo.distance;
            if (currentCheckPoint == track.checkPoints[0])
                if (distance > track.trackLength * .75f)
                    distance -= track.trackLength;

            distance += track.trackLength * (CurrentLap-1);
            return Mathf.Max(0, distance);
        }
    }

    private bool finishedRace;
    /// <summary>
    /// The side effects run only on a change to true: they stamp the end time, freeze
    /// FinishDistance and fire OnFinishedRace. Setting it back to false changes only the flag.
    /// </summary>
    public bool FinishedRace
    {
        get 
        {
            return finishedRace;
        }
        set
        {
            if (finishedRace != value)
            {
                finishedRace = value;
                if (value)
                {
                    raceEndTime = Time.time;
                    FinishDistance = RaceDistance;
                    if (OnFinishedRace != null)
                    {
                        OnFinishedRace(this);
                    }
                    rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
                }
            }
        }
    }

    public float CurrentSpeed { get; set; }

    /// <summary>
    /// Returns 0 before the race starts, the running time during the race, and the fixed
    /// start-to-end span after finishing.
    /// </summary>
    public float RaceTime
    {
        get
        {
            if (raceStartTime > 0 && raceEndTime > 0)
            {
                return raceEndTime - raceStartTime;
            }

            return raceStartTime < 0 ? 0f : Time.time - raceStartTime;
        }
    }

    [HideInInspector]
    public Waypoint waypoint;
    public TrackPointInfo trackPointInfo;

    [HideInInspector]
    public TrackPointInfo previousTrackPointInfo;

    /// <summary>
    /// Builds the racer's own parts before any Start runs. This includes a trigger sphere for coin
    /// pickup sized by coinCollectionRadius, the Engine, and the live history. The
    /// FixedCameraTarget is searched for deep in the children and bound to this racer.
    /// </summary>
    protected virtual void Awake()
    {
        if(coinCollider == null)
        {
            coinCollider = gameObject.AddComponent<SphereCollider>();
        }
        coinCollider.radius = coinCollectionRadius;
        coinCollider.isTrigger = true;

        cachedTransform = transform;
        cachedRigidbody = rigidbody;

        track = Track.Instance;
        
        controlInputs = new List<BaseControls>();

        engine = new Engine(this);

        audioController = GetComponent<RacerAudioController>();
        fxController = GetComponent<RacerFXController>();

        historyCurrent = new RacerGhost.HistoryLive();

        fixedCameraTarget = this.FindComponentInChildren<FixedCameraTarget>(AMExtensions.SearchMode.Deep);
        fixedCameraTarget.SetRacer(this);
    }

    /// <summary>
    /// Subscribes only while enabled, so a disabled racer does not get its start time or start
    /// boost.
    /// </summary>
    void OnEnable()
    {
        RaceController.OnRaceStart += OnRaceStart;
    }

    void OnDisable()
    {
        RaceController.OnRaceStart -= OnRaceStart;
    }

    void OnRaceStart(RaceController raceController)
    {
        raceStartTime = Time.time;
        // At race start, applies a boost lasting as long as the engine's level-1 boost.
        engine.SetBoost(engine.GetBoost(1).duration);
    }

    /// <summary>
    /// Must run after Awake, because it uses the engine and audio controller created there. The
    /// vehicle prefab is instantiated, and the config returned by SetRaceContext replaces the
    /// current one. The engine and audio then reload from the new model.
    /// </summary>
    protected virtual void Start() 
    {

        waypoint = WaypointController.Instance.waypoints[0];

        VehicleModelController vehiclePrefab = config.vehicle.prefab;

        modelController = Instantiate(vehiclePrefab) as VehicleModelController;

        config = modelController.SetRaceContext(artTransform, config);

        engine.ReloadConfig();

        artTransform.localScale = Vector3.one * (modelController.raceScale);

        if (audioController != null)
        {
            audioController.ReloadConfig();
        }

        fxController.Init();

        HUDController.Instance.RegisterRacer(this);

        // Example: bankingSpeed 2 gives 1/(2*10) = 0.05 s of smoothing without the handling
        // upgrade and 1/(2*8) = 0.0625 s with it.
        inputBankingSmoothing = 1.0f / (modelController.bankingSpeed * (config.hasHandlingUpgrade ? 
            8.0f : 10.0f));
    }


    protected virtual void Update()
    {
        Vector2 input = Vector2.zero;

        // Inputs are added together, so two controls each pushing full right give 2. The clamp
        // further down limits it back to 1.
        foreach (BaseControls controlInput in controlInputs)
        {
            input += controlInput.InputData;
        }

        inputSteer = input.x;
        inputThrust = input.y;

        //Calculates the raycast needed to predict the shadow position on the platform
        RaycastHit hit;
        // Casts 50 units along the racer's down axis. The shadow is hidden when nothing on
        // shadowCastMask is hit.
        if (Physics.Raycast(cachedTransform.position, -transform.up, out hit, 50.0f, shadowCastMask))
        {
            if (!shadowTransform.gameObject.activeInHierarchy)
            {
                shadowTransform.gameObject.SetActive(true);
            }
            shadowTransform.position = hit.point;
            shadowTransform.rotation = Quaternion.LookRotation(hit.normal, transform.forward);
            // The shadow is widest when level and narrows while banking. At turnSmooth 0 the x
            // scale is 3; at ±1 it is 1.
            shadowTransform.localScale = new Vector3((1 - Mathf.Abs(turnSmooth)) * 2 + 1, 3, 1);
        }
        else
        {
            shadowTransform.gameObject.SetActive(false);
        }

        inputSteer = Mathf.Clamp(inputSteer, -1.0f, 1.0f);
        inputThrust = Mathf.Clamp(inputThrust, -1.0f, 1.0f);

        engine.SetInput(inputThrust, inputSteer);
        // SmoothDampAngle eases turnSmooth toward the steer value over inputBankingSmoothing
        // seconds, keeping its rate in inputBankingVelocity between frames.
        var smooth = Mathf.SmoothDampAngle(turnSmooth, inputSteer, ref inputBankingVelocity, inputBankingSmoothing);

        //Prevents weird physics effects that could occur from extrordinarily high turn smooths due to NAN'd Nutils.
        turnSmooth = float.IsNaN(smooth) ? turnSmooth : smooth;

        Vector3 localEuler = artTransform.localEulerAngles;

        Quaternion localRotation = artTransform.localRotation;

        // Banking is applied only when a camera target is set. In cockpit mode it is scaled by
        // cockpitBankingFactor, so 0.5 halves the roll.
        if (cameraTarget != null)
        {
            localEuler.z = inputBankingCurve.Evaluate(turnSmooth)
            * engine.turnForce * (cameraTarget.mode == CameraTarget.Mode.Cockpit ? cockpitBankingFactor : 1);
        }

        artTransform.localEulerAngles = localEuler;
    }

    /// <summary>
    /// If no RacerCamera exists, trackPointInfo and the engine are not updated here at all.
    /// </summary>
    protected virtual void FixedUpdate()
    {
        Vector3 worldPos = cachedTransform.position;

        RacerCamera cam = RacerCamera.Instance;
        if (cam != null)
        {
            if (cam.targetRacer == this)
            {
                //picks out a track-aligned position for the accompanying camera and updates the engine stats
                trackPointInfo = track.FindNearestTrackPoint(worldPos);
                engine.Update(trackPointInfo, Time.fixedDeltaTime);
            }
            else
            {
                //run AI position checks at a much lower frequency unless we are also in the seat of their driving
                if (FixedTick % aiUpdateFrequency == 0)
                {
                    trackPointInfo = track.FindNearestTrackPoint(worldPos);
                    engine.Update(trackPointInfo, Time.fixedDeltaTime * aiUpdateFrequency);
                }
            }
        }

        FixedTick++;

        // History starts recording only once lap 1 has begun. One entry is added per fixed step.
        if (RecordHistory && currentLap > 0)
        {
            historyCurrent.Add(cachedTransform.position, 
                                    cachedTransform.rotation, 
                                    inputSteer);
        }

        RaycastHit collisionRay;

        // Below a quarter of max speed, an obstacle within collisionCastDistance straight ahead
        // sets engine power to full negative, backing the racer off.
        if (CurrentSpeed < engine.maxSpeed * .25)
        {
            if (Physics.Raycast(cachedTransform.position, cachedTransform.forward,
                             out collisionRay, collisionCastDistance, collisionCastMask))
            {
                Debug.DrawLine(cachedTransform.position, cachedTransform.position + cachedTransform.forward * collisionCastDistance);
                Debug.DrawLine(cachedTransform.position, collisionRay.point, Color.red);
                engine.enginePower = -engine.maxEnginePower;
            }
        }
    }


    private IEnumerator InterpolateRotation(float startTime, float endTime, Quaternion startRotation, Quaternion endRotation)
    {
        float elapsedTime = 0;
        float duration = endTime - startTime;

        cachedTransform.rotation = startRotation;

        while (startTime + elapsedTime < endTime)
        {
            yield return null;
            elapsedTime += Time.deltaTime;
        }
    }

    /// <summary>
    /// Sets full thrust unless AutoDrive is on, in which case thrust is 0. Steering is taken as
    /// given.
    /// </summary>
    public void Drive(float steer)
    {
        inputThrust = AutoDrive ? 0 : 1;
        inputSteer = steer;
    }

    public delegate void CollectionHandler(Collectable collectable);

    public event CollectionHandler OnCollect;

    /// <summary>
    /// Forwards the pickup to per-racer subscribers. Nothing happens when none are attached.
    /// </summary>
    public void Collect(Collectable collectable)
    {
        if (OnCollect != null)
        {
            OnCollect(collectable);
        }
    }

    public delegate void OnCheckPointHandler(Racer racer, CheckPoint checkPoint);
    public static event OnCheckPointHandler OnCheckPoint;

    public delegate void OnLapCompleteHandler(Racer racer, int nextLap);
    public static event OnLapCompleteHandler OnLapComplete;

    public delegate void OnPositionChangeHandler(Racer racer, int oldPositiion, int newPosition);
    public static event OnPositionChangeHandler OnPositionChange;

    public delegate void SimpleRacerDelegate(Racer racer);
    public static event SimpleRacerDelegate OnFinishedRace;

    /// <summary>
    /// lastContactNormal is reset each physics contact callback and rebuilt as the sum of all
    /// contact normals. Each contact also pushes the body outward with a small force scaled by
    /// frame time.
    /// </summary>
    void OnCollisionStay(Collision collision)
    {
        lastContactNormal = Vector3.zero;

        foreach (ContactPoint contact in collision.contacts)
        {
            Debug.DrawLine(contact.point, contact.point + contact.normal * 5);
            cachedRigidbody.AddForceAtPosition(contact.normal * 5 * Time.deltaTime, contact.point);
            lastContactNormal += contact.normal;
        }
    }

    /// <summary>
    /// On the first call the previous/current pair is seeded with the last two checkpoints, so
    /// checkpoint 0 is accepted as the next one. This needs at least two checkpoints. A checkpoint
    /// is accepted only if its id is current+1, or it is 0 right after the last one. Repeats and
    /// skipped checkpoints are ignored.
    /// </summary>
    public virtual void PassCheckPoint(CheckPoint checkPoint)
    {
        Track track = Track.Instance;
        if (track)
        {
            if (!previousCheckPoint)
            {
                previousCheckPoint = track.checkPoints[track.checkPoints.Count - 2];
                currentCheckPoint = track.checkPoints[track.checkPoints.Count - 1];
            }

            //Make it so that lap-counting only counts checkpoints passed in order
            //or the 0 CP immediately following the last cp in the race
            if (checkPoint.id == currentCheckPoint.id + 1 || (checkPoint.id == 0 
                && currentCheckPoint.id == track.checkPoints[track.checkPoints.Count-1].id))
            {
                previousCheckPoint = currentCheckPoint;
                currentCheckPoint = checkPoint;

                if (OnCheckPoint != null)
                {
                    OnCheckPoint(this, checkPoint);
                }
            }
        }
    }

    public void ApplyStun(float power)
    {
        fxController.ApplyStun(power);

        if (isPlayer)
        {
            AudioManager.Instance.PlaySoundGroup(AudioManager.SoundGroup.fx_stunned);
        }
    }

    public void ApplyShock(float duration, float power)
    {
        fxController.ApplyShock(duration, power);
    }

    /// <summary>
    /// Removes only if present, so deregistering twice is harmless.
    /// </summary>
    public virtual void DeregisterInput(PlayerControls playerControls)
    {
        if (controlInputs.Contains(playerControls))
        {
            controlInputs.Remove(playerControls);
        }
    }

    /// <summary>
    /// The Contains check prevents the same controls from being added twice and doubling their
    /// input.
    /// </summary>
    public virtual void RegisterInput(PlayerControls playerControls)
    {
        if (!controlInputs.Contains(playerControls))
        {
            controlInputs.Add(playerControls);
        }
    }
    
    /// <summary>
    /// Uses only the two arguments, not this instance. It sorts racers in descending RaceDistance,
    /// so the leader comes first. Distances must be exactly equal to tie.
    /// </summary>
    public int Compare(Racer a, Racer b)
    {
        if (a.RaceDistance.Equals(b.RaceDistance))
        {
            return 0;
        }
        else if (a.RaceDistance > b.RaceDistance)
        {
            return -1;
        }
        else
        {
            return 1;
        }
    }
}
