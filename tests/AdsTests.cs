using UnityEngine;
using UnityEngine.Monetization;
using Xunit;

public class AdsTests
{
    [Fact]
    public void StartUpLoadsAllThreeNetworks()
    {
        var output = Run.Capture(() =>
        {
            Scene.Build(new string[0]);
            Engine.Run(1.5f);
        });
        Assert.Same(Scene.Ads, AdsManager.instance);
        Assert.True(Monetization.IsReady("video") && Monetization.IsReady("rewardedVideo"));
        Assert.Contains("Banner Loaded", output);
        Assert.Contains("Banner loaded.", output);
        Assert.Contains("Interstitial ad loaded.", output);
        Assert.Contains("I got InterstitialAdReadyEvent", output);
        Assert.Contains("RewardedVideoAvailabilityChangedEvent, value = True", output);
    }
}
