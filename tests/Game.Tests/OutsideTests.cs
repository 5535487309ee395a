/*
 * Exercises game code that reaches outside the board. The notice popup is fetched over HTTP from a
 * loopback listener that serves a JSON pointer, a YAML layout and PNG art, and its pages are then
 * inspected and clicked through. Other tests cover the new-tactic badge counts saved to
 * PlayerPrefs and read back in a later run, collected player data going through save and load, and
 * the ad flags turned on when prefs are empty. The class shares the "Engine" xUnit collection, so
 * these tests run one after another, and each resets the engine player or prefs because static
 * state carries over.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Pritaza;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[Collection("Engine")]
public class OutsideTests
{
    // A 3x2 PNG: the engine reads the size from its header.
    static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAMAAAACCAYAAACddGYaAAAAEklEQVR4nGNgYGD4z8DAwMAAAAYGAQFoLH6cAAAAAElFTkSuQmCC");

    // Serves the files of a folder on 127.0.0.1, as the notice CDN would.
    sealed class LoopbackSite : IDisposable
    {
        /// <summary>
        /// Dispose closes this listener, which makes the blocked GetContext throw and ends the
        /// serving loop.
        /// </summary>
        readonly HttpListener _Listener = new HttpListener();
        public readonly string Url;
        /// <summary>
        /// Paths in the order they arrive; the notice test reads entries 0 and 1 to check which
        /// file was fetched first.
        /// </summary>
        public readonly List<string> Requests = new List<string>();

        public LoopbackSite(Dictionary<string, byte[]> files)
        {
            // Binding port 0 lets the OS pick a free port; the probe is stopped so HttpListener
            // can bind the same port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port;
            // HttpListener requires a prefix that ends with "/".
            _Listener.Prefixes.Add(Url + "/");
            _Listener.Start();
            // One loop on a pool thread serves requests one at a time, so Requests keeps their
            // arrival order.
            Task.Run(() =>
            {
                while (_Listener.IsListening)
                {
                    HttpListenerContext ctx;
                    // Once Dispose closes the listener, GetContext throws and the return ends the
                    // loop.
                    try { ctx = _Listener.GetContext(); } catch { return; }
                    string path = ctx.Request.Url.AbsolutePath;
                    lock (Requests) Requests.Add(path);
                    // Only the absolute path is matched, so query strings are ignored. An unknown
                    // path gets a 404 with an empty body.
                    if (files.TryGetValue(path, out byte[] body))
                        ctx.Response.OutputStream.Write(body, 0, body.Length);
                    else
                        ctx.Response.StatusCode = 404;
                    // Closing the response sends it to the client.
                    ctx.Response.Close();
                }
            });
        }

        public void Dispose() => _Listener.Close();
    }

    static byte[] Text(string s) => System.Text.Encoding.UTF8.GetBytes(s);

    // The notice is loaded once per run: later scenes would show this test's popup again.
    static void ForgetNotice()
    {
        // Each name must be a private static field of NoticeManager; otherwise GetField returns
        // null and the loop throws. Value types are reset to a fresh default (false or 0) and
        // references to null.
        foreach (string field in new[] { "_IsReady", "_Show", "_Data", "_RequestCount", "_RequestComplete" })
        {
            var f = typeof(NoticeManager).GetField(field, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
            f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        }
    }

    /// <summary>
    /// The pointer maps each platform to a folder, and the "android" entry picks /notice/2026/. The
    /// first page's close button advances to page two, and only the last page's close removes the
    /// popup.
    /// </summary>
    [Fact]
    public void NewsPopupReadsTheJsonPointerThenTheYamlAndShowsItsPages()
    {
        Player.Reset();
        const string yaml =
            "screen_width: 1280\n" +
            "screen_height: 720\n" +
            "page_width: 800\n" +
            "page_height: 600\n" +
            "content:\n" +
            "  - page:\n" +
            "      - background: bg.png\n" +
            "      - button: {anchor: top-right, x: -40, y: -40, width: 64, height: 64, image: close.png, action: [close]}\n" +
            "  - page:\n" +
            "      - image: {anchor: bottom-left, x: 10, y: 20, width: 300, height: 100, image: promo.png}\n" +
            "      - button: {x: 0, y: -200, width: 200, height: 80, image: close.png, action: [{open_url: 'http://127.0.0.1/shop'}, close]}\n";
        var files = new Dictionary<string, byte[]>
        {
            { "/notice.json", Text("{\"android\": \"2026\", \"ios\": \"old\"}") },
            { "/notice/2026/config.yaml", Text(yaml) },
            { "/notice/2026/bg.png", Png },
            { "/notice/2026/close.png", Png },
            { "/notice/2026/promo.png", Png },
        };
        // The using declaration closes the listener when the test ends.
        using var site = new LoopbackSite(files);
        // Cleared before Setup so that state left by an earlier load does not make Show skip the
        // download.
        ForgetNotice();

        NoticeManager.Setup(site.Url);
        NoticeManager.Show();
        // One second of frames lets the pointer, the YAML and the three images finish downloading.
        Player.RunSeconds(1f);

        // The JSON pointer must be read first, because the YAML path depends on its value.
        Assert.Equal("/notice.json", site.Requests[0]);
        Assert.Equal("/notice/2026/config.yaml", site.Requests[1]);
        GameObject ui = GameObject.Find("UINotice");
        Assert.NotNull(ui);
        // One child per YAML page, named "0" and "1". Only the first starts active.
        Assert.Equal(2, ui.transform.childCount);
        Transform first = ui.transform.Find("0"), second = ui.transform.Find("1");
        Assert.True(first.gameObject.activeSelf);
        Assert.False(second.gameObject.activeSelf);

        // page 1: the background fills the page, the button sits at the top-right corner
        RectTransform bg = (RectTransform)first.Find("image0");
        // A background with no size of its own is stretched to page_width by page_height, here 800
        // by 600.
        Assert.Equal(new Vector2(800, 600), bg.sizeDelta);
        // A width of 3 matches the PNG header, which shows the sprite was built from the
        // downloaded bytes.
        Assert.Equal(3, bg.GetComponent<Image>().sprite.texture.width);
        RectTransform close = (RectTransform)first.Find("button0");
        // "top-right" gives anchor (1, 1), and x/y become the anchored position, here (-40, -40).
        Assert.Equal(new Vector2(1, 1), close.anchorMin);
        Assert.Equal(new Vector2(-40, -40), close.anchoredPosition);
        Assert.Equal(Vector3.one, first.localScale);

        // "close" on page 1 opens page 2
        close.GetComponent<Button>().onClick.Invoke();
        Player.RunSeconds(1f);
        Assert.True(second.gameObject.activeSelf);
        // Advancing removes page "0" outright instead of only hiding it.
        Assert.Null(ui.transform.Find("0"));
        RectTransform promo = (RectTransform)second.Find("image0");
        // "bottom-left" gives anchor (0, 0), so x 10 and y 20 are measured from that corner.
        Assert.Equal(new Vector2(0, 0), promo.anchorMin);
        Assert.Equal(new Vector2(10, 20), promo.anchoredPosition);

        // the last page's "close" closes the whole popup
        second.Find("button0").GetComponent<Button>().onClick.Invoke();
        // Two frames let the destroyed popup leave the scene before Find looks for it.
        Player.RunFrames(2);
        Assert.Null(GameObject.Find("UINotice"));
        // Cleared again so the next scene does not show this popup.
        ForgetNotice();
    }

    [Fact]
    public void TacticsSeenAreSubtractedFromTheNewTacticBadgeAcrossSaves()
    {
        Player.Reset();
        PlayerPrefs.DeleteAll();
        // These counters are static and survive earlier tests, so they start from zero here.
        TCNewStageNotification.reduceBeginner = TCNewStageNotification.reduceAdvanced = TCNewStageNotification.reduceExpert = 0;
        TCNewStageNotification badge = new GameObject("Options_mode").AddComponent<TCNewStageNotification>();

        // two beginner tactics and one expert tactic seen, each saved at once
        badge.ReducePoint(1);
        badge.ReducePoint(1);
        badge.ReducePoint(3);
        // a later run starts with nothing in memory and reads the saved counts back
        TCNewStageNotification.reduceBeginner = TCNewStageNotification.reduceAdvanced = TCNewStageNotification.reduceExpert = 0;
        badge.CheckTactic();
        // Setting -1 first proves that LoadTacticNew wrote all three values.
        TCNewStageNotification.beginnerNew = TCNewStageNotification.advancedNew = TCNewStageNotification.expertNew = -1;
        badge.LoadTacticNew();

        // Beyond the fixed 50, 20 and 10 taken off each difficulty, the 2, 0 and 1 tactics seen
        // are subtracted; for beginner that gives BeginnerCount - 50 - 2.
        Assert.Equal(TCTacticDB.BeginnerCount - 50 - 2, TCNewStageNotification.beginnerNew);
        Assert.Equal(TCTacticDB.AdvancedCount - 20, TCNewStageNotification.advancedNew);
        Assert.Equal(TCTacticDB.ExpertCount - 10 - 1, TCNewStageNotification.expertNew);
    }

    [Fact]
    public void SavedPlayerDataComesBackWithItsTypes()
    {
        PlayerPrefs.DeleteAll();
        // levelstar already exists on a new TCCollectData, so indexes 1 and 2 can be set directly.
        var data = new TCCollectData { stamps = 37, levelstatus = "1,1,0", currentbeginnerlevel = 12, currentadvancedlevel = 1003, currentexpertlevel = 2001 };
        data.levelstar[1] = 3;
        data.levelstar[2] = 1;

        CollectedData.GetInstance().Save(data);
        TCCollectData back = CollectedData.GetInstance().Load();

        Assert.Equal(37, back.stamps);
        Assert.Equal("1,1,0", back.levelstatus);
        // xUnit compares the arrays element by element, so every slot must survive the round trip,
        // including unset zeros.
        Assert.Equal(data.levelstar, back.levelstar);
        Assert.Equal((12, 1003, 2001), (back.currentbeginnerlevel, back.currentadvancedlevel, back.currentexpertlevel));
    }

    [Fact]
    public void AdsStayOnWhileNoAdsIsNotOwned()
    {
        Player.Reset();
        PlayerPrefs.DeleteAll();
        // Starting all three flags at false proves that UpdateGameAds switched each of them on.
        AdMobBannerController.Enable = AdMobInterstitialController.Enable = VideoAndInterstitialController.Enable = false;

        TCGame.GetInstance().UpdateGameAds();

        Assert.True(AdMobBannerController.Enable && AdMobInterstitialController.Enable && VideoAndInterstitialController.Enable);
    }
}
