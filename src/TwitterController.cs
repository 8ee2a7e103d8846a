/*
 * Singleton MonoBehaviour that posts status updates through TwitterCombo, logging in first when
 * needed. Awake claims the instance, subscribes to TwitterManager events and initialises with the
 * key and secret; OnDestroy releases both. Post and Login show a wait dialog and park one callback
 * in activeCallback, which the next login, request or tweet-sheet event completes. Posting without
 * a session chains both: the login result runs the posting step, which then parks the caller's own
 * callback.
 */
using System;
using UnityEngine;



public class TwitterController : MonoBehaviour 
{
	public static TwitterController Instance
	{
		get;
		private set;
	}

	public string twitterKey = "YOUR_TWITTER_CONSUMER_KEY";
	public string twitterSecret = "YOUR_TWITTER_CONSUMER_SECRET";

	void Init()
	{
		TwitterCombo.init(twitterKey, twitterSecret);
	}






	void OnDestroy()
	{
		if(Instance != this)
			return;

		Instance = null;
		UnbindEvents();
	}

	/// <summary>
	/// A second instance neither subscribes nor initialises, and its OnDestroy leaves the first
	/// untouched.
	/// </summary>
	void Awake()
	{
		if(Instance != null)
			return;

		Instance = this;
		BindEvents();
		Init();
	}









	bool? _canUseTweetSheet;
	/// <summary>
	/// The cache is only ever set to false here, so Post always takes the confirmation dialog
	/// branch.
	/// </summary>
	bool canUseTweetSheet
	{
		get
		{
			Debug.Log("Checking if can use tweet sheet");

			if(_canUseTweetSheet.HasValue)
			{
				Debug.Log("Tweet Sheet: " + (_canUseTweetSheet.Value ? "Supported" : "Not Supported"));
				return _canUseTweetSheet.Value;
			}

			_canUseTweetSheet = false;
			return _canUseTweetSheet.Value;
		}
	}






	/// <summary>
	/// The template gets track name, event type and result in that order; PostRacePost puts result
	/// first.
	/// </summary>
	public void KingPost(AbstractEvent e, string result)
	{
		Instance.Post(string.Format(ServiceManager.Localise(LanguageKeys.TwitterKing), 
		                            ServiceManager.Localise(e.track.name), 
		                            ServiceManager.Localise(LanguageKeys.Get(e.EventType)),
		                            result),
		              (ok) => 
		              {
						Debug.Log("Tweet " + (ok ? "ok" : "failed"));
		              });
	}

	public void PostRacePost(AbstractEvent e, string result)
	{
		Instance.Post(string.Format(ServiceManager.Localise(LanguageKeys.TwitterPostRace),
		                            result,
		                            ServiceManager.Localise(e.track.name), 
		                            ServiceManager.Localise(LanguageKeys.Get(e.EventType))),
		              (ok) => 
		              {
						Debug.Log("Tweet " + (ok ? "ok" : "failed"));
		              });
	}

	/// <summary>
	/// Without internet the callback gets false at once and nothing is shown.
	/// </summary>
	public void Post(string message, Action<bool> callback = null)
	{
		if(!Dialogs.CheckInternet())
		{
			if(callback != null)
				callback(false);

			return;
		}

		// true opens a confirmation dialog; false reports the cancelled login straight to
		// callback.
		Action<bool> post = (ok) => 
		{
			if(ok)
			{
				// Show Request Dialog
				StartModalRequest(callback);
				
				// POST Status Update
				if(canUseTweetSheet)
				{

				}
				else
				{
					Debug.Log("Tweet sheet not supported");
					// Tweet sends the message, whose outcome arrives through the request events.
					DialogManager.Open("Twitter", message, "Tweet", () => 
					                   {
											DialogManager.Dismiss();

											TwitterCombo.postStatusUpdate(message);
					                   }
					                   , "Cancel", () => 
					                   {
											DialogManager.Dismiss();
											CompleteModalRequest(false);
					                   });

				}
			}
			else
			{
				// Request Cancelled
				if(callback != null)
					callback(false);
			}
		};
		
		// If tweet sheet is supported, it is also supported
		// without login. So we'll just return true in that case.
		if(canUseTweetSheet || isConnected)
		{
			post(true);
		}
		else
		{
			// Login First
			Login(post);
		}
	}










	/// <summary>
	/// Holds one pending callback; StartModalRequest overwrites any that has not yet completed.
	/// </summary>
	Action<bool> activeCallback;






	void BindEvents()
	{
		TwitterManager.loginSucceededEvent += TwitterManager_loginSucceededEvent;
		TwitterManager.loginFailedEvent    += TwitterManager_loginFailedEvent;
		TwitterManager.requestDidFinishEvent += TwitterManager_requestDidFinishEvent;
		TwitterManager.requestDidFailEvent += TwitterManager_requestDidFailEvent;
		TwitterManager.tweetSheetCompletedEvent += TwitterManager_tweetSheetCompletedEvent;
	}
	
	void UnbindEvents()
	{
		TwitterManager.loginSucceededEvent -= TwitterManager_loginSucceededEvent;
		TwitterManager.loginFailedEvent    -= TwitterManager_loginFailedEvent;
		TwitterManager.requestDidFinishEvent -= TwitterManager_requestDidFinishEvent;
		TwitterManager.requestDidFailEvent -= TwitterManager_requestDidFailEvent;
		TwitterManager.tweetSheetCompletedEvent -= TwitterManager_tweetSheetCompletedEvent;
	}





	public bool isConnected
	{
		get
		{
			return TwitterCombo.isLoggedIn();
		}
	}




	void TwitterManager_tweetSheetCompletedEvent (bool result)
	{
		CompleteModalRequest(result);
		Debug.Log("Tweet Sheet Completed - " + result);
	}

	void TwitterManager_requestDidFailEvent (string error)
	{
		CompleteModalRequest(false);
		Debug.LogError("Twitter Request Failed: " + error);
	}

	void TwitterManager_requestDidFinishEvent (object result)
	{
		CompleteModalRequest(true);
		Debug.Log("Twitter Request OK - " + (result == null ? "NULL" : result.ToString()));
	}
	
	void TwitterManager_loginFailedEvent(string error)
	{
		CompleteModalRequest(false);
		Debug.LogError("Twitter Login Failed: " + error);
	}
	
	void TwitterManager_loginSucceededEvent(object result)
	{
		CompleteModalRequest(true);
		Debug.Log("Twitter Login OK - " + (result == null ? "NULL" : result.ToString()));
	}
	
	public void Login(Action<bool> callback = null)
	{
		if(!Dialogs.CheckInternet())
		{
			if(callback != null)
				callback(false);
			
			return;
		}
		
		StartModalRequest(callback);
		TwitterCombo.showLoginDialog();
	}
	
	public void Logout(Action<bool> callback = null)
	{
		if(callback != null)
			callback(true);

		TwitterCombo.logout();
	}







	
	/// <summary>
	/// Clearing before the call lets a callback that starts a new request, as post does after
	/// login, keep its own callback stored.
	/// </summary>
	void CompleteModalRequest(bool success)
	{
		if(DialogManager.isOpen)
			DialogManager.Dismiss();

		if(activeCallback != null)
		{
			var call = activeCallback;
			activeCallback = null;
			call(success);
		}
	}
	
	void StartModalRequest(Action<bool> callback)
	{
		Dialogs.PleaseWait();
		activeCallback = callback;
	}
}
