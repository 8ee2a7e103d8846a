/*
 * Singleton MonoBehaviour holding one callback for a video ad: ShowVideo stores it after failing
 * any pending one, and the ad-ended handler fires it once with true and clears it. Awake destroys
 * duplicate components.
 */
using System;
using UnityEngine;




public class VungleController : MonoBehaviour 
{
	public static VungleController Instance
	{
		get;
		private set;
	}

	public string androidAppId;
	public string iosAppId;

	Action<bool> watchCallback;



	void Awake()
	{
		if(Instance != null)
		{
			Destroy(this);
			return;
		}

		BindEvents();
		Instance = this;
	}

	void OnDestroy()
	{
		if(Instance != this)
			return;

		Instance = null;
		UnbindEvents();
	}






	void BindEvents()
	{
	}
	
	void UnbindEvents()
	{
	}
	








	
	
	
	
	
	
	
	// Video Events Receiver
	void Vungle_onCachedAdAvailableEvent()					
	{
		Debug.Log("Vungle has a new cached ad available");
	}
	
	void Vungle_onAdViewedEvent(double watchedTime, double totalTime)
	{
		Debug.Log(string.Format("Player watched {0} of {1} vungle video", watchedTime, totalTime));
	}
	
	void Vungle_onAdStartedEvent()
	{
		Debug.Log("Vungle ad started");
	}
	
	void Vungle_onAdEndedEvent()
	{
		Debug.Log ("Vungle ad finished");
		if(watchCallback != null)
		{
			Action<bool> call = watchCallback; 
			watchCallback = null;
			call(true);
		}
	}









	public bool canShowVideo
	{
		get
		{
			// Always false, logged as an error.
			Debug.LogError("Vungle is being asked if it can show a video, this should never happen");
			return false;
		}
	}



	/// <summary>
	/// A pending callback is told false before being replaced; null just empties the slot.
	/// </summary>
	public void ShowVideo(Action<bool> callback = null)
	{
		if(watchCallback != null)
		{
			Action<bool> call = watchCallback;
			call(false);
		}

		watchCallback = callback;
	}

	// Use this for initialization
	void Start () 
	{	
	}
}
