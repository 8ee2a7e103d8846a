/*
 * Reports player progress to Upsight and handles the content it triggers. Counters for purchases,
 * highest level, upgrades, win streak and planes owned are kept in PlayerPrefs and mirrored into a
 * dimensions dictionary. RequestContent sends that dictionary with each content request, under a
 * location suffixed with the current language. Start loads the counters, initialises the SDK,
 * reports an app open and subscribes to purchase, reward and display events, and each resume
 * reports another app open. Purchases offered by content go through the store controller, which
 * fetches product data first when it is not yet loaded.
 */
using UnityEngine;
using System.Collections.Generic;
using com.playhaven;

public class MyUpsightManager : MonoBehaviour {

	/// <summary>
	/// Set by the latest Awake; duplicates are not destroyed here.
	/// </summary>
	public static MyUpsightManager instance;

	string iosToken = string.Empty;
	string iosSecret = string.Empty;
	string androidToken = "YOUR_UPSIGHT_ANDROID_TOKEN";
	string androidSecret = "YOUR_UPSIGHT_ANDROID_SECRET";
	public bool appOpenedAlready;

	int iapsBought;
	string iapsBoughtKey = "UpDiIap";
	
	string language;
	string languageKey = "UpDiLan";

	int atLevel;
	string atLevelKey = "UpDiLev";

	int planeUpgrades;
	string planeUpgradesKey = "UpDiUpg";

	int winStreak;
	string winStreakKey = "UpDiWin";

	int planesOwned;
	string planesOwnedKey = "UpDiPla";
	
	Dictionary<string,object> dimensions;
	/// <summary>
	/// Reads each counter with a default of 0. Language is neither loaded here nor added to the
	/// dimensions; it lives only in the language field.
	/// </summary>
	void LoadDimensions(){
		Dictionary<string,object> change = new Dictionary<string, object>();


		iapsBought = PlayerPrefs.GetInt(iapsBoughtKey,0);
		change.Add(iapsBoughtKey,iapsBought);

		atLevel = PlayerPrefs.GetInt(atLevelKey,0);
		change.Add(atLevelKey,atLevel);

		planeUpgrades = PlayerPrefs.GetInt(planeUpgradesKey,0);
		change.Add(planeUpgradesKey,planeUpgrades);

		winStreak = PlayerPrefs.GetInt(winStreakKey,0);
		change.Add(winStreakKey,winStreak);

		planesOwned = PlayerPrefs.GetInt(planesOwnedKey,0);
		change.Add(planesOwnedKey,planesOwned);

		dimensions = change;
	}

	/// <summary>
	/// Rebuilds a fresh dictionary from the in-memory counters, so it must run after each counter
	/// update for the next content request to see the change.
	/// </summary>
	void ChaneDimensions(){
		Dictionary<string,object> change = new Dictionary<string, object>();
		change.Add(iapsBoughtKey,iapsBought);
		change.Add(atLevelKey,atLevel);
		change.Add(planeUpgradesKey,planeUpgrades);
		change.Add(winStreakKey,winStreak);
		change.Add(planesOwnedKey,planesOwned);
		dimensions = change;
	}

	public void UpgradedPlane(){
		planeUpgrades++;
		PlayerPrefs.SetInt(planeUpgradesKey,planeUpgrades);
		ChaneDimensions();
	}

	public void BoughtPlane(){
		planesOwned++;
		PlayerPrefs.SetInt(planesOwnedKey,planesOwned);
		ChaneDimensions();
	}

	/// <summary>
	/// Adds the given coin amount rather than one per purchase: two buys of 100 and 250 give 350.
	/// </summary>
	public void BoughtIAP(int coinsBought){
		iapsBought += coinsBought;
		PlayerPrefs.SetInt(iapsBoughtKey,iapsBought);
		ChaneDimensions();
	}

	/// <summary>
	/// Each space becomes an underscore and the result is lowercased, so "Brazilian Portuguese"
	/// becomes "brazilian_portuguese". RequestContent appends this string to content locations.
	/// </summary>
	public void ChangedLanguage(string changeTo){
		string lang = string.Empty;
		char[] cStr = changeTo.ToCharArray(0,changeTo.Length);
		for(int i = 0; i < cStr.Length; i++){
			if(cStr[i] != ' '){
				lang+=cStr[i];
			}else{
				lang+="_";
			}
		}
		language = lang.ToLower();
		Debug.Log("language has been changed to " + this.language);
	}

	/// <summary>
	/// Keeps only the highest level reached; lower or equal values leave the stored one unchanged.
	/// </summary>
	public void ReachLevel(int levelReached){
		if(levelReached>atLevel){
			atLevel = levelReached;
			PlayerPrefs.SetInt(atLevelKey,atLevel);
			ChaneDimensions();
		}
	}

	/// <summary>
	/// The streak is signed: positive counts consecutive wins and negative counts consecutive
	/// losses. From 3, a loss gives -1; from -2, a loss gives -3 and a win gives 1. Zero, the
	/// default, moves to 1 or -1.
	/// </summary>
	public void EndedLevel(bool wasLevelWon){
		if(wasLevelWon){
			if(winStreak>=0)
				winStreak++;
			else
				winStreak = 1;
		}else{
			if(winStreak<=0)
				winStreak--;
			else 
				winStreak = -1;
		}
		PlayerPrefs.SetInt(this.winStreakKey,winStreak);
		ChaneDimensions();
	}

	// Use this for initialization
	void Awake () {
		instance = this;
		DontDestroyOnLoad(this.gameObject);
	}

	void Start () {

		LoadDimensions();
		
		
		Upsight.init(androidToken,androidSecret, null);
		
		Upsight.requestAppOpen();
		
		UpsightManager.makePurchaseEvent += PurchaseMade;
		UpsightManager.unlockedRewardEvent += UnlockedReward;
		UpsightManager.contentWillDisplayEvent += contentWillBeShown;
	}

	private void contentWillBeShown (string s)
	{
		Debug.Log("will show UNDERPANTSWIZARD_" + s );
	}
	
	private void PurchaseMade(UpsightPurchase purchaseData)
	{
		StoreProduct buyingThisProduct = StoreController.Instance.GetStoreProductByStoreId(purchaseData.productIdentifier);
		if(!StoreController.Instance.hasProductData){
			// When CheckInternet returns false, nothing further is done for this purchase here.
			if(Dialogs.CheckInternet()){
				Dialogs.FetchingProductData();
				StoreController.Instance.FetchOrWait(
					(fetched)=>{
					DialogManager.Dismiss();
					if(fetched)
					{
						DialogManager.Dismiss();
						StoreController.ProductEntry entry = StoreController.Instance.GetProduct(buyingThisProduct);
						StoreController.Instance.Purchase(entry, IAPFinished);
					}else{
						// On failure, a dialog is shown with Dismiss as its close action.
						Dialogs.FetchProductDataFailed(DialogManager.Dismiss);
					}
				}
				);
			}
		}else{
			StoreController.ProductEntry entry = StoreController.Instance.GetProduct(buyingThisProduct);
			StoreController.Instance.Purchase(entry, IAPFinished);
		}
	}

	void UnlockedReward(UpsightReward reward){
		ShopService.AddSoftCurrency(reward.quantity);
	}

	void IAPFinished(bool success, StoreProduct product)
	{
		if(success)
		{
		} else 
		{
			Dialogs.PurchaseFailed();
		}
	}
	void OnApplicationPause(bool pauseStatus){
		if(!pauseStatus){
			// Only a resume (pauseStatus false) reports an app open here; the first one is sent
			// from Start.
			Upsight.requestAppOpen();
		}
	}

	public void RequestContent(string location){
		// For example, "store" with language "english" becomes "store_english".
		location = location + "_" + this.language;
		Upsight.sendContentRequest(location,true,true,dimensions);
	}

	void OnDestroy(){
		UpsightManager.makePurchaseEvent -= PurchaseMade;
		UpsightManager.unlockedRewardEvent -= UnlockedReward;
		UpsightManager.contentWillDisplayEvent -= contentWillBeShown;
	}
}
