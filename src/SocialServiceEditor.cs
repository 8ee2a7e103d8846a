/*
 * Implements IGameSocialService for the Unity editor with no backing service. Achievements, sync,
 * enable and disable do nothing, and player info is null.
 */
using UnityEngine;
using System;
using GooglePlayGames;


public class SocialServiceEditor : IGameSocialService
{
	/// <summary>
	/// Nothing in the class sets this to true, so Authenticate raises only onAuthenticationFail and
	/// isAuthenticated stays false.
	/// </summary>
	private bool isWorking = false;
	private bool authed = false;

	public void Sync()
	{

	}

	public PlayerData getPlayerInfo(string playerId)
	{
		return null;
	}

	public event Action onAuthenticationSuccess;
	public event Action<string> onAuthenticationFail;
	public event Action onPlayerDataLoaded;

	public void Enable()
	{
		
	}

	public void Disable()
	{
		
	}
	
	public bool isAuthenticated
	{
		get
		{
			return authed;
		}
	}
	
	public void Authenticate()
	{
		if (isWorking)
		{
			authed = true;

			if (onAuthenticationSuccess != null)
			{
				onAuthenticationSuccess();		
			}
		}
		else if (onAuthenticationFail != null)
		{
			onAuthenticationFail("Not enabled in the editor");
		}
	}
	
	public string PlayerId { get { return "Player"; } }
	
	public void unlockAchievement(Achievement achievement)
	{
		
	}
	
	public void showAchievements()
	{
		
	}
}
