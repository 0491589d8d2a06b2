/*
 * Runs the game's ads: a top banner, an interstitial, and a rewarded video that falls back to
 * Unity Ads when AdMob has none loaded. Start builds the shared rewarded request, hooks the Unity
 * Ads result callbacks and subscribes to GameManager's start, replay, lose and win delegates,
 * which reload, show or preload the ads. SaveMe and BuyCoin store the reward type in _typeRewarded
 * before showing a video, and _ProcessReward reads it when either network reports completion, so
 * the type must be set before the show.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds;
using GoogleMobileAds.Api;
using System.Net;

public class AdMob : MonoBehaviour {

	/// <summary>
	/// When true, the rewarded, banner and interstitial requests are built with test-device
	/// registrations.
	/// </summary>
	public bool testDevice;
	public GameObject bonus;
    public Button buttonVideo;
    public Button buttonBuyCoin;

    private BannerView _bannerView;
    private InterstitialAd _interstitial;
    private AdRequest _interstitialRequest;

    private readonly string adsServer = "http://www.adconfig.example/config.txt";
	private string interstitialAd_Id;
	private AdRequest request;
	private RewardType _typeRewarded;
	
	public static AdMob instance;

    private string _AdmobVideoRewardID {
        get {return Application.platform == RuntimePlatform.Android ? "YOUR_ADMOB_REWARDED_ANDROID_ID" : "YOUR_ADMOB_REWARDED_IOS_ID";}
    }

    private string _AdmobInterstitialID {
        get {return Application.platform == RuntimePlatform.Android ? "YOUR_ADMOB_INTERSTITIAL_ANDROID_ID" : "YOUR_ADMOB_INTERSTITIAL_IOS_ID";}
    }

    private string _AdmobBannerID {
        get {return Application.platform == RuntimePlatform.Android ? "YOUR_ADMOB_BANNER_ANDROID_ID" : "YOUR_ADMOB_BANNER_IOS_ID";}
    }

    /// <summary>
    /// Probes the config URL with a HEAD request before downloading it; empty text falls back to
    /// the built-in ID, otherwise text such as "a~X#b~Y" yields X on iOS and Y on Android (the
    /// first '#' section is iOS, the second Android, each taking the part after its first '~');
    /// text lacking '#' or '~' makes the indexing throw, and nothing here catches it.
    /// </summary>
    private string _GetInterstitialServer() {

       if (_URLExists(adsServer)) {
           using (WebClient client = new WebClient())
           {
               string serverConfig = client.DownloadString(adsServer);
               if (serverConfig.Equals(String.Empty)) {
                   return _AdmobInterstitialID;
               }
               else {
                   string ios = serverConfig.Split('#')[0].Split('~')[1];
                   string android = serverConfig.Split('#')[1].Split('~')[1];
                   return Application.platform == RuntimePlatform.Android ? android : ios;
               }
           }
        }

        return _AdmobInterstitialID;
    }

    /// <summary>
    /// The server is consulted only when the connection test reports a connectable public IP and
    /// the device is reachable by LAN or carrier data; every other case uses the built-in
    /// interstitial ID.
    /// </summary>
    private void _LoadInterstitialServer() {
        if (Network.TestConnection() == ConnectionTesterStatus.PublicIPIsConnectable) {
            if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork || 
                Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork) {
                
                interstitialAd_Id = _GetInterstitialServer();
                return;
            }
            
        }
        interstitialAd_Id = _AdmobInterstitialID;
    }

    /// <summary>
    /// Timeout is in milliseconds, so the probe waits up to 1.2 s; any exception from GetResponse,
    /// such as a timeout, name failure or HTTP error status, yields false.
    /// </summary>
    private bool _URLExists(string url) {
        bool result = true;

        WebRequest webRequest = WebRequest.Create(url);
        webRequest.Timeout = 1200;
        webRequest.Method = "HEAD";

        try {
            webRequest.GetResponse().Close();
        } catch {
            result = false;
        }

        return result;
    }

    /// <summary>
    /// Awake runs before any Start, so the static instance is set before this object's own Start
    /// registers anything.
    /// </summary>
    void Awake() {
    	instance = this;
    }
	
	// Use this for initialization
	void Start () {
        _InitAdmobVideoReward();
	    _HookWithUnityAds();
        RegisterEvent();
	}

    private void RegisterEvent() {
        GameManager.startGameDelegate += (args) => {

            _LoadBanner();
            // Range with int bounds excludes the maximum, so this draws 0 to 9 and equals 1 one
            // time in ten; it shows only an interstitial loaded earlier, such as the one loaded on
            // a win.
            if (UnityEngine.Random.Range(0, 10) == 1) {
                ShowInterstitialAd();
            }
        };

        GameManager.rePlayGameDelegate += (args) => {
            _LoadBanner();
        };

        // On a loss the rewarded video is preloaded and the save-me button is recomputed from
        // whether either network has a video ready.
        GameManager.loseGameDelegate += (args) => {
                LoadAd();
            ShowBanner();

            RefreshFreeSaveMeButton(false, false);
        };

        GameManager.winGameDelegate += (args) => {
            ShowBanner();
            LoadInterstitialAd();
        };
    }

    private void _HookWithUnityAds() {
        // Failed and skipped Unity Ads videos both disable the save-me button and grant nothing.
        UnityAds.Instance.UnityAdsShownFailed = () => {
            RefreshFreeSaveMeButton(true);
            Debug.Log("[UnityAds] Failed to show video.");
        };
        
        UnityAds.Instance.UnityAdsShownSkipped = () => {
            RefreshFreeSaveMeButton(true);
            Debug.Log("[UnityAds] Video Skipped.");
        };

        UnityAds.Instance.UnityAdsShownFinished = () => {
            _ProcessReward();
            Analytic.instance.WatchAdLog("UnityAds");
            Debug.Log("[UnityAds] rewarded.");
        };
    }

    /// <summary>
    /// The request built here is stored and reused by every later LoadAd call.
    /// </summary>
    private void _InitAdmobVideoReward() {
        if (testDevice) {
            request = new AdRequest.Builder().AddTestDevice("SIMULATOR").AddTestDevice("YOUR_TEST_DEVICE_ID").Build();
        }
        else {
            request = new AdRequest.Builder().Build();
        }

        // A completed AdMob video reaches _ProcessReward through this subscription.
        RewardBasedVideoAd.Instance.OnAdRewarded += _AdmobRewarded;
        LoadAd();
    }

    private void _LoadBanner() {
        string bannerAdUnitId  = "YOUR_ADMOB_BANNER_ANDROID_ID";
        
        // The previous banner is destroyed before a new one replaces it, so only one banner view
        // is held.
        if (_bannerView != null) {
            _bannerView.Destroy();
        }
        _bannerView = new BannerView(bannerAdUnitId, AdSize.SmartBanner, AdPosition.Top);

        AdRequest bannerRequest;
        if (testDevice) {
            bannerRequest = new AdRequest.Builder().AddTestDevice("YOUR_TEST_DEVICE_ID").Build();
        }
        else {
            bannerRequest = new AdRequest.Builder().Build();
        }


        _bannerView.LoadAd(bannerRequest);
        // The banner is loaded hidden and appears only when ShowBanner is called on a loss or win.
        _bannerView.Hide();
    }

    public void ShowBanner() {
        if (_bannerView != null) {
            _bannerView.Show();
        }
    }

    /// <summary>
    /// Destroys any previous interstitial first; each call issues a fresh request.
    /// </summary>
    public void LoadInterstitialAd() {
        if (_interstitial != null) {
            _interstitial.Destroy();
        }
        _interstitial = new InterstitialAd(_AdmobInterstitialID);

        if (testDevice) {
            _interstitialRequest = new AdRequest.Builder().AddTestDevice("YOUR_TEST_DEVICE_ID").Build();
        }
        else {
            _interstitialRequest = new AdRequest.Builder().Build();
        }

        _interstitial.LoadAd(_interstitialRequest);

    }

    /// <summary>
    /// Does nothing when no interstitial exists or it has not finished loading.
    /// </summary>
    public void ShowInterstitialAd() {
        if (_interstitial != null) {
            if (_interstitial.IsLoaded()) {
                _interstitial.Show();
            }
        }
    }

    /// <summary>
    /// forcedDisable takes precedence over forcedEnable; with both false the state is recomputed
    /// from AdMob or Unity Ads availability.
    /// </summary>
    public void RefreshFreeSaveMeButton(bool forcedDisable = false, bool forcedEnable = false) {
        if (forcedDisable) {
            buttonVideo.interactable = false;
        }
        else if (forcedEnable) {
            buttonVideo.interactable = true;
        }
        else {
            buttonVideo.interactable = _IsAdmobLoadedAd || UnityAds.Instance.IsReady;   
        }
    }

    public void SaveMe() {
        _Show(RewardType.SaveMe);
    }

    public void BuyCoin() {
        _Show(RewardType.BuyCoin);
		// The bonus object is hidden even when neither network had a video to show.
		bonus.SetActive(false);
    }

    public void LoadAd() {
        try {
            // Skips the load while a video is already loaded; a UnityException is only logged.
            if (!RewardBasedVideoAd.Instance.IsLoaded()) {
                RewardBasedVideoAd.Instance.LoadAd(request, _AdmobVideoRewardID);
            }
        } catch (UnityException ex) {
            Debug.Log("[Admob] " + ex.Message);
        }
		
    }
	
    /// <summary>
    /// Prefers AdMob and falls back to Unity Ads; if neither is ready nothing is shown, yet
    /// _typeRewarded still changes.
    /// </summary>
    private void _Show(RewardType type) {
        _typeRewarded = type;

        if (_IsAdmobLoadedAd) {
            StartCoroutine(ShowBaseVideo());
        }
        else if (UnityAds.Instance.IsReady) {
            UnityAds.Instance.ShowVideoAd();
        }
    }

	private void _AdmobRewarded(object sender, Reward e) {
		_ProcessReward();
	}

	private void _ProcessReward() {
        // Reward types other than SaveMe and BuyCoin grant nothing.
        switch (_typeRewarded) {
            case RewardType.SaveMe:
                GameManager.Instance.SaveMe();
                break;
            case RewardType.BuyCoin:
                CoinTable.instance.AddCoin(CoinTable.coinFree);
                break;
        }
	}

    private bool _IsAdmobLoadedAd {get {return RewardBasedVideoAd.Instance.IsLoaded();}}

    /// <summary>
    /// Re-checks IsLoaded because the coroutine starts after the caller's check; the show and the
    /// analytics log happen one frame later.
    /// </summary>
    IEnumerator ShowBaseVideo() {
        if (RewardBasedVideoAd.Instance.IsLoaded()) {
            yield return null;

            RewardBasedVideoAd.Instance.Show();

            Analytic.instance.WatchAdLog("Admob");
        }
    }
	
}
