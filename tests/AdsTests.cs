using UnityEngine;
using UnityEngine.Monetization;
using Xunit;

public class AdsTests
{
    // Builds the scene, runs it for seconds, presses each action at once, then runs 2 s more.
    static string PressEarly(float seconds, params string[] actions) => Run.Capture(() =>
    {
        // No settings, so every network keeps the id Build gives it.
        Scene.Build(new string[0]);
        // A time under FillTime, such as 0.5 s, presses before any ad has filled; 2 s presses
        // after all have.
        Engine.Run(seconds);
        foreach (var action in actions) Scene.Press(action);
        Engine.Run(2);
    });

    // Unity Ads is initialised 0.1 s in, so its placements turn ready between two polls; the
    // action is pressed in that gap, before the polls have fetched them.
    static string PressBetweenPolls(string action) => Run.Capture(() =>
    {
        // No Unity id and no Facebook interstitial, so only the Initialize call below brings Unity
        // Ads up and Facebook can't serve the sequence.
        Scene.Build(new[] { "androidUnityId=", "fb_interstitial=" });
        Engine.Run(0.1f);
        // Initialised at 0.1 s, the placements are ready from 1.1 s; running 1.05 s more ends at
        // 1.15 s, inside the gap.
        Monetization.Initialize("1234567", false);
        Engine.Run(1.05f);
        Scene.Press(action);
        Engine.Run(2);
    });

    [Fact]
    public void StartUpLoadsAllThreeNetworks()
    {
        // 1.5 s is past the 1 s fill time of all three networks.
        var output = PressEarly(1.5f);
        Assert.Same(Scene.Ads, AdsManager.instance);
        Assert.True(Monetization.IsReady("video") && Monetization.IsReady("rewardedVideo"));
        Assert.Contains("Banner Loaded", output);
        Assert.Contains("Banner loaded.", output);
        Assert.Contains("Interstitial ad loaded.", output);
        Assert.Contains("I got InterstitialAdReadyEvent", output);
        Assert.Contains("RewardedVideoAvailabilityChangedEvent, value = True", output);
    }

    [Fact]
    public void UnityBannerShowsOnceLoaded() =>
        Assert.Contains("Unity Ads: banner shown: bannerGame", Run.Start("ShowUnityBanner"));

    [Fact]
    public void UnityBannerNotLoadedIsOnlyRequested()
    {
        // At 0.5 s the banner's 1 s load hasn't finished.
        Assert.DoesNotContain("banner shown", PressEarly(0.5f, "ShowUnityBanner"));
        var output = Run.Start("androidUnityId=", "ShowUnityBanner");
        Assert.Equal(2, Run.Count(output, "Error is : Unity Ads is not initialized"));
        Assert.DoesNotContain("banner shown", output);
    }

    [Fact]
    public void UnityVideoShowsOnceThePollFoundIt()
    {
        var early = PressEarly(0.5f, "ShowunityInterstitial");
        Assert.Contains("Ad is null", early);
        Assert.DoesNotContain("Unity Ads: showing", early);
        Assert.Contains("Unity Ads: showing video", Run.Start("ShowunityInterstitial"));
    }

    [Theory]
    [InlineData("androidUnityId=1234567", "Unity Ads: showing rewardedVideo")]
    [InlineData("androidUnityId=", "ironSource: rewarded video shown")]
    public void EachPurposeRaisesItsReward(string unityId, string shown)
    {
        // Presses come 2 s apart, more than the 1 s refill after each show, so all three find an
        // ad.
        var output = Run.Start(unityId, "ShowRewarderVideo", "ShowOnlyUnityReward:1", "ShowOnlyUnityReward:2");
        Assert.Equal(3, Run.Count(output, shown));
        Assert.Matches("(?s)reward: OnVideoFinish.*reward: OnSkipLevelVideo.*reward: OnDoubleRewardVideo", output);
        Assert.Equal(3, Run.Count(output, "reward: "));
    }

    [Fact]
    public void SkippedOrFailedUnityViewRaisesNoReward()
    {
        var skipped = Run.Start("viewerSkips=true", "ShowRewarderVideo");
        Assert.Contains("DO NOT REWARD", skipped);
        Assert.DoesNotContain("reward: ", skipped);
        // Both presses at 2 s: the first uses the placement up and it refills only 1 s later, so
        // the second fails and only one reward comes.
        var failed = PressEarly(2, "ShowRewarderVideo", "ShowRewarderVideo");
        Assert.Contains("Video failed to show", failed);
        Assert.Equal(1, Run.Count(failed, "reward: "));
    }

    [Fact]
    public void CheckAdvertisementTellsWhetherTheUnityRewardedVideoIsReady()
    {
        Assert.Contains("CheckAdvertisement: True", Run.Start("CheckAdvertisement"));
        Assert.Contains("CheckAdvertisement: False", Run.Start("androidUnityId=", "CheckAdvertisement"));
    }

    [Fact]
    public void AdSequenceShowsFacebookThenUnityOnASecondPressThenIronSource()
    {
        // The Facebook interstitial shows once, so the second press of the same frame falls
        // through to Unity.
        Assert.Matches("(?s)Facebook interstitial .* shown.*Unity Ads: showing video", PressEarly(2, "ShowAdSequence", "ShowAdSequence"));
        // With neither a Facebook interstitial nor a Unity id, ironSource is left.
        Assert.Contains("ironSource: interstitial shown", Run.Start("fb_interstitial=", "androidUnityId=", "ShowAdSequence"));
        Assert.Contains("Unity Ads: showing video", PressBetweenPolls("ShowAdSequence"));
    }

    [Fact]
    public void RewardedAdTriesUnityThenIronSourceThenTheSequence()
    {
        var unity = Run.Start("ShowRewardedAd");
        Assert.Contains("Unity Ads: showing rewardedVideo", unity);
        Assert.DoesNotContain("reward: ", unity);
        Assert.Contains("Unity Ads: showing rewardedVideo", PressBetweenPolls("ShowRewardedAd"));
        Assert.Contains("reward: OnVideoFinish", Run.Start("androidUnityId=", "ShowRewardedAd"));
        // With no Unity or ironSource id, the rewarded ad falls back to the sequence, which starts
        // with Facebook.
        Assert.Contains("Facebook interstitial", Run.Start("androidUnityId=", "IrAppId=", "ShowRewardedAd"));
    }

    [Fact]
    public void FacebookBannerShowsAfterItLoadedAndAgainAfterAHide() =>
        Assert.Matches("(?s)shown at TOP.*banner .* removed.*shown at TOP", Run.Start("ShowFacebookBanner", "HideFacebookBanner", "ShowFacebookBanner"));

    [Fact]
    public void FacebookInterstitialShowsAndOneNewAdLoadsAfterTheClose()
    {
        var output = Run.Start("ShowFacebookInterstitial");
        Assert.Matches("(?s)Facebook interstitial .* shown.*did close.*Interstitial ad loaded.", output);
        Assert.Equal(2, Run.Count(output, "Interstitial ad loaded."));
        Assert.DoesNotContain("destroyed without", output);
    }

    [Fact]
    public void FacebookInterstitialDestroyedWithoutACloseLoadsANewOne()
    {
        var output = Run.Start("viewerLeaves=true", "ShowFacebookInterstitial");
        Assert.Contains("destroyed without being closed first", output);
        Assert.Equal(2, Run.Count(output, "Interstitial ad loaded."));
    }

    [Fact]
    public void FacebookInterstitialNotLoadedIsLoaded()
    {
        var early = PressEarly(0.5f, "ShowFacebookInterstitial");
        Assert.DoesNotContain("Facebook interstitial", early);
        Assert.Equal(2, Run.Count(early, "Interstitial ad loaded."));
        // Each failure requests again: one a second from 1 s, in the start's 8 s run.
        Assert.Equal(7, Run.Count(Run.Start("fb_interstitial="), "Interstitial ad failed to load"));
    }

    /// <summary>
    /// The first press uses the ready ad and the second finds none; 2 s later a new one has filled
    /// for the third.
    /// </summary>
    [Fact]
    public void IronSourceInterstitialShowsWhenReadyElseLoads() =>
        Assert.Matches("(?s)ironSource: interstitial shown.*isInterstitialReady - False.*ironSource: interstitial shown",
            Run.Start("ShowIrInterstitial", "ShowIrInterstitial", "ShowIrInterstitial"));

    [Fact]
    public void IronSourceRewardedVideoShowsWhenAvailable()
    {
        Assert.Contains("reward: OnVideoFinish", Run.Start("ShowIrReward"));
        Assert.Contains("isRewardedVideoAvailable - False", Run.Start("IrAppId=", "ShowIrReward"));
    }

    [Fact]
    public void IronSourceBannerShowsAndLoadsAnewAfterAHide() =>
        Assert.Matches("(?s)banner BANNER shown at BOTTOM.*banner removed.*banner BANNER shown at BOTTOM", Run.Start("ShowIrBanner", "HideIrBanner", "ShowIrBanner"));

    /// <summary>
    /// Pause and Resume reach AdsManager through Engine.Pause's OnApplicationPause message.
    /// </summary>
    [Fact]
    public void PauseAndResumeReachIronSource() =>
        Assert.Matches("(?s)ironSource: paused = True.*ironSource: paused = False", Run.Start("Pause", "Resume"));
}
