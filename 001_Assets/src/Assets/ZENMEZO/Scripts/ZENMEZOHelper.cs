/*
 * Static helpers for the ZENMEZO screens: popup and block switching, text for times, chips and
 * names, board tile mapping, and network and URL checks. All popups share one blocking overlay. A
 * static set of open canvases decides when that overlay may hide, so ShowPopup and HidePopup must
 * be paired for each canvas. ClearCanvasCount empties the set when the canvases it held no longer
 * matter.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using checker;

public static class ZENMEZOHelper
{
    // popups open on the shared block
    private static readonly HashSet<Canvas> _Canvas = new HashSet<Canvas>();

    //////////////////// Popup ////////////////////

    public static void ClearCanvasCount()
    {
        // After this, the next HidePopup hides the block unless other popups have been shown again
        // since.
        _Canvas.Clear();
    }

    public static void ShowPopup(Canvas canvas, GameObject block)
    {
        // A set, so showing the same canvas twice still counts once, and one HidePopup removes it.
        _Canvas.Add(canvas);
        ShowBlock(block);
        canvas.gameObject.SetActive(true);
        canvas.enabled = true;
    }

    // the block stays while another popup is still open on it
    public static void HidePopup(Canvas canvas, GameObject block)
    {
        _Canvas.Remove(canvas);
        // Also drops canvases that were destroyed or deactivated elsewhere without HidePopup, so
        // they no longer keep the block shown.
        _Canvas.RemoveWhere(c => c == null || !c.gameObject.activeInHierarchy);
        canvas.gameObject.SetActive(false);
        if (_Canvas.Count == 0)
        {
            HideBlock(block);
        }
    }

    public static void ShowBlock(GameObject block)
    {
        if (block == null)
        {
            return;
        }
        block.SetActive(true);
        // If the block has a CanvasGroup, it is made fully visible and set to receive pointer
        // raycasts.
        CanvasGroup group = block.GetComponent<CanvasGroup>();
        if (group != null)
        {
            group.blocksRaycasts = true;
            group.alpha = 1f;
        }
    }

    public static void HideBlock(GameObject block)
    {
        if (block == null)
        {
            return;
        }
        // The group is faded out and stops taking raycasts before the object itself is
        // deactivated.
        CanvasGroup group = block.GetComponent<CanvasGroup>();
        if (group != null)
        {
            group.blocksRaycasts = false;
            group.alpha = 0f;
        }
        block.SetActive(false);
    }

    public static void OnOffBackground(bool on)
    {
        GameObject main = GameObject.Find("CanvasMain");
        if (main == null)
        {
            return;
        }
        Transform bg = main.transform.Find("Background");
        if (bg == null)
        {
            return;
        }
        bg.gameObject.SetActive(on);
        // The background object is recorded on the game instance whether it was turned on or off.
        ZENMEZOGame.GetInstance().CurBg = bg.gameObject;
    }

    //////////////////// Text ////////////////////

    // mm:ss clock of a player's time
    public static string TimeText(float seconds)
    {
        // Negative time shows as 00:00, and fractions round up: 59.2 s reads 01:00 and 0.5 s reads
        // 00:01. Minutes are not capped, so 3600 s reads 60:00.
        int time = Math.Max(0, Mathf.CeilToInt(seconds));
        return string.Format("{0:00}:{1:00}", time / 60, time % 60);
    }

    // format 0 : m:ss, format 1 : h:mm:ss
    public static string TimeText(float seconds, int format)
    {
        int time = Math.Max(0, Mathf.CeilToInt(seconds));
        if (format == 1)
        {
            // Example: 3725.4 s ceils to 3726, which gives 1:02:06.
            return string.Format("{0}:{1:00}:{2:00}", time / 3600, time / 60 % 60, time % 60);
        }
        return string.Format("{0}:{1:00}", time / 60, time % 60);
    }

    // time left of a rented item
    public static string TimeLeft(float seconds)
    {
        int time = Math.Max(0, Mathf.CeilToInt(seconds));
        // Uses the largest whole unit. 90000 s gives 1 day and 7200 s gives 2 hours. Anything
        // under a minute, zero included, still reads as 1 minute.
        if (time >= 86400)
        {
            return (time / 86400) + " วัน";
        }
        if (time >= 3600)
        {
            return (time / 3600) + " ชั่วโมง";
        }
        return Math.Max(1, time / 60) + " นาที";
    }

    public static string GetRentTime(int days)
    {
        // Zero or negative days give an empty suffix. Otherwise the day count appears in
        // parentheses after a leading space.
        return days > 0 ? " (" + days + " วัน)" : string.Empty;
    }

    public static string ChipText(int chip)
    {
        // Billions and millions show at most two decimals and a B or M suffix, so 1,250,000 gives
        // 1.25M. Below a million, the number uses the current culture's group separators.
        if (chip >= 1000000000)
        {
            return (chip / 1000000000f).ToString("0.##") + "B";
        }
        if (chip >= 1000000)
        {
            return (chip / 1000000f).ToString("0.##") + "M";
        }
        return chip.ToString("n0");
    }

    public static string GetDisplayName(ZENMEZOUser.UserEntry data)
    {
        return DisplayName(data.DisplayName, data.FirstName, data.LastName);
    }

    public static string GetDisplayName(ZENMEZOGame.ObjectData data)
    {
        return DisplayName(data.DisplayName, data.FirstName, data.LastName);
    }

    private static string DisplayName(string display_name, string first_name, string last_name)
    {
        // A non-empty display name wins. Otherwise the first and last names are joined and
        // trimmed, so one missing part leaves no stray space and two missing parts give an empty
        // string.
        if (!string.IsNullOrEmpty(display_name))
        {
            return display_name;
        }
        return ((first_name ?? string.Empty) + " " + (last_name ?? string.Empty)).Trim();
    }

    //////////////////// Board ////////////////////

    // board tile -> ZENMEZOMakScript.MakType index, -1 for no mak
    public static int BoardToMakType(int tile)
    {
        // Any other tile value gives -1.
        switch (tile)
        {
            case ZENMEZOBoard.BLACK: return 0;
            case ZENMEZOBoard.WHITE: return 1;
            case ZENMEZOBoard.BLACK_KING: return 2;
            case ZENMEZOBoard.WHITE_KING: return 3;
            default: return -1;
        }
    }

    //////////////////// Outside ////////////////////

    // message for the test servers only
    public static void BetaToast(string message)
    {
        // Logs only when the game instance's RelVersion flag is false.
        if (!ZENMEZOGame.GetInstance().RelVersion)
        {
            Debug.Log(message);
        }
    }

    public static bool CheckInternetConnect(bool show_dialog)
    {
        // Checks whether any network interface is up, not whether the internet answers. The dialog
        // shows only when asked for and no interface is available.
        if (System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
        {
            return true;
        }
        if (show_dialog)
        {
            ZENMEZOGame.GetInstance().ShowDialog("ไม่สามารถเชื่อมต่ออินเทอร์เน็ตได้");
        }
        return false;
    }

    public static IDictionary<string, string> GetURIParams(string url)
    {
        var result = new Dictionary<string, string>();
        // Takes the text after the first '?', or the whole string if there is none, then drops any
        // '#' fragment and splits on '&'. Each pair splits on its first '=' and both sides are
        // unescaped. A key with no '=' gets an empty value, empty pairs are skipped, and a
        // repeated key keeps its last value. Example: "a?x=1&y&x=%202" gives x=" 2" and y="".
        int start = url.IndexOf('?');
        string query = start >= 0 ? url.Substring(start + 1) : url;
        int hash = query.IndexOf('#');
        if (hash >= 0)
        {
            query = query.Substring(0, hash);
        }
        foreach (string pair in query.Split('&'))
        {
            if (pair.Length == 0)
            {
                continue;
            }
            int eq = pair.IndexOf('=');
            string key = Uri.UnescapeDataString(eq >= 0 ? pair.Substring(0, eq) : pair);
            string value = eq >= 0 ? Uri.UnescapeDataString(pair.Substring(eq + 1)) : string.Empty;
            result[key] = value;
        }
        return result;
    }
}
