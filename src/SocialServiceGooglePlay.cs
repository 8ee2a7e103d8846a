/*
 * Google Play Games identity service that tracks sign-in, player names and locally stored avatars.
 * Players are added to playerCache from loaded leaderboard scores and, on sign-in, from the local
 * player, and each new one starts DownloadProfileImage. That method saves the avatar as a png
 * under the persistent data path, by HTTP or, for other links, through a Play Games image load
 * that reports back via the profile image event. _avatarCache maps player ids to those files.
 * onPlayerDataLoaded fires when an avatar is found or saved, or when an HTTP fetch ends. A
 * successful sign-in also starts a full leaderboard sync through LeaderboardController, which must
 * already exist.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class SocialServiceGooglePlay : IGameSocialService {

	private Dictionary<string, GPGPlayerInfo> playerCache = new Dictionary<string, GPGPlayerInfo>();

	public SocialServiceGooglePlay()
	{

	}

	#region Implementation of IGameSocialService
	public event System.Action onAuthenticationSuccess;
	public event System.Action<string> onAuthenticationFail;
	public event System.Action onPlayerDataLoaded;

	public bool isAuthenticated {
		get;
		private set;
	}

	public void Sync()
	{

	}

	/// <summary>
	/// Maps a player id to a local avatar path. An empty string marks a download in progress, and
	/// GetAvatar returns it unchanged.
	/// </summary>
	private Dictionary<string, string> _avatarCache = new Dictionary<string, string>();

	private string GetAvatar(string playerId)
	{
		// For an uncached id, a file already on disk is used and its path cached. Otherwise null
		// is returned and nothing is recorded.
		if(!_avatarCache.ContainsKey(playerId))
		{
			var path = LocalAvatarLocation(playerId);
			if(File.Exists(path))
			{
				_avatarCache[playerId] = path;
			}

			if(_avatarCache.ContainsKey(playerId))
			{
				return _avatarCache[playerId];	
			}
			else
			{
				return null;
			}
		}
		else
		{
			return _avatarCache[playerId];
		}
	}

	public PlayerData getPlayerInfo(string playerId)
	{
		// The local player is rebuilt from Play Games on each call instead of being read from
		// playerCache, so it is found even before any scores load.
		var info = PlayGameServices.getLocalPlayerInfo();
		if(info != null && playerId == info.playerId)
		{
			var p = new PlayerData { alias = info.name, displayName = info.name, playerId = playerId, avatarLocation = GetAvatar(playerId) };
			return p;
		}

		if (!playerCache.ContainsKey(playerId)) {
			return null;
		}

		var player = playerCache[playerId];
		var pdata = new PlayerData { alias = player.name, displayName = player.name, playerId = playerId, avatarLocation = GetAvatar(playerId) };

		return pdata;
	}

	public void Enable()
	{
		GPGManager.authenticationFailedEvent += GPGManager_authenticationFailedEvent;
		GPGManager.authenticationSucceededEvent += GPGManager_authenticationSucceededEvent;
		GPGManager.userSignedOutEvent += GPGManager_userSignedOutEvent;
        GPGManager.loadScoresSucceededEvent += GPGManager_loadScoresSucceededEvent;
		GPGManager.profileImageLoadedAtPathEvent += GPGManager_profileImageLoadedAtPathEvent;
	}

	public void Disable()
	{
		GPGManager.authenticationFailedEvent -= GPGManager_authenticationFailedEvent;
		GPGManager.authenticationSucceededEvent -= GPGManager_authenticationSucceededEvent;
		GPGManager.userSignedOutEvent -= GPGManager_userSignedOutEvent;
		GPGManager.loadScoresSucceededEvent -= GPGManager_loadScoresSucceededEvent;
		GPGManager.profileImageLoadedAtPathEvent -= GPGManager_profileImageLoadedAtPathEvent;
	}

	void GPGManager_profileImageLoadedAtPathEvent(string path)
	{
		try
		{
			// The loaded file name is turned back into part of an avatar link, so
			// "/data/abc-def.png" gives "abc/def". That text is searched for in each cached
			// player's avatar URL and URI, and the first match gets a copy at its local avatar
			// path.
			var tokens = path.Split('/');
			var file = tokens[tokens.Length - 1];
			var idd = file.Split('.')[0].Replace('-','/');

			foreach(var kvp in playerCache)
			{
				var u = kvp.Value.avatarUrl ?? string.Empty;
				var v = kvp.Value.avatarUri ?? string.Empty;
				if(u.Contains(idd) || v.Contains(idd))
				{
					var targetPath = LocalAvatarLocation(kvp.Value.playerId);
					File.Copy(path, targetPath);
					_avatarCache[kvp.Key] = targetPath;

					ProfileDownloadComplete();
					return;
				}
			}

			Debug.LogWarning("Could not find user that owns " + path);
		}
		catch(Exception)
		{
			Debug.LogWarning("Failed to parse avatar path " + path);
		}
	}

	void GPGManager_loadScoresSucceededEvent(List<GPGScore> scores)
	{
		foreach(var s in scores)
		{
			// Only unseen ids are added, so this handler starts one avatar fetch per id and
			// ignores later name changes.
			if(!playerCache.ContainsKey(s.playerId))
			{
				var p = new GPGPlayerInfo { avatarUrl = s.avatarUrl, avatarUrlHiRes = s.avatarUrlHiRes, playerId = s.playerId, name = s.displayName };

				playerCache[s.playerId] = p;

				ServiceManager.Instance.StartCoroutine(DownloadProfileImage(p));		
			}
		}
	}

	void ProfileDownloadComplete()
	{
		if(onPlayerDataLoaded != null)
		{
			onPlayerDataLoaded();
		}
	}

	void GPGManager_userSignedOutEvent()
	{
		// Signing out only clears the flag, and no event is raised.
		isAuthenticated = false;
	}

	void GPGManager_authenticationSucceededEvent(string userId)
	{
		isAuthenticated = true;
		if(onAuthenticationSuccess != null)
		{
			onAuthenticationSuccess();	
		}

		// The local player's avatar is fetched and a full leaderboard sync is started after
		// listeners are told of success. The player is cached so an avatar loaded by content link
		// finds its owner.
		var player = PlayGameServices.getLocalPlayerInfo();
		if(player != null)
		{
			playerCache[player.playerId] = player;
			ServiceManager.Instance.StartCoroutine(DownloadProfileImage(player));
		}

		LeaderboardController.Instance.SyncAll();
	}

	string LocalAvatarLocation(string playerId)
	{
		var file = string.Format("{0}.png", playerId);

		var cachePath = Application.persistentDataPath;

		var local = cachePath + "/" + file;

		return local;
	}

	IEnumerator DownloadProfileImage(GPGPlayerInfo player)
	{
		// A cached path, or the empty marker of a pending fetch, ends the fetch here but still
		// notifies listeners.
		if(_avatarCache.ContainsKey(player.playerId))
		{
			ProfileDownloadComplete();

			yield break;
		}

		var local = LocalAvatarLocation(player.playerId);

		var url = player.avatarUrl;

		if(File.Exists(local))
		{
			_avatarCache[player.playerId] = local;

			ProfileDownloadComplete();

			yield break;
		}

		// A player with no avatar link has nothing to fetch.
		if(url == null)
		{
			yield break;
		}

		// Marks the fetch as pending, so a second request for this player does not start another.
		_avatarCache[player.playerId] = string.Empty;

		if(url.StartsWith("http"))
		{
			var www = new WWW(url);
			yield return www;
			// If the download or the file write fails, the entry is removed so a later call can
			// retry, and listeners are notified either way.
			if(string.IsNullOrEmpty(www.error))
			{
				try
				{
					using(FileStream stream = File.Create(local))
					{
	            		stream.Write(www.bytes, 0, www.bytesDownloaded);
            		}

            		_avatarCache[player.playerId] = local;
				}
				catch(Exception ex)
				{
					_avatarCache.Remove(player.playerId);
					Debug.LogWarning("Failed to write avatar for " + player.playerId + " ex: " + ex);
				}
			}
			else
			{
				_avatarCache.Remove(player.playerId);
			}

			ProfileDownloadComplete();
		}
		else
		{
			// Non-HTTP links are loaded by Play Games, and the pending marker stays until the
			// profile image handler copies the file in.
			PlayGameServices.loadProfileImageForUri(url);
			yield break;
		}
	}

	void GPGManager_authenticationFailedEvent(string error)
	{
		isAuthenticated = false;
		if(onAuthenticationFail != null)
		{
			onAuthenticationFail(error);
		}
	}

	public void Authenticate()
	{
		PlayGameServices.authenticate();
	}

	public string PlayerId {
		get {
			// Null when signed out or when Play Games has no local player info.
			if(isAuthenticated)
			{
				var p = PlayGameServices.getLocalPlayerInfo();
				if(p != null)
				{
					return p.playerId;
				}
			}

			return null;
		}
	}

	public void unlockAchievement(Achievement achievement)
	{
		PlayGameServices.unlockAchievement(achievement.achievementId, true);
	}

	public void showAchievements()
	{
		PlayGameServices.showAchievements();
	}

	#endregion

}
