// Stand-in for the Facebook Audience Network SDK: banner and interstitial ads. It is not the real
// network: an ad loads FillTime seconds after LoadAd (an empty placement id fails instead), what
// would be shown is printed, and callbacks come on a later frame through the registered object.
using System;
using UnityEngine;

namespace AudienceNetwork
{
    public enum AdSize { BANNER_HEIGHT_50 }

    public enum AdPosition { TOP }

    /// <summary>What both kinds of ad share: the placement, the registration and the load.</summary>
    public abstract class AdBase
    {
        public const float FillTime = 1f;
        protected readonly string placementId;
        GameObject registered;
        protected bool loaded, shown, disposed;

        protected AdBase(string placementId) { this.placementId = placementId; }

        public void Register(GameObject gameObject) { registered = gameObject; }

        // A disposed or unregistered ad calls nothing. The handler is read when it is called.
        protected void Deliver(float delay, Action callback) =>
            Engine.Schedule(delay, () => { if (registered != null && !disposed) callback(); });

        public void LoadAd()
        {
            if (string.IsNullOrEmpty(placementId)) Deliver(FillTime, () => DidFail("No fill: empty placement id"));
            else Deliver(FillTime, () => { loaded = true; DidLoad(); });
        }

        protected abstract void DidLoad();
        protected abstract void DidFail(string error);

        public virtual void Dispose() { disposed = true; }
    }

    public class AdView : AdBase
    {
        public Action AdViewDidLoad, AdViewWillLogImpression, AdViewDidClick;
        public Action<string> AdViewDidFailWithError;

        public AdView(string placementId, AdSize size) : base(placementId) { }

        protected override void DidLoad() => AdViewDidLoad?.Invoke();
        protected override void DidFail(string error) => AdViewDidFailWithError?.Invoke(error);

        public bool Show(AdPosition position)
        {
            if (!loaded || disposed) return false;
            Debug.Log("Facebook banner " + placementId + " shown at " + position);
            if (!shown) Deliver(0, () => AdViewWillLogImpression?.Invoke());
            shown = true;
            return true;
        }

        public override void Dispose()
        {
            if (shown && !disposed) Debug.Log("Facebook banner " + placementId + " removed");
            base.Dispose();
        }
    }

    public class InterstitialAd : AdBase
    {
        /// <summary>Stand-in only: the viewer leaves the ad, so its activity is destroyed with no close.</summary>
        public static bool viewerLeaves;
        public Action InterstitialAdDidLoad, InterstitialAdWillLogImpression, InterstitialAdDidClick;
        public Action interstitialAdDidClose, interstitialAdActivityDestroyed;
        public Action<string> InterstitialAdDidFailWithError;

        static InterstitialAd()
        {
            Engine.OnReset += () => viewerLeaves = false;
        }

        public InterstitialAd(string placementId) : base(placementId) { }

        protected override void DidLoad() => InterstitialAdDidLoad?.Invoke();
        protected override void DidFail(string error) => InterstitialAdDidFailWithError?.Invoke(error);

        /// <summary>An ad shows once. The viewer then closes it, and its activity ends.</summary>
        public bool Show()
        {
            if (!loaded || shown || disposed) return false;
            shown = true;
            Debug.Log("Facebook interstitial " + placementId + " shown");
            Deliver(0, () => InterstitialAdWillLogImpression?.Invoke());
            if (!viewerLeaves) Deliver(0, () => interstitialAdDidClose?.Invoke());
            Deliver(0, () => interstitialAdActivityDestroyed?.Invoke());
            return true;
        }
    }
}
