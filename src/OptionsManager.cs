/*
 * Stores the player's settings in PlayerPrefs and raises a static event when one changes. Each
 * getter returns a built-in default until its key has been written. Each setter reads the current
 * value first, and only writes and notifies when the new value differs. Booleans are stored as
 * ints through GetOption and SetOption, and enums as their int values. Social connection state is
 * not stored here; it is read from and passed on to the Facebook and Twitter controllers, whose
 * callbacks report the outcome.
 */
using Game.Data;
using UnityEngine;

public static class OptionsManager
{
	/// <summary>
	/// When this is false, SetLanguage stores nothing and GetLanguage always returns the English
	/// id.
	/// </summary>
	public static readonly bool LanguageSupportEnabled = true;
	static readonly ControlMode DefaultControlMode = ControlMode.Tap;
	/// <summary>
	/// These are PlayerPrefs keys; renaming one makes settings saved under the old key fall back to
	/// their defaults.
	/// </summary>
	static readonly string OPTION_CONTROL_MODE = "OPTIONS_CONTROL_MODE";
	static readonly string LANGUAGE = "ACTIVE_LANGUAGE";
	static readonly CameraTarget.Mode DefaultCameraMode = CameraTarget.Mode.ChaseFar;
	static readonly string OPTION_CAMERA_MODE = "OPTIONS_CAMERA_MODE";
	static readonly float DefaultTiltSensativity = 1f;
	static readonly string OPTIONS_TILT_SENSITIVITY = "OPTIONS_TILT_SENSITIVITY";
	static readonly string OPTION_SOUND_FX = "OPTIONS_SOUNDS_FX";
	static readonly string OPTION_MUSIC = "OPTIONS_MUSIC";
	static readonly string OPTION_REMINDERS = "OPTIONS_REMINDERS";
	public delegate void OnControlModeChangedHandler(ControlMode mode);

	public static event OnControlModeChangedHandler OnControlModeChange;

	public delegate void OnCameraModeChangedHandler(CameraTarget.Mode mode);
	
	public static event OnCameraModeChangedHandler OnCameraModeChanged;
	
	public delegate void OnTiltSensativityChangedHandler(float value);
	
	public static event OnTiltSensativityChangedHandler OnTiltSensativityChanged;
	
	public delegate void OnOptionChangedHandler(bool isEnabled);
	
	public static event OnOptionChangedHandler OnRemindersChanged;
	
	public static event OnOptionChangedHandler OnMusicChanged;
	
	public static event OnOptionChangedHandler OnSoundFXChanged;
	
	/// <summary>
	/// Runs once, before the first member of the class is used.
	/// </summary>
	static OptionsManager()
	{
		BindEvents();
	}
	
	static void BindEvents()
	{
	}

	public static void SetControlMode(ControlMode mode)
	{
		Debug.Log("Setting control mode to " + mode);
		// The comparison uses the effective value (the default when unset), so setting Tap on a
		// fresh install writes nothing, raises no event and leaves the key unset.
		var originalMode = GetControlMode();
		if(originalMode != mode)
		{
			PlayerPrefs.SetInt(OPTION_CONTROL_MODE, (int)mode);
			if(OnControlModeChange != null)
			{
				OnControlModeChange(mode);
			}
		}
	}

	public static ControlMode GetControlMode()
	{
		if(PlayerPrefs.HasKey(OPTION_CONTROL_MODE))
		{
			// The stored int is cast back without a range check, so it relies on enum values
			// matching what was saved.
			return (ControlMode)PlayerPrefs.GetInt(OPTION_CONTROL_MODE);
		}else{
			return DefaultControlMode;
		}
	}

	public static float GetTiltSensativity()
	{
		if(PlayerPrefs.HasKey(OPTIONS_TILT_SENSITIVITY))
		{
			return PlayerPrefs.GetFloat(OPTIONS_TILT_SENSITIVITY);
		} else
		{
			return DefaultTiltSensativity;
		}
	}
	
	public static void SetTiltSensativity(float value)
	{
		// This is an exact float comparison, so any different value, however close, is written and
		// reported.
		if(GetTiltSensativity() != value)
		{
			PlayerPrefs.SetFloat(OPTIONS_TILT_SENSITIVITY, value);
			if(OnTiltSensativityChanged != null)
			{
				OnTiltSensativityChanged(value);
			}
		}
	}
	
	public static void SetCameraMode(CameraTarget.Mode mode)
	{
		Debug.Log("Setting Camera mode to " + mode);
		var originalMode = GetCameraMode();
		if(originalMode != mode)
		{
			PlayerPrefs.SetInt(OPTION_CAMERA_MODE, (int)mode);
			if(OnCameraModeChanged != null)
			{
				OnCameraModeChanged(mode);
			}
		}
	}
	
	public static CameraTarget.Mode GetCameraMode()
	{
		if(PlayerPrefs.HasKey(OPTION_CAMERA_MODE))
		{
			return (CameraTarget.Mode)PlayerPrefs.GetInt(OPTION_CAMERA_MODE);
		} else
		{
			return DefaultCameraMode;
		}
	}

	/// <summary>
	/// The cycle runs ChaseFar to ChaseClose to Cockpit and back to ChaseFar, and any other mode
	/// goes to ChaseFar. Starting from the unset default ChaseFar, the first call stores
	/// ChaseClose.
	/// </summary>
	public static void CycleCameraMode()
	{
		CameraTarget.Mode original = GetCameraMode();
		switch (original) {
		case CameraTarget.Mode.ChaseClose:
		{
			SetCameraMode(CameraTarget.Mode.Cockpit);
			break;
		}
		case CameraTarget.Mode.ChaseFar:
		{
			SetCameraMode(CameraTarget.Mode.ChaseClose);
			break;
		}
		case CameraTarget.Mode.Cockpit:
		{
			SetCameraMode(CameraTarget.Mode.ChaseFar);
			break;
		}
		default :
		{
			SetCameraMode(CameraTarget.Mode.ChaseFar);
			break;
		}
		}
	}
	
	public static bool GetMusic()
	{
		return GetOption(OPTION_MUSIC, true);
	}
	
	public static void SetMusic(bool value)
	{
		var originalValue = GetMusic();
		if(originalValue != value)
		{
			SetOption(OPTION_MUSIC, value);
			if(OnMusicChanged != null)
			{
				OnMusicChanged(value);
			}
		}
	}
	
	public static bool GetSoundFX()
	{
		return GetOption(OPTION_SOUND_FX, true);
	}
	
	public static void SetSoundFX(bool value)
	{
		var originalValue = GetSoundFX();
		if(originalValue != value)
		{
			SetOption(OPTION_SOUND_FX, value);
			if(OnSoundFXChanged != null)
			{
				OnSoundFXChanged(value);	
			}
		}
	}
	
	public static bool GetFacebookConnected()
	{
	 return FacebookController.Instance.isConnected;
	}
	
	/// <summary>
	/// False logs out and true logs in, and the callback is handed straight to the controller.
	/// Nothing is compared or saved here, so either call runs even when the state already matches.
	/// </summary>
	public static void SetFacebookConnected(bool value, System.Action<bool> callback = null)
	{
		if(!value)
		{
			FacebookController.Instance.Logout(callback);
		} else
		{
			FacebookController.Instance.Login(callback);	
		}
	}
	
	public static bool GetTwitterConnected()
	{
		return TwitterController.Instance.isConnected;
	}
	
	public static void SetTwitterConnected(bool value, System.Action<bool> callback = null)
	{
		if(!value)
		{
			TwitterController.Instance.Logout(callback);
		} else
		{
			TwitterController.Instance.Login(callback);
		}
	}
	
	public static bool GetReminders()
	{
		return GetOption(OPTION_REMINDERS, true);
	}
	
	/// <summary>
	/// LocalNotificationController reads GetReminders each time it schedules, so a change takes
	/// effect on the next start or pause.
	/// </summary>
	public static void SetReminders(bool value)
	{
		var originalValue = GetReminders();
		if(originalValue != value)
		{
			SetOption(OPTION_REMINDERS, value);
			if(OnRemindersChanged != null)
			{
				OnRemindersChanged(value);
			}
		}
	}


	public static void SetLanguage(string languageKey)
	{
		if(LanguageSupportEnabled)
		{
			PlayerPrefs.SetString(LANGUAGE, languageKey);
		}
	}

	/// <summary>
	/// The disabled flag wins first; then an unset key falls back to the LanguageKeys default;
	/// otherwise the saved string is returned.
	/// </summary>
	public static string GetLanguage()
	{
		if(!LanguageSupportEnabled)
			return LanguageId.Engligh;

		if(!PlayerPrefs.HasKey(LANGUAGE))
		{
			return LanguageKeys.GetDefaultLanguage();
		}
		else
		{
			return PlayerPrefs.GetString(LANGUAGE);	
		}
	}
	

		
	static bool GetOption(string key, bool defaultValue)
	{
		if(!PlayerPrefs.HasKey(key))
		{
			return defaultValue;	
		}
		// Any nonzero int reads as true, while SetOption only ever writes 1 or 0.
		return PlayerPrefs.GetInt(key) == 0 ? false : true;
	}
	
	static void SetOption(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1:0);
	}
}
