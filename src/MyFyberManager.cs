/*
 * Wraps the SponsorPay plugin to keep one rewarded video ready and play it on request. Start
 * fetches the plugin, starts it and binds four event handlers. The response handler sets or clears
 * videoReady and retries empty answers up to a cap, and PlayVideo consumes that flag. The result
 * handler requests the next video and hands the outcome once to the callback stored by PlayVideo.
 */
using UnityEngine;
using SponsorPay;

public class MyFyberManager : MonoBehaviour {

	private string androidAppId = "YOUR_ANDROID_APP_ID";

	private string securityToken = "YOUR_ANDROID_SECURITY_TOKEN";

	private string iosAppId = "YOUR_IOS_APP_ID";
	private string iosToken = "YOUR_IOS_SECURITY_TOKEN";
	private string userId;
	public static MyFyberManager instance;
	private SponsorPayPlugin sponsorPayPlugin;
	public bool videoReady{get;set;}
	private int attemptsToCache = 0;
	private int triesToMaxOutCacheAttempts = 5;
	/// <summary>
	/// The first manager is kept, and later copies destroy themselves before Start, so they never
	/// start the plugin or bind to it.
	/// </summary>
	void Awake() {
		if(instance != null) {
			Destroy(gameObject);
			return;
		}
		else {
			instance = this;
		}
	}


	void OnDestroy() {
		if(instance == this) {
			instance = null;
			// The plugin reference is only set in Start, so it is still null if the object is
			// destroyed before that.
			if(sponsorPayPlugin != null)
			{
				UnbindEvents(sponsorPayPlugin);
			}
		}
	}


	private void BindEvents(SponsorPayPlugin plugin) {
		plugin.OnNativeExceptionReceived += OnNativeExceptionReceivedFromSDK;
		plugin.OnBrandEngageRequestResponseReceived += OnSPBrandEngageResponseReceived;
		plugin.OnBrandEngageRequestErrorReceived += OnSPBrandEngageErrorReceived;
		plugin.OnBrandEngageResultReceived += OnMBEResultReceived;
	}


	private void UnbindEvents(SponsorPayPlugin plugin) {
		plugin.OnNativeExceptionReceived -= OnNativeExceptionReceivedFromSDK;
		plugin.OnBrandEngageRequestResponseReceived -= OnSPBrandEngageResponseReceived;
		plugin.OnBrandEngageRequestErrorReceived -= OnSPBrandEngageErrorReceived;
		plugin.OnBrandEngageResultReceived -= OnMBEResultReceived;
	}
	void Start () {
		sponsorPayPlugin = SponsorPayPluginMonoBehaviour.PluginInstance;
		sponsorPayPlugin.EnableLogging(true);
		sponsorPayPlugin.Start(androidAppId, userId, securityToken);
		BindEvents(sponsorPayPlugin);
	}

	/// <summary>
	/// Does nothing until Start has fetched the plugin; the answer arrives later through
	/// OnSPBrandEngageResponseReceived.
	/// </summary>
	public void RequestVideoAd(string currencyName = null) {
		if(sponsorPayPlugin != null) {
			sponsorPayPlugin.RequestBrandEngageOffers(currencyName, false);
		}
		
	}

	System.Action<bool> adCompleteCallback;
	public void PlayVideo(System.Action<bool> callback = null) {
		// The flag is cleared before playing, so a second call while the video runs requests a new
		// video instead of replaying.
		if(videoReady) {
			videoReady = false;
			adCompleteCallback = callback;
			sponsorPayPlugin.StartBrandEngage();	
		}
		else 
		{
			RequestVideoAd();
			if(callback != null) {
				callback(false);
			}
		}
	}

	public void OnNativeExceptionReceivedFromSDK(string message)
	{
	}
	
	public void OnSPBrandEngageResponseReceived(bool offersAvailable)
	{
		if(offersAvailable) {
			videoReady = true;
			attemptsToCache = 0;
		}
		else {
			// Up to five extra requests follow a run of empty answers. A successful answer resets
			// the count to zero; once all five are used, empty answers stop retrying until that
			// reset.
			if(attemptsToCache < triesToMaxOutCacheAttempts) {
				attemptsToCache++;
				RequestVideoAd();
			}
			videoReady = false;
		}
	}

	
	public void OnSPBrandEngageErrorReceived(string message)
	{
	}
	
	public void OnMBEResultReceived(string message)
	{
		RequestVideoAd();
		if(adCompleteCallback != null) {
			// Only this exact result string counts as a finished view; any other result reports
			// false.
			if(message == "CLOSE_FINISHED") {
				// The field is cleared before the callback runs, so each play answers once, and a
				// callback that starts another play keeps its newly stored callback.
				var callback = adCompleteCallback;
				adCompleteCallback = null;
				callback(true);
			}else {
				var callback = adCompleteCallback;
				adCompleteCallback = null;
				callback(false);
			}
		}
	}
}
