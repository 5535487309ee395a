/*
 * Drives one room tile in a room list. Init fills the tile's texts, sprites and lock and aura
 * objects from a room record, or shows an empty numbered slot when the record is null. The Update
 * methods later patch single fields in place, and RoomButton decides on click whether to join,
 * open the join dialog, open room creation or show a notice. Slots below 3 are handled apart
 * throughout: they use the event backgrounds, show the aura, and show a spectator count instead of
 * a chip amount.
 */
using UnityEngine;
using UnityEngine.UI;

public class MHOUIRoomChild : MonoBehaviour
{
    [SerializeField]
    private Text _SlotNumber;

    [SerializeField]
    private Text _Name;

    [SerializeField]
    private Image _Image;

    [SerializeField]
    private Text _Rank;

    [SerializeField]
    private Text _ChipUse;

    [SerializeField]
    private Text _Time;

    [SerializeField]
    private Text _Round;

    [SerializeField]
    private Image _Status;

    [SerializeField]
    private GameObject _Lock;

    [SerializeField]
    private GameObject _Aura;

    /// <summary>
    /// Indexed by room status; the same index picks from both background lists.
    /// </summary>
    [SerializeField]
    private Sprite[] _StatusList;

    /// <summary>
    /// Index 3 of this list and of the event list is the empty-slot background.
    /// </summary>
    [SerializeField]
    private Sprite[] _RoomBGList;

    [SerializeField]
    private Sprite[] _RoomBGEventList;

    private ZENMEZORoom.RoomData_ _Roomdata;

    /// <summary>
    /// Stays -1 until Init runs; RoomButton treats -1 like a missing room.
    /// </summary>
    private int _Slot = -1;

    private int _Mode = -1;

    public void Init(int slot, ZENMEZORoom.RoomData_ data, int mode)
    {
        _Slot = slot;
        _Mode = mode;
        _Roomdata = data;
        if (data != null)
        {
            _SlotNumber.gameObject.SetActive(false);
            _Name.gameObject.SetActive(true);
            _Image.gameObject.SetActive(true);
            _Rank.gameObject.SetActive(true);
            _Lock.gameObject.SetActive(data.password);
            _ChipUse.gameObject.SetActive(true);
            _Time.gameObject.SetActive(true);
            _Round.gameObject.SetActive(true);
            _Status.gameObject.SetActive(true);
            // The normal list is used only for type 0 rooms in slots 3 and up; event rooms and
            // slots 0–2 use the event list.
            GetComponent<Image>().sprite = (_Roomdata.type == 0 && slot >= 3) ? _RoomBGList[data.status] : _RoomBGEventList[data.status];
            _Status.GetComponent<Image>().sprite = _StatusList[data.status];
            if (slot < 3)
            {
                _Aura.SetActive(true);
            }

            _Name.text = data.owner_name;
            _Image.sprite = ZENMEZOGame.GetInstance().GetPlayerImage(data.owner_login_type, data.owner_username, data.owner_line_url);
            // Mode 0 shows the owner's rank and mode 1 shows the pot; any other mode leaves the
            // previous text.
            if (_Mode == 0)
            {
                _Rank.text = data.owner_rank;
            }
            else if (_Mode == 1)
            {
                _Rank.text = "เงินกองกลาง " + ZENMEZOHelper.ChipText(data.stackchip);
            }

            // The chip field is reused: slots 3 and up show a chip amount, lower slots show the
            // spectator count.
            if (slot >= 3)
            {
                if (_Mode == 0)
                {
                    // Mode 0 derives the stake from the round count, e.g. 5 rounds gives
                    // ChipText(1000).
                    _ChipUse.text = ZENMEZOHelper.ChipText(data.round * 200);
                }
                else if (_Mode == 1)
                {
                    _ChipUse.text = ZENMEZOHelper.ChipText(data.chip_use);
                }
            }
            else
            {
                _ChipUse.text = data.spect.ToString();
            }

            // Integer division drops leftover seconds, so 90 shows "1:00" and 300 shows "5:00".
            _Time.text = (data.time / 60).ToString() + ":00";
            _Round.text = data.board_round + "/" + data.round;
        }
        else
        {
            _Name.gameObject.SetActive(false);
            _Image.gameObject.SetActive(false);
            _Rank.gameObject.SetActive(false);
            _Lock.gameObject.SetActive(false);
            _ChipUse.gameObject.SetActive(false);
            _Time.gameObject.SetActive(false);
            _Round.gameObject.SetActive(false);
            _Status.gameObject.SetActive(false);
            _Aura.SetActive(false);
            if (slot >= 3)
            {
                _SlotNumber.gameObject.SetActive(true);
                GetComponent<Image>().sprite = _RoomBGList[3];
            }
            else
            {
                GetComponent<Image>().sprite = _RoomBGEventList[3];
            }

            // Shows the one-based slot padded to three digits, e.g. slot 7 shows "008".
            _SlotNumber.text = (_Slot + 1).ToString().PadLeft(3, '0');
        }
    }

    public void UpdateRoomInfo(int status)
    {
        // Uses the same background rule as Init, so it needs the room record stored by Init.
        GetComponent<Image>().sprite = (_Roomdata.type == 0 && _Slot >= 3) ? _RoomBGList[status] : _RoomBGEventList[status];
        _Status.GetComponent<Image>().sprite = _StatusList[status];
    }

    public void UpdateRoomSpectator(int count)
    {
        // Writes into the chip field, which shows spectators for slots below 3.
        _ChipUse.text = count.ToString();
    }

    public void UpdateRoomBoardRound(int round)
    {
        _Round.text = round + "/" + _Roomdata.round;
    }

    public void UpdateRoomChipStack(int chipstack)
    {
        _Rank.text = "เงินกองกลาง " + ZENMEZOHelper.ChipText(chipstack);
    }

    public void RoomButton()
    {
        // Clicks do nothing outside the lobby scene, when CanvasMain is missing, or while the
        // lobby has buttons disabled.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOLobby"))
        {
            ZENMEZOSceneLobby zenmezoSceneLobby;
            GameObject obj = GameObject.Find("CanvasMain");
            if (obj != null)
            {
                zenmezoSceneLobby = obj.GetComponent<ZENMEZOSceneLobby>();
                if (!zenmezoSceneLobby.ButtonEnable)
                {
                    return;
                }
            }
            else
            {
                return;
            }
        }
        else
        {
            return;
        }

        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);
        // A tile with no record, or one never initialised, falls to the empty-slot branch.
        if (_Roomdata != null && _Slot != -1)
        {
            bool isEvent = _Roomdata.type == 1;
            // Normal rooms in status 0 or 1 are joined directly unless password-protected; other
            // statuses do nothing.
            if (!isEvent)
            {
                if (_Roomdata.status == 0)
                {
                    if (!_Roomdata.password)
                    {
                        JoinRoom();
                        return;
                    }
                    else
                    {
                        MHOUIJoinRoom.Open(_Slot, isEvent, _Mode);
                    }

                    return;
                }

                if (_Roomdata.status == 1)
                {
                    if (!_Roomdata.password)
                    {
                        JoinRoom();
                    }
                    else
                    {
                        MHOUIJoinRoom.Open(_Slot, isEvent, _Mode);
                    }

                    return;
                }
            }
            else
            {
                // Event rooms reverse this: status 0 always opens the join dialog and status 1
                // joins directly, whatever the password flag.
                if (_Roomdata.status == 0)
                {
                    MHOUIJoinRoom.Open(_Slot, isEvent, _Mode);
                    return;
                }

                if (_Roomdata.status == 1)
                {
                    JoinRoom();
                    return;
                }
            }
        }
        else
        {
            // Empty slots 3 and up open room creation; empty featured slots 0–2 only show a
            // notice.
            if (_Slot >= 3)
            {
                MHOUICreateRoom.Open(_Slot, _Mode);
                return;
            }

            ZENMEZOGame.GetInstance().ShowDialog("<color=yellow>รอชมคู่เดือด!!</color>");
        }
    }

    /// <summary>
    /// Sends a join request with step 0 and then installs a callback that raises the step and
    /// resends, so each invocation of CallbackRequestDialog repeats the request with step 1, 2 and
    /// so on.
    /// </summary>
    private void JoinRoom()
    {
        Remote remote = GameNetwork.GetInstance().GetRemote<Remote>();
        if (remote != null)
        {
            ZENMEZOGame.GetInstance().JoinRoomAcceptStep = 0;
            // Cleared before sending so a callback left from an earlier request cannot run against
            // this one.
            ZENMEZOGame.GetInstance().CallbackRequestDialog = null;
            remote.GetPacket().SendUserJoinRoom(_Slot, string.Empty, -1, 0, _Mode);
            ZENMEZOGame.GetInstance().CallbackRequestDialog = () =>
            {
                ZENMEZOGame.GetInstance().JoinRoomAcceptStep++;
                remote.GetPacket().SendUserJoinRoom(_Slot, string.Empty, -1, ZENMEZOGame.GetInstance().JoinRoomAcceptStep, _Mode);
            };
        }
    }
}
