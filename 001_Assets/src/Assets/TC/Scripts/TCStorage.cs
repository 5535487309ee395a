/*
 * A lazily created singleton that keeps three things in PlayerPrefs. These are a list of invited
 * ids, an ad-hiding expiry stored in DateTime ticks, and per-user invite strings.
 */
using System;
using UnityEngine;

public class TCStorage {

    private static TCStorage _Instance = null;

    private const string KEY_FB_INVITED = "KEY_FB_INVITED";

    private const string KEY_HIDE_ADS_TIME = "KEY_HIDE_ADS_TIME";

    /// <summary>
    /// A run of ":id:" tokens. The colons stop one id from matching inside another: ":123:" does
    /// not contain ":12:".
    /// </summary>
    private string _Invited = string.Empty;

    /// <summary>
    /// -1 means not yet read. A missing key reads as "0", which lies in the past, so ads are not
    /// hidden.
    /// </summary>
    private long _HideAdDateTime = -1L;

    private TCStorage()
    {
        _Invited = PlayerPrefs.GetString(KEY_FB_INVITED, string.Empty);
    }

    public static TCStorage GetInstance()
    {
        if (_Instance == null)
        {
            _Instance = new TCStorage();
        }
        return _Instance;
    }

    public void Reset()
    {
        _Invited = string.Empty;
        PlayerPrefs.SetString(KEY_FB_INVITED, _Invited);
    }

    private string EncodeUser(string fb_id)
    {
        return ":" + fb_id + ":";
    }

    public void SetInvitedUser(string fb_id)
    {
        _Invited = _Invited + EncodeUser(fb_id);
        PlayerPrefs.SetString(KEY_FB_INVITED, _Invited);
    }

    public bool GetInvitedUser(string fb_id)
    {
        return _Invited.Contains(EncodeUser(fb_id));
    }

    // hide ads
    private long ReadHideAdDateTime()
    {
        if (_HideAdDateTime < 0)
        {
            _HideAdDateTime = Convert.ToInt64(PlayerPrefs.GetString(KEY_HIDE_ADS_TIME, "0"));
        }

        return _HideAdDateTime;
    }

    private void WriteHideAdDateTime(long t)
    {
        _HideAdDateTime = t;
        PlayerPrefs.SetString(KEY_HIDE_ADS_TIME, t.ToString());
    }

    /// <summary>
    /// If the expiry has passed, it becomes now plus the given days. Otherwise the days are added
    /// to the remaining time: t - now + (now + days) = t + days. Example: 2 days left plus
    /// AddHideAds(3) leaves 5 days.
    /// </summary>
    public void AddHideAds(int day)
    {
        long t = ReadHideAdDateTime();

        if (DateTime.Now.Ticks - t > 0)
        {
            WriteHideAdDateTime(DateTime.Now.AddDays(day).Ticks);
        }
        else
        {
            WriteHideAdDateTime(t - DateTime.Now.Ticks + DateTime.Now.AddDays(day).Ticks);
        }
    }

    public bool GetHideAds()
    {
        long t = ReadHideAdDateTime();
        // True while the current time has not passed the stored expiry.
        if (DateTime.Now.Ticks - t > 0)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    public void SetInvite(string username, string d_str, string d_time)
    {
        // When d_str is non-empty, the last character of both strings is dropped, so d_time must
        // then be non-empty too.
        if (!d_str.Equals(string.Empty))
        {
            d_str = d_str.Substring(0, d_str.Length - 1);
            d_time = d_time.Substring(0, d_time.Length - 1);
        }
        PlayerPrefs.SetString("Invite" + username, d_str);
        PlayerPrefs.SetString("InviteNextTime" + username, d_time);
        // Only SetInvite flushes PlayerPrefs to disk; the other setters do not.
        Save();
    }

    public string[] GetInvite(string username)
    {
        string a = PlayerPrefs.GetString("Invite" + username, string.Empty);
        string b = PlayerPrefs.GetString("InviteNextTime" + username, string.Empty);
        return new string[] { a, b };
    }

    private void Save()
    {
        PlayerPrefs.Save();
    }
}
