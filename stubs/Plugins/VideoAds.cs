// Stands in for the studio's ad plug-in: the Unity Ads, Vungle and Dorvilio wrappers of the studio's IVideoAds,
// the game's video ads controller (VideoAdsController), the interstitial controller and the AdMob controllers.
// No ad is ever ready and no ad server is asked (the studio's IVideoAdsController would fetch its ad order and
// daily cap from the studio's ad server); a continuation handed in still runs, a scene change still loads the scene.
using System;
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

public class VideoAdsController
{
    private static VideoAdsController _Instance;

    public static VideoAdsController GetInstance()
    {
        if (_Instance == null)
            _Instance = new VideoAdsController();
        return _Instance;
    }

    public bool DevMode { get; set; }

    public bool IsReady() { return false; }
    public int GetVideoDisplayMax() { return 0; }
    public int GetVideoDisplayCurrent() { return 0; }
    public int GetVideoDisplayCount() { return 0; }
    public void SetGameUserAndServerId(string user, int server_id = 1) { }
    public void SetStampDisplay(GameObject stamp_display) { }
    public void ShowVideoAds() { }
    public void ShowVideoAdsWithReward() { }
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
