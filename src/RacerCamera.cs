/*
 * Moves the camera onto the target racer's CameraTarget in each LateUpdate. It takes its rotation
 * either from the target itself or from the target's forward with world up. It then sets field of
 * view from boost, adds random shake scaled by engine stability and surface distance, and drives
 * speed-line particles. Instance is the static handle Racer reads to decide which racer gets
 * full-rate track updates. When the race ends, the player's view switches to a fixed camera path.
 * A coroutine then cycles through other racers and shuffled camera modes at a set period.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class RacerCamera : MonoBehaviour 
{

    public float distance = 3.0f;    //.64 for the real height of the racer mesh
    private Vector3 targetPosition = Vector3.zero;

    public ParticleSystem speedParticle;

    public float height = 2.0f;   //.064 for the real camera height

    public float targetFrustumHeight = 5.0f;

    public float zoomSpeed = 2.0f;

    [HideInInspector]
    public Transform cachedTransform;
	
    public float distanceStart = 4.0f;
    public float distanceMax = 2.0f;
    
    public float changeRacerTimeMin = 4;
    public float changeRacerTimeMax = 4;
    private float lastChangeRacerTime;
    private float changeRacerPeriod;

    /// <summary>
    /// Set in Awake, so the most recently woken camera becomes the one racers compare against.
    /// </summary>
    public static RacerCamera Instance
    {
        get;
        private set;
    }

    /// <summary>
    /// Racer.FixedUpdate checks this to give the followed racer track updates on every physics
    /// step.
    /// </summary>
    public Racer targetRacer
    {
        get;
        set;
    }

    public float shakePower;
    public AnimationCurve shakeCurve;

    public Track track;

    private int trackIndex;
    private float trackTime;

    private int targetTrackIndex;
    private float targetTrackTime;

    public float shakeDropoffDistance = 15;

    public AnimationCurve shakeHeightDropoff;

    private float zoomVelocity;

    public float fovMin;
    public float fovMax;

    public AnimationCurve fovCurve;

    /// <summary>
    /// A positive count marks a hard cut. UpdatePosition decrements it once per call.
    /// </summary>
    private int snapFrames;

    /// <summary>
    /// Incremented each time it reseeds Random, so every reseed produces a different sequence.
    /// </summary>
    private int seed;

    void Awake()
    {
        Instance = this;
        cachedTransform = transform;
        track = FindObjectOfType<Track>();

        // Removing before adding keeps a second Awake from subscribing the same handler twice.
        OptionsManager.OnControlModeChange -= OnControlModeChange;
        OptionsManager.OnControlModeChange += OnControlModeChange;

        OptionsManager.OnCameraModeChanged -= OnCameraModeChanged;
        OptionsManager.OnCameraModeChanged += OnCameraModeChanged;

        FixedCameraTarget.OnFixedCameraChanged -= OnFixedCameraChanged;
        FixedCameraTarget.OnFixedCameraChanged += OnFixedCameraChanged;

        RaceController.OnRaceEnd -= OnRaceEnd;
        RaceController.OnRaceEnd += OnRaceEnd;

        seed = 0;
    }

    void OnDestroy()
    {
        OptionsManager.OnControlModeChange -= OnControlModeChange;

        OptionsManager.OnCameraModeChanged -= OnCameraModeChanged;

        FixedCameraTarget.OnFixedCameraChanged -= OnFixedCameraChanged;

        RaceController.OnRaceEnd -= OnRaceEnd;

        AudioManager.ReleaseListener();
    }

    public void Snap()
    {
        snapFrames++;
    }

    private void OnControlModeChange(ControlMode mode)
    {
    }

    private void OnCameraModeChanged(CameraTarget.Mode mode)
    {
    }

    /// <summary>
    /// With snap, the camera is placed immediately instead of waiting for the next LateUpdate.
    /// </summary>
    public void SetTarget(Racer racer, bool snap = false)
    {
        targetRacer = racer;
        //On snap == true, this function should only be used to set an initial camera orientation
        //(such as when the race starts) since targetting will make the camera react correctly thereafter.
        if (snap)
        {
            snapFrames = 1;
            UpdatePosition();
        }
    }

    /// <summary>
    /// This gets called first if and when a player crashes.
    /// </summary>
    /// <param name="racer">The player's racer</param>
    /// <param name="target">The racer's finish camera target (should be FixedCameraTarget)</param>
    private void OnFixedCameraChanged(Racer racer, FixedCameraTarget target)
    {
        if (targetRacer == racer && racer.cameraTarget == target)
        {
            snapFrames = 1;
        }
    }

    /// <summary>
    /// Unsubscribes right away so the end-of-race sequence starts only once.
    /// </summary>
    private void OnRaceEnd(RaceController raceController)
    {
        Racer racer = raceController.Player;
        FixedCameraPath path = CameraController.Instance.defaultPath;
        path.gameObject.SetActive(true);

        RaceController.OnRaceEnd -= OnRaceEnd;

        StartCoroutine(DoRaceEnd(racer, path));

    }

    private IEnumerator DoRaceEnd(Racer racer, FixedCameraPath path)
    {
        // Waits one frame before attaching the player's fixed target to the path and making it the
        // active camera target.
        yield return null;
        racer.fixedCameraTarget.Follow(path);
        racer.cameraTarget = racer.fixedCameraTarget;
        StartCoroutine(UpdatePostRace());
    }

    /// <summary>
    /// Runs until the coroutine is stopped. Once the period (4 s with the defaults) has passed, it
    /// takes the next racer from a shuffled queue and the next mode from a shuffled list. The list
    /// is reshuffled when exhausted. Track mode uses the racer's fixed target; other modes ask the
    /// model for a matching target, and each switch is a hard cut.
    /// </summary>
    private IEnumerator UpdatePostRace()
    {
        Random.seed = seed++;
        lastChangeRacerTime = Time.time;
        changeRacerPeriod = Random.Range(changeRacerTimeMin, changeRacerTimeMax);

        var racerQueue = GetRacerQueue();
        var modes = System.Enum.GetValues(typeof(CameraTarget.Mode)).Cast<CameraTarget.Mode>().ToList<CameraTarget.Mode>();
        modes.Shuffle();
        var modeEnumerator = modes.GetEnumerator();
        modeEnumerator.MoveNext();
        
        while (true)
        {
            if ((Time.time) > lastChangeRacerTime + changeRacerPeriod)
            {
                if (racerQueue.Count <= 0)
                {
                    racerQueue = GetRacerQueue();
                }

                targetRacer = racerQueue.Dequeue();
                
                if (!modeEnumerator.MoveNext())
                {
                    modes.Shuffle();
                    modeEnumerator = modes.GetEnumerator();
                    modeEnumerator.MoveNext();
                }

                var targetMode = modeEnumerator.Current;

                if (targetMode == CameraTarget.Mode.Track)
                {
                    targetRacer.cameraTarget = targetRacer.fixedCameraTarget;
                }
                else
                {
                    targetRacer.cameraTarget = targetRacer.modelController.GetCameraTarget(targetMode);
                }

                snapFrames = 1;
                lastChangeRacerTime = Time.time;
                changeRacerPeriod = Random.Range(changeRacerTimeMin, changeRacerTimeMax);
            }

            yield return null;
        }
    }

    /// <summary>
    /// Pushing the last change time back by one period makes the switch condition true on the next
    /// frame once time has advanced.
    /// </summary>
    public void ShowNextPostRaceTarget()
    {
        lastChangeRacerTime -= changeRacerPeriod;
    }

    /// <summary>
    /// Excludes the racer currently shown so a switch normally changes racer. If it is the only
    /// racer, the queue holds just that racer.
    /// </summary>
    private Queue<Racer> GetRacerQueue()
    {
        var racers = RaceController.Instance.racers
                        .Where(r => r != targetRacer).ToList<Racer>();
        racers.Shuffle();

        if (racers.Count == 0)
        {
            racers = new List<Racer>();
            racers.Add(targetRacer);
        }

        return new Queue<Racer>(racers);
    }

	void LateUpdate () 
    {
        UpdatePosition();
	}

    /// <summary>
    /// Does nothing without a target. For an orientation other than the two handled below, the
    /// camera keeps its current rotation but still moves to the target.
    /// </summary>
    private void UpdatePosition()
    {
        if (!targetRacer)
            return;

        Vector3 tar = targetRacer.cameraTarget.cachedTransform.position;
        Quaternion targetRot = cachedTransform.rotation;

        switch (targetRacer.cameraTarget.orientation)
        {
            case CameraTarget.Orientation.WorldUp:
                targetRot = Quaternion.LookRotation(targetRacer.cameraTarget.cachedTransform.forward, Vector3.up);
                ApplySpeedPerspective();
                break;
            case CameraTarget.Orientation.ObjectUp:
                targetRot = targetRacer.cameraTarget.cachedTransform.rotation;
                distance = distanceStart;
                ApplySpeedPerspective();
                break;
        }

        float smoothing = Time.deltaTime;

        if (snapFrames > 0)
        {
            snapFrames--;
            cachedTransform.position = tar;
            cachedTransform.rotation = targetRot;
        }
        else
        {
            cachedTransform.position = tar;
            cachedTransform.rotation = targetRot;
        }

        UpdateShake();

        UpdateSpeedLines();

        return;
    }

    /// <summary>
    /// Per-target overrides replace the camera's own FOV range. The FOV lerp is unclamped, so with
    /// a range of 60 to 80, a boostNormal of 1.5 gives 90. The distance lerp is clamped.
    /// </summary>
    private void ApplySpeedPerspective()
    {
        float minFOV = targetRacer.cameraTarget.overrideFOV ?
                            targetRacer.cameraTarget.fovMin : fovMin;

        float maxFOV = targetRacer.cameraTarget.overrideFOV ?
                            targetRacer.cameraTarget.fovMax : fovMax;

        if (camera)
        {
            camera.fieldOfView = UnclampedLerp(minFOV, maxFOV, targetRacer.engine.boostNormal);
        }

        distance = Mathf.Lerp(distanceStart, distanceMax, targetRacer.engine.boostNormal);
    }

    /// <summary>
    /// Line alpha and emission (0 to 100 per second) follow overpowerNormal and are zeroed outside
    /// the Racing state.
    /// </summary>
    private void UpdateSpeedLines()
    {
        float normal = targetRacer.engine.overpowerNormal;

        if (RaceController.Instance.state != RaceControllerState.Racing)
        {
            normal = 0;
        }

        speedParticle.startColor = new Color(1, 1, 1, normal);
        speedParticle.emissionRate = Mathf.Lerp(0, 100, normal);
    }

    /// <summary>
    /// Runs after UpdatePosition has reset the transform, so offsets do not build up across frames.
    /// Rotation jitter is a fifth of the position power. Both fade with stability via shakeCurve
    /// and with surface distance over shakeDropoffDistance. Random is reseeded on every call.
    /// </summary>
    private void UpdateShake()
    {
        Random.seed = seed++;

        float normal = targetRacer.engine.stabilityNormal;

        if (RaceController.Instance.state != RaceControllerState.Racing)
        {
            normal = 0;
        }

        Vector3 originalPosition = transform.position;
        Vector3 originalRotation = transform.rotation.eulerAngles;

        float localShakePower = targetRacer.cameraTarget.overrideShake ? targetRacer.cameraTarget.shakePositionPower :
                                    shakePower;

        float localRotationPower = targetRacer.cameraTarget.overrideShake ? targetRacer.cameraTarget.shakeRotationPower :
                                    shakePower;

        float factor = shakeCurve.Evaluate(normal) *
                            shakeHeightDropoff.Evaluate(targetRacer.engine.surfaceInfo.distance / shakeDropoffDistance);

        float shake = factor * localShakePower;
        float rotation = factor * localRotationPower * .2f;

        transform.position = originalPosition + Random.insideUnitSphere * shake;
        transform.rotation = Quaternion.Euler(originalRotation + new Vector3(Random.Range(-rotation, rotation),
                                                                           Random.Range(-rotation, rotation),
                                                                           Random.Range(-rotation, rotation)));
    }

    /// <summary>
    /// Unlike Mathf.Lerp, this does not clamp. For example, min 60, max 80 and normal 1.5 give 60 +
    /// 20 * 1.5 = 90.
    /// </summary>
    private static float UnclampedLerp(float min, float max, float normal)
    {
        float range = max - min;
        return min + (range * normal);
    }

}
