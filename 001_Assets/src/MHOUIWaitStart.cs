/*
 * Runs the pre-game waiting room: it shows round settings and both seats' names, images and status
 * badges, picks Start or Ready for the local player, and enforces a ten-second timer.
 * _TimeCountDown is the shared state. A positive value means a countdown is running, and any value
 * at or below 0, including -1, means stopped. UpdatePlayerInfo and UpdatePlayerReady set it, and
 * Update runs it down and leaves the room when it expires. The local player counts as host when
 * their Seat (0 for P1, 1 for P2) holds a player whose Host is true.
 */
using UnityEngine;
using UnityEngine.UI;

public class MHOUIWaitStart : MonoBehaviour {
    [SerializeField] private Text _TxtTime;
    [SerializeField] private Text _TxtTimeAdd;
    [SerializeField] private Text _TxtRound;
    [SerializeField] private GameObject _ButtonStart;
    [SerializeField] private GameObject _ButtonReady;
    [SerializeField] private Text _TxtCountDown;
    [SerializeField] private Text _TxtTimeCountDown;

    [SerializeField] private GameObject _P1StatusWait;
    [SerializeField] private GameObject _P1StatusPrepare;
    [SerializeField] private GameObject _P1StatusRdy;
    [SerializeField] private GameObject _P1StatusHost;
    [SerializeField] private Text _P1Name;
    [SerializeField] private Text _P1LadderName;
    [SerializeField] private Image _P1Img;
    [SerializeField] private Image _P1Frame;

    [SerializeField] private GameObject _P2StatusWait;
    [SerializeField] private GameObject _P2StatusPrepare;
    [SerializeField] private GameObject _P2StatusRdy;
    [SerializeField] private GameObject _P2StatusHost;
    [SerializeField] private Text _P2Name;
    [SerializeField] private Text _P2LadderName;
    [SerializeField] private Image _P2Img;
    [SerializeField] private Image _P2Frame;

    [SerializeField] private Sprite[] _FrameSprite;
    [SerializeField] private Sprite _DefaultImage;

    /// <summary>
    /// Seconds left before the local player is removed. It is also written to the timer label on
    /// every frame it runs.
    /// </summary>
    private float _TimeCountDown;

    protected void Update() {
        if (_TimeCountDown > 0) {
            // Time.deltaTime makes the count frame-rate independent. 10 seconds lasts about 600
            // frames at 60 fps.
            _TimeCountDown -= Time.deltaTime;
            _TxtTimeCountDown.text = ZENMEZOHelper.TimeText(_TimeCountDown);
            // The expiry branch runs once: after this frame the value is at or below 0, so the
            // outer check skips it.
            if (_TimeCountDown <= 0) {
                Remote rm = GameNetwork.GetInstance().GetRemote<Remote>();
                if (rm != null) {
                    rm.GetPacket().SendUserLeaveRoom();
                    // Picks which kick message to show: the host is told they did not press start,
                    // and anyone else is told they did not press ready. The leave request has
                    // already been sent at this point.
                    if ((ZENMEZOGame.GetInstance().P1 != null && (ZENMEZOGame.GetInstance().P1.Host && ZENMEZOGame.GetInstance().Seat == 0))
                        || (ZENMEZOGame.GetInstance().P2 != null && (ZENMEZOGame.GetInstance().P2.Host && ZENMEZOGame.GetInstance().Seat == 1))) {
                        ZENMEZOGame.GetInstance().ShowDialog("คุณถูกเตะ!", "เนื่องจากคุณไม่กดปุ่ม \"เริ่มเล่น\" ในเวลาที่กำหนด (10 วินาที)", null, null, MHOUIDialog.Type.OK);
                    } else {
                        ZENMEZOGame.GetInstance().ShowDialog("คุณถูกเตะ!", "เนื่องจากคุณไม่กดปุ่ม \"พร้อม\" ในเวลาที่กำหนด (10 วินาที)", null, null, MHOUIDialog.Type.OK);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Losing application focus sends a leave-room request at once, with no timer and no dialog.
    /// </summary>
    protected void OnApplicationFocus(bool focusStatus) {
        if (focusStatus == false) {
            var rm = GameNetwork.GetInstance().GetRemote<Remote>();
            if (rm != null) {
                rm.GetPacket().SendUserLeaveRoom();
            }
        }
    }

    /// <summary>
    /// Reuses the object named "UIWaitStart" if GameObject.Find returns one. Otherwise it loads the
    /// prefab and renames it, so later Open calls find the same instance instead of stacking
    /// copies.
    /// </summary>
    public static void Open(int round, float round_max_time, int round_time_add, bool disable_ready) {
        var canvas = "UIWaitStart";
        var ui = GameObject.Find(canvas);
        if (ui == null) {
            ui = Instantiate(Resources.Load("ZENMEZO/Prefabs/CanvasWaitStart")) as GameObject;
            ui.name = canvas;
        }
        ui.GetComponent<MHOUIWaitStart>().PostOpen(round, round_max_time, round_time_add, disable_ready);
    }

    private void PostOpen(int round, float round_max_time, int round_time_add, bool disable_ready) {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.BOARD_SWAP);
        SetGameInfo(round, round_max_time, round_time_add, disable_ready);
        // Activated last, after the labels and seats are filled.
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Destroys the object rather than hiding it, so the next Open instantiates a fresh one.
    /// </summary>
    public void Close() {
        Destroy(gameObject);
    }

    /// <summary>
    /// Only sends the leave request.
    /// </summary>
    public void BackToLobby() {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK_BACK);
        Remote rm = GameNetwork.GetInstance().GetRemote<Remote>();
        if (rm != null) {
            rm.GetPacket().SendUserLeaveRoom();
        }
    }

    public void SetGameInfo(int round, float round_max_time, int round_time_add, bool disable_ready) {
        // Float division shows fractional minutes. For example, 300 gives "5" and 90 gives "1.5".
        _TxtTime.text = (round_max_time / 60) + " นาที";
        _TxtTimeAdd.text = "+" + round_time_add + " วินาที";
        _TxtRound.text = round + " กระดาน";
        // Both seats are refreshed, and each call also re-evaluates the local player's buttons and
        // countdown.
        UpdatePlayerInfo(0);
        UpdatePlayerInfo(1);
        // Placed after UpdatePlayerInfo so that hiding Ready here overrides any activation made
        // there.
        if (disable_ready == true) {
            _ButtonReady.SetActive(false);
        }
    }

    /// <summary>
    /// Seat 0 reads P1 and seat 1 reads P2. A seated player is shown as host (frame sprite 1), as
    /// ready (handled by UpdatePlayerReady) or as preparing (frame sprite 0), in that order of
    /// precedence. An empty seat shows a placeholder and waiting badge and disables Start.
    /// </summary>
    public void UpdatePlayerInfo(int seat) {
        if (seat == 0) {
            var p1 = ZENMEZOGame.GetInstance().P1;
            if (p1 != null) {
                _P1Name.text = p1.DisplayName;
                _P1LadderName.text = p1.LadderName;
                _P1Img.sprite = ZENMEZOGame.GetInstance().GetPlayerImage(p1.LoginType, p1.UserName, p1.LineUrl);

                if (p1.Host == true) {
                    _P1Frame.sprite = _FrameSprite[1];
                    _P1StatusHost.SetActive(true);
                    _P1StatusPrepare.SetActive(false);
                    _P1StatusRdy.SetActive(false);
                    _P1StatusWait.SetActive(false);
                }
                else if (p1.Ready == true) {
                    UpdatePlayerReady(0);
                } else {
                    _P1Frame.sprite = _FrameSprite[0];
                    _P1StatusHost.SetActive(false);
                    _P1StatusPrepare.SetActive(true);
                    _P1StatusRdy.SetActive(false);
                    _P1StatusWait.SetActive(false);
                }
            } else {
                _P1Name.text = "รอสักครู่...";
                _P1LadderName.text = string.Empty;
                _P1Img.sprite = _DefaultImage;

                _P1Frame.sprite = _FrameSprite[0];
                _P1StatusHost.SetActive(false);
                _P1StatusPrepare.SetActive(false);
                _P1StatusRdy.SetActive(false);
                _P1StatusWait.SetActive(true);

                _ButtonStart.GetComponent<Button>().interactable = false;
            }
        }
        if (seat == 1) {
            var p2 = ZENMEZOGame.GetInstance().P2;
            if (p2 != null) {
                _P2Name.text = p2.DisplayName;
                _P2LadderName.text = p2.LadderName;
                _P2Img.sprite = ZENMEZOGame.GetInstance().GetPlayerImage(p2.LoginType, p2.UserName, p2.LineUrl);

                if (p2.Host == true) {
                    _P2Frame.sprite = _FrameSprite[1];
                    _P2StatusHost.SetActive(true);
                    _P2StatusPrepare.SetActive(false);
                    _P2StatusRdy.SetActive(false);
                    _P2StatusWait.SetActive(false);
                } else if (p2.Ready == true) {
                    UpdatePlayerReady(1);
                } else {
                    _P2Frame.sprite = _FrameSprite[0];
                    _P2StatusHost.SetActive(false);
                    _P2StatusPrepare.SetActive(true);
                    _P2StatusRdy.SetActive(false);
                    _P2StatusWait.SetActive(false);
                }
            } else {
                _P2Name.text = "รอสักครู่...";
                _P2LadderName.text = string.Empty;
                _P2Img.sprite = _DefaultImage;

                _P2Frame.sprite = _FrameSprite[0];
                _P2StatusHost.SetActive(false);
                _P2StatusPrepare.SetActive(false);
                _P2StatusRdy.SetActive(false);
                _P2StatusWait.SetActive(true);

                _ButtonStart.GetComponent<Button>().interactable = false;
            }
        }
        // Runs for any seat argument. The host gets Start and no countdown, while a seated
        // non-host gets Ready and, if not yet ready, a countdown restarted at 10 seconds.
        if ((ZENMEZOGame.GetInstance().P1 != null && (ZENMEZOGame.GetInstance().P1.Host && ZENMEZOGame.GetInstance().Seat == 0))
            || (ZENMEZOGame.GetInstance().P2 != null && (ZENMEZOGame.GetInstance().P2.Host && ZENMEZOGame.GetInstance().Seat == 1))) {
            _ButtonStart.SetActive(true);
            _ButtonReady.SetActive(false);
            _TimeCountDown = -1;
            _TxtCountDown.transform.parent.gameObject.SetActive(false);
        } else {
            _ButtonStart.SetActive(false);
            if (ZENMEZOGame.GetInstance().IsNoSeat() == false) {
                _ButtonReady.SetActive(true);
                // Chooses the local player's own entry by Seat, so the countdown depends on the
                // local player's readiness and not on the seat just refreshed.
                var me = ZENMEZOGame.GetInstance().Seat == 0 ? ZENMEZOGame.GetInstance().P1 : ZENMEZOGame.GetInstance().P2;
                if (me == null || me.Ready == false) {
                    _TimeCountDown = 10;
                    _TxtCountDown.text = "กดพร้อมใน";
                    _TxtTimeCountDown.text = ZENMEZOHelper.TimeText(_TimeCountDown);
                    _TxtCountDown.transform.parent.gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Marks the seat ready with frame sprite 1 and the ready badge. It also makes Start clickable
    /// and Ready not clickable, whichever seat is passed.
    /// </summary>
    public void UpdatePlayerReady(int seat) {
        if (seat == 0) {
            _P1Frame.sprite = _FrameSprite[1];
            _P1StatusHost.SetActive(false);
            _P1StatusPrepare.SetActive(false);
            _P1StatusRdy.SetActive(true);
            _P1StatusWait.SetActive(false);
        }
        if (seat == 1) {
            _P2Frame.sprite = _FrameSprite[1];
            _P2StatusHost.SetActive(false);
            _P2StatusPrepare.SetActive(false);
            _P2StatusRdy.SetActive(true);
            _P2StatusWait.SetActive(false);
        }
        _ButtonStart.GetComponent<Button>().interactable = true;
        _ButtonReady.GetComponent<Button>().interactable = false;
        // After a ready mark, the host gets a fresh 10-second countdown to press start, and every
        // other player's countdown stops.
        if ((ZENMEZOGame.GetInstance().P1 != null && (ZENMEZOGame.GetInstance().P1.Host && ZENMEZOGame.GetInstance().Seat == 0))
            || (ZENMEZOGame.GetInstance().P2 != null && (ZENMEZOGame.GetInstance().P2.Host && ZENMEZOGame.GetInstance().Seat == 1))) {
            _TimeCountDown = 10;
            _TxtCountDown.text = "กดเริ่มเล่นใน";
            _TxtTimeCountDown.text = ZENMEZOHelper.TimeText(_TimeCountDown);
            _TxtCountDown.transform.parent.gameObject.SetActive(true);
        } else {
            _TimeCountDown = -1;
            _TxtCountDown.transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Only sends the request, and nothing happens without a Remote. The displayed state changes
    /// through UpdatePlayerReady and UpdatePlayerInfo.
    /// </summary>
    public void SendPlayerReady() {
        var rm = GameNetwork.GetInstance().GetRemote<Remote>();
        if (rm != null) {
            rm.GetPacket().SendPlayerReady();
        }
    }

    public void SendPlayerStart() {
        var rm = GameNetwork.GetInstance().GetRemote<Remote>();
        if (rm != null) {
            rm.GetPacket().SendPlayerStart();
        }
    }
}
