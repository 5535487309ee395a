// Stands in for the studio's ad plug-in: the Unity Ads, Vungle and Dorvilio wrappers of the studio's IVideoAds,
// the game's video ads controller (a thin IVideoAdsController with no ad network ids), the interstitial controller
// and the AdMob controllers. No ad is ever ready (the ad order cannot be fetched offline); a continuation handed in
// still runs, a scene change still loads the scene.
using System;
using Pritaza;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Pritaza
{
    public class UnityVideoAds : IVideoAds
    {
        private string _ServerVariable = string.Empty;

        public UnityVideoAds(IAdsController controller, string game_id) { }

        public override bool IsReady() { return false; }
        public override void SetServerVariable(string server_var) { _ServerVariable = server_var; }
        public override string GetServerVariable() { return _ServerVariable; }
        public override void ShowVideoAds() { }
        public override string GetVideoEngine() { return "UnityAds"; }
        public override string GetVersion() { return "UnityAds"; }
    }

    public class VungleVideoAds : IVideoAds
    {
        private string _ServerVariable = string.Empty;

        public VungleVideoAds(IAdsController controller, IAdsController.VungleGameId game_id) { }

        public override bool IsReady() { return false; }
        public override void SetServerVariable(string server_var) { _ServerVariable = server_var; }
        public override string GetServerVariable() { return _ServerVariable; }
        public override void ShowVideoAds() { }
        public override string GetVideoEngine() { return "Vungle"; }
        public override string GetVersion() { return "Vungle"; }
    }

    public class DorvilioVideoAds : IVideoAds
    {
        private string _ServerVariable = string.Empty;

        public DorvilioVideoAds(IAdsController controller, IAdsController.DorvilioGameId game_id) { }

        public override bool IsReady() { return false; }
        public override void SetServerVariable(string server_var) { _ServerVariable = server_var; }
        public override string GetServerVariable() { return _ServerVariable; }
        public override void ShowVideoAds() { }
        public override string GetVideoEngine() { return "Dorvilio"; }
        public override string GetVersion() { return "Dorvilio"; }
    }
}

public class VideoAdsController : IVideoAdsController
{
    public static VideoAdsController GetInstance()
    {
        VideoAdsController instance = Instance as VideoAdsController;
        if (instance == null)
        {
            instance = new GameObject("VideoAdsController").AddComponent<VideoAdsController>();
        }
        return instance;
    }

    public void SetStampDisplay(GameObject stamp_display) { }
    public void ShowVideoAdsWithReward() { ShowVideoAds(); }

    public override void OnVideoStarted(string message) { }
    public override string GetUnityGameId() { return string.Empty; }
    public override DorvilioGameId GetDorvilioGameId() { return new DorvilioGameId(string.Empty, string.Empty); }
    public override VungleGameId GetVungleGameId() { return new VungleGameId(string.Empty, string.Empty); }
    public override ChartboostGameId GetChartboostGameId() { return new ChartboostGameId(string.Empty, string.Empty); }
    public override AdColonyGameId GetAdColonyGameId() { return new AdColonyGameId(string.Empty, string.Empty); }
    public override string GetSelderioGameId() { return string.Empty; }
    public override void OnRetrieveVideoDisplayConditionFinished(int current, int max) { }
    public override void OnVideoFinished(string message) { }
    public override void OnVideoFailed(string message) { }
    public override void OnVideoSkipped(string message) { }
    public override void OnVideoReady(string message) { }
    public override void OnVideoClosed(string message) { }
}

public class VideoAndInterstitialController
{
    private static VideoAndInterstitialController _Instance;

    public static bool Enable { get; set; } = true;

    public static VideoAndInterstitialController GetInstance()
    {
        if (_Instance == null)
            _Instance = new VideoAndInterstitialController();
        return _Instance;
    }

    public void ShowVideoAdsOrInterstitialAds(Action on_done)
    {
        if (on_done != null) on_done();
    }
}

public static class AdMobInterstitialController
{
    public static bool Enable { get; set; } = true;

    public static void CheckAndShowAndLoadLevel(string scene)
    {
        SceneManager.LoadScene(scene);
    }
}

public class AdMobBannerController
{
    private static AdMobBannerController _Instance;

    public static bool Enable { get; set; } = true;

    public static AdMobBannerController GetInstance()
    {
        if (_Instance == null)
            _Instance = new AdMobBannerController();
        return _Instance;
    }

    public bool Show { get; set; }
}
