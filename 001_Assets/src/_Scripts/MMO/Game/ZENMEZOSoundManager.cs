/*
 * Plays the ZENMEZO game's background music and one-shot effects. Init must run first: it sets
 * both volumes from the ZENMEZOStorage switches and PlayerPrefs, takes the clip array and
 * AudioSource from the scene object named SoundManager, and starts the title music. Before Init,
 * effects find only null clips and return null, and music calls do nothing. Each effect plays on
 * its own temporary object, which is destroyed once the clip's length has passed.
 */
using UnityEngine;

public class ZENMEZOSoundManager
{
    /// <summary>
    /// The values are indexes into _Sound; MAX gives the size of the default array and is not a
    /// clip itself.
    /// </summary>
    public enum SoundType
    {
        BGM_TITLE = 0,
        BGM_PLAY = 1,
        CLICK = 2,
        CLICK_BACK = 3,
        CLICK_MINOR = 4,
        CLICK_SYSTEM = 5,
        BOARD_SWAP = 6,
        WELCOME = 7,
        WELCOME_BACK = 8,
        PLAY_PHASE_START = 9,
        PLAY_PHASE_TURN = 10,
        PLAY_PHASE_END = 11,
        PLAY_PHASE_END_LOSE = 12,
        PLAY_PRESS_HMM = 13,
        PLAY_PRESS_HMM2 = 14,
        PLAY_NPC_SELECT_FIRST = 15,
        PLAY_NPC_SELECT_SECOND = 16,
        PLAY_NPC_SELECT_THIRD = 17,
        SELECT_1 = 18,
        SELECT_2 = 19,
        SELECT_3 = 20,
        PLAY_EMOTION = 21,
        PLAY_STUCK = 22,
        SEAT_LVUP = 23,
        SEAT_TIMEUP = 24,
        MOVE_D_1 = 25,
        MOVE_D_2 = 26,
        MOVE_D_3 = 27,
        MOVE_U_1 = 28,
        MOVE_U_2 = 29,
        MOVE_U_3 = 30,
        EAT1 = 31,
        EAT1_1 = 32,
        EAT2 = 33,
        EAT2_1 = 34,
        EAT3 = 35,
        EAT3_1 = 36,
        HORSE_1 = 37,
        HORSE_2 = 38,
        HORSE_3 = 39,
        CAP_DROP = 40,
        DEAD_END = 41,
        MAX = 42,
    }

    // background music player, the AudioSource of the SoundManager object
    private AudioSource _BGM;

    // clips in SoundType order, from MHOUISoundManager
    private AudioClip[] _Sound = new AudioClip[(int)SoundType.MAX];

    private float _MusicVolume = 0.6f;
    private float _EffectsVolumn = 0.6f;
    private bool _IsInit = false;

    public bool IsInit
    {
        get { return _IsInit; }
    }

    /// <summary>
    /// A new value affects only effects started afterwards, because each one copies the volume when
    /// it is created.
    /// </summary>
    public float EffectsVolumn
    {
        get { return _EffectsVolumn; }
        set { _EffectsVolumn = value; }
    }

    public void Init()
    {
        // A switched-off setting gives volume 0, which makes playAudioClip return null at once;
        // otherwise the saved level is used, defaulting to 0.6.
        _MusicVolume = ZENMEZOStorage.GetInstance().SoundMusic ? PlayerPrefs.GetFloat("sound_bgm", 0.6f) : 0.0f;
        _EffectsVolumn = ZENMEZOStorage.GetInstance().SoundEffect ? PlayerPrefs.GetFloat("sound_effect", 0.6f) : 0.0f;

        GameObject obj = GameObject.Find("SoundManager");
        if (obj == null)
        {
            // Without that object, _BGM stays null and _IsInit stays false, although both volumes
            // have already been set.
            return;
        }
        MHOUISoundManager clips = obj.GetComponent<MHOUISoundManager>();
        if (clips != null && clips.Sound != null)
        {
            // The component's array replaces the default one and may have a different length;
            // playAudioClip checks its bounds against this array.
            _Sound = clips.Sound;
        }
        _BGM = obj.GetComponent<AudioSource>();
        if (_BGM != null)
        {
            _BGM.volume = _MusicVolume;
        }
        ChangeBGMPlay(SoundType.BGM_TITLE);
        _IsInit = true;
    }

    public AudioSource playAudioClip(SoundType sound_type)
    {
        return playAudioClip((int)sound_type);
    }

    public AudioSource playAudioClip(int sound_idx)
    {
        // An index outside the array gives null; for example, 42 (MAX) with the default array of
        // 42 clips.
        if (sound_idx < 0 || sound_idx >= _Sound.Length)
        {
            return null;
        }
        AudioClip clip = _Sound[sound_idx];
        if (_EffectsVolumn <= 0 || clip == null)
        {
            return null;
        }

        GameObject soundObject = new GameObject("One shot audio");
        // Kept across scene loads so that a scene change does not cut the sound off; the timed
        // Destroy removes the object after clip.length seconds.
        Object.DontDestroyOnLoad(soundObject);
        AudioSource audioSource = soundObject.AddComponent<AudioSource>();
        audioSource.clip = clip;
        audioSource.volume = _EffectsVolumn;
        audioSource.Play();
        Object.Destroy(soundObject, clip.length);
        return audioSource;
    }

    public void ChangeBGMPlay(SoundType sound_type)
    {
        if (_BGM == null)
        {
            return;
        }
        AudioClip clip = _Sound[(int)sound_type];
        // Asking for the clip that is already playing leaves it running instead of restarting it
        // from the beginning.
        if (_BGM.clip == clip && _BGM.isPlaying)
        {
            return;
        }
        _BGM.clip = clip;
        _BGM.Play();
    }

    /// <summary>
    /// Changes the level for this session only; Init reads PlayerPrefs, but nothing is written back
    /// here.
    /// </summary>
    public void MusicVolume(float volume)
    {
        _MusicVolume = volume;
        if (_BGM != null)
        {
            _BGM.volume = volume;
        }
    }
}
