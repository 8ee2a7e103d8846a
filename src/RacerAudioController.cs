/*
 * Plays looping idle and engine sounds for a racer. Their pitch rises with the engine normal and
 * the boost stage, and their volumes crossfade by speed, scaled by the master level and the RaceFX
 * bus. Nothing plays until ReloadConfig creates the sources from the vehicle's clips; Update
 * returns early until then. SetBoostLevel picks a pitch stage, and UpdateBoostPitch ramps the
 * current pitch toward that stage's target until the boost duration runs out.
 */
using UnityEngine;

[RequireComponent(typeof(Racer))]
public class RacerAudioController : MonoBehaviour {

	// Idle sound area
	private AudioSource idle;

	// Engine sound area
	private AudioSource engine;

    private AudioSource boost;

	// Pitch correction for samples that use different pitch
	public AnimationCurve enginePitchCurve;
    public float baseEngingPitch = 1;
    public float maxEnginePitch = 3;

    /// <summary>
    /// Boost pitch multipliers for stages 1 to 3. boostPitchSpeed is the ramp rate in pitch units
    /// per second.
    /// </summary>
    private float boostPitch1 = 1.33f;
    private float boostPitch2 = 1.66f;
    private float boostPitch3 = 2.0f;
    private float boostPitchSpeed = .3f;
    private float boostPitchTarget = 1.0f;
    private float boostPitchCurrent = 1.0f;

	// Inner sound area
	private float masterVolume;

	// Display rpm normal in inspector
    [Range(0.0f, 1.0f)]
    public float speed;

    [Range(0.0f, 1.0f)]
    public float fxVolume = 1.0f;

    private Racer racer;

    /// <summary>
    /// Reads through the racer's model controller, which Racer.Start creates, so it is only usable
    /// after that.
    /// </summary>
    public Vehicle vehicle
    {
        get
        {
            return racer.modelController.vehicle;
        }
    }

    private bool configLoaded = false;

    private GroupBus sourceBus;

    void Awake()
    {
        racer = GetComponent<Racer>();
    }

    /// <summary>
    /// Existing sources are reused on later reloads and only get their clips replaced. The boost
    /// source is created once and gets no clip here.
    /// </summary>
    private void RefreshData()
    {
        idle = UpdateEngine(vehicle.idleSound, idle);
        engine = UpdateEngine(vehicle.engineSound, engine);

        if (boost == null)
        {
            boost = gameObject.AddComponent<AudioSource>();
            boost.minDistance = AudioManager.Instance.engineSoundMinDistance;
            boost.maxDistance = AudioManager.Instance.engineSoundMaxDistance;
            boost.volume = AudioManager.Instance.engineVolume;
            boost.playOnAwake = false;
        }
    }

    /// <summary>
    /// Creates a source if needed, assigns and starts the looping clip, then applies the shared
    /// engine distance and volume settings from AudioManager.
    /// </summary>
    private AudioSource UpdateEngine(AudioClip clip, AudioSource source)
    {
        if (source == null)
        {
            source = gameObject.AddComponent<AudioSource>();
        }

        source.clip = clip;
        source.loop = true;
        source.playOnAwake = false;
        source.Play();

        //Assign audio sources
        source.minDistance = AudioManager.Instance.engineSoundMinDistance;
        source.maxDistance = AudioManager.Instance.engineSoundMaxDistance;
        source.volume = AudioManager.Instance.engineVolume;

        return source;
    }

	// Use this for initialization
	void Start ()
    {
        // The bus must be fetched before the first Update reads it. The direct Update call below
        // does nothing if ReloadConfig has not yet run.
        sourceBus = AudioManager.Instance.GetBus(AudioManager.AudioBus.RaceFX);
		// init Update
		Update ();
	}

    void OnCollisionEnter(Collision collision)
    {
        // The impact sound plays only for the player's racer, and only while the race is in the
        // Racing state.
        if (GetComponent<Racer>().isPlayer)
        {
            if (RaceController.Instance.state == RaceControllerState.Racing)
                AudioManager.Instance.PlaySoundGroup(AudioManager.SoundGroup.fx_plane_impact);
        }
    }

    public void OnDestroy()
    {
        if (GetComponent<Racer>().isPlayer)
        {
            AudioManager.ReleaseListener();
        }
    }

    float boostStart;
    int boostStage;
    float boostDuration;

    /// <summary>
    /// Stages other than 1 to 3 keep the target at 1. Example: stage 3 raises pitch from 1 toward 2
    /// at 0.3 per second, taking about 3.3 s. When the duration hits 0, the stage resets and the
    /// pitch ramps back down at the same rate.
    /// </summary>
    private void UpdateBoostPitch()
    {
        float targetPitch = 1;

        if (boostStage > 0)
        {
            boostDuration -= Time.deltaTime;
            if (boostStage == 1)
            {
                targetPitch = boostPitch1;
            }
            else if (boostStage == 2)
            {
                targetPitch = boostPitch2;
            }
            else if (boostStage == 3)
            {
                targetPitch = boostPitch3;
            }

            if (boostDuration <= 0)
            {
                boostDuration = 0;
                boostStage = 0;
            }
        }

        boostPitchTarget = targetPitch;

        if (boostPitchCurrent < boostPitchTarget)
        {
            boostPitchCurrent += Time.deltaTime * boostPitchSpeed;

            if (boostPitchCurrent > boostPitchTarget)
            {
                boostPitchCurrent = boostPitchTarget;
            }
        }
        else if (boostPitchCurrent > boostPitchTarget)
        {
            boostPitchCurrent -= Time.deltaTime * boostPitchSpeed;
            if (boostPitchCurrent < boostPitchTarget)
            {
                boostPitchCurrent = boostPitchTarget;
            }
        }
    }

    // Update is called once per frame
    void Update ()
    {
        // Example: base 1, max 3, curve value 0.5 gives pitch 2, then 2.66 with stage-1 boost. At
        // speed 0.25, idle gets 0.75 and engine gets 0.25, each multiplied by masterVolume. Muting
        // the mixer or the bus makes masterVolume 0.
        if (!configLoaded)
        {
            return;
        }

        UpdateBoostPitch();

		// Get some basic values to calc the sound
		masterVolume = (MasterAudio.MixerMuted || sourceBus.isMuted ? 
                            0 : MasterAudio.MasterVolumeLevel) * sourceBus.volume;

        float enginePitch = Mathf.Lerp(baseEngingPitch, maxEnginePitch, enginePitchCurve.Evaluate(racer.engine.engineNormal));
        speed = Mathf.Clamp01(racer.engine.engineNormal);

        enginePitch *= boostPitchCurrent;

        idle.volume = 1-speed;
        engine.volume = speed;

        boost.volume = masterVolume;

        idle.pitch = enginePitch;
        idle.volume *= masterVolume;
        engine.pitch = enginePitch;
        engine.volume *= masterVolume;
	}

    /// <summary>
    /// The flag is set first so Update starts running. Calling this again swaps in the current
    /// vehicle's clips.
    /// </summary>
    public void ReloadConfig()
    {
        configLoaded = true;
        RefreshData();
    }

    /// <summary>
    /// Replaces any stage still running; the new duration starts counting down from the next
    /// Update.
    /// </summary>
    public void SetBoostLevel(int stage, float duration)
    {
        boostStage = stage;
        boostDuration = duration;
        boostStart = Time.time;
    }
}
