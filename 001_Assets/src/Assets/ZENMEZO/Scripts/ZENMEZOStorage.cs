/*
 * Lazily created singleton that stores the player's settings as 0/1 integers in PlayerPrefs and
 * saves to disk after every write. Each stored setting defaults to true except AdminConsole.
 * Spectator lives only in memory, and invite records are handed on to TCStorage.
 */
using UnityEngine;

public class ZENMEZOStorage {

    private static ZENMEZOStorage _Instance = null;

    /// <summary>
    /// These keys live in the shared PlayerPrefs. "Animation" is the same key EffectController
    /// reads and writes, so changing it either way affects both.
    /// </summary>
    private const string KEY_MAK_SHADOW = "MakShadow";
    private const string KEY_NUMBER = "MakNumber";
    private const string KEY_SOUND_MUSIC = "SoundMusic";
    private const string KEY_SOUND_EFFECT = "SoundEffect";
    private const string KEY_VIBRATE = "Vibrate";
    private const string KEY_BACKGROUND = "Background";
    private const string KEY_ANIMATION = "Animation";
    private const string KEY_ADMIN_CONSOLE = "AdminConsole";

    private bool _Spectator = true;

    private ZENMEZOStorage()
    {
    }

    public static ZENMEZOStorage GetInstance()
    {
        if (_Instance == null)
        {
            _Instance = new ZENMEZOStorage();
        }
        return _Instance;
    }

    private bool GetBool(string key, bool def)
    {
        // Only a stored 1 reads as true, and any other stored integer reads as false. A missing
        // key falls back to def.
        return PlayerPrefs.GetInt(key, def ? 1 : 0) == 1;
    }

    private void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
        // Every setter writes PlayerPrefs to disk at once instead of leaving it for later.
        Save();
    }

    public bool MakShadow
    {
        get { return GetBool(KEY_MAK_SHADOW, true); }
        set { SetBool(KEY_MAK_SHADOW, value); }
    }

    public bool Number
    {
        get { return GetBool(KEY_NUMBER, true); }
        set { SetBool(KEY_NUMBER, value); }
    }

    public bool SoundMusic
    {
        get { return GetBool(KEY_SOUND_MUSIC, true); }
        set { SetBool(KEY_SOUND_MUSIC, value); }
    }

    public bool SoundEffect
    {
        get { return GetBool(KEY_SOUND_EFFECT, true); }
        set { SetBool(KEY_SOUND_EFFECT, value); }
    }

    public bool Vibrate
    {
        get { return GetBool(KEY_VIBRATE, true); }
        set { SetBool(KEY_VIBRATE, value); }
    }

    // high quality background
    public bool Background
    {
        get { return GetBool(KEY_BACKGROUND, true); }
        set { SetBool(KEY_BACKGROUND, value); }
    }

    public bool HightQuanlity
    {
        // Read-only alias of Background; to change it, set Background.
        get { return Background; }
    }

    public bool Animation
    {
        get { return GetBool(KEY_ANIMATION, true); }
        set { SetBool(KEY_ANIMATION, value); }
    }

    // allow spectators, kept by the server
    public bool Spectator
    {
        // Not stored in PlayerPrefs, so it is true again each time the process starts.
        get { return _Spectator; }
        set { _Spectator = value; }
    }

    public bool AdminConsole
    {
        get { return GetBool(KEY_ADMIN_CONSOLE, false); }
        set { SetBool(KEY_ADMIN_CONSOLE, value); }
    }

    // the invite list is the same record that TC keeps for a player
    public void SetInvite(string username, string d_str, string d_time)
    {
        TCStorage.GetInstance().SetInvite(username, d_str, d_time);
    }

    public string[] GetInvite(string username)
    {
        return TCStorage.GetInstance().GetInvite(username);
    }

    private void Save()
    {
        PlayerPrefs.Save();
    }
}
