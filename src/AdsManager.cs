using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Monetization;
using UnityEngine.Advertisements;
using System.Collections;
using AudienceNetwork;
using ShowResult = UnityEngine.Monetization.ShowResult;

/// <summary>
/// Singleton kept across scenes that loads ads from Unity Ads, Facebook Audience Network and
/// ironSource, and raises static events when a rewarded video pays out.
/// </summary>
public class AdsManager : MonoBehaviour
{
    //Testing
    private int videoPurpose;
    public static AdsManager instance;
    int counter = 0;
    public enum Mode
    {
        Live,
        Test
    }
    private Mode gameMode;

    public enum TestingDevice
    {
        Lg,
    }
    public TestingDevice device;
    private bool isTestMode;


    //Unity ---------------------------------------
    [Header("Unity3D")]
    [Space(1)]
    [Header("Android")]
    public string androidUnityId;

    [Header("iOS")]
    public string iosUnityId;

    [Header("--------------------------------------------------------------------")]
    [Space(5)]
    [Header("FaceBook")]
    [Space(2)]
    public string fb_banner;
    public string fb_interstitial;
    public string fb_native_SplashLeft;
    public string fb_native_SplashRight;
    public string fb_native_LoadingLeft;

    public string fb_native_LoadingRight;
    public string fb_native_Exit;
    public string fb_nativeBanner;


    [Header("--------------------------------------------------------------------")]
    [Space(5)]
    [Header("IronSource")]
    [Space(2)]
    public string IrAppId;
    private bool IrRewardedVideoAvaliable;

    public delegate void SkipLevelVideo();
    public delegate void DoubleRewardVideo();
    public delegate void VideoComplete();
    /// <summary>
    /// These are raised from both the Unity finish callback and the ironSource rewarded event.
    /// Subscribers decide what the reward is.
    /// </summary>
    public static event VideoComplete OnVideoFinish;
    public static event VideoComplete OnSkipLevelVideo;
    public static event VideoComplete OnDoubleRewardVideo;

    private AdView adView;
    private InterstitialAd interstitialAd;

    /// <summary>
    /// Set by the Facebook load callback and cleared when that ad is shown.
    /// ShowAdSequence checks it before any other network.
    /// </summary>
    private bool isLoaded;
    /// <summary>
    /// Separates a normal close from the activity being destroyed, so the destroyed handler reloads
    /// only when no close came first.
    /// </summary>
    private bool didClose;
    private string appId;



    // Use this for initialization
    void Awake()
    {
        instance = this;

        switch (gameMode)
        {
            case Mode.Live:
                isTestMode = false;
                break;
            case Mode.Test:
                isTestMode = true;
                break;
            default:
                break;
        }



    }
    void Start()
    {
        // Keeps this object and its registered ad callbacks alive through scene loads.
        DontDestroyOnLoad(this.gameObject);

        // Starts all three networks here so ads are already loading before anything asks to show
        // one.
        RequestUnityAd();
        LoadFacebookBanner();
        LoadFacebookInterstitial();

        startIronSource();
    }

    #region UnityAds

    string uniqueUserId = "demoUserUnity";
    string placementId = "video";
    string placementIdReward = "rewardedVideo";
    string adUnitIdBanner;
    string adUnitCustomBanner1, adUnitCustomBanner2;
    string bannerPlacement = "bannerGame";
    string adUnitIdInterstitial;
    string deviceID;
    /// <summary>
    /// Both stay null until their polling coroutine, or a show of the ready placement, fetches it.
    /// </summary>
    ShowAdPlacementContent ad = null;
    ShowAdPlacementContent rewardedVideo = null;

    public void RequestUnityAd()
    {
        // The second argument turns Unity test mode off.
#if UNITY_IOS
        Monetization.Initialize(iosUnityId, false);
#else
        Monetization.Initialize(androidUnityId, false);
#endif

        StartCoroutine(ShowAdWhenReady());
        StartCoroutine(ShowRewardedAdWhenReady());

        //Loading Banner
        Advertisement.Banner.Load(bannerPlacement, new BannerLoadOptions
        {
            errorCallback = BannerLoadedError,
            loadCallback = BannerLoaded
        });

    }

    public void ShowUnityBanner()
    {
        StartCoroutine(ShowBannerWhenReady());
    }
    /// <summary>
    /// If the banner is not loaded, this only requests a load and waits 1 second without showing
    /// it. A later call shows it once loaded.
    /// </summary>
    public IEnumerator ShowBannerWhenReady()
    {
        if (Advertisement.Banner.isLoaded)
        {

            Advertisement.Banner.Show(bannerPlacement);
        }
        else
        {
            Advertisement.Banner.Load(bannerPlacement, new BannerLoadOptions
            {
                errorCallback = BannerLoadedError,
                loadCallback = BannerLoaded
            });
            yield return new WaitForSeconds(1f);
        }

    }
    void BannerLoadedError(string error)
    {
        Debug.Log("Error is : " + error);
    }

    void BannerLoaded()
    {
        Debug.Log("Banner Loaded");
    }

    //Load ads
    IEnumerator ShowAdWhenReady()
    {
        // Polls every 0.25 s with no timeout, until the placement is ready.
        while (!Monetization.IsReady(placementId))
        {
            yield return new WaitForSeconds(0.25f);
        }


        ad = Monetization.GetPlacementContent(placementId) as ShowAdPlacementContent;
    }
    //Show Skipable Video if ready (Load video then show video if video is there)
    public void ShowUnityAd()
    {
        if (ad != null)
        {
            ad.Show();
            Debug.Log("Ad Not null");

        }
        else
        {
            // Nothing is shown on this call; the coroutine only fills ad for a later call.
            StartCoroutine(ShowAdWhenReady());
            Debug.Log("Ad is null");
        }

    }
    IEnumerator ShowRewardedAdWhenReady()
    {
        while (!Monetization.IsReady(placementIdReward))
        {
            yield return new WaitForSeconds(0.5f);
        }

        rewardedVideo = Monetization.GetPlacementContent(placementIdReward) as ShowAdPlacementContent;
    }
    /// <summary>
    /// Purpose 0 is game over, 1 is skip level and 2 is double reward. It is stored so
    /// HandleShowResult or the ironSource reward event can pick which event to raise.
    /// </summary>
    public void ShowOnlyUnityReward(int purpose)//0 For gameover, 1 For Skip level 2 for double reward
    {

        videoPurpose = purpose;

        var options = new ShowAdCallbacks();
        options.finishCallback = HandleShowResult;


        // Falls back to ironSource while the Unity rewarded content is not cached yet. If neither
        // is ready, nothing is shown.
        if (rewardedVideo != null)
        {
            rewardedVideo.Show(options);
        }
        else if (IronSource.Agent.isRewardedVideoAvailable())
        {
            IronSource.Agent.showRewardedVideo();
        }
    }

    void HandleShowResult(ShowResult result)
    {
        // Only a finished view raises an event. Skipped and failed views give no reward.
        if (result == ShowResult.Finished)
        {
            Debug.Log("Video Finished!");
            //Check for video type
            if (videoPurpose == 1)//SkipLevel
            {
                OnSkipLevelVideo();
            }
            else if (videoPurpose == 2)//double
            {
                OnDoubleRewardVideo();
            }
            else
            {
                OnVideoFinish();//Gameover
            }
            StartCoroutine(ShowRewardedAdWhenReady());
        }
        else if (result == ShowResult.Skipped)
        {
            Debug.LogWarning("The player skipped the video - DO NOT REWARD!");
        }
        else if (result == ShowResult.Failed)
        {
            Debug.LogError("Video failed to show");
        }
    }

    /// <summary>
    /// Reports only the Unity rewarded placement; ironSource availability is not checked.
    /// </summary>
    public bool CheckAdvertisement()
    {
        bool status = Monetization.IsReady(placementIdReward);
        if (status)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Tries the Facebook interstitial first, then the Unity skippable video, then the ironSource
    /// interstitial.
    /// </summary>
    public void ShowAdSequence()
    {
        if (isLoaded)
        {
            interstitialAd.Show();
            isLoaded = false;
        }
        else if (Monetization.IsReady(placementId))
        {
            ad = Monetization.GetPlacementContent(placementId) as ShowAdPlacementContent;
            ad.Show();
            // Requests a new Facebook interstitial so a later call can show that one first.
            LoadFacebookInterstitial();
        }
        else
        {
            // Restarts the Unity poll for a later call and tries ironSource now; that call loads
            // instead of showing if nothing is ready.
            StartCoroutine(ShowAdWhenReady());
            IrShowInterstitial();
        }
    }

    /// <summary>
    /// Order is Unity rewarded, then ironSource rewarded, then the interstitial chain. The Unity
    /// path passes no callbacks, so a Unity view started here raises no reward event. The
    /// ironSource path still raises one, using whatever videoPurpose was last stored.
    /// </summary>
    public void ShowRewardedAd()
    {

        if (Monetization.IsReady(placementIdReward))
        {
            rewardedVideo = Monetization.GetPlacementContent(placementIdReward) as ShowAdPlacementContent;
            rewardedVideo.Show();
        }
        else if (IronSource.Agent.isRewardedVideoAvailable())
        {
            IronSource.Agent.showRewardedVideo();
        }
        else
        {
            ShowAdSequence();
        }
    }

    void Log(string message) { Debug.Log(message); }


    #endregion

    #region FaceBook

    public void LoadFacebookBanner()
    {
        Debug.Log("Request banner.");
        adView = new AdView(fb_banner, AdSize.BANNER_HEIGHT_50);
        // Register the ad view to receive ad view events.
        adView.Register(this.gameObject);
        adView.AdViewDidLoad = (delegate ()
        {
            Debug.Log("Banner loaded.");

        });

        adView.AdViewDidFailWithError = (delegate (string error)
        {
            Debug.Log("Banner failed to load with error: " + error);

        });

        adView.AdViewWillLogImpression = (delegate ()
        {
            Debug.Log("Banner logged impression.");

        });

        adView.AdViewDidClick = (delegate ()
        {
            Debug.Log("Banner clicked.");

        });
        adView.LoadAd();

    }
    /// <summary>
    /// The banner is shown only from the load callback. This replaces the logging-only handler set
    /// in LoadFacebookBanner and requests a load that calls it.
    /// </summary>
    public void ShowFacebookBanner()
    {

        adView.AdViewDidLoad = (delegate ()
        {
            Debug.Log("Banner loaded.");
            adView.Show(AdPosition.TOP);

        });
        adView.LoadAd();

    }
    /// <summary>
    /// A disposed banner shows nothing again, so a fresh one is loaded for the next show.
    /// </summary>
    public void HideFacebookBanner()
    {
        adView.Dispose();
        LoadFacebookBanner();
    }

    /// <summary>
    /// Each call builds a new InterstitialAd and replaces the field. It runs again after a failed
    /// load, a close, or the activity being destroyed.
    /// </summary>
    public void LoadFacebookInterstitial()
    {
        interstitialAd = new InterstitialAd(fb_interstitial);
        // Register the ad to receive interstitial events.
        interstitialAd.Register(this.gameObject);

        // Assign event handlers to be notified of Interstitial Ad events.
        interstitialAd.InterstitialAdDidLoad = (delegate ()
        {
            Debug.Log("Interstitial ad loaded.");
            isLoaded = true;
            didClose = false;

        });

        interstitialAd.InterstitialAdDidFailWithError = (delegate (string error)
        {
            Debug.Log("Interstitial ad failed to load with error: " + error);
            LoadFacebookInterstitial();

        });

        interstitialAd.InterstitialAdWillLogImpression = (delegate ()
        {
            Debug.Log("Interstitial ad logged impression.");

        });

        interstitialAd.InterstitialAdDidClick = (delegate ()
        {
            Debug.Log("Interstitial ad clicked.");
        });

        interstitialAd.interstitialAdDidClose = (delegate ()
        {

            Debug.Log("Interstitial ad did close.");
            didClose = true;

            if (interstitialAd != null)
            {
                // The shown ad is disposed before its replacement is built.
                interstitialAd.Dispose();
            }

            LoadFacebookInterstitial();


        });

        interstitialAd.interstitialAdActivityDestroyed = (delegate ()
        {
            if (!didClose)
            {
                Debug.Log("Interstitial activity destroyed without being closed first.");
                Debug.Log("Game should resume.");
                LoadFacebookInterstitial();
            }

        });
        interstitialAd.LoadAd();
    }
    public void ShowFaceBookInterstitial()
    {
        if (isLoaded)
        {
            interstitialAd.Show();
            // Cleared at once so a second call before the next load does not show the same ad
            // again.
            isLoaded = false;
        }
        else
        {
            LoadFacebookInterstitial();
        }
    }

    #endregion

    #region IronSource

    public void startIronSource()
    {
        // Client-side callbacks make rewards arrive on the device through the rewarded event.
        IronSourceConfig.Instance.setClientSideCallbacks(true);
        string id = IronSource.Agent.getAdvertiserId();
        IronSource.Agent.validateIntegration();

        // SDK init
        IronSource.Agent.setUserId(uniqueUserId);
        IronSource.Agent.init(IrAppId);
        initilizeInterstitial();
        InitilizeRewardVideo();

    }
    void OnApplicationPause(bool isPaused)
    {
        Debug.Log("unity-script: OnApplicationPause = " + isPaused);
        // ironSource needs the pause state forwarded from Unity.
        IronSource.Agent.onApplicationPause(isPaused);
    }

    /// <summary>
    /// Each call adds the handlers again, then requests the first interstitial.
    /// </summary>
    public void initilizeInterstitial()
    {

        IronSourceEvents.onInterstitialAdReadyEvent += InterstitialAdReadyEvent;
        IronSourceEvents.onInterstitialAdLoadFailedEvent += InterstitialAdLoadFailedEvent;
        IronSourceEvents.onInterstitialAdShowSucceededEvent += InterstitialAdShowSucceededEvent;
        IronSourceEvents.onInterstitialAdShowFailedEvent += InterstitialAdShowFailedEvent;
        IronSourceEvents.onInterstitialAdClickedEvent += InterstitialAdClickedEvent;
        IronSourceEvents.onInterstitialAdOpenedEvent += InterstitialAdOpenedEvent;
        IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;
        IronSourceEvents.onInterstitialAdRewardedEvent += InterstitialAdRewardedEvent;
        IronSource.Agent.loadInterstitial();

    }
    public void IrShowInterstitial()
    {
        if (IronSource.Agent.isInterstitialReady())
        {
            IronSource.Agent.showInterstitial();

        }
        else
        {
            IronSource.Agent.loadInterstitial();
            Debug.Log("unity-script: IronSource.Agent.isInterstitialReady - False");
        }
    }

    /// <summary>
    /// ironSource shows the banner once it has loaded. IrHideBanner destroys it, so the next show
    /// loads anew.
    /// </summary>
    public void IrShowBanner()
    {
        IronSource.Agent.loadBanner(IronSourceBannerSize.BANNER, IronSourceBannerPosition.BOTTOM);
    }
    public void IrHideBanner()
    {
        IronSource.Agent.destroyBanner();
    }


    public void InitilizeRewardVideo()
    {
        IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
        IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;
        IronSourceEvents.onRewardedVideoAdStartedEvent += RewardedVideoAdStartedEvent;
        IronSourceEvents.onRewardedVideoAdEndedEvent += RewardedVideoAdEndedEvent;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;
        IronSourceEvents.onRewardedVideoAdClickedEvent += RewardedVideoAdClickedEvent;
    }

    public void IrShowRewardedVideo()
    {
        Debug.Log("unity-script: ShowRewardedVideoButtonClicked");

        if (IronSource.Agent.isRewardedVideoAvailable())
        {
            IronSource.Agent.showRewardedVideo();
        }
        else
        {
            Debug.Log("unity-script: IronSource.Agent.isRewardedVideoAvailable - False");
        }
    }

    void InterstitialAdReadyEvent()
    {
        Debug.Log("unity-script: I got InterstitialAdReadyEvent");
    }
    void InterstitialAdLoadFailedEvent(IronSourceError error)
    {
        Debug.Log("unity-script: I got InterstitialAdLoadFailedEvent, code: " + error.getCode() + ", description : " + error.getDescription());
    }
    void InterstitialAdShowSucceededEvent()
    {
        Debug.Log("unity-script: I got InterstitialAdShowSucceededEvent");
    }
    void InterstitialAdShowFailedEvent(IronSourceError error)
    {
        Debug.Log("unity-script: I got InterstitialAdShowFailedEvent, code :  " + error.getCode() + ", description : " + error.getDescription());
    }
    void InterstitialAdClickedEvent()
    {
        Debug.Log("unity-script: I got InterstitialAdClickedEvent");
    }
    void InterstitialAdOpenedEvent()
    {
        Debug.Log("unity-script: I got InterstitialAdOpenedEvent");
    }
    void InterstitialAdClosedEvent()
    {
        Debug.Log("unity-script: I got InterstitialAdClosedEvent");
    }
    void InterstitialAdRewardedEvent()
    {
        Debug.Log("unity-script: I got InterstitialAdRewardedEvent");
    }

    void RewardedVideoAvailabilityChangedEvent(bool canShowAd)
    {
        Debug.Log("unity-script: I got RewardedVideoAvailabilityChangedEvent, value = " + canShowAd);
        if (canShowAd)
        {
            IrRewardedVideoAvaliable = true;
        }
    }
    void RewardedVideoAdOpenedEvent()
    {
        Debug.Log("unity-script: I got RewardedVideoAdOpenedEvent");
    }
    /// <summary>
    /// Purpose 1 raises the skip event, 2 the double reward and any other OnVideoFinish, as
    /// HandleShowResult does on the Unity path.
    /// </summary>
    void RewardedVideoAdRewardedEvent(IronSourcePlacement ssp)
    {
        Debug.Log("unity-script: I got RewardedVideoAdRewardedEvent, amount = " + ssp.getRewardAmount() + " name = " + ssp.getRewardName());
        if (videoPurpose == 1)//SkipLevel
        {
            OnSkipLevelVideo();
        }
        else if (videoPurpose == 2)//double
        {
            OnDoubleRewardVideo();
        }
        else
        {
            OnVideoFinish();
        }
        
    }
    void RewardedVideoAdClosedEvent()
    {
        Debug.Log("unity-script: I got RewardedVideoAdClosedEvent");
    }
    void RewardedVideoAdStartedEvent()
    {
        Debug.Log("unity-script: I got RewardedVideoAdStartedEvent");
    }
    void RewardedVideoAdEndedEvent()
    {
        Debug.Log("unity-script: I got RewardedVideoAdEndedEvent");
    }
    void RewardedVideoAdShowFailedEvent(IronSourceError error)
    {
        Debug.Log("unity-script: I got RewardedVideoAdShowFailedEvent, code :  " + error.getCode() + ", description : " + error.getDescription());
    }
    void RewardedVideoAdClickedEvent(IronSourcePlacement ssp)
    {
        Debug.Log("unity-script: I got RewardedVideoAdClickedEvent, name = " + ssp.getRewardName());
    }

    #endregion

}
