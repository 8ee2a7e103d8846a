/*
 * Identity service stub: player lookups return null, achievements and sync do nothing, and
 * PlayerId is always "Player".
 */
using System;
using UnityEngine;

public class SocialServiceSteam : IGameSocialService {
	
	private bool isWorking;
	
	public SocialServiceSteam()
	{
	}

	#region Implementation of IGameSocialService

	public event Action onAuthenticationSuccess;
	public event Action<string> onAuthenticationFail;
	public event Action onPlayerDataLoaded;

	public void Sync()
	{

	}

	public PlayerData getPlayerInfo(string playerId)
	{
		return null;
	}

	public void Enable()
	{
	}

	public void Disable()
	{
	}

	private bool authed;
	public bool isAuthenticated {
		get
		{
			return authed;
		}
	}

	public void Authenticate()
	{
		// Success depends on isWorking. Otherwise the failure event, if anyone listens, gets a
		// fixed message and authed is left unchanged.
		if(isWorking)
		{
			authed = true;
			if(onAuthenticationSuccess != null)
			{
				onAuthenticationSuccess();
			}			
		}
		else if(onAuthenticationFail != null)
		{
			onAuthenticationFail("Not enabled in the editor");
		}
	}

	public string PlayerId {
		get {
			return "Player";
		}
	}

	public void unlockAchievement(Achievement achievement)
	{

	}
	
	public void showAchievements()
	{

	}

	#endregion

}
