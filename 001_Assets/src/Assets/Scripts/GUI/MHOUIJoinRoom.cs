/*
 * Collects what is needed to join a room and sends the join request. Open reuses or creates the
 * named canvas, and PostOpen stores the room slot and mode before SetUI picks the normal password
 * page or the event page. On the event page the player can pick a color with two toggles.
 * SendJoinRoom builds the password and color for the chosen join type and installs a callback that
 * repeats the request with a rising step number.
 */
using UnityEngine;
using UnityEngine.UI;

public class MHOUIJoinRoom : MonoBehaviour
{
    /// <summary>
    /// Values match the int passed to SendJoinRoom; EVENT_SPECTATOR needs no password.
    /// </summary>
    private enum JoinType { NORMAL = 0, EVENT_SPECTATOR, EVENT_PLAYER, MAX }

    [SerializeField]
    private GameObject _NormalPage;
    [SerializeField]
    private InputField _NormalPasswordText;
    [SerializeField]
    private GameObject _EventPage;
    [SerializeField]
    private GameObject _FirstPage;
    [SerializeField]
    private GameObject _SecondPage;
    [SerializeField]
    private Toggle _BlackToggle;
    [SerializeField]
    private Toggle _WhiteToggle;
    [SerializeField]
    private InputField _EventPasswordText;
    [SerializeField]
    private GameObject _Block;

    private int _Slot = -1;
    /// <summary>
    /// 0 for black, 1 for white; stays 0 until white is switched on.
    /// </summary>
    private int _ColorIndex;
    private int _Mode = -1;

    public static void Open(int slot, bool special, int mode)
    {
        string uiName = "UIJoinRoom";
        var ui = GameObject.Find(uiName);
        if (ui == null)
        {
            ui = Instantiate(Resources.Load("ZENMEZO/Prefabs/CanvasJoinRoom")) as GameObject;
            ui.name = uiName;
        }
        ui.GetComponent<MHOUIJoinRoom>().PostOpen(slot, special, mode);
    }

    private void PostOpen(int slot, bool special, int mode)
    {
        _Slot = slot;
        _Mode = mode;
        SetUI(special);
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.BOARD_SWAP);
        gameObject.SetActive(true);
        ZENMEZOHelper.ShowBlock(_Block);
    }

    public void Close()
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK_BACK);
        ZENMEZOHelper.HideBlock(_Block);
        Destroy(gameObject);
        StartCoroutine(Wait());
        ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("CanvasRoom/Background/ListRoom/room"));
    }

    /// <summary>
    /// special chooses the event page, and the selector moves to the first control of the page
    /// shown.
    /// </summary>
    public void SetUI(bool special)
    {
        if (!special)
        {
            _NormalPage.SetActive(true);
            _EventPage.SetActive(false);
            StartCoroutine(Wait());
            ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("UIJoinRoom/NormalMode/InputField"));
        }
        else
        {
            _NormalPage.SetActive(false);
            _EventPage.SetActive(true);
            StartCoroutine(Wait());
            ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("UIJoinRoom/EventMode/ButtonSpectator"));
        }
    }

    private System.Collections.IEnumerator Wait()
    {
        yield return new WaitForSeconds(1.5f);
    }

    /// <summary>
    /// _ColorIndex changes only when the toggle for index is on, so switching a toggle off keeps
    /// the last color; the animator's IsOn follows the toggle either way.
    /// </summary>
    public void SelectColor(int index)
    {
        var toggle = index == 0 ? _BlackToggle : _WhiteToggle;
        if (_ColorIndex != index)
        {
            if (toggle.isOn)
            {
                _ColorIndex = index;
            }
        }
        if (toggle.isOn)
        {
            toggle.animator.SetBool("IsOn", true);
        }
        else
        {
            toggle.animator.SetBool("IsOn", false);
        }
    }

    public void OpenSecondPage()
    {
        _FirstPage.SetActive(false);
        _SecondPage.SetActive(true);
        // Syncs the black toggle's animation with its state when the page appears.
        _BlackToggle.animator.SetBool("IsOn", _BlackToggle.isOn);
    }

    public void SendJoinRoom(int type)
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);
        string pw = string.Empty;
        int color = -1;
        // A spectator join sends an empty password and color -1; normal and player joins stop with
        // a notice when the password is empty.
        switch (type)
        {
            case (int)JoinType.NORMAL:
                if (string.IsNullOrEmpty(_NormalPasswordText.text))
                {
                    ZENMEZOGame.GetInstance().ShowNotify("กรุณาใส่รหัสผ่าน");
                    return;
                }
                pw = _NormalPasswordText.text;
                break;
            case (int)JoinType.EVENT_PLAYER:
                if (string.IsNullOrEmpty(_EventPasswordText.text))
                {
                    ZENMEZOGame.GetInstance().ShowNotify("กรุณาใส่รหัสผ่าน");
                    return;
                }
                pw = _EventPasswordText.text;
                color = _ColorIndex;
                break;
        }

        var remote = GameNetwork.GetInstance().GetRemote<Remote>();
        if (remote != null)
        {
            // The step is reset and any earlier callback cleared before the first request, so an
            // old callback can't fire with stale values.
            ZENMEZOGame.GetInstance().JoinRoomAcceptStep = 0;
            ZENMEZOGame.GetInstance().CallbackRequestDialog = null;
            remote.GetPacket().SendUserJoinRoom(_Slot, pw, color, 0, _Mode);
            // Each later call resends the same password and color with the next step, 1 then 2 and
            // so on; _Slot and _Mode are read when it runs.
            ZENMEZOGame.GetInstance().CallbackRequestDialog = () =>
            {
                ZENMEZOGame.GetInstance().JoinRoomAcceptStep++;
                remote.GetPacket().SendUserJoinRoom(_Slot, pw, color, ZENMEZOGame.GetInstance().JoinRoomAcceptStep, _Mode);
            };
        }
    }
}
