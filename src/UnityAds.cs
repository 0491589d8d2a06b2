/*
 * Wraps Unity Ads rewarded video: Awake stores the singleton, Start initialises the SDK with the
 * platform's game ID and attaches the result callback, and each show result is forwarded to one of
 * three Notifier fields, which AdMob assigns.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAds : MonoBehaviour {
	
	private static UnityAds _instance;
	private ShowOptions options = new ShowOptions();

	public Notifier UnityAdsShownFailed;
	public Notifier UnityAdsShownSkipped;
	public Notifier UnityAdsShownFinished;

	/// <summary>
	/// Returns null, after logging, when accessed before any instance's Awake has run.
	/// </summary>
	public static UnityAds Instance {
		get {

			if (_instance == null) {
				
				if (FindObjectsOfType(typeof(UnityAds)) != null) {
					Debug.Log("[UnityAds] Duplicated objects :" + FindObjectsOfType(typeof(UnityAds)).Length);
				}
				
				Debug.Log("[UnityAds] not yet adding to scene.");
				
			}

			return _instance;
		}
	}

	void Awake () {

		_instance = this;

	}
	
	void Start() {
		
		string gameId = Application.platform == RuntimePlatform.Android ? "YOUR_UNITY_ADS_ANDROID_GAME_ID" : "YOUR_UNITY_ADS_IOS_GAME_ID";
		
		Advertisement.Initialize(gameId);
		if (Debug.isDebugBuild) {
			Debug.Log("[UnityAds] registered with ID: " + gameId);
		}
		
		Debug.Log("[UnityAds] initialized: " + Advertisement.isInitialized);
		Debug.Log("[UnityAds] is supported: "  + Advertisement.isSupported);
		Debug.Log("[UnityAds] test mode enabled: "  + Advertisement.testMode);
		
		// The callback is attached only in Start, so a video shown before then reports no result.
		options.resultCallback = _HandlerCallback;
	}

	/// <summary>
	/// Unassigned notifiers are skipped, so a result with no listener is simply dropped.
	/// </summary>
	private void _HandlerCallback (ShowResult result) {
		switch (result)	{
			case ShowResult.Failed:
				if (UnityAdsShownFailed != null) {UnityAdsShownFailed();}
				break;
			case ShowResult.Skipped:
				if (UnityAdsShownSkipped != null) {UnityAdsShownSkipped();}
				break;
			case ShowResult.Finished:
				if (UnityAdsShownFinished != null) {UnityAdsShownFinished();}
				break;
			default:
				Debug.Log("[UnityAds] invalid result !");
				break;
		}
	}

	public bool IsReady{get {return Advertisement.IsReady();}}

	/// <summary>
	/// Plays the "rewardedVideo" placement only when ready; otherwise nothing is shown and no
	/// callback fires.
	/// </summary>
	public void ShowVideoAd() {
		if (Advertisement.IsReady()) {
            Advertisement.Show("rewardedVideo", options);
		}
	}

	
}
