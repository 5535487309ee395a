/*
 * A room-creation panel. Open finds or instantiates the panel, and PostOpen fills its option lists
 * from CreateRoomData and restores earlier choices from PlayerPrefs. Toggle callbacks update the
 * private fields _ColorIndex, _ModeIndex and _Spectator, and some of them save these fields back
 * to PlayerPrefs. SendCreateRoom reads the saved option indices and sends the request over the
 * remote packet, first asking for confirmation in a dialog for password or closed-spectator rooms.
 * It then logs each choice as an event and destroys the panel. PostOpen must run before any
 * handler, because it sets _Mode, which picks the title and point sprites and chooses between the
 * point list and the bet list.
 */
using UnityEngine;
using UnityEngine.UI;

public class MHOUICreateRoom : MonoBehaviour
{

    [SerializeField]
    GameObject _TimeChoice, _AdditionalTimeChoice, _RoundChoice, _PointChoice, _SpectatorToggle;
    [SerializeField]
    Text _ChipTxt;
    [SerializeField]
    GameObject _ColorChoice;
    [SerializeField]
    Toggle _BlackToggle, _WhiteToggle, _PasswordToggle;
    [SerializeField]
    InputField _PasswordText;
    [SerializeField]
    GameObject _ModeChoice;
    [SerializeField]
    Image _Title;
    [SerializeField]
    Sprite[] _TitleList;
    [SerializeField]
    Image _PointImage;
    [SerializeField]
    Sprite[] _PointList;

    [SerializeField]
    GameObject _Block;

    /// <summary>
    /// Both stay -1 until PostOpen sets them. SendCreateRoom indexes a two-entry array with _Mode,
    /// so _Mode must be 0 or 1 by then.
    /// </summary>
    private int _Slot = -1;
    private int _Mode = -1;

    /// <summary>
    /// _Spectator is the inverse of the spectator toggle: it is 1 while the toggle is off and 0
    /// while it is on, and it also indexes the two-entry spectator_mode array. _ModeIndex starts at
    /// 0 and tracks the room type chosen in _ModeChoice.
    /// </summary>
    private int _Spectator, _ColorIndex, _ModeIndex;

    private enum RoomType
    {
        NORMAL,
        EVENT,
        MAX
    }

    /// <summary>
    /// Reuses an object already named UICreateRoom if one exists, otherwise loads the canvas
    /// prefab. The rename is needed so that path lookups such as the OK-button Find in PostOpen
    /// resolve to this object. Close destroys the object, so the next Open instantiates it again.
    /// </summary>
    public static void Open(int slot, int mode)
    {
        string prefabName = "UICreateRoom";
        GameObject obj = GameObject.Find(prefabName);

        if (obj == null)
        {
            obj = Instantiate(Resources.Load("ZENMEZO/Prefabs/CanvasCreateRoom")) as GameObject;
            obj.name = prefabName;
        }

        obj.GetComponent<MHOUICreateRoom>().PostOpen(slot, mode);
    }

    private void PostOpen(int slot, int mode)
    {
        _Slot = slot;
        _Mode = mode;

        // mode indexes both sprite arrays, so each array needs an entry for every mode passed to
        // Open.
        _Title.sprite = _TitleList[mode];
        _Title.SetNativeSize();
        _PointImage.sprite = _PointList[mode];
        _PointImage.SetNativeSize();

        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.BOARD_SWAP);
        gameObject.SetActive(true);

        ZENMEZOHelper.ShowBlock(_Block);

        // Only users whose permission list contains "gm" see the room-type choice. Everyone else
        // keeps _ModeIndex at 0.
        if (!ZENMEZOGame.GetInstance().UserPerm.Contains("gm"))
        {
            _ModeChoice.SetActive(false);
        }

        _BlackToggle.animator.SetBool("IsOn", true);

        // When nothing has been saved, spectators default to 1 (toggle off) and the colour
        // defaults to child 0.
        _Spectator = PlayerPrefs.GetInt("RoomSpectator", 1);
        _ColorIndex = PlayerPrefs.GetInt("RoomColor", 0);

        // Each key passed here matches the PlayerPrefs key that SendCreateRoom later reads its
        // option index from.
        _TimeChoice.GetComponent<ZENMEZOCreateRoomOptionSetup>().InstantiateChild(ZENMEZOGame.GetInstance().CreateRoomData.Time, "RoomTime", " นาที");
        _AdditionalTimeChoice.GetComponent<ZENMEZOCreateRoomOptionSetup>().InstantiateChild(ZENMEZOGame.GetInstance().CreateRoomData.TimeAdd, "RoomAddTime", " วินาที");
        _RoundChoice.GetComponent<ZENMEZOCreateRoomOptionSetup>().InstantiateChild(ZENMEZOGame.GetInstance().CreateRoomData.Round, "RoomRound", " เกม");
        // Mode 0 offers Point values under the RoomPoint key. Any other mode offers Bet values
        // under RoomBet, with no suffix.
        _PointChoice.GetComponent<ZENMEZOCreateRoomOptionSetup>().InstantiateChild(_Mode == 0 ? ZENMEZOGame.GetInstance().CreateRoomData.Point : ZENMEZOGame.GetInstance().CreateRoomData.Bet, _Mode == 0 ? "RoomPoint" : "RoomBet", null);
        // The displayed chip charge is ChipCharge at the saved round index; for example, a saved
        // RoomRound of 2 shows ChipCharge[2]. The text is set only here.
        _ChipTxt.text = ZENMEZOGame.GetInstance().CreateRoomData.ChipCharge[PlayerPrefs.GetInt("RoomRound", 0)].ToString();

        // A saved 1 (spectators allowed) shows the toggle off, and a saved 0 shows it on.
        _SpectatorToggle.GetComponent<Toggle>().isOn = _Spectator == 1 ? false : true;

        // The saved colour is a child index within _ColorChoice, so it must be below that object's
        // child count.
        _ColorChoice.transform.GetChild(_ColorIndex).GetComponent<Toggle>().isOn = true;

        ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("UICreateRoom/Main/ButtonOk"), 0, 0);
    }

    public void Close()
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK_BACK);
        ZENMEZOHelper.HideBlock(_Block);
        // Destroy is deferred until the end of the frame, so the focus change below still runs and
        // moves selection back to the room list.
        Destroy(this.gameObject);

        ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("CanvasRoom/Background/ListRoom/room"), 0, 0);
    }

    /// <summary>
    /// Mode 0 unlocks the password and colour toggles. Mode 1 forces the password on, focuses the
    /// field and locks those toggles. Any other value changes nothing.
    /// </summary>
    public void SetUIByMode()
    {
        if (_ModeIndex == 0)
        {
            _PasswordToggle.interactable = true;
            _BlackToggle.interactable = true;
            _WhiteToggle.interactable = true;
        }
        else if (_ModeIndex == 1)
        {
            if (!_PasswordToggle.isOn)
            {
                _PasswordToggle.isOn = true;
            }
            _PasswordText.ActivateInputField();

            _PasswordToggle.interactable = false;
            _BlackToggle.interactable = false;
            _WhiteToggle.interactable = false;
        }
    }

    public void SelectColor(int index)
    {
        // The index is adopted and saved only when it differs and its toggle is on. The callback
        // that fires when a toggle switches off therefore leaves the saved colour alone.
        if (_ColorIndex != index)
        {
            if (_ColorChoice.transform.GetChild(index).GetComponent<Toggle>().isOn)
            {
                _ColorIndex = index;
                PlayerPrefs.SetInt("RoomColor", index);
            }
        }

        // The animator's IsOn parameter follows the toggle's state whether or not the selection
        // changed.
        if (_ColorChoice.transform.GetChild(index).GetComponent<Toggle>().isOn)
        {
            _ColorChoice.transform.GetChild(index).GetComponent<Toggle>().animator.SetBool("IsOn", true);
        }
        else
        {
            _ColorChoice.transform.GetChild(index).GetComponent<Toggle>().animator.SetBool("IsOn", false);
        }
    }

    public void SetPasswordField(Toggle obj)
    {
        // When the field is non-interactable, SendCreateRoom sends an empty password even if the
        // field still holds text.
        if (obj.isOn)
        {
            _PasswordText.interactable = true;
            _PasswordText.ActivateInputField();
        }
        else
        {
            _PasswordText.interactable = false;
        }
    }

    public void SetSpectator(Toggle obj)
    {
        // On means spectators are closed, stored as 0; off stores 1. The value persists under
        // RoomSpectator for the next time the panel opens.
        if (obj.isOn)
        {
            _Spectator = 0;
        }
        else
        {
            _Spectator = 1;
        }

        PlayerPrefs.SetInt("RoomSpectator", _Spectator);
    }

    public void SelectMode(int index)
    {
        // Like SelectColor, this ignores repeated and switch-off callbacks. The mode is not saved,
        // so every opening starts at mode 0.
        if (_ModeIndex != index)
        {
            if (_ModeChoice.transform.GetChild(index).GetComponent<Toggle>().isOn)
            {
                _ModeIndex = index;
                SetUIByMode();
            }
        }
    }

    public void SendCreateRoom()
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);

        // Mode 1 rooms require a password. The method returns early and the panel stays open so
        // the player can enter one.
        if (_ModeIndex == 1 && string.IsNullOrEmpty(_PasswordText.text))
        {
            ZENMEZOGame.GetInstance().ShowNotify("ห้องประเภทนี้จำเป็นต้องมีรหัสผ่าน");
            return;
        }

        // The indices come from PlayerPrefs, not from the UI; the defaults are 1, 3, 0 and 0 when
        // nothing has been saved.
        int time_index = PlayerPrefs.GetInt("RoomTime", 1);
        int time_add_index = PlayerPrefs.GetInt("RoomAddTime", 3);
        int round_index = PlayerPrefs.GetInt("RoomRound", 0);
        // _Mode decides whether this index refers to the Point array or the Bet array, both here
        // and in the Point event below.
        int point_index = _Mode == 0 ? PlayerPrefs.GetInt("RoomPoint", 0) : PlayerPrefs.GetInt("RoomBet", 0);

        Remote remote = GameNetwork.GetInstance().GetRemote<Remote>();

        if (remote != null)
        {
            // The combined case of a password plus closed spectators must be tested first, or it
            // would fall into the password-only branch. Each dialog's OK sends the request;
            // otherwise it is sent at once. For example, mode 0 with password "ab" and _Spectator
            // 1 takes the second branch. Mode 1 with _Spectator 0 takes the third branch, and mode
            // 1 with _Spectator 1 sends directly.
            if (_ModeIndex == 0 && !string.IsNullOrEmpty(_PasswordText.text) && _Spectator == 0)
            {
                ZENMEZOGame.GetInstance().ShowDialog(
                "สร้างห้องมีพาสเวิร์ดและปิดการเข้าชม",
                "ต้องใช้ 500 เหรียญเงิน\nท่านต้องการสร้างมั้ยคะ?",
                () => { remote.GetPacket().SendUserCreateRoom(_Slot, 0, time_index, time_add_index, round_index, point_index, _Spectator, _ColorIndex, _ModeIndex, _PasswordText.interactable ? _PasswordText.text : string.Empty, _Mode); },
                null,
                MHOUIDialog.Type.OK_CANCEL
                );
            }
            else if (_ModeIndex == 0 && !string.IsNullOrEmpty(_PasswordText.text))
            {
                ZENMEZOGame.GetInstance().ShowDialog(
                "สร้างห้องมีพาสเวิร์ด",
                "ต้องใช้ 250 เหรียญเงิน\nท่านต้องการสร้างมั้ยคะ?",
                () => { remote.GetPacket().SendUserCreateRoom(_Slot, 0, time_index, time_add_index, round_index, point_index, _Spectator, _ColorIndex, _ModeIndex, _PasswordText.interactable ? _PasswordText.text : string.Empty, _Mode); },
                null,
                MHOUIDialog.Type.OK_CANCEL
                );
            }
            else if (_Spectator == 0)
            {
                ZENMEZOGame.GetInstance().ShowDialog(
                "สร้างห้องปิดการเข้าชม",
                "ต้องใช้ 250 เหรียญเงิน\nท่านต้องการสร้างมั้ยคะ?",
                () => { remote.GetPacket().SendUserCreateRoom(_Slot, 0, time_index, time_add_index, round_index, point_index, _Spectator, _ColorIndex, _ModeIndex, _PasswordText.interactable ? _PasswordText.text : string.Empty, _Mode); },
                null,
                MHOUIDialog.Type.OK_CANCEL
                );
            }
            else
            {
                remote.GetPacket().SendUserCreateRoom(_Slot, 0, time_index, time_add_index, round_index, point_index, _Spectator, _ColorIndex, _ModeIndex, _PasswordText.interactable ? _PasswordText.text : string.Empty, _Mode);
            }
        }

        // Both arrays are indexed directly: _Spectator 0 logs Close and 1 logs Open, while _Mode 0
        // logs Normal and 1 logs Sian.
        string[] spectator_mode = { "Close", "Open" };
        string[] modes = { "Normal", "Sian" };

        // These events are logged whether the request was sent, is still waiting on a confirm
        // dialog, or was skipped because remote was null.
        GATrackerController.SendEvent("CreateRoom", "GameTime", ZENMEZOGame.GetInstance().CreateRoomData.Time[time_index].ToString(), 0);
        GATrackerController.SendEvent("CreateRoom", "TimePerStep", ZENMEZOGame.GetInstance().CreateRoomData.TimeAdd[time_add_index].ToString(), 0);
        GATrackerController.SendEvent("CreateRoom", "Round", ZENMEZOGame.GetInstance().CreateRoomData.Round[round_index].ToString(), 0);
        GATrackerController.SendEvent("CreateRoom", "Point", _Mode == 0 ? ZENMEZOGame.GetInstance().CreateRoomData.Point[point_index].ToString() : ZENMEZOGame.GetInstance().CreateRoomData.Bet[point_index].ToString(), 0);
        GATrackerController.SendEvent("CreateRoom", "Spectator", spectator_mode[_Spectator], 0);
        GATrackerController.SendEvent("CreateRoom", "Mode", modes[_Mode], 0);

        // The panel is destroyed here even while a confirm dialog is still waiting for an answer.
        ZENMEZOHelper.HideBlock(_Block);
        Destroy(this.gameObject);

        ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("CanvasRoom/Background/ListRoom/room"), 0, 0);
    }
}
