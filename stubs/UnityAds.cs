// Stand-in for the Unity Ads SDK (its Monetization and Advertisement APIs). It is not the real
// network: a placement fills FillTime seconds after Unity Ads is initialised with a game id, and
// again that long after each show; what would be shown is printed.
using System;
using System.Collections.Generic;

namespace UnityEngine.Monetization
{
    public enum ShowResult { Finished, Skipped, Failed }

    public class ShowAdCallbacks
    {
        public Action<ShowResult> finishCallback;
    }

    public static class Monetization
    {
        public const float FillTime = 1f;
        /// <summary>Stand-in only: the viewer skips every video.</summary>
        public static bool viewerSkips;
        internal static string gameId = "";
        static float initializedAt;
        internal static readonly Dictionary<string, float> filledAt = new Dictionary<string, float>();

        static Monetization()
        {
            Engine.OnReset += () => { gameId = ""; viewerSkips = false; filledAt.Clear(); };
        }

        public static void Initialize(string gameId, bool testMode)
        {
            Monetization.gameId = gameId ?? "";
            initializedAt = Time.realtimeSinceStartup;
        }

        public static bool IsReady(string placementId) => gameId != ""
            && Time.realtimeSinceStartup >= (filledAt.TryGetValue(placementId, out var at) ? at : initializedAt + FillTime);

        public static ShowAdPlacementContent GetPlacementContent(string placementId) =>
            IsReady(placementId) ? new ShowAdPlacementContent(placementId) : null;
    }

    public class ShowAdPlacementContent
    {
        readonly string placementId;

        internal ShowAdPlacementContent(string placementId) { this.placementId = placementId; }

        /// <summary>Uses the placement up; the finish callback comes on a later frame.</summary>
        public void Show(ShowAdCallbacks callbacks = null)
        {
            var result = ShowResult.Failed;
            if (Monetization.IsReady(placementId))
            {
                Monetization.filledAt[placementId] = Time.realtimeSinceStartup + Monetization.FillTime;
                Debug.Log("Unity Ads: showing " + placementId);
                result = Monetization.viewerSkips ? ShowResult.Skipped : ShowResult.Finished;
            }
            if (callbacks?.finishCallback != null) Engine.Schedule(0, () => callbacks.finishCallback(result));
        }
    }
}

namespace UnityEngine.Advertisements
{
    public class BannerLoadOptions
    {
        public Action<string> errorCallback;
        public Action loadCallback;
    }

    public static class Advertisement
    {
        public static class Banner
        {
            public static bool isLoaded;

            static Banner()
            {
                Engine.OnReset += () => isLoaded = false;
            }

            public static void Load(string placementId, BannerLoadOptions options)
            {
                if (Monetization.Monetization.gameId == "")
                    Engine.Schedule(0, () => options.errorCallback("Unity Ads is not initialized with a game id"));
                else
                    Engine.Schedule(Monetization.Monetization.FillTime, () => { isLoaded = true; options.loadCallback(); });
            }

            public static void Show(string placementId)
            {
                if (isLoaded) Debug.Log("Unity Ads: banner shown: " + placementId);
            }
        }
    }
}
