/*
 * Gives parameterless public methods that can be wired to UI events, each forwarding one ad action
 * to AdsManager.instance, with no state of its own. Every call needs the AdsManager singleton to
 * have run Awake first.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadAds : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void ShowUnityBanner()
    {
        AdsManager.instance.ShowUnityBanner();
    }
    public void ShowRewarderVideo()
    {
        // Purpose 0 raises OnVideoFinish once a rewarded view finishes; if neither Unity nor
        // ironSource rewarded video is ready, nothing is shown.
        AdsManager.instance.ShowOnlyUnityReward(0);
    }
    public void ShowunityInterstitial()
    {
        AdsManager.instance.ShowUnityAd();
    }
    //Ironsource-------------------------------
    public void ShowIrBanner()
    {
        AdsManager.instance.IrShowBanner();
    }
    public void HideIrBanner()
    {
        AdsManager.instance.IrHideBanner();
    }
    public void ShowIrInterstitial()
    {
        AdsManager.instance.IrShowInterstitial();
    }
    public void ShowIrReward()
    {
        AdsManager.instance.IrShowRewardedVideo();
    }
    public void ShowFacebookBanner()
    {
        AdsManager.instance.ShowFacebookBanner();
    }
    public void HideFacebookBanner()
    {
        AdsManager.instance.HideFacebookBanner();
    }
    public void ShowFacebookInterstitial()
    {
        AdsManager.instance.ShowFaceBookInterstitial();
    }
    public void ShowAdSequence()
    {
        // Tries the Facebook, then Unity, then ironSource interstitial.
        AdsManager.instance.ShowAdSequence();
    }

    
}
