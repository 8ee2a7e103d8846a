// Stand-in for Master Audio's MasterAudio: holds volumes, mute states, buses and playlists (filled by the host) and records the sounds played, which play nowhere.
using System;
using System.Collections.Generic;
using UnityEngine;

public class MasterAudio : MonoBehaviour
{
	[Serializable]
	public class Playlist
	{
		public string playlistName;
		public List<MusicSetting> MusicSettings = new List<MusicSetting>();
	}

	[Serializable]
	public class MusicSetting
	{
		public AudioClip clip;
	}

	public List<Playlist> musicPlaylists = new List<Playlist>();
	public List<GroupBus> groupBuses = new List<GroupBus>();
	public List<string> playedSounds = new List<string>();
	public float masterVolume = 1f;
	public float playlistMasterVolume = 1f;
	public bool mixerMuted, playlistsMuted;

	static MasterAudio instance;

	// The one in the scene, or a new empty one kept across scenes when the scene has none.
	public static MasterAudio Instance
	{
		get
		{
			if (!instance) instance = FindObjectOfType<MasterAudio>();
			if (!instance)
			{
				instance = new GameObject("MasterAudio").AddComponent<MasterAudio>();
				DontDestroyOnLoad(instance.gameObject);
			}
			return instance;
		}
	}

	/// <summary>
	/// These setters only store the values; in Master Audio they also change the volume or muting
	/// of sounds already playing.
	/// </summary>
	public static float MasterVolumeLevel { get { return Instance.masterVolume; } set { Instance.masterVolume = value; } }
	public static float PlaylistMasterVolume { get { return Instance.playlistMasterVolume; } set { Instance.playlistMasterVolume = value; } }
	public static bool MixerMuted { get { return Instance.mixerMuted; } set { Instance.mixerMuted = value; } }

	public static bool PlaylistsMuted
	{
		get { return Instance.playlistsMuted; }
		set
		{
			Instance.playlistsMuted = value;
			foreach (PlaylistController controller in PlaylistController.Instances) controller.isMuted = value;
		}
	}

	/// <summary>
	/// Only the name is recorded here, keeping the last 100; Master Audio plays a variation of the
	/// named Sound Group.
	/// </summary>
	public static void PlaySound(string sType)
	{
		List<string> played = Instance.playedSounds;
		played.Add(sType);
		if (played.Count > 100) played.RemoveAt(0);
	}

	public static GroupBus GrabBusByName(string busName)
	{
		GroupBus bus = Instance.groupBuses.Find(b => b.busName == busName);
		if (bus == null) Debug.LogError("Could not find bus '" + busName + "'.");
		return bus;
	}

	/// <summary>
	/// Only the flag changes here; Master Audio also silences sounds already playing on the bus.
	/// </summary>
	public static void MuteBus(string busName)
	{
		GroupBus bus = GrabBusByName(busName);
		if (bus != null) bus.isMuted = true;
	}

	public static void UnmuteBus(string busName)
	{
		GroupBus bus = GrabBusByName(busName);
		if (bus != null) bus.isMuted = false;
	}

	public static void ChangePlaylistByName(string playlistName, bool playFirstClip = true)
	{
		Playlist playlist = Instance.musicPlaylists.Find(p => p.playlistName == playlistName);
		if (playlist == null)
		{
			Debug.LogError("Could not find Playlist '" + playlistName + "'.");
			return;
		}
		foreach (PlaylistController controller in PlaylistController.Instances) controller.ChangePlaylist(playlist, playFirstClip);
	}

	public static void TriggerNextPlaylistClip()
	{
		foreach (PlaylistController controller in PlaylistController.Instances) controller.PlayNextSong();
	}

	public static void TriggerPlaylistClip(string clipName)
	{
		foreach (PlaylistController controller in PlaylistController.Instances) controller.TriggerPlaylistClip(clipName);
	}
}
