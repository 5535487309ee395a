// Stands in for the ad network SDKs: AdColony Unity SDK 3.x and Chartboost Unity SDK 7.0.1.
// No ad network is reachable: nothing is ever cached or ready, no event is raised.
using System;
using System.Collections.Generic;

#pragma warning disable CS0067 // the events are never raised

namespace AdColony
{
    public enum AdOrientationType { AdColonyOrientationPortrait, AdColonyOrientationLandscape, AdColonyOrientationAll }

    public class AppOptions
    {
        public string UserId;
        public AdOrientationType AdOrientation;
    }

    public class AdOptions
    {
        public bool ShowPrePopup;
        public bool ShowPostPopup;
    }

    public class Zone { }

    public class InterstitialAd { }

    public static class Ads
    {
        public static event Action<List<Zone>> OnConfigurationCompleted;
        public static event Action<InterstitialAd> OnRequestInterstitial;
        public static event Action OnRequestInterstitialFailed;
        public static event Action<string> OnRequestInterstitialFailedWithZone;
        public static event Action<InterstitialAd> OnExpiring;
        public static event Action<InterstitialAd> OnClosed;

        public static void Configure(string appId, AppOptions appOptions, params string[] zoneIds) { }
        public static void RequestInterstitialAd(string zoneId, AdOptions adOptions) { }
        public static void ShowAd(InterstitialAd ad) { }
        public static void SetAppOptions(AppOptions appOptions) { }
        /// <summary>
        /// Returns a fixed string, whereas the SDK reports the version of its own native library.
        /// </summary>
        public static string GetSDKVersion() { return "3.0.0"; }
    }
}

namespace ChartboostSDK
{
    public enum CBImpressionError { Internal, NoAdFound }

    public class CBLocation
    {
        public static readonly CBLocation GameScreen = new CBLocation();
    }

    public class Chartboost
    {
        public static event Action<bool> didInitialize;
        public static event Action<CBLocation> didCacheRewardedVideo;
        public static event Action<CBLocation> didCloseRewardedVideo;
        public static event Action<CBLocation> didDismissRewardedVideo;
        public static event Action<CBLocation> didClickRewardedVideo;
        public static event Func<CBLocation, bool> shouldDisplayRewardedVideo;
        public static event Action<CBLocation, int> didCompleteRewardedVideo;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;

        private static string _CustomId;

        public static void CreateWithAppId(string appId, string appSignature) { }
        public static bool hasRewardedVideo(CBLocation location) { return false; }
        public static void cacheRewardedVideo(CBLocation location) { }
        public static void showRewardedVideo(CBLocation location) { }
        public static void setCustomId(string customId) { _CustomId = customId; }
        public static string getCustomId() { return _CustomId; }
    }
}
