/*
 * Holds the game's audio. Init copies clips from the TCBGM on "main_bgm" into a static table,
 * starts the background music and keeps that object across scene loads. Effects play on temporary
 * objects that are destroyed once their clip ends. Music volume lives on the BGM AudioSource,
 * while the effects volume is a field read at play time. Init must run before any method that
 * touches _BGM or the clip table.
 */
using UnityEngine;

public class TCSoundManager
{
    [SerializeField]
    public GameObject _BGM;

    [SerializeField]
    public TCBGM _BGMScript;

    [SerializeField]
    public bool _IsInit = false;

    /// <summary>
    /// Values double as indices into _Sound and into TCBGM._Sound. MAX sizes the table, so a new
    /// sound goes before MAX and needs its own copy line in Init.
    /// </summary>
    public enum SoundType
    {
        BACKGROUND = 0,
        CLICK = 1,
        WOODEN_BOARD_LAND = 2,
        WOODEN_BOARD_BOUNCE = 3,
        MOVE_D_1 = 4,
        MOVE_D_2 = 5,
        MOVE_D_3 = 6,
        MOVE_U_1 = 7,
        MOVE_U_2 = 8,
        MOVE_U_3 = 9,
        EAT1 = 10,
        EAT1_1 = 11,
        EAT2 = 12,
        EAT2_1 = 13,    
        EAT3 = 14,
        EAT3_1 = 15,
        HORSE_1 = 16,
        HORSE_2 = 17,
        HORSE_3 = 18,
        PLAY = 19,
        SELECT_1 = 20,
        SELECT_2 = 21,
        SELECT_3 = 22,
        WELCOME = 23,
        CLICK_BACK = 24,
        CLICK_MINOR = 25,
        BOARD_SWAP = 26,
        PLAY_PHASE_START = 27,
        PLAY_PHASE_END = 28,
        PLAY_PHASE_TURN = 29,
        WELCOME_BACK = 30,
        PLAY_STUCK = 31,
        HMM1 = 32,
        HMM2 = 33,
        PLAY_PHASE_END_LOSE = 34,
        CAP_DROP = 35,
        DEAD_END = 36,
        MAX = 37,
    }

    /// <summary>
    /// Static, so every instance shares it. Entries are null until Init runs.
    /// </summary>
    public static AudioClip[] _Sound = new AudioClip[(int)SoundType.MAX];

    [SerializeField]
    public float _MusicVolumn = 1.0f;

    [SerializeField]
    public float _EffectsVolumn = 1.0f;

    public void Init()
    {
        // Runs first so that _MusicVolumn comes from prefs before it is applied below.
        SoundSetting();
        _BGM = GameObject.Find("main_bgm");
        _BGMScript = _BGM.GetComponent<TCBGM>();
        // Copies by the same index, so TCBGM's array must follow this enum's order and hold at
        // least MAX-1 clips.
        _Sound[(int)SoundType.BACKGROUND] = _BGMScript._Sound[(int)SoundType.BACKGROUND];
        _Sound[(int)SoundType.CLICK] = _BGMScript._Sound[(int)SoundType.CLICK];
        _Sound[(int)SoundType.WOODEN_BOARD_LAND] = _BGMScript._Sound[(int)SoundType.WOODEN_BOARD_LAND];
        _Sound[(int)SoundType.WOODEN_BOARD_BOUNCE] = _BGMScript._Sound[(int)SoundType.WOODEN_BOARD_BOUNCE];
        _Sound[(int)SoundType.MOVE_D_1] = _BGMScript._Sound[(int)SoundType.MOVE_D_1];
        _Sound[(int)SoundType.MOVE_D_2] = _BGMScript._Sound[(int)SoundType.MOVE_D_2];
        _Sound[(int)SoundType.MOVE_D_3] = _BGMScript._Sound[(int)SoundType.MOVE_D_3];
        _Sound[(int)SoundType.MOVE_U_1] = _BGMScript._Sound[(int)SoundType.MOVE_U_1];
        _Sound[(int)SoundType.MOVE_U_2] = _BGMScript._Sound[(int)SoundType.MOVE_U_2];
        _Sound[(int)SoundType.MOVE_U_3] = _BGMScript._Sound[(int)SoundType.MOVE_U_3];
        _Sound[(int)SoundType.EAT1] = _BGMScript._Sound[(int)SoundType.EAT1];
        _Sound[(int)SoundType.EAT1_1] = _BGMScript._Sound[(int)SoundType.EAT1_1];
        _Sound[(int)SoundType.EAT2] = _BGMScript._Sound[(int)SoundType.EAT2];
        _Sound[(int)SoundType.EAT2_1] = _BGMScript._Sound[(int)SoundType.EAT2_1];
        _Sound[(int)SoundType.EAT3] = _BGMScript._Sound[(int)SoundType.EAT3];
        _Sound[(int)SoundType.EAT3_1] = _BGMScript._Sound[(int)SoundType.EAT3_1];
        _Sound[(int)SoundType.HORSE_1] = _BGMScript._Sound[(int)SoundType.HORSE_1];
        _Sound[(int)SoundType.HORSE_2] = _BGMScript._Sound[(int)SoundType.HORSE_2];
        _Sound[(int)SoundType.HORSE_3] = _BGMScript._Sound[(int)SoundType.HORSE_3];
        _Sound[(int)SoundType.PLAY] = _BGMScript._Sound[(int)SoundType.PLAY];
        _Sound[(int)SoundType.SELECT_1] = _BGMScript._Sound[(int)SoundType.SELECT_1];
        _Sound[(int)SoundType.SELECT_2] = _BGMScript._Sound[(int)SoundType.SELECT_2];
        _Sound[(int)SoundType.SELECT_3] = _BGMScript._Sound[(int)SoundType.SELECT_3];
        _Sound[(int)SoundType.WELCOME] = _BGMScript._Sound[(int)SoundType.WELCOME];
        _Sound[(int)SoundType.CLICK_BACK] = _BGMScript._Sound[(int)SoundType.CLICK_BACK];
        _Sound[(int)SoundType.CLICK_MINOR] = _BGMScript._Sound[(int)SoundType.CLICK_MINOR];
        _Sound[(int)SoundType.BOARD_SWAP] = _BGMScript._Sound[(int)SoundType.BOARD_SWAP];
        _Sound[(int)SoundType.PLAY_PHASE_START] = _BGMScript._Sound[(int)SoundType.PLAY_PHASE_START];
        _Sound[(int)SoundType.PLAY_PHASE_END] = _BGMScript._Sound[(int)SoundType.PLAY_PHASE_END];
        _Sound[(int)SoundType.PLAY_PHASE_TURN] = _BGMScript._Sound[(int)SoundType.PLAY_PHASE_TURN];
        _Sound[(int)SoundType.WELCOME_BACK] = _BGMScript._Sound[(int)SoundType.WELCOME_BACK];
        _Sound[(int)SoundType.PLAY_STUCK] = _BGMScript._Sound[(int)SoundType.PLAY_STUCK];
        _Sound[(int)SoundType.HMM1] = _BGMScript._Sound[(int)SoundType.HMM1];
        _Sound[(int)SoundType.HMM2] = _BGMScript._Sound[(int)SoundType.HMM2];
        _Sound[(int)SoundType.PLAY_PHASE_END_LOSE] = _BGMScript._Sound[(int)SoundType.PLAY_PHASE_END_LOSE];
        _Sound[(int)SoundType.CAP_DROP] = _BGMScript._Sound[(int)SoundType.CAP_DROP];
        _Sound[(int)SoundType.DEAD_END] = _BGMScript._Sound[(int)SoundType.DEAD_END];

        _BGM.GetComponent<AudioSource>().clip = _Sound[(int)SoundType.BACKGROUND];
        _BGM.GetComponent<AudioSource>().Play();
        _BGM.GetComponent<AudioSource>().volume = _MusicVolumn;
        // Keeps the background music playing across scene changes.
        Object.DontDestroyOnLoad(_BGM);
        _IsInit = true;
    }

    private AudioClip getSound(SoundType sound_type)
    {
        return _Sound[(int)sound_type];
    }

    /// <summary>
    /// sound_idx indexes the table directly; a value outside 0..36 throws IndexOutOfRangeException.
    /// </summary>
    public AudioSource playAudioClip(int sound_idx)
    {
        // Requires a camera tagged MainCamera, since the sound plays at Camera.main's position.
        return playAudioClip(_Sound[sound_idx], Camera.main.transform.position, _EffectsVolumn);
    }

    public AudioSource playAudioClip(SoundType sound_type)
    {
        return playAudioClip(getSound(sound_type), Camera.main.transform.position, _EffectsVolumn);
    }

    public AudioSource playAudioClip(SoundType sound_type, Vector3 position, float volume)
    {
        return playAudioClip(getSound(sound_type), position, volume);
    }

    public AudioSource playAudioClip(AudioClip clip, Vector3 position, float volume)
    {
        // With effects off (volume 0) or a null clip, no object is created and null is returned,
        // so callers must allow for null.
        if (volume <= 0 || clip == null)
        {
            return null;
        }

        // Each call creates its own object and keeps it across scene loads, so a sound is not cut
        // off by a scene change. It is destroyed after clip.length seconds.
        GameObject soundObject = new GameObject("One shot audio");
        Object.DontDestroyOnLoad(soundObject);
        soundObject.transform.position = position;

        AudioSource audioSource = soundObject.AddComponent<AudioSource>();
        if (audioSource != null)
        {
            audioSource.clip = clip;
            audioSource.volume = volume;
            audioSource.Play();
            Object.Destroy(soundObject, clip.length);
        }
        return audioSource;
    }

    public void ChangeBGMPlay()
    {
        _BGM.GetComponent<AudioSource>().clip = _Sound[(int)SoundType.PLAY];
        _BGM.GetComponent<AudioSource>().Play();
    }

    public void ChangeBGMTitle()
    {
        _BGM.GetComponent<AudioSource>().clip = _Sound[(int)SoundType.BACKGROUND];
        _BGM.GetComponent<AudioSource>().Play();
    }

    public void ChangeMusicVolumn(float volumn)
    {
        _BGM.GetComponent<AudioSource>().volume = volumn;
        // Only this method updates _MusicVolumn. MusicVolumnOn and MusicVolumnOff change the
        // source alone.
        _MusicVolumn = volumn;
    }

    public void MusicVolumnOn()
    {
        _BGM.GetComponent<AudioSource>().volume = 1.0f;
    }

    public void MusicVolumnOff()
    {
        _BGM.GetComponent<AudioSource>().volume = 0.0f;
    }

    public void ChangeEffectsVolumn(float volumn)
    {
         _EffectsVolumn = volumn;
    }

    public void EffectsVolumnOn()
    {
        _EffectsVolumn = 1.0f;
    }

    public void EffectsVolumnOff()
    {
        _EffectsVolumn = 0.0f;
    }

    /// <summary>
    /// Reads the live source volume, so it reflects the On/Off calls as well as ChangeMusicVolumn.
    /// </summary>
    public bool IsMusicVolumnOn()
    {
        if (_BGM.GetComponent<AudioSource>().volume > 0.0f)
        {
            return true;
        }
        return false;
    }

    public bool IsEffectsVolumnOn()
    {
        if (_EffectsVolumn > 0.0f)
        {
            return true;
        }
        return false;
    }

    private void SoundSetting()
    {
        // A missing pref defaults to 1, and any nonzero value means full volume.
        int music = PlayerPrefs.GetInt("Music", 1);
        if (music != 0)
        {
            _MusicVolumn = 1.0f;
        }
        else
        {
            _MusicVolumn = 0.0f;
        }

        int se = PlayerPrefs.GetInt("Sound Effects", 1);
        if (se != 0)
        {
            _EffectsVolumn = 1.0f;
        }
        else
        {
            _EffectsVolumn = 0.0f;
        }
    }
}
