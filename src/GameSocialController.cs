using UnityEngine;
using System;

public class GameSocialController : MonoBehaviour 
{
	private IGameSocialService service;
	private Action<bool> authCallback;

	private float? currAuthTimeout;
	private float? lastResumeAuthAttempt;
	public float authenticationTimeout = 15f;
	private float authReattemptTimeout = 120f;


	public static GameSocialController Instance { get; private set; }
	public static event Action onPlayerDataLoaded;

	void Start()
	{

	}

	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
			Init();
			BindEvents();
		}
		else
		{
			Destroy(this);
		}
	}
	
	void OnDestroy()
	{
		if (Instance != this)
		{
			return;
		}

		UnbindEvents();
		Instance = null;

		service.Disable();
	}

	private void Init()
	{
#if UNITY_EDITOR
		service = new SocialServiceEditor();
#elif UNITY_ANDROID

		service = new SocialServiceGooglePlay();

		service.Enable();
		lastResumeAuthAttempt = Time.realtimeSinceStartup;
		service.Authenticate();

#elif UNITY_IPHONE

		service = new SocialServiceGameCenter();
#endif
		
	}

	public PlayerData GetPlayerData(string playerId)
	{
		return service.getPlayerInfo(playerId);
	}
	
	public void CheckAuthentication(Action<bool> callback)
	{ 
		if (authCallback != null)
		{
			Debug.LogError("Could not authentication - authentication already in progress");
			callback(false);
			return;
		}

		if (service.isAuthenticated)
		{
			callback(true);
		}
		else
		{
			Dialogs.GameSocialAuth(() =>
			{
				authCallback = ok => 
				{
					Debug.Log("Authentication completed: " + ok);
					DialogManager.Dismiss();

					if (!ok)
                    {
						Dialogs.GameSocialAuthFailed();
					}

					callback(ok);
				};

				Dialogs.PleaseWait();
				Debug.Log("Beginning Authentication request");
				currAuthTimeout = authenticationTimeout;

				service.Authenticate();
			});
		}
	}


	public void ShowAchievements()
	{
		service.showAchievements();
	}

	public void UnlockAchievement(Achievement achievement)
	{
		if (achievement == null || string.IsNullOrEmpty(achievement.achievementId))
		{
			return;
		}

		service.unlockAchievement(achievement);
	}

	void Update()
	{
		if (currAuthTimeout != null)
		{
			currAuthTimeout -= Time.deltaTime;
			
			if (currAuthTimeout <= 0)
			{
				OnAuthenticationFail("Social Authentication Timeout");
			}
		}
	}

	private void OnAuthenticationFail(string error)
	{
		Debug.LogWarning("Failed to authenticate user with error: " + error);
		currAuthTimeout = null;

		if (authCallback != null)
		{
			var tmp = authCallback;
			authCallback = null;
			tmp(false);
		}
	}

	private void OnAuthenticationSuccess()
	{
		Debug.Log("Authentication Successful");
		currAuthTimeout = null;

		if (authCallback != null)
		{
			var tmp = authCallback;
			authCallback = null;
			tmp(true);
		}

		LeaderboardController.Instance.SyncAll();
		service.Sync();
	}

	public string PlayerId { get { return service.PlayerId; } }
	public bool isAuthenticated { get { return service.isAuthenticated; } }

	void service_OnPlayerDataLoaded()
	{
		Debug.Log("Controller has received onPlayerDataLoaded");

		if (onPlayerDataLoaded != null)
		{
			onPlayerDataLoaded();
		}
	}

	void OnApplicationPause(bool isPaused)
	{
		if (!isPaused && Application.internetReachability != NetworkReachability.NotReachable)
        {
			if (currAuthTimeout != null)
			{
				Debug.Log("Already awaiting authentication");
			}
			else if (!isAuthenticated)
            {
				if (lastResumeAuthAttempt != null)
				{
					var time = Time.realtimeSinceStartup - lastResumeAuthAttempt.Value;

					if (time < authReattemptTimeout)
					{
						return;
					}
				}

				Debug.Log("Resuming app and authenticating");
				lastResumeAuthAttempt = Time.realtimeSinceStartup;
				service.Authenticate();
			} 
			else if (isAuthenticated)
			{
				Debug.Log("Resuming app and syncing leaderboard and social data");
				service.Sync();

				LeaderboardController.Instance.SyncAll();
			}
		}
	}
	
	void BindEvents()
	{
		service.onAuthenticationFail += OnAuthenticationFail;
		service.onAuthenticationSuccess += OnAuthenticationSuccess;
		service.onPlayerDataLoaded += service_OnPlayerDataLoaded;
	}
	
	void UnbindEvents()
	{
		service.onAuthenticationFail -= OnAuthenticationFail;
		service.onAuthenticationSuccess -= OnAuthenticationSuccess;
		service.onPlayerDataLoaded -= service_OnPlayerDataLoaded;
	}
}

public class PlayerData
{
	public string playerId;
	public string displayName;
	public string alias;
	public string avatarLocation;
}
