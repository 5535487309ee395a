/*
 * Drives a settings panel where each toggle plays a click, flips a flag in the ZENMEZOStorage
 * singleton and sets the button's Animator integer "On" to 2 for on or 1 for off. Music and effect
 * volumes live in PlayerPrefs, are shown on fill-image sliders and are pushed to the sound
 * manager. A swipe path also reaches the toggles: SetSwipe records the option and the first touch,
 * Update waits for that touch to end and turns the horizontal drag into a mode, and DoEvent
 * applies it once and then clears the pending option. The volume steps and the toggles call each
 * other, so a saved volume under 0.1 means that channel is off. The close, other and logout
 * buttons forward to the scene object on "CanvasMain", picked by the active scene name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MHOUISettings : MonoBehaviour
{
    /// <summary>
    /// SetSwipe casts its int straight to this enum, so the values follow declaration order: 0 is
    /// NONE, 1 is MAKSHADOW, 2 is NUMBER, and so on up to 8 for SPECTATOR.
    /// </summary>
    public enum OptionType
    {
        NONE,

        MAKSHADOW,
        NUMBER,
        MUSIC,
        SFX,
        VIBRATION,
        BACKGROUND,
        ANIMATION,
        SPECTATOR,
    }
    /// <summary>
    /// These are button objects whose Animator takes the "On" integer; the music and SFX buttons
    /// keep theirs on a child named "Background". The spectator button may be left unassigned,
    /// which OnEnable tolerates.
    /// </summary>
    [SerializeField]GameObject _BtnShadowMak;
    [SerializeField]GameObject _BtnMusic;
    [SerializeField]GameObject _BtnSFX;
    [SerializeField]GameObject _BtnNumber;
    [SerializeField]GameObject _BtnVibration;
    [SerializeField]GameObject _BtnBackground;
    [SerializeField]GameObject _BtnAnimation;
    [SerializeField] GameObject _BtnSpectator;

    /// <summary>
    /// These fill images show the saved music and effect volumes, with fillAmount equal to the 0 to
    /// 1 value.
    /// </summary>
    [SerializeField]private Image _MusicSlide;
    [SerializeField]private Image _SoundSlide;

    /// <summary>
    /// This is the option waiting for its swipe to finish; NONE means no gesture is pending, and
    /// then Update does nothing.
    /// </summary>
    OptionType _LastBtnType = OptionType.NONE;
    /// <summary>
    /// This is a copy of the touch at the moment SetSwipe ran, used as the start point of the
    /// swipe.
    /// </summary>
    Touch _LastTouch;
    /// <summary>
    /// Expects at least one active touch, because it stores the first one as the start of the
    /// swipe.
    /// </summary>
    public void SetSwipe(int type)
    {
        _LastBtnType = (OptionType)type;
        _LastTouch = Input.touches[0];
    }
    protected void Start()
    {
        // Uses the same key and 0.6 default as the toggle and volume methods, so each slider
        // matches the volume those methods apply.
        _MusicSlide.fillAmount = PlayerPrefs.GetFloat("sound_bgm", 0.6f);
        _SoundSlide.fillAmount = PlayerPrefs.GetFloat("sound_effect", 0.6f);
     }

    protected void Update()
    {
        // Without touches, only the TV path can go on; on other devices there is nothing to
        // measure.
        if(Input.touchCount == 0 && !ZENMEZOGame.IsTv())
            return;
        if (_LastBtnType == OptionType.NONE)
            return;
        // On TV any pending option is applied as a plain toggle on the next frame, without looking
        // at touches.
        if (!ZENMEZOGame.IsTv())
        {
            // Only the release of the first touch settles the swipe; until then the pending option
            // stays set.
            if (Input.touches[0].phase == TouchPhase.Ended)
            {
                // The threshold is in screen pixels along x. For example, a start x of 100 and an
                // end x of 140 give a dis of 40, above 0.5, so mode 2 runs; an end x of 100.3
                // gives 0.3, inside the dead zone, so mode 0 runs as a plain toggle.
                float offset = 0.5f;
                float dis = Input.touches[0].position.x - _LastTouch.position.x;
                if (dis > offset)
                    DoEvent(2);                                 //ON
                else if (dis < -offset)
                    DoEvent(1);                                 //OFF
                else
                    DoEvent(0);
            }
        }
        else
            DoEvent(0);
    }
    /// <summary>
    /// Mode 0 toggles every time, mode 1 toggles only if the option is on now, and mode 2 only if
    /// it is off now, so a swipe sets a state and never reverses it. This reading holds because
    /// &amp;&amp; binds tighter than ||. For example, a right swipe on MUSIC while music is already
    /// on does nothing.
    /// </summary>
    void DoEvent(int mode)
    {
        switch (_LastBtnType)
        {
            case OptionType.MAKSHADOW:
                if (mode == 0 || mode == 1 && ZENMEZOStorage.GetInstance().MakShadow || mode == 2 && !ZENMEZOStorage.GetInstance().MakShadow)
                    ShadowMakOnOff();
                break;
            case OptionType.NUMBER:
                if (mode == 0 || mode == 1 && ZENMEZOStorage.GetInstance().Number || mode == 2 && !ZENMEZOStorage.GetInstance().Number)
                    NumberOnOff();
                break;
            case OptionType.MUSIC:
                if (mode == 0 || mode == 1 && ZENMEZOStorage.GetInstance().SoundMusic || mode == 2 && !ZENMEZOStorage.GetInstance().SoundMusic)
                    MusicOnOff();
                break;
            case OptionType.SFX:
                if (mode == 0 || mode == 1 && ZENMEZOStorage.GetInstance().SoundEffect || mode == 2 && !ZENMEZOStorage.GetInstance().SoundEffect)
                    SFXOnOff();
                break;
            case OptionType.VIBRATION:
                if (mode == 0 || mode == 1 && ZENMEZOStorage.GetInstance().Vibrate || mode == 2 && !ZENMEZOStorage.GetInstance().Vibrate)
                    VibrationOnOff();
                break;
            case OptionType.BACKGROUND:
                if (mode == 0 || mode == 1 && ZENMEZOStorage.GetInstance().Background || mode == 2 && !ZENMEZOStorage.GetInstance().Background)
                    BackgroundOnOff();
                break;
            case OptionType.ANIMATION:
                if (mode == 0 || mode == 1 && ZENMEZOStorage.GetInstance().Animation || mode == 2 && !ZENMEZOStorage.GetInstance().Animation)
                    AnimationOnOff();
                break;
            // The spectator case does not flip the stored flag here. When the condition holds, it
            // asks the Remote from GameNetwork to send the spectator config, and it does nothing
            // if no Remote is available.
            case OptionType.SPECTATOR:
                if (mode == 0 || mode == 1 && ZENMEZOStorage.GetInstance().Spectator || mode == 2 && !ZENMEZOStorage.GetInstance().Spectator)
                {
                    var r = GameNetwork.GetInstance().GetRemote<Remote>();
                    if (r != null)
                        r.GetPacket().SendUserSpectatorConfig();
                }
                break;
        }
        // The pending option is cleared in every case, so one swipe makes at most one change and
        // Update stops acting until SetSwipe is called again.
        _LastBtnType = OptionType.NONE;
    }
    /// <summary>
    /// Syncs each button's animation with the stored flags whenever the panel is shown, since the
    /// flags may have changed while it was hidden.
    /// </summary>
    void OnEnable()
    {
        _BtnShadowMak.GetComponent<Animator>().SetInteger("On", ZENMEZOStorage.GetInstance().MakShadow ? 2 : 1);
        _BtnMusic.transform.Find("Background").GetComponent<Animator>().SetInteger("On", ZENMEZOStorage.GetInstance().SoundMusic ? 2 : 1);
        _BtnSFX.transform.Find("Background").GetComponent<Animator>().SetInteger("On", ZENMEZOStorage.GetInstance().SoundEffect ? 2 : 1);
        _BtnNumber.GetComponent<Animator>().SetInteger("On", ZENMEZOStorage.GetInstance().Number ? 2 : 1);
        _BtnVibration.GetComponent<Animator>().SetInteger("On", ZENMEZOStorage.GetInstance().Vibrate ? 2 : 1);
        _BtnAnimation.GetComponent<Animator>().SetInteger("On", ZENMEZOStorage.GetInstance().Animation ? 2 : 1);
        if(_BtnSpectator != null)
            _BtnSpectator.GetComponent<Animator>().SetInteger("On", ZENMEZOStorage.GetInstance().Spectator ? 2 : 1);
    }
    
    /// <summary>
    /// Each toggle below follows the same order: click sound, flip the stored flag, then set the
    /// Animator to 2 for on or 1 for off from the new value.
    /// </summary>
    public void ShadowMakOnOff()
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK_MINOR);
        ZENMEZOStorage.GetInstance().MakShadow = !ZENMEZOStorage.GetInstance().MakShadow;
        _BtnShadowMak.GetComponent<Animator>().SetInteger("On", ZENMEZOStorage.GetInstance().MakShadow ? 2 : 1);
    }
    public void MusicOnOff()
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK_MINOR);
        ZENMEZOStorage.GetInstance().SoundMusic = !ZENMEZOStorage.GetInstance().SoundMusic;
        _BtnMusic.transform.Find("Background").GetComponent<Animator>().SetInteger("On", ZENMEZOStorage.GetInstance().SoundMusic ? 2 : 1);
        // Turning music off pushes volume 0 to the sound manager but keeps the saved level in
        // PlayerPrefs, so turning music back on restores it.
        ZENMEZOGame.GetInstance().GetSoundManager().MusicVolume(  ZENMEZOStorage.GetInstance().SoundMusic ? PlayerPrefs.GetFloat("sound_bgm", 0.6f) : 0.0f);

        if (ZENMEZOStorage.GetInstance().SoundMusic)
        {
            float vol = PlayerPrefs.GetFloat("sound_bgm", 0.6f);
            // The condition amounts to vol < 0.1. Turning music on at a saved 0 would stay silent,
            // so VolumeUp raises it: 0 becomes 0.1, which is saved, shown and applied. Music is
            // already on by then, so VolumeUp does not toggle it again.
            if (vol <= 0.0f || (vol > 0.0f && vol < 0.1f))
            {
                VolumeUp(1);
            }
        }
    }
    public void SFXOnOff()
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK_MINOR);
        ZENMEZOStorage.GetInstance().SoundEffect = !ZENMEZOStorage.GetInstance().SoundEffect;
        _BtnSFX.transform.Find("Background").GetComponent<Animator>().SetInteger("On", ZENMEZOStorage.GetInstance().SoundEffect ? 2 : 1);
        // Effects mirror music: the manager gets the saved level when effects are on and 0 when
        // they are off.
        ZENMEZOGame.GetInstance().GetSoundManager().EffectsVolumn = ZENMEZOStorage.GetInstance().SoundEffect ? PlayerPrefs.GetFloat("sound_effect", 0.6f) : 0.0f;

        if (ZENMEZOStorage.GetInstance().SoundEffect)
        {
            float vol = PlayerPrefs.GetFloat("sound_effect", 0.6f);
            // The same under-0.1 rule as music applies, so a saved 0.05 is raised by VolumeUp(2)
            // to 0.15.
            if (vol <= 0.0f || (vol > 0.0f && vol < 0.1f))
            {
                VolumeUp(2);
            }
        }
    }
    public void NumberOnOff()
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK_MINOR);
        ZENMEZOStorage.GetInstance().Number = !ZENMEZOStorage.GetInstance().Number;
        _BtnNumber.GetComponent<Animator>().SetInteger("On", ZENMEZOStorage.GetInstance().Number ? 2 : 1);

        // An optional ZENMEZOShowNumberSettings on the same button refreshes its display after the
        // flag changes; without one, only the animation updates.
        var numbers = _BtnNumber.GetComponent<ZENMEZOShowNumberSettings>();
        if (numbers != null)
            numbers.SetNumber();
    }
    public void VibrationOnOff()
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK_MINOR);
        ZENMEZOStorage.GetInstance().Vibrate = !ZENMEZOStorage.GetInstance().Vibrate;
        // Gives one vibration as feedback, only when vibration has just been turned on.
        if(ZENMEZOStorage.GetInstance().Vibrate)
            Handheld.Vibrate();
        _BtnVibration.GetComponent<Animator>().SetInteger("On", ZENMEZOStorage.GetInstance().Vibrate ? 2 : 1);
    }
    public void BackgroundOnOff()
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK_MINOR);
        ZENMEZOStorage.GetInstance().Background = !ZENMEZOStorage.GetInstance().Background;
        _BtnBackground.GetComponent<Animator>().SetInteger("On", ZENMEZOStorage.GetInstance().Background ? 2 : 1);
    }
    public void AnimationOnOff()
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK_MINOR);
        ZENMEZOStorage.GetInstance().Animation = !ZENMEZOStorage.GetInstance().Animation;
        _BtnAnimation.GetComponent<Animator>().SetInteger("On", ZENMEZOStorage.GetInstance().Animation ? 2 : 1);
    }

    public void SpectatorOnOff ()
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK_MINOR);
        ZENMEZOStorage.GetInstance().Spectator = !ZENMEZOStorage.GetInstance().Spectator;
        _BtnSpectator.GetComponent<Animator>().SetInteger("On", ZENMEZOStorage.GetInstance().Spectator ? 2 : 1);
    }

    /// <summary>
    /// Mode 1 is music, 2 is effects and 3 is talk; any other value only plays the click. Each step
    /// adds 0.1 and caps at 1.0, so 0.95 becomes 1.0.
    /// </summary>
    public void VolumeUp(int mode)
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK_MINOR);
        switch (mode)
        {
            case 1: // music
                float vol1 = PlayerPrefs.GetFloat("sound_bgm", 0.6f);
                vol1 += 0.1f;
                if (vol1 > 1.0f)
                    vol1 = 1.0f;
                // The level is saved before MusicOnOff may run, so that toggle reads the raised
                // level rather than the old one and does not call back into VolumeUp.
                PlayerPrefs.SetFloat("sound_bgm", vol1);
                _MusicSlide.fillAmount = vol1;
                if (!ZENMEZOStorage.GetInstance().SoundMusic)
                {
                    MusicOnOff();
                }
                // The volume is applied after the possible toggle, so the final volume is vol1
                // either way.
                ZENMEZOGame.GetInstance().GetSoundManager().MusicVolume(  vol1);
                break;
            case 2: // effect
                float vol2 = PlayerPrefs.GetFloat("sound_effect", 0.6f);
                vol2 += 0.1f;
                if (vol2 > 1.0f)
                    vol2 = 1.0f;
                PlayerPrefs.SetFloat("sound_effect", vol2);
                _SoundSlide.fillAmount = vol2;
                if (!ZENMEZOStorage.GetInstance().SoundEffect)
                {
                    SFXOnOff();
                }
                ZENMEZOGame.GetInstance().GetSoundManager().EffectsVolumn = vol2;
                break;
            case 3: // talk
                // Talk volume is only stored, with its own 0.8 default; no slider or sound manager
                // value is updated here.
                float vol3 = PlayerPrefs.GetFloat("sound_talk", 0.8f);
                vol3 += 0.1f;
                if (vol3 > 1.0f)
                    vol3 = 1.0f;
                PlayerPrefs.SetFloat("sound_talk", vol3);
                break;
        }
    }
    /// <summary>
    /// Works as the mirror of VolumeUp: it lowers the level by 0.1, a result under 0.1 snaps to 0
    /// and turns the channel off, and anything higher turns the channel on if it was off.
    /// </summary>
    public void VolumeDown(int mode)
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK_MINOR);
        switch (mode)
        {
            case 1: // music
                float vol1 = PlayerPrefs.GetFloat("sound_bgm", 0.6f);
                vol1 -= 0.1f;

                // For example, a saved 0.15 gives 0.05, so music is switched off if on and 0 is
                // saved; a saved 0.6 gives 0.5, which switches music on if it was off.
                if (vol1 <= 0.0f || (vol1 > 0.0f && vol1 < 0.1f))
                {
                    if (ZENMEZOStorage.GetInstance().SoundMusic)
                    {
                        MusicOnOff();
                    }
                    vol1 = 0.0f;
                }
                else
                {
                    if (!ZENMEZOStorage.GetInstance().SoundMusic)
                    {
                        MusicOnOff();
                    }
                }

                PlayerPrefs.SetFloat("sound_bgm", vol1);
                _MusicSlide.fillAmount = vol1;
                // When music ended up off, MusicOnOff has already pushed 0, so the level is only
                // saved and shown.
                if (ZENMEZOStorage.GetInstance().SoundMusic)
                {
                    ZENMEZOGame.GetInstance().GetSoundManager().MusicVolume(vol1);
                }
                break;
            case 2: // effect
                float vol2 = PlayerPrefs.GetFloat("sound_effect", 0.6f);
                vol2 -= 0.1f;

                if (vol2 <= 0.0f || (vol2 > 0.0f && vol2 < 0.1f))
                {
                    if (ZENMEZOStorage.GetInstance().SoundEffect)
                    {
                        SFXOnOff();
                    }
                    vol2 = 0.0f;
                }
                else
                {
                    if (!ZENMEZOStorage.GetInstance().SoundEffect)
                    {
                        SFXOnOff();
                    }
                }

                PlayerPrefs.SetFloat("sound_effect", vol2);
                _SoundSlide.fillAmount = vol2;
                if (ZENMEZOStorage.GetInstance().SoundEffect)
                {
                    ZENMEZOGame.GetInstance().GetSoundManager().EffectsVolumn = vol2;
                }
                break;
            case 3: // talk
                float vol3 = PlayerPrefs.GetFloat("sound_talk", 0.8f);
                vol3 -= 0.1f;

                // Talk volume has no on/off flag, so it just clamps at 0.
                if (vol3 <= 0.0f)
                {
                    vol3 = 0.0f;
                }
                PlayerPrefs.SetFloat("sound_talk", vol3);
                break;
        }
    }
    /// <summary>
    /// Each of the three panel buttons finds "CanvasMain" and calls the matching method on the
    /// scene component picked by the active scene name. With no such object, or a scene not listed,
    /// nothing happens.
    /// </summary>
    public void CloseButton()
    {
        GameObject obj = GameObject.Find("CanvasMain");
        if(obj != null)
        {
            if(SceneManager.GetActiveScene().name.Equals("ZENMEZOLogin") == true)
            {
                var scene = obj.GetComponent<ZENMEZOSceneLogin>();
                scene.CloseSettingsButton();
            }
            else if(SceneManager.GetActiveScene().name.Equals("ZENMEZOLobby") == true)
            {
                var scene = obj.GetComponent<ZENMEZOSceneLobby>();
                scene.CloseSettingsButton();
            }
            else if(SceneManager.GetActiveScene().name.Equals("ZENMEZOGame") == true)
            {
                var scene = obj.GetComponent<ZENMEZOSceneGame>();
                scene.CloseSettingsButton();
            }
        }
    }
    public void OtherButton()
    {
        GameObject obj = GameObject.Find("CanvasMain");
        if (obj != null)
        {
            if (SceneManager.GetActiveScene().name.Equals("ZENMEZOLogin") == true)
            {
                var scene = obj.GetComponent<ZENMEZOSceneLogin>();
                scene.OthersButton();
            }
            else if (SceneManager.GetActiveScene().name.Equals("ZENMEZOLobby") == true)
            {
                var scene = obj.GetComponent<ZENMEZOSceneLobby>();
                scene.OthersButton();
            }
            else if (SceneManager.GetActiveScene().name.Equals("ZENMEZOGame") == true)
            {
                var scene = obj.GetComponent<ZENMEZOSceneGame>();
                scene.OthersButton();
            }
        }
    }
    /// <summary>
    /// Logout is forwarded only in the lobby scene; elsewhere the button does nothing.
    /// </summary>
    public void LogoutButton()
    {
        GameObject obj = GameObject.Find("CanvasMain");
        if(obj != null)
        {
            if (SceneManager.GetActiveScene().name.Equals("ZENMEZOLobby") == true)
            {
                var scene = obj.GetComponent<ZENMEZOSceneLobby>();
                scene.BackToLoginButton();
            }
        }
    }
}
