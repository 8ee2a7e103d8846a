/*
 * Wraps the Prime31 Facebook plugin in a singleton that turns the plugin's asynchronous login,
 * reauthorisation, dialog and graph events into one pending Action<bool> callback. Methods that
 * start an operation call StartModalRequest, which shows a wait dialog and stores the callback.
 * Each result handler except the session-opened one calls CompleteModalRequest, which dismisses
 * the dialog, clears the callback and then invokes it. PostMessage chains onto Login when there is
 * no valid session and posts through a feed dialog once login succeeds. Connection changes go out
 * through the static onConnection delegate.
 */
using Prime31;
using UnityEngine;
using System;
using System.Collections.Generic;

public class FacebookController : MonoBehaviour {

	#region Delegates
	public delegate void OnConnectionHandler(bool isConnected);
	#endregion

	#region Events
	/// <summary>
	/// Invoked with true after a login succeeds and with false on Logout. It is a plain delegate
	/// field, not an event, so any code may assign over earlier subscribers.
	/// </summary>
	public static OnConnectionHandler onConnection;
	#endregion

	#region Static Properties

	/// <summary>
	/// Set by the first instance to awake. Later instances return from Awake without binding events
	/// and stay alive; their OnDestroy does nothing.
	/// </summary>
	public static FacebookController Instance { get; private set; }

	#endregion

    // fields
    private static readonly string Permission_PublishActions = "publish_actions";
    private static readonly string Permission_PublishStream = "publish_stream";
	/// <summary>
	/// Only one request is tracked; starting another request before a result arrives replaces the
	/// stored callback.
	/// </summary>
	private Action<bool> activeCallback;
    /// <summary>
    /// Null until canUsePostComposer is first read.
    /// </summary>
    private Nullable<bool> _canUsePostComposer;

    #region Public Properties

    public bool isConnected
    {
        get
        {
            return FacebookCombo.isSessionValid();
        }
    }

    public bool hasExtendedPersmissions
    {
        get
        {
            // Both publish permissions must be present in the current session.
            return hasPermission(Permission_PublishActions) && hasPermission(Permission_PublishStream);
        }
    }

    private static bool hasPermission(string permission)
    {
        var permissions = FacebookCombo.getSessionPermissions();
        foreach (var p in permissions)
        {
            // Each permission's string form must equal the name exactly, including case.
            if (p.ToString() == permission)
            {
                return true;
            }
        }

        return false;
    }

    private bool canUsePostComposer
    {
        get
        {
            // No other code in the class assigns the field, so the first read fixes it at false
            // and every later read returns that stored false.
            if (_canUsePostComposer.HasValue)
            {
                Debug.Log("Checking if can use tweet composer: " + (_canUsePostComposer.Value ? "yes" : " no"));
                return _canUsePostComposer.Value;

            }
            else
            {
                _canUsePostComposer = false;
                Debug.Log("Can use facebook post composer: " + _canUsePostComposer.Value);
                return _canUsePostComposer.Value;
            }
        }

    }

    #endregion

    #region Private Methods

    private void Init()
    {
        Debug.Log("Initialising Facebook");
        FacebookCombo.init();
        Debug.Log("Facebook Initialise Complete");
    }

    void Awake()
    {
        if (Instance != null)
        {
            return;
        }

        Instance = this;

        // Events are bound before Init runs.
        BindEvents();
        Init();
    }

    void OnDestroy()
    {
        if (Instance != this)
        {
            return;
        }

        UnbindEvents();
        Instance = null;
    }

    void UnbindEvents()
    {
        FacebookManager.sessionOpenedEvent -= FacebookManager_sessionOpenedEvent;
        FacebookManager.graphRequestCompletedEvent -= FacebookManager_graphRequestCompletedEvent;
        FacebookManager.graphRequestFailedEvent -= FacebookManager_graphRequestFailedEvent;
        FacebookManager.facebookComposerCompletedEvent -= FacebookManager_facebookComposerCompletedEvent;
        FacebookManager.shareDialogFailedEvent -= FacebookManager_shareDialogFailedEvent;
        FacebookManager.shareDialogSucceededEvent -= FacebookManager_shareDialogSucceededEvent;
        FacebookManager.dialogCompletedWithUrlEvent -= FacebookManager_dialogCompletedWithUrlEvent;
        FacebookManager.dialogFailedEvent -= FacebookManager_dialogFailedEvent;
        FacebookManager.loginFailedEvent -= FacebookManager_loginFailedEvent;
        FacebookManager.preLoginSucceededEvent -= FacebookManager_preLoginSucceededEvent;
        FacebookManager.reauthorizationFailedEvent -= FacebookManager_reauthorizationFailedEvent;
        FacebookManager.reauthorizationSucceededEvent -= FacebookManager_reauthorizationSucceededEvent;
    }

    void BindEvents()
    {
        FacebookManager.sessionOpenedEvent += FacebookManager_sessionOpenedEvent;
        FacebookManager.graphRequestCompletedEvent += FacebookManager_graphRequestCompletedEvent;
        FacebookManager.graphRequestFailedEvent += FacebookManager_graphRequestFailedEvent;
        FacebookManager.facebookComposerCompletedEvent += FacebookManager_facebookComposerCompletedEvent;
        FacebookManager.shareDialogFailedEvent += FacebookManager_shareDialogFailedEvent;
        FacebookManager.shareDialogSucceededEvent += FacebookManager_shareDialogSucceededEvent;
        FacebookManager.dialogCompletedWithUrlEvent += FacebookManager_dialogCompletedWithUrlEvent;
        FacebookManager.dialogFailedEvent += FacebookManager_dialogFailedEvent;

        FacebookManager.loginFailedEvent += FacebookManager_loginFailedEvent;
        FacebookManager.preLoginSucceededEvent += FacebookManager_preLoginSucceededEvent;
        FacebookManager.reauthorizationFailedEvent += FacebookManager_reauthorizationFailedEvent;
        FacebookManager.reauthorizationSucceededEvent += FacebookManager_reauthorizationSucceededEvent;
    }

    void CompleteModalRequest(bool success)
    {
        // Dismisses whichever dialog is open, not only the wait dialog.
        if (DialogManager.isOpen)
        {
            DialogManager.Dismiss();
        }

        if (activeCallback != null)
        {
            // The callback is cleared before it runs, so a callback that starts a new request
            // keeps the callback that request stores.
            var tmp = activeCallback;
            activeCallback = null;
            tmp(success);
        }
    }

    void StartModalRequest(Action<bool> callback)
    {
        // The callback is stored before the caller makes its plugin call, so a result event that
        // arrives later finds it.
        Dialogs.PleaseWait();
        activeCallback = callback;
    }

    #endregion

    #region Public Methods

	/// <summary>
	/// Reports success at once without waiting for any plugin event; onConnection fires before the
	/// callback.
	/// </summary>
	public void Logout(Action<bool> callback = null)
	{
		FacebookCombo.logout();

		if (onConnection != null)
		{
			onConnection(false);
		}

		if (callback != null)
		{
			callback(true);
		}
	}

    public void Login(Action<bool> callback = null)
    {
		// With no connection the caller gets false at once, no wait dialog appears and the pending
		// callback is untouched.
		if (!Dialogs.CheckInternet())
		{
			if (callback != null)
			{
				callback(false);
			}
			return;
		}

        StartModalRequest(callback);
      	FacebookCombo.login();
    }

    public void RequestExtendedPermissions(Action<bool> callback = null)
    {
        StartModalRequest(callback);

        // These are the two permissions hasExtendedPersmissions checks; the audience asked for is
        // EVERYONE.
        var permissions = new[] { Permission_PublishActions, Permission_PublishStream };
        FacebookCombo.reauthorizeWithPublishPermissions(permissions, FacebookSessionDefaultAudience.EVERYONE);
    }

    public void UpdateFriends()
    {
        // Only logs the friend count; the result is not stored anywhere.
        Facebook.instance.getFriends((error, result) =>
        {
            Debug.Log("Error: " + error);

            if (string.IsNullOrEmpty(error))
            {
                Debug.Log("Found " + result.data.Count + " friends");
            }
        });
    }

	public void KingPost(AbstractEvent e, string result)
	{
		// Format arguments are the localised track name, the localised event type and the result,
		// in that order. PostRacePost passes the result first, so the two format strings expect
		// different orders.
		Instance.PostMessage(ServiceManager.Localise(LanguageKeys.TailDrift), string.Format(ServiceManager.Localise(LanguageKeys.FacebookKing), ServiceManager.Localise(e.track.name), ServiceManager.Localise(LanguageKeys.Get(e.EventType)), result), ok => 
		   {
			Debug.Log("Post " + (ok ? "ok" : "failed"));
		});
	}

    public void PostRacePost(AbstractEvent e, string result)
    {
        Instance.PostMessage(ServiceManager.Localise(LanguageKeys.TailDrift), string.Format(ServiceManager.Localise(LanguageKeys.FacebookPostRace), result, ServiceManager.Localise(e.track.name), ServiceManager.Localise(LanguageKeys.Get(e.EventType))), ok => 
           {
			Debug.Log("Post " + (ok ? "ok" : "failed"));
		});
    }

    public void PostMessage(string title, string message, Action<bool> callback = null)
    {
		if (!Dialogs.CheckInternet())
		{
			if (callback != null)
			{
				callback(false);
			}
			return;
		}

		// Runs directly when a session already exists, or as the Login callback; in that case ok
		// is the login outcome.
		Action<bool> doPostFunc = ok =>
		{
			if (ok)
			{
				Debug.Log("Posting to facebook: " + message);
				// When reached through Login, CompleteModalRequest has already dismissed the login
				// dialog and cleared its callback before calling this, so the post's callback can
				// take the single slot and a new wait dialog is shown.
				StartModalRequest(callback);

				if (canUsePostComposer)
				{
				}
				else
				{
					// The feed dialog links to the app URL from settings, with title as the name
					// and message as the caption.
					var data = new Dictionary<string, string>
            		{
						{ "link", ServiceManager.Settings.appUrl },
                		{ "name", title },
               			{ "caption", message },
           			};
					FacebookCombo.showDialog("stream.publish", data);
				}
			}
			else
			{
				// Login failed; the caller gets false directly, and the wait dialog was already
				// dismissed by CompleteModalRequest.
				if (callback != null)
				{
					callback(false);
				}
			}
		};

        // Either condition skips login; canUsePostComposer also sets its cached value on this
        // first read.
        if (canUsePostComposer || isConnected)
        {
			Debug.Log("Doing facebook post");
            doPostFunc(true);
        }
        else
        {
            Debug.Log("Starting login before FB post");
            Login(doPostFunc);
        }
    }

    #endregion


    #region Facebook Callbacks

    void FacebookManager_preLoginSucceededEvent()
    {
        // The pending request completes before onConnection fires, so a PostMessage continuation
        // starts before connection listeners run.
        CompleteModalRequest(true);

        Debug.Log("Facebook Login Succeed");

        if (onConnection != null)
        {
            onConnection(true);
        }
    }

    void FacebookManager_loginFailedEvent(P31Error error)
    {
        CompleteModalRequest(false);
        Debug.LogError("Facebook Login Failed: " + error.message);
    }

    void FacebookManager_shareDialogSucceededEvent(Dictionary<string, object> data)
    {
        CompleteModalRequest(true);

        Debug.Log("Facebook Share Dialog Success");

        // Logs each key and value the share dialog returned.
        foreach (var key in data)
        {
            Debug.Log(string.Format("{0}: {1}", key.Key, key.Value));
        }
    }

    void FacebookManager_shareDialogFailedEvent(P31Error error)
    {
        CompleteModalRequest(false);

        Debug.Log("Facebook Dialog Failed " + error.message);
    }

    void FacebookManager_facebookComposerCompletedEvent(bool result)
    {
        // Passes the composer's own result through to the pending callback.
        CompleteModalRequest(result);
        Debug.Log("Facebook Composer Complete - " + result);
    }

    void FacebookManager_graphRequestFailedEvent(P31Error error)
    {
        CompleteModalRequest(false);

        Debug.Log("Facebook Graph Request Failed " + error.message);
    }

    void FacebookManager_graphRequestCompletedEvent(object data)
    {
        CompleteModalRequest(true);
        Debug.Log("Facebook Graph Request Completed " + (data == null ? "NULL" : data.ToString()));
    }

    void FacebookManager_reauthorizationSucceededEvent()
    {
        CompleteModalRequest(true);
        Debug.Log("Facebook Reauthorisationg Complete");
    }

    void FacebookManager_reauthorizationFailedEvent(P31Error error)
    {
        CompleteModalRequest(false);
        Debug.Log("Facebook Reauthorisationg Failed " + error.message);
    }

    /// <summary>
    /// Only logs. It does not complete the pending request, so a Login caller waits for the
    /// login-succeeded or login-failed event.
    /// </summary>
    void FacebookManager_sessionOpenedEvent()
    {
        Debug.Log("Facebook Session Opened");
    }

    void FacebookManager_dialogFailedEvent(P31Error error)
    {
        CompleteModalRequest(false);
        Debug.Log("Facebook Dialog Failed " + error.message);
    }

    void FacebookManager_dialogCompletedWithUrlEvent(string result)
    {
        CompleteModalRequest(true);
        Debug.Log("Facebook Dialog Complete with URL " + result);
    }
    #endregion

}
