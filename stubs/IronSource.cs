// Stand-in for the ironSource SDK: rewarded video, interstitial and banner. It is not the real network:
// after init with an app key, an ad fills FillTime seconds after it is asked for, what would be
// shown is printed, and IronSourceEvents are raised on a later frame.
using System;
using UnityEngine;

public enum IronSourceBannerSize { BANNER }

public enum IronSourceBannerPosition { BOTTOM }

public class IronSourceError
{
    readonly int code;
    readonly string description;

    public IronSourceError(int code, string description)
    {
        this.code = code;
        this.description = description;
    }

    public int getCode() => code;
    public string getDescription() => description;
}

public class IronSourcePlacement
{
    readonly string rewardName;
    readonly int rewardAmount;

    public IronSourcePlacement(string rewardName, int rewardAmount)
    {
        this.rewardName = rewardName;
        this.rewardAmount = rewardAmount;
    }

    public string getRewardName() => rewardName;
    public int getRewardAmount() => rewardAmount;
}

public class IronSourceConfig
{
    public static IronSourceConfig Instance = new IronSourceConfig();
    internal bool clientSideCallbacks;

    /// <summary>Without client-side callbacks, rewards go to a server and no rewarded event comes.</summary>
    public void setClientSideCallbacks(bool status) { clientSideCallbacks = status; }
}

public static class IronSourceEvents
{
    public static Action onInterstitialAdReadyEvent, onInterstitialAdShowSucceededEvent, onInterstitialAdClickedEvent;
    public static Action onInterstitialAdOpenedEvent, onInterstitialAdClosedEvent, onInterstitialAdRewardedEvent;
    public static Action<IronSourceError> onInterstitialAdLoadFailedEvent, onInterstitialAdShowFailedEvent;
    public static Action onRewardedVideoAdOpenedEvent, onRewardedVideoAdClosedEvent, onRewardedVideoAdStartedEvent, onRewardedVideoAdEndedEvent;
    public static Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent, onRewardedVideoAdClickedEvent;
    public static Action<IronSourceError> onRewardedVideoAdShowFailedEvent;
}

public class IronSource
{
    public const float FillTime = 1f;
    public static IronSource Agent { get; private set; } = new IronSource();
    string appKey = "";
    bool interstitialReady, rewardedVideoAvailable;
    object banner;

    static IronSource()
    {
        Engine.OnReset += () =>
        {
            Agent = new IronSource();
            IronSourceConfig.Instance = new IronSourceConfig();
            foreach (var handler in typeof(IronSourceEvents).GetFields()) handler.SetValue(null, null);
        };
    }

    // The handler is read on the frame it is raised.
    static void Raise(Action raise) => Engine.Schedule(0, raise);

    // No device here, so no advertising id.
    public string getAdvertiserId() => "";

    /// <summary>
    /// Only logs success, with nothing checked; the ironSource SDK's validateIntegration inspects
    /// the installed adapters and logs what it finds.
    /// </summary>
    public void validateIntegration() => Debug.Log("ironSource: integration validated");

    // The id goes with server-side rewards; there is no server here.
    public void setUserId(string userId) { }

    public void init(string appKey)
    {
        this.appKey = appKey ?? "";
        if (this.appKey == "") Debug.LogError("ironSource: init failed, empty app key");
        else FillRewardedVideo();
    }

    void FillRewardedVideo() => Engine.Schedule(FillTime, () =>
    {
        rewardedVideoAvailable = true;
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent?.Invoke(true);
    });

    public bool isRewardedVideoAvailable() => rewardedVideoAvailable;

    /// <summary>Plays the video through, then fills the next one.</summary>
    public void showRewardedVideo()
    {
        if (!rewardedVideoAvailable)
        {
            Raise(() => IronSourceEvents.onRewardedVideoAdShowFailedEvent?.Invoke(new IronSourceError(509, "No ads to show")));
            return;
        }
        rewardedVideoAvailable = false;
        Debug.Log("ironSource: rewarded video shown");
        Raise(() => IronSourceEvents.onRewardedVideoAvailabilityChangedEvent?.Invoke(false));
        Raise(() => IronSourceEvents.onRewardedVideoAdOpenedEvent?.Invoke());
        Raise(() => IronSourceEvents.onRewardedVideoAdStartedEvent?.Invoke());
        Raise(() => IronSourceEvents.onRewardedVideoAdEndedEvent?.Invoke());
        if (IronSourceConfig.Instance.clientSideCallbacks)
            Raise(() => IronSourceEvents.onRewardedVideoAdRewardedEvent?.Invoke(new IronSourcePlacement("Virtual Item", 1)));
        Raise(() => IronSourceEvents.onRewardedVideoAdClosedEvent?.Invoke());
        FillRewardedVideo();
    }

    public void loadInterstitial()
    {
        if (appKey == "")
        {
            Raise(() => IronSourceEvents.onInterstitialAdLoadFailedEvent?.Invoke(new IronSourceError(508, "Not initialized with an app key")));
            return;
        }
        Engine.Schedule(FillTime, () =>
        {
            interstitialReady = true;
            IronSourceEvents.onInterstitialAdReadyEvent?.Invoke();
        });
    }

    public bool isInterstitialReady() => interstitialReady;

    /// <summary>A shown interstitial needs loading again.</summary>
    public void showInterstitial()
    {
        if (!interstitialReady)
        {
            Raise(() => IronSourceEvents.onInterstitialAdShowFailedEvent?.Invoke(new IronSourceError(509, "No ads to show")));
            return;
        }
        interstitialReady = false;
        Debug.Log("ironSource: interstitial shown");
        Raise(() => IronSourceEvents.onInterstitialAdOpenedEvent?.Invoke());
        Raise(() => IronSourceEvents.onInterstitialAdShowSucceededEvent?.Invoke());
        Raise(() => IronSourceEvents.onInterstitialAdClosedEvent?.Invoke());
    }

    /// <summary>The banner shows once it has loaded, unless it was destroyed first.</summary>
    public void loadBanner(IronSourceBannerSize size, IronSourceBannerPosition position)
    {
        var request = banner = new object();
        Engine.Schedule(FillTime, () =>
        {
            if (appKey != "" && banner == request) Debug.Log("ironSource: banner " + size + " shown at " + position);
        });
    }

    public void destroyBanner()
    {
        banner = null;
        Debug.Log("ironSource: banner removed");
    }

    /// <summary>
    /// Only logs the state here, while the ironSource SDK passes it to the native layer so that ads
    /// pause and resume with the app.
    /// </summary>
    public void onApplicationPause(bool isPaused) => Debug.Log("ironSource: paused = " + isPaused);
}
