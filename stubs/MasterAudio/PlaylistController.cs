// Stand-in for Master Audio's PlaylistController: the current playlist, clip, volume and mute state of a music player that plays nowhere.
using UnityEngine;

public class PlaylistController : MonoBehaviour
{
	public bool isMuted;
	public float PlaylistVolume = 1f;
	int clipIndex = -1;

	public MasterAudio.Playlist CurrentPlaylist { get; private set; }
	public AudioClip CurrentPlaylistClip { get { return clipIndex >= 0 ? CurrentPlaylist.MusicSettings[clipIndex].clip : null; } }

	public static PlaylistController[] Instances { get { return FindObjectsOfType<PlaylistController>(); } }

	internal void ChangePlaylist(MasterAudio.Playlist playlist, bool playFirstClip)
	{
		CurrentPlaylist = playlist;
		clipIndex = -1;
		if (playFirstClip && playlist.MusicSettings.Count > 0) Play(0);
	}

	internal void PlayNextSong()
	{
		if (CurrentPlaylist != null && CurrentPlaylist.MusicSettings.Count > 0) Play((clipIndex + 1) % CurrentPlaylist.MusicSettings.Count);
	}

	internal void TriggerPlaylistClip(string clipName)
	{
		int index = CurrentPlaylist == null ? -1 : CurrentPlaylist.MusicSettings.FindIndex(s => s.clip != null && s.clip.name == clipName);
		if (index < 0) Debug.LogError("Could not find clip '" + clipName + "' in the current Playlist.");
		else Play(index);
	}

	// A restart of the clip already playing is not reported again.
	void Play(int index)
	{
		if (index == clipIndex) return;
		clipIndex = index;
		AudioClip clip = CurrentPlaylistClip;
		Runtime.Out.WriteLine("[Master Audio] music: '" + (clip != null ? clip.name : "") + "' from playlist '" + CurrentPlaylist.playlistName + "'");
	}
}
