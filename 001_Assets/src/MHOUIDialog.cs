/*
 * A modal dialog whose layout depends on a Type. SetProperty stores the OK and cancel callbacks
 * together with the type, and ShowDialog then fills the text, positions the buttons and shows the
 * panel. SetProperty must therefore come first, otherwise _Type stays at its default of OK. Button
 * handlers run the stored callback if one is set, then Close destroys the dialog and moves
 * selection focus to a control chosen by the active scene and by which panels currently exist.
 * Some handlers instead open a follow-up dialog or hand off to the lobby scene or the shop.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MHOUIDialog : MonoBehaviour
{
    [SerializeField]
    Text _TextHead, _Text;
    [SerializeField]
    GameObject _Block;
    [SerializeField]
    RectTransform _OKButton, _CancelButton;
    [SerializeField]
    Sprite _EnergyShopButton;
    [SerializeField]
    GameObject _BuyTime, _Stamp;
    [SerializeField]
    Text _Text2;
    [SerializeField]
    GameObject _NotEnoughEnergy;
    [SerializeField]
    Text _SianCount;
    [SerializeField]
    GameObject _SpectatorInfo;

    /// <summary>
    /// Either callback may be null, and the handlers check for null before calling.
    /// </summary>
    private System.Action _OkAction, _CancelAction;

    private Type _Type;
    public enum Type
    {
        OK,
        OK_CANCEL,
        NOT_ENOUGH_ENERGY,
        BUY_TIME,
        BUY_TIME_NO_GOLD,
        SPECTATOR_INFO
    }

    public void ShowDialog(string msg_head, string message)
    {
        // An empty or null heading hides the title object instead of setting its text.
        if (string.IsNullOrEmpty(msg_head))
        {
            _TextHead.gameObject.SetActive(false);
        }
        else
        {
            _TextHead.text = msg_head;
        }

        _Text.text = message;

        // OK_x stays 0 for single-button types, which centres OK, while OK_CANCEL places OK at x
        // 121 and Cancel at -121. Both buttons take the OK button's current Y, except that
        // BUY_TIME_NO_GOLD moves OK to -180.
        float OK_x = 0;
        float CancelButtonY = _OKButton.anchoredPosition.y;
        float OkButtonY = _OKButton.anchoredPosition.y;

        if(_Type == Type.OK_CANCEL)
        {
            OK_x = 121;
        }
        else if(_Type == Type.NOT_ENOUGH_ENERGY)
        {
            // Hides both texts and the OK button's parent, then shows the energy panel. The count
            // uses the "n0" format, so 12345 shows as 12,345 under an English culture.
            _TextHead.gameObject.SetActive(false);
            _Text.gameObject.SetActive(false);
            _OKButton.parent.gameObject.SetActive(false);
            _NotEnoughEnergy.gameObject.SetActive(true);

            _SianCount.text = "เล่นอยู่ "+ ZENMEZOGame.GetInstance().SianCount.ToString("n0") + " คน";
        }
        else if(_Type == Type.SPECTATOR_INFO)
        {
            _TextHead.gameObject.SetActive(false);
            _Text.gameObject.SetActive(false);
            _OKButton.parent.gameObject.SetActive(false);
            _SpectatorInfo.gameObject.SetActive(true);
        }
        else if(_Type == Type.BUY_TIME || _Type == Type.BUY_TIME_NO_GOLD)
        {
            _TextHead.gameObject.SetActive(false);
            _Text.gameObject.SetActive(false);
            _BuyTime.SetActive(true);

            // Without enough stamps, the stamp graphic is hidden and the OK button switches to the
            // energy-shop sprite at its native size.
            if (_Type == Type.BUY_TIME_NO_GOLD)
            {
                _Stamp.SetActive(false);
                OkButtonY = -180;
                _Text2.text = "คุณมีแสตมป์ไม่เพียงพอ\nไม่สามารถต่อเวลาเพิ่มได้";
                _OKButton.GetComponent<Image>().sprite = _EnergyShopButton;
                _OKButton.GetComponent<Image>().SetNativeSize();
            }
        }

        _OKButton.anchoredPosition = new Vector2(OK_x, OkButtonY);
        _CancelButton.anchoredPosition = new Vector2(-OK_x, CancelButtonY);

        // Cancel is shown only for OK_CANCEL.
        _CancelButton.gameObject.SetActive(_Type == Type.OK_CANCEL);

        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.BOARD_SWAP);
        gameObject.SetActive(true);

        ZENMEZOHelper.ShowBlock(_Block);

        // Focus is found by scene path, which depends on the dialog living under an object named
        // CanvasDialog.
        ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("CanvasDialog/Background/Btn/OK"), 0, 0);
    }

    public void CancelButton()
    {
        if(_CancelAction != null)
        {
            _CancelAction();
        }

        Close();
    }

    /// <summary>
    /// Behaves exactly like CancelButton: it runs the cancel callback, if any, and then closes.
    /// </summary>
    public void CloseButton()
    {
        if (_CancelAction != null)
        {
            _CancelAction();
        }

        Close();
    }

    /// <summary>
    /// The callback runs before Close, so any dialog it opens appears while this one still exists.
    /// </summary>
    public void OkButton()
    {
        if(_OkAction != null)
        {
            _OkAction();
        }

        Close();
    }

    public void GoShopButton()
    {
        MHOUIShop.Open((int)MHOUIShop.ShopMode.MODE_ENERGY);
        Close();
    }

    public void FreeChipButton()
    {
        GameObject obj = GameObject.Find("CanvasMain");

        if (obj != null)
        {
            // Forwards to the lobby component only when the lobby scene is active. In any other
            // scene the button just closes the dialog.
            if (SceneManager.GetActiveScene().name.Equals("ZENMEZOLobby"))
            {
                ZENMEZOSceneLobby scene_lobby = obj.GetComponent<ZENMEZOSceneLobby>();
                scene_lobby.FreeChipButton();
            }
        }

        Close();
    }

    public void SianModeButton()
    {
        GameObject obj = GameObject.Find("CanvasMain");

        if (obj != null)
        {
            if (SceneManager.GetActiveScene().name.Equals("ZENMEZOLobby"))
            {
                ZENMEZOSceneLobby scene_lobby = obj.GetComponent<ZENMEZOSceneLobby>();
                scene_lobby.SianModeButton();
            }
        }

        Close();
    }

    /// <summary>
    /// Asks for confirmation in a follow-up dialog whose OK sends mode 1; SpectatorChipButton sends
    /// mode 0 instead. This dialog then closes.
    /// </summary>
    public void SpectatorGoldButton()
    {
        ZENMEZOGame.GetInstance().ShowDialog(
            "ปิดไม่ให้เข้าชมการแข่งขัน!",
            "10 สแตมป์ระยะการใช้งาน 30 วัน สามารถ เปิด-ปิด ได้ตามต้องการ\nต้องการปิดหรือไม่?",
            () => { SendSpectatorConfirm(1); },
            null,
            MHOUIDialog.Type.OK_CANCEL
            );

        Close();
    }

    public void SpectatorChipButton()
    {
        ZENMEZOGame.GetInstance().ShowDialog(
            "ปิดไม่ให้เข้าชมการแข่งขัน!",
            "คุณจะเสียชิปทุกรอบที่เริ่มเกมตาม Elo ของคูณ\nต้องการปิดหรือไม่?",
            () => { SendSpectatorConfirm(0); },
            null,
            MHOUIDialog.Type.OK_CANCEL
            );

        Close();
    }

    private void SendSpectatorConfirm(int mode)
    {
        Remote remote = GameNetwork.GetInstance().GetRemote<Remote>();

        // When no remote is available, nothing is sent and no message appears.
        if (remote != null)
        {
            remote.GetPacket().SendUserSpectatorConfirm(mode);
        }
    }

    private void Close()
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK_BACK);
        // Destroy is deferred until the end of the frame, so the focus logic below still runs this
        // frame.
        Destroy(this.gameObject);
        ZENMEZOHelper.HideBlock(_Block);

        if (SceneManager.GetActiveScene().name.Equals("ZENMEZOLobby"))
        {
            GameObject shop_ui = GameObject.Find("UIShop");
            GameObject news_newsAndOffer = GameObject.Find("news(Clone)");

            // In the lobby, an open news panel takes focus first. Otherwise the play button takes
            // it, unless the shop is open, in which case focus is left unchanged.
            if (news_newsAndOffer != null)
            {
                ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("news(Clone)/mom/close"), 0, 0);
            }
            else if (shop_ui == null)
            {
                ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("CanvasMain/lobby/BtnUI/BtnPlay"), 0, 0);
            }
        }

        if (SceneManager.GetActiveScene().name.Equals("ZENMEZOLogin"))
        {
            GameObject first_login = GameObject.Find("CanvasFirstPlay");

            // In the login scene, focus goes to the guest button while the first-play canvas
            // exists, and to the play button otherwise.
            if(first_login != null)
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
    /// Must be called before ShowDialog, because ShowDialog chooses its layout from _Type.
    /// </summary>
    public void SetProperty(System.Action ok_action, System.Action cancel_action, Type type)
    {
        _OkAction = ok_action;
        _CancelAction = cancel_action;
        _Type = type;
    }
}
