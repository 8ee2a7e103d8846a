/*
 * Drives game audio through MasterAudio: named playlists, buses, sound groups, and master and
 * playlist volumes that follow OptionsManager's sound-effects and music toggles. Instance is
 * created lazily, either by finding one in the scene or by instantiating ServiceManager's prefab,
 * and it persists across scene loads. The manager owns a single AudioListener, which
 * AttachListener moves under another transform and ReleaseListener returns. Refresh runs on
 * enable, in Start, on every option change and after every playlist switch, so volumes always
 * match the current options.
 */
using System;

using UnityEngine;


public class AudioManager : MonoBehaviour
{
    #region Public
	
	/// <summary>
	/// GetBusName maps these members to MasterAudio bus names.
	/// </summary>
	public enum AudioBus
	{		
		RaceFX = 1,
		UIFX = 2,
	};
	
	/// <summary>
	/// PlaySoundGroup sends the member's name as the MasterAudio group name, so renaming a member
	/// changes which group is played.
	/// </summary>
	public enum SoundGroup
	{
		fx_plane_impact = 1001,
		fx_coin_collect = 1002,
		fx_race_beep_a = 1004,
		fx_race_beep_b = 1005,
		fx_boost = 1006,
		fx_powerup = 1007,
		fx_stunned = 1008,
		
		ui_press = 2001,
		ui_swoosh = 2002,
		ui_back = 2003,
		ui_pop_in = 2004,
		ui_pop_out = 2005,
		ui_deny = 2006,
		ui_stat_focus = 2007,
		ui_buy = 2008,
	};
	
	/// <summary>
	/// These must match playlist names configured in MasterAudio, because they are passed to
	/// ChangePlaylistByName.
	/// </summary>
	private static readonly string PlaylistTitle = "Title";
	private static readonly string PlaylistRaceGameplay = "Race Gameplay";
	private static readonly string PlaylistRaceOverLoss = "Race Over Loss";
	private static readonly string PlaylistRaceOverWin = "Race Over Win";
	private static readonly string PlaylistRaceOverSuperwin = "Race Over Superwin";
	
	public PlaylistController playlist;
    static AudioManager _Instance = null;
    AudioListener listener;

    [Range(0f, 1f)]
    public float musicVolume = 0.5f;

    [Range(0f, 1f)]
    public float soundVolume = 1.0f;

    [Range(0f, 1f)]
    public float engineVolume = 0.8f;

    public float engineSoundMinDistance = 10f;

    public float engineSoundMaxDistance = 15f;

    /// <summary>
    /// Any value other than the two listed returns null.
    /// </summary>
    string GetBusName(AudioBus bus)
    {
		switch(bus)
		{
		case AudioBus.RaceFX:
			return "Race FX";
			
		case AudioBus.UIFX:
			return "UI FX";	
		}
		
		return null;
    }
	
    /// <summary>
    /// Reading this property can create an object. If none is found in the scene, the prefab is
    /// instantiated, parented under ServiceManager and marked to survive scene loads.
    /// </summary>
    public static AudioManager Instance
    {
        get
        {
            if (_Instance == null)
            {
                AudioManager a = FindObjectOfType<AudioManager>();
                if (a == null)
                {
                    a = Instantiate(ServiceManager.Instance.audioManagerPrefab) as AudioManager;
                    a.transform.parent = ServiceManager.Instance.transform;
                    DontDestroyOnLoad(a.gameObject);
                    a.name = "Audio Manager";
                }
                _Instance = a;
            }

            return _Instance;
        }
    }

    void Awake()
    {
        // A duplicate destroys itself before touching the listener, so only one manager owns it.
        if ((Instance != null) && (Instance != this))
        {
            Destroy(gameObject);
            return;
        }

        // An existing scene listener is reused; otherwise a new one is created. It is marked
        // persistent while still a root object and only then parented under the manager.
        listener = FindObjectOfType<AudioListener>();
        if (listener == null)
        {
            listener = new GameObject().AddComponent<AudioListener>();
            listener.name = "Audio Listener";
        }

        DontDestroyOnLoad(listener);
        listener.transform.parent = transform;
    }

    void OptionsManager_OnSoundFXChanged(bool isEnabled)
    {
        Refresh();
    }

    void OptionsManager_OnMusicChanged(bool isEnabled)
    {
        Refresh();
    }

    void Refresh()
    {
        // The listener is silenced only when both toggles are off. With sound effects on and music
        // off, the listener volume is 1, the master volume is soundVolume (1.0 by default) and the
        // playlist volume is 0.
        bool isMuted = !OptionsManager.GetSoundFX() && !OptionsManager.GetMusic();

        if (isMuted)
        {
            AudioListener.volume = 0;
        }
        else
        {
            AudioListener.volume = 1;

            MasterAudio.MasterVolumeLevel = OptionsManager.GetSoundFX() ? soundVolume : 0.0f;
            MasterAudio.PlaylistMasterVolume = OptionsManager.GetMusic() ? musicVolume : 0.0f;
        }
    }

    void OnEnable()
    {
        // The handlers are removed in OnDisable, so a disabled manager gets no option callbacks.
        OptionsManager.OnMusicChanged += OptionsManager_OnMusicChanged;
        OptionsManager.OnSoundFXChanged += OptionsManager_OnSoundFXChanged;
        Refresh();
    }

    void OnDisable()
    {
        OptionsManager.OnMusicChanged -= OptionsManager_OnMusicChanged;
        OptionsManager.OnSoundFXChanged -= OptionsManager_OnSoundFXChanged;
    }

    void OnDestroy()
    {
        if (_Instance == this)
            _Instance = null;
    }

    void Start()
    {
        // Only the registered instance refreshes; a duplicate destroyed in Awake skips this.
        if (_Instance == this)
            Refresh();
    }

    public static void AttachListener(Transform parent)
    {
        // This checks _Instance rather than Instance, so it never creates a manager. Without one,
        // the call does nothing.
        if (_Instance == null)
            return;

        // A listener destroyed with the scene it was attached to is not moved.
        if (Instance.listener == null)
        {
            Debug.LogWarning("No listener found");
            return;
        }

        Instance.listener.transform.parent = parent;
        Instance.listener.transform.localPosition = Vector3.zero;
    }

    public static void ReleaseListener()
    {
        // The listener goes back under the manager at its origin and is re-marked persistent, so
        // it survives when the scene it was attached to unloads.
        if (_Instance == null || Instance.listener == null)
            return;

        Instance.listener.transform.parent = Instance.transform;
        Instance.listener.transform.localPosition = Vector3.zero;
        DontDestroyOnLoad(Instance.listener);
    }
	
	public void LoadRaceOverLoseMusic()
	{
		MasterAudio.ChangePlaylistByName(PlaylistRaceOverLoss, true);
		ResetPlaylist();
		Refresh();
	}
	
	public void LoadRaceOverWinMusic()
	{
		MasterAudio.ChangePlaylistByName(PlaylistRaceOverWin, true);
		ResetPlaylist();
		Refresh();
	}

    public void LoadRaceOverSuperwinMusic()
    {
        MasterAudio.ChangePlaylistByName(PlaylistRaceOverSuperwin, true);
        ResetPlaylist();
        Refresh();
    }

    /// <summary>
    /// Unlike the other loaders, this unmutes before switching playlists.
    /// </summary>
    public void LoadTitleMusic()
    {
        MuteMusic(false);
        MasterAudio.ChangePlaylistByName(PlaylistTitle, true);
        ResetPlaylist();
        Refresh();
    }
	
	public void LoadRaceMusic()
	{
		MasterAudio.ChangePlaylistByName(PlaylistRaceGameplay, true);
		ResetPlaylist();
		Refresh();
	}
	
	public void NextTrack()
	{
		MasterAudio.TriggerNextPlaylistClip();
	}
	
    public void StopMusic()
    {
        // Only the playlist controller's volume changes. ResetPlaylist sets it back to 1, so the
        // next music load undoes this.
        playlist.PlaylistVolume = 0;
    }
	
	public void MuteMusic(bool mute)
	{
		MasterAudio.PlaylistsMuted = mute;
	}
	
	public void MuteBus(AudioBus bus, bool mute)
	{
		if (mute)
		{
			// mute all fx
			MasterAudio.MuteBus(GetBusName(bus));
		}
		else
		{
			// unmute all fx
			MasterAudio.UnmuteBus(GetBusName(bus));
		}
	}
	
	public GroupBus GetBus(AudioBus bus)
	{
		return MasterAudio.GrabBusByName(GetBusName(bus));
	}
	
	/// <summary>
	/// Unmutes playlists, restarts at the current playlist's first clip (MusicSettings[0], so the
	/// playlist needs at least one entry), restores full playlist volume, then refreshes. The
	/// loaders then call Refresh again.
	/// </summary>
	void ResetPlaylist()
	{
        MuteMusic(false);
		MasterAudio.TriggerPlaylistClip(playlist.CurrentPlaylist.MusicSettings[0].clip.name);
        playlist.PlaylistVolume = 1;
        Refresh();
	}
	
	public void PlaySoundGroup(AudioManager.SoundGroup group)
	{
        MasterAudio.PlaySound(group.ToString());
	}
    #endregion
}
