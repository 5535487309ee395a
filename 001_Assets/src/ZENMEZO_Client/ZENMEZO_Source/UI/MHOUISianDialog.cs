/*
 * A reusable modal dialog whose layout is chosen by _Type, so SetProperty must run before
 * ShowDialog. BET mode shows a bet chooser. It combines a slider with buttons that step by 100,
 * bounded by _MinChip and a maximum capped by the user's balance. On OK it sends a challenge to
 * the user passed to SetUser. Close saves or clears the "SianBet" preference based on the toggle,
 * destroys the dialog and puts selection focus back on a control chosen by the active scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MHOUISianDialog : MonoBehaviour
{
    public enum Type
    {
        OK,
        OK_CANCEL,
        DETAILS,
        BET
    }
    [SerializeField]
    private Text _TextHead;
    [SerializeField]
    private Text _Text;
    [SerializeField]
    private GameObject _Details;
    [SerializeField]
    private GameObject _Block;
    [SerializeField]
    private RectTransform _OKButton;
    [SerializeField]
    private RectTransform _CancelButton;
    [SerializeField]
    private GameObject _Bet;
    [SerializeField]
    private Text _UserChipTxt;
    [SerializeField]
    private Text _MinChipTxt;
    [SerializeField]
    private Text _BetChipTxt;
    [SerializeField]
    private Text _MaxChipTxt;
    [SerializeField]
    private Toggle _SaveBet;
    [SerializeField]
    private Slider _BetTube;
    [SerializeField]
    private int _MinChip;
    [SerializeField]
    private int _MaxChip;
    [SerializeField]
    private int _RequireMultipleChip;
    /// <summary>
    /// The current bet. Every control that changes it clamps it into [_MinChip, _MaxChip].
    /// </summary>
    private int _BetChip;
    System.Action _OkAction;
    System.Action _CancelAction;    
    Type _Type;
    /// <summary>
    /// The challenge target. In BET mode, OK sends no request while this is null.
    /// </summary>
    private ZENMEZOGame.ObjectData _User;

    public void ShowDialog(string msg_head, string message)
    {
        // An empty heading hides the header text entirely.
        if (string.IsNullOrEmpty(msg_head))
        {
            _TextHead.gameObject.SetActive(false);
        }
        else
        {
            _TextHead.text = msg_head;
        }
        _Text.text = message;

        float off_x = 0;
        float new_y = _OKButton.anchoredPosition.y;
        float new_y2 = _OKButton.anchoredPosition.y;
        // OK_CANCEL shifts OK 121 units right and Cancel 121 units left. Every other type keeps OK
        // at x = 0 and hides Cancel.
        if (_Type == Type.OK_CANCEL)
        {
            off_x = 121;
        }
        else if (_Type == Type.DETAILS)
        {
            _TextHead.gameObject.SetActive(false);
            _Text.gameObject.SetActive(false);
            _Details.SetActive(true);
        }
        else if(_Type == Type.BET)
        {
            _TextHead.gameObject.SetActive(false);
            _Text.gameObject.SetActive(false);
            _Bet.SetActive(true);
            int chip = ZENMEZOGame.GetInstance().GetUser().Data.Chip;
            _UserChipTxt.text = chip >= 100000000 ? ZENMEZOHelper.ChipText(chip) : chip.ToString("n0");
            _MinChipTxt.text = _MinChip >= 100000000 ? ZENMEZOHelper.ChipText(_MinChip) : _MinChip.ToString("n0");
            // Caps the maximum so that max × _RequireMultipleChip does not exceed the balance.
            // With chip 12,345, multiple 10 and max 10,000, the check 100,000 > 12,345 sets max to
            // 1,234, and the next line rounds it down to 1,200.
            if (_MaxChip * _RequireMultipleChip > chip)
            {
                _MaxChip = chip / _RequireMultipleChip;
            }
            _MaxChip = _MaxChip - _MaxChip % 100;
            // A balance too small for the minimum raises max back to min, so the range is never
            // inverted and the slider collapses to a single value.
            if (_MaxChip < _MinChip)
            {
                _MaxChip = _MinChip;
            }
            _MaxChipTxt.text = _MaxChip >= 100000000 ? ZENMEZOHelper.ChipText(_MaxChip) : _MaxChip.ToString("n0");
            // The saved bet defaults to the minimum and is clamped into the current range, because
            // the range may have shrunk since it was saved.
            int saveBetChip = PlayerPrefs.GetInt("SianBet", _MinChip);
            if (saveBetChip < _MinChip)
            {
                saveBetChip = _MinChip;
            }
            else if (saveBetChip > _MaxChip)
            {
                saveBetChip = _MaxChip;
            }
            _BetChipTxt.text = saveBetChip >= 100000000 ? ZENMEZOHelper.ChipText(saveBetChip) : saveBetChip.ToString("n0");
            _BetChip = saveBetChip;
            // The "save bet" toggle starts checked only if a bet was saved before.
            _SaveBet.isOn = PlayerPrefs.HasKey("SianBet");
            _BetTube.minValue = _MinChip;
            _BetTube.maxValue = _MaxChip;
        }
        _OKButton.anchoredPosition = new Vector2(off_x, new_y);
        _CancelButton.anchoredPosition = new Vector2(-off_x, new_y2);
        _CancelButton.gameObject.SetActive(_Type == Type.OK_CANCEL);
        
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.BOARD_SWAP);

        gameObject.SetActive(true);
        ZENMEZOHelper.ShowBlock(_Block);
        ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("CanvasDialog/Background/Btn/OK"), 0, 0);
    }

    /// <summary>
    /// Pushes _BetChip into the slider. ShowDialog sets only the slider's bounds, not its value.
    /// </summary>
    public void UpdateBetValue()
    {
        _BetTube.value = _BetChip;
    }

    public void ReduceButton()
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);
        // Steps down by 100 and stops at the minimum; AddButton mirrors this at the maximum.
        _BetChip -= 100;
        if (_BetChip < _MinChip)
        {
            _BetChip = _MinChip;
        }
        _BetChipTxt.text = _BetChip >= 100000000 ? ZENMEZOHelper.ChipText(_BetChip) : _BetChip.ToString("n0");
        _BetTube.value = _BetChip;
    }

    public void AddButton()
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);
        _BetChip += 100;
        if (_BetChip > _MaxChip)
        {
            _BetChip = _MaxChip;
        }
        _BetChipTxt.text = _BetChip >= 100000000 ? ZENMEZOHelper.ChipText(_BetChip) : _BetChip.ToString("n0");
        _BetTube.value = _BetChip;
    }

    public void ChangeBetValue()
    {
        // Calls that arrive while the component is inactive or disabled, such as before ShowDialog
        // activates the object, leave _BetChip and the sound untouched.
        if (!isActiveAndEnabled)
            return;

        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);
        // The slider value is floored and then rounded down to a multiple of 100, so 2,379.6
        // becomes 2,379 and then 2,300 before clamping.
        _BetChip = Mathf.FloorToInt(_BetTube.value);
        _BetChip = _BetChip - _BetChip % 100;
        
        if (_BetChip < _MinChip)
        {
            _BetChip = _MinChip;
        }
        else if (_BetChip > _MaxChip)
        {
            _BetChip = _MaxChip;
        }
        _BetChipTxt.text = _BetChip >= 100000000 ? ZENMEZOHelper.ChipText(_BetChip) : _BetChip.ToString("n0");
    }

    public void CancelButton()
    {
        // Cancel and the close button both run the cancel callback before closing.
        if (_CancelAction != null)
            _CancelAction.Invoke();
        Close();
    }
    
    public void CloseButton()
    {
        if (_CancelAction != null)
            _CancelAction.Invoke();
        Close();
    }

    public void OkButton()
    {
        // The OK callback runs before the bet request and before Close.
        if (_OkAction != null)
            _OkAction.Invoke();
        if (_Type == Type.BET)
        {
            Remote remote = GameNetwork.GetInstance().GetRemote<Remote>();
            // Without a remote or a target user the request is skipped, but the dialog still
            // closes.
            if (remote != null && _User != null)
            {
                remote.GetPacket().SendRequestChallengeSian(_User.UserID, _BetChip);
            }
        }
        Close();
    }

    private void Close()
    {
        // The bet is persisted on every close of a BET dialog, including cancel. With the toggle
        // off the key is deleted, so the next dialog starts at the minimum.
        if(_Type == Type.BET)
        {
            if(_SaveBet.isOn)
            {
                PlayerPrefs.SetInt("SianBet", _BetChip);
            }
            else
            {
                PlayerPrefs.DeleteKey("SianBet");
            }
        }
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK_BACK);
        Destroy(gameObject);
        ZENMEZOHelper.HideBlock(_Block);

        // In the lobby, focus goes to the news close button if news is open. Otherwise it goes to
        // the play button, but only when the shop is not open.
        if(SceneManager.GetActiveScene().name.Equals("ZENMEZOLobby"))
        {
            GameObject shop = GameObject.Find("UIShop");
            GameObject ui_news = GameObject.Find("news(Clone)");
            if (ui_news != null)
            {
                ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("news(Clone)/mom/close"), 0, 0);
            }
            else if (shop == null)
            {
                ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("CanvasMain/lobby/BtnUI/BtnPlay"), 0, 0);
            }
        }

        // On the login scene, focus goes to the first-play guest button if that canvas exists,
        // otherwise to the login play button.
        if (SceneManager.GetActiveScene().name.Equals("ZENMEZOLogin"))
        {
            GameObject first_play = GameObject.Find("CanvasFirstPlay");
            if (first_play != null)
            {
                ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("CanvasFirstPlay/Background/guest"), 0, 0);
            }
            else
            {
                ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("CanvasMain/Login/bg_ui/BtnPlay"), 0, 0);
            }
        }
    }

    /// <summary>
    /// Must be called before ShowDialog, because ShowDialog lays itself out by the type stored
    /// here.
    /// </summary>
    public void SetProperty(System.Action ok_action,System.Action cancel_action,Type type)
    {
        _OkAction = ok_action;
        _CancelAction = cancel_action;
        _Type = type;
    }

    public void SetUser(ZENMEZOGame.ObjectData user)
    {
        _User = user;
    }
}
