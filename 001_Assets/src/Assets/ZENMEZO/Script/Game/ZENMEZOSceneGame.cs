/*
 * Drives the in-game screen of a networked board game. It sizes the board and side tables from the
 * canvas, sends each seat-based event to either the self or the opponent player layout, and opens,
 * closes and focuses the popup canvases. Moves reach the board through two helpers. LatencyMakMove
 * applies a locally predicted move at once and skips the later arrival that matches it.
 * QueueMakeMove feeds UpdatePlayerMak one move at a time behind a busy flag. Requests for draw,
 * undo, concede, buy time and emotions go out through the Remote's packet and are usually logged
 * as analytics events, while the cancel key closes whatever overlay is open or else opens
 * settings.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using checker;
using System.Collections.Generic;
using System.Collections;

public class ZENMEZOSceneGame : MonoBehaviour
{
    /// <summary>
    /// Shared blocker object passed with a canvas to every ShowPopup and HidePopup call, so each
    /// popup and the block behind it are shown or hidden together.
    /// </summary>
    [SerializeField]
    GameObject _Block;

    [SerializeField]
    GameObject _OppoStatsBlock;

    [SerializeField]
    GameObject _Board;

    /// <summary>
    /// Overlay sized to the same square as the board in Start, so it lines up cell for cell with
    /// the board grid.
    /// </summary>
    [SerializeField]
    GameObject _Mak;

    [SerializeField]
    GameObject _Self;

    [SerializeField]
    GameObject _Opponent;

    /// <summary>
    /// Turn indicators for each side; UpdatePlayerTurn lights one of them and StopTimer hides both.
    /// </summary>
    [SerializeField]
    GameObject _SelfTime;

    [SerializeField]
    GameObject _OpponentTime;

    /// <summary>
    /// Die areas whose positions and scaled size SetDieArea hands to the board script.
    /// </summary>
    [SerializeField]
    GameObject _SelfDie;

    [SerializeField]
    GameObject _OpponentDie;

    [SerializeField]
    GameObject _TurnStatus;

    [SerializeField]
    Text _RoomInfo;

    [SerializeField]
    Text _Spectators;

    /// <summary>
    /// Labels visible only in sianmode (set by UpdateRoomInfo); UpdateEatStepText writes to them
    /// only while they are active.
    /// </summary>
    [SerializeField]
    Text _ComboDetail;

    [SerializeField]
    Text _StackChipDetail;

    [SerializeField]
    EventSystem _EventSystem;

    /// <summary>
    /// The four table sides are reactivated by InitBoard and InitEmptyBoard before the board is
    /// drawn.
    /// </summary>
    [SerializeField]
    GameObject _TableUp;

    [SerializeField]
    GameObject _TableDown;

    [SerializeField]
    GameObject _TableLeft;

    [SerializeField]
    GameObject _TableRight;

    [SerializeField]
    Canvas _CanvasEndRound;

    [SerializeField]
    Canvas _CanvasEndgame;

    [SerializeField]
    Canvas _CanvasMenu;

    [SerializeField]
    Canvas _CanvasGameMenu;

    [SerializeField]
    Button _BtnMenu;

    [SerializeField]
    Button _BtnSettings;

    [SerializeField]
    Button _BtnUndo;

    [SerializeField]
    Button _BtnRequestDraw;

    [SerializeField]
    Button _BtnHistory;

    [SerializeField]
    Button _BtnExit;

    [SerializeField]
    Button _BtnBuyTime;

    [SerializeField]
    Button _BtnChat;

    [SerializeField]
    Button _BtnSwapView;

    [SerializeField]
    Button _BtnFullTableSwitch;

    [SerializeField]
    Button _BtnSetMak;

    [SerializeField]
    Button _BtnCapture;

    [SerializeField]
    Button _BtnLeaveRoom;

    /// <summary>
    /// Index 1 is used while FullBoardTheme is on and index 0 while it is off, both in Start and
    /// after each toggle in DoTableHalfFullSwitch.
    /// </summary>
    [SerializeField]
    Sprite[] _FullTableSprite;

    /// <summary>
    /// Emotion shortcut bar, shown only on screens that pass the 16:9 check in Start; its
    /// "childparent" children are the slots redrawn by UpdateShortcutPage and UpdateShortcut.
    /// </summary>
    [SerializeField]
    GameObject _EmotionsShortcut;

    /// <summary>
    /// Slot index on the current shortcut page that AddShortcut marked as waiting for an emotion,
    /// set just before the chat canvas opens in shortcut-adding mode.
    /// </summary>
    int _ShortcutAddingIndex;

    [SerializeField]
    GameObject _OpponentStats;

    [SerializeField]
    GameObject _BtnOpponentStats;

    /// <summary>
    /// Last object returned by ShowDialog; while it is non-null it counts as an open overlay in
    /// Update, blocking both the settings toggle and the right-arrow selector reset.
    /// </summary>
    GameObject _Dialog;

    /// <summary>
    /// Last draw or undo dialog from ShowGameDialog; CloseGameDialog cancels it when an answer,
    /// rejection or undo arrives.
    /// </summary>
    GameObject _GameDialog;

    /// <summary>
    /// These canvases are not serialized; each is instantiated from Resources on first use and then
    /// reused, so every access checks for null first.
    /// </summary>
    Canvas _CanvasPlayerInfo;

    Canvas _CanvasTutorial;

    Canvas _CanvasOthers;

    Canvas _CanvasSettings;

    Canvas _CanvasHistory;

    Canvas _CanvasChat;

    [SerializeField]
    GameObject _Alert;

    /// <summary>
    /// Both helpers are created lazily by GetQueueMakMove and GetLatencyMakMove, holding this scene
    /// so they can call back into UpdatePlayerMak.
    /// </summary>
    QueueMakeMove _QueueMakeMove;

    LatencyMakMove _LatencyMakeMove;

    public GameObject Alert
    {
        get
        {
            return _Alert;
        }
    }

    public GameObject Block
    {
        get
        {
            return _Block;
        }
    }

    public GameObject TurnStatus
    {
        get
        {
            return _TurnStatus;
        }
    }

    public GameObject Board
    {
        get
        {
            return _Board;
        }
    }

    public int ShortcutAddingIndex
    {
        get
        {
            return _ShortcutAddingIndex;
        }
        set
        {
            _ShortcutAddingIndex = value;
        }
    }

    /// <summary>
    /// Keeps the display awake for the whole match; OnDestroy puts the system setting back when the
    /// scene goes away.
    /// </summary>
    void Awake()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        ZENMEZOGame.GetInstance().GetSoundManager().ChangeBGMPlay(ZENMEZOSoundManager.SoundType.BGM_PLAY);
    }

    void Start()
    {
        ZENMEZOGame.GetInstance().GetSoundManager().ChangeBGMPlay(ZENMEZOSoundManager.SoundType.BGM_PLAY);

        // Resets the helper's popup counter so counts from an earlier scene do not carry into this
        // one.
        ZENMEZOHelper.ClearCanvasCount();

        //dynamic layout
        float width = transform.GetComponent<RectTransform>().sizeDelta.x;
        // Board height uses 97% of the canvas height, and each of the eight rows gets a whole
        // number of units; e.g. a 1920x1080 canvas gives 1047.6 / 8 floored to 130, so the board
        // and Mak overlay are 1040 square with 130 cells.
        float height = transform.GetComponent<RectTransform>().sizeDelta.y * 0.97f;

        int pixel = Mathf.FloorToInt(height / 8);

        Vector2 size = new Vector2(pixel * 8, pixel * 8);
        _Board.GetComponent<RectTransform>().sizeDelta = size;
        _Board.GetComponent<GridLayoutGroup>().cellSize = new Vector2(pixel, pixel);

        _Mak.GetComponent<RectTransform>().sizeDelta = size;

        // Side table width is what remains of 97.5% of the canvas width after the board, capped at
        // 416. With 1920 wide that is 1872 - 1040 = 832, clamped to 416; with 1440 wide it is 1404
        // - 1040 = 364 and stays as is.
        float tableHeight = width * 0.975f - (pixel * 8);
        if (tableHeight > 416f)
        {
            tableHeight = 416f;
        }
        _Self.transform.parent.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(tableHeight, _Self.transform.parent.transform.GetComponent<RectTransform>().sizeDelta.y);

        // Integer division makes this a loose 16:9 test: 1920x1080 gives 120 and 120, 1366x768
        // gives 85 and 85, but 2340x1080 gives 146 and 120, so the shortcut bar stays hidden
        // there. When it is shown, the side table is shifted right by the bar's width.
        if (Screen.width / 16 == Screen.height / 9)
        {
            _EmotionsShortcut.SetActive(true);
            _Self.transform.parent.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(_Self.transform.parent.transform.GetComponent<RectTransform>().anchoredPosition.x + _EmotionsShortcut.GetComponent<RectTransform>().sizeDelta.x, _Self.transform.parent.transform.GetComponent<RectTransform>().anchoredPosition.y);

            // A delta of 0 redraws the stored page without turning it, but still runs the wrap
            // check and saves the page.
            UpdateShortcutPage(0);
        }
        else
        {
            _EmotionsShortcut.SetActive(false);
        }

        _Board.GetComponent<ZENMEZOBoardScript>().SetPixel(pixel);

        // Undo starts disabled; UpdatePlayerTurn enables it once the local player has a recorded
        // move and the other seat is to move.
        DoShowUndoButton(false);

        _BtnFullTableSwitch.GetComponent<Image>().sprite = _FullTableSprite[ZENMEZOGame.GetInstance().FullBoardTheme ? 1 : 0];

        // Passes the current Remote to Pending.Call under the game key. If Pending still holds
        // that key afterwards, a custom exception is recorded for crash reporting instead of
        // stopping start-up.
        Pending.Call("ZENMEZOGame", GameNetwork.GetInstance().GetRemote<Remote>());
        // Puts the keyboard selector on the board before the match replay helper starts with this
        // scene.
        ZENMEZOSetSelector.GetInstance().SetMakSelector(Board);

        ZENMEZOMatchReplay.OnStart(this);

        if (Pending.HasKey("ZENMEZOGame"))
        {
            Fabric.Crashlytics.Crashlytics.RecordCustomException("ZENMEZOGame not empty", "ZENMEZOGame not empty", string.Empty);
        }
    }

    void OnDestroy()
    {
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
    }

    // Update is called once per frame
    void Update()
    {
        // On a cancel press, an active Mak selector is removed, with its local position kept in
        // Oldpoint, and focus moves to the settings button. Otherwise settings opens if nothing
        // else is showing. The close checks after this chain run on every press, whichever branch
        // was taken.
        if (Global.GetInstance().IsPressedCancelButton())
        {
            GameObject UIShop = GameObject.Find("UIShop");
            GameObject UIInventory = GameObject.Find("UIInventory");
            if (ZENMEZOSetSelector.GetInstance().BeingChooseMak)
            {
                GameObject objSelector = GameObject.Find("MakSelector");
                ZENMEZOSetSelector.GetInstance().Oldpoint = new Vector2(objSelector.transform.localPosition.x, objSelector.transform.localPosition.y);
                Destroy(GameObject.Find("MakSelector"));
                ZENMEZOSetSelector.GetInstance().SetSelectTo(_BtnSettings.gameObject);
            }
            else if ((_CanvasSettings != null && _CanvasSettings.isActiveAndEnabled) || (_CanvasOthers != null && _CanvasOthers.isActiveAndEnabled) || _CanvasMenu.isActiveAndEnabled
                || _CanvasGameMenu.isActiveAndEnabled || _Dialog != null || _GameDialog != null || UIShop != null || UIInventory != null || (_CanvasPlayerInfo != null && _CanvasPlayerInfo.isActiveAndEnabled)
                || (_CanvasChat != null && _CanvasChat.isActiveAndEnabled))
            {
                // Settings is closed here only when it is the top layer. A dialog, game dialog,
                // shop or inventory over it is closed by the checks below instead, which leaves
                // settings open for the next press.
                if (_CanvasSettings != null && _CanvasSettings.gameObject.activeSelf && _Dialog == null && _GameDialog == null && UIShop == null && UIInventory == null)
                {
                    CloseSettingsButton();
                }
            }
            else
            {
                SettingsButton();
            }

            if (_CanvasOthers != null && _CanvasOthers.isActiveAndEnabled)
            {
                CloseOthersButton();
            }

            if (_CanvasMenu.isActiveAndEnabled)
            {
                CloseMenuButton();
            }

            if (_CanvasGameMenu.isActiveAndEnabled)
            {
                CloseGameMenuButton();
            }

            // Player info stays open while the shop or inventory is above it, so one press closes
            // only the top layer.
            if (_CanvasPlayerInfo != null && _CanvasPlayerInfo.isActiveAndEnabled && UIShop == null && UIInventory == null)
            {
                ClosePlayerInfo();
            }

            if ((_CanvasChat != null && _CanvasChat.isActiveAndEnabled))
            {
                CloseChatCanvas();
            }

            if (_Dialog != null)
            {
                CloseDialog();
            }

            if (UIShop != null)
            {
                UIShop.GetComponent<MHOUIShop>().Close();
            }

            if (UIInventory != null)
            {
                UIInventory.GetComponent<MHOUIInventory>().Close();
            }
        }
        // Right arrow brings keyboard focus back to the board: the generic Selector object is
        // destroyed and a Mak selector is made on the board. If any overlay is open, the return
        // ends this frame's Update without touching the selector.
        if(Input.GetKeyDown(KeyCode.RightArrow))
        {
            if(!ZENMEZOSetSelector.GetInstance().BeingChooseMak)
            {
                if ((_CanvasSettings != null && _CanvasSettings.isActiveAndEnabled) || (_CanvasOthers != null && _CanvasOthers.isActiveAndEnabled) || _CanvasMenu.isActiveAndEnabled
                || _CanvasGameMenu.isActiveAndEnabled || _Dialog != null || _GameDialog != null || (_CanvasChat != null && _CanvasChat.isActiveAndEnabled) || (_CanvasPlayerInfo != null && _CanvasPlayerInfo.isActiveAndEnabled))
                {
                    return;
                }
                else
                {
                    Destroy(GameObject.Find("Selector"));
                    ZENMEZOSetSelector.GetInstance().SetMakSelector(Board);
                }
            }
        }
    }

    /// <summary>
    /// The area is 44% of the self die rect on each axis, e.g. a 200x100 rect gives 88x44. The same
    /// area is used with both die positions.
    /// </summary>
    public void SetDieArea()
    {
        if (_Board.GetComponent<ZENMEZOBoardScript>() != null)
        {
            Vector2 area = new Vector2(_SelfDie.GetComponent<RectTransform>().rect.width * 0.44f, _SelfDie.GetComponent<RectTransform>().rect.height * 0.44f);

            _Board.GetComponent<ZENMEZOBoardScript>().SetDieArea(_SelfDie.transform.position, _OpponentDie.transform.position, area);
        }
    }

    /// <summary>
    /// Queued and predicted moves are dropped first, so nothing left from the previous round is
    /// applied to the fresh board; the end-round popup is hidden too.
    /// </summary>
    public void InitBoard()
    {
        GetQueueMakMove().Clear();
        GetLatencyMakMove().Clear();

        CloseGameEndRound();

        if (_Board.GetComponent<ZENMEZOBoardScript>() != null)
        {
            _TableUp.SetActive(true);
            _TableDown.SetActive(true);
            _TableLeft.SetActive(true);
            _TableRight.SetActive(true);
            _Board.GetComponent<ZENMEZOBoardScript>().Init(_EventSystem);
        }
        _BtnHistory.interactable = true;
        // Seated players get the menu and buy-time buttons. A player with no seat loses chat,
        // menu, settings and Mak buttons, gains swap-view and leave-room, and the history, stats
        // and capture buttons move to fixed x positions.
        if (!ZENMEZOGame.GetInstance().IsNoSeat())
        {
            _BtnMenu.interactable = true;
            _BtnBuyTime.interactable = true;
        }
        else
        {
            _BtnChat.interactable = false;
            _BtnChat.gameObject.SetActive(false);
            _BtnSwapView.interactable = true;
            _BtnSwapView.gameObject.SetActive(true);
            _BtnMenu.gameObject.SetActive(false);
            _BtnSettings.gameObject.SetActive(false);
            _BtnLeaveRoom.gameObject.SetActive(true);
            _BtnSetMak.gameObject.SetActive(false);
            _BtnHistory.GetComponent<RectTransform>().anchoredPosition = new Vector2(-45f, _BtnHistory.GetComponent<RectTransform>().anchoredPosition.y);
            _BtnOpponentStats.GetComponent<RectTransform>().anchoredPosition = new Vector2(40f, _BtnOpponentStats.GetComponent<RectTransform>().anchoredPosition.y);
            _BtnCapture.GetComponent<RectTransform>().anchoredPosition = new Vector2(40f, _BtnCapture.GetComponent<RectTransform>().anchoredPosition.y);
        }
    }

    /// <summary>
    /// Shows the table sides and draws an empty board; unlike InitBoard it leaves the move queues,
    /// the end-round popup and the buttons alone.
    /// </summary>
    public void InitEmptyBoard()
    {
        if (_Board.GetComponent<ZENMEZOBoardScript>() != null)
        {
            _TableUp.SetActive(true);
            _TableDown.SetActive(true);
            _TableLeft.SetActive(true);
            _TableRight.SetActive(true);
            _Board.GetComponent<ZENMEZOBoardScript>().InitEmpty();
        }
    }

    /// <summary>
    /// Runs after an undo has been granted. The waiting dialog is cancelled, state and board roll
    /// back through UpdateUndo, the history panel is trimmed to the rolled-back board, and the turn
    /// indicators and undo button are refreshed from the new Turn.
    /// </summary>
    public void Undo(int index)
    {
        CloseGameDialog();
        ZENMEZOGame.GetInstance().ShowNotify("ย้อนกลับสำเร็จ");
        UpdateUndo(index);

        if (_CanvasHistory != null)
        {
            _CanvasHistory.GetComponent<MHOUIHistory>().UndoHistory(ZENMEZOGame.GetInstance().current_board);
        }

        UpdatePlayerTurn(ZENMEZOGame.GetInstance().Turn);
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);
    }

    /// <summary>
    /// Game state rolls back before the board script's DoUndo, so the board redraws from the undone
    /// state. Only the move queue is cleared; LatencyMakMove's pending list is kept.
    /// </summary>
    public void UpdateUndo(int index)
    {
        ZENMEZOGame.GetInstance().DoUndo(index);

        GetQueueMakMove().Clear();

        ZENMEZOBoardScript mck = _Board.GetComponent<ZENMEZOBoardScript>();
        mck.DoUndo();
    }

    /// <summary>
    /// Applies one move received from a queue. It chooses between a single step inside a continuing
    /// capture sequence and a full move, records the pair in the game's move history either way,
    /// and refreshes the history panel only after a full move.
    /// </summary>
    public void UpdatePlayerMak(int src, int dst)
    {
        bool sianDouble = false;

        // The requested pair is matched against the jumps the current board offers from src, and
        // only the first match is examined; a pair with no match counts as a full move.
        List<ZENMEZOMove> MoveList = ZENMEZOGame.GetInstance().current_board.GetJump(src, true);
        byte piece = ZENMEZOGame.GetInstance().current_board.GetTile(src);
        for (int i = 0; i < MoveList.Count; i++)
        {
            if (MoveList[i].Src == src && MoveList[i].Dst == dst)
            {
                byte landingPiece = MoveList[i].BoardObj.GetTile(dst);
                // sianDouble is set when the piece byte on dst after the jump equals the moving
                // piece and the board after the jump still offers jumps from dst; e.g. a jump 9 to
                // 27 whose resulting board allows another jump from 27 takes the MoveStep path.
                if (piece == landingPiece)
                {
                    List<ZENMEZOMove> FutureMoveList = MoveList[i].BoardObj.GetJump(dst, true);
                    if (FutureMoveList.Count > 0)
                    {
                        sianDouble = true;
                    }
                }
                break;
            }
        }

        List<ZENMEZOMove> CurrentMoveHistory = ZENMEZOGame.GetInstance().GetMoveHistory();
        CurrentMoveHistory.Add(new ZENMEZOMove(src, dst));

        // MoveStep leaves the history panel untouched. The full Move path appends to it, except
        // during match replay or when no history canvas has been made.
        if (sianDouble)
        {
            _Board.GetComponent<ZENMEZOBoardScript>().MoveStep(src, dst);
        }
        else
        {
            _Board.GetComponent<ZENMEZOBoardScript>().Move(src, dst);

            if (!ZENMEZOMatchReplay.IsWorking() && _CanvasHistory != null)
            {
                int history_count = ZENMEZOGame.GetInstance().current_board.GetHistoryCode().Count;
                if (history_count > 0)
                {
                    // Only the newest history code is appended, at index count - 1; if the board's
                    // history is empty the panel is cleaned instead.
                    _CanvasHistory.GetComponent<MHOUIHistory>().UpdateHistory(ZENMEZOGame.GetInstance().current_board.GetHistoryCode()[history_count - 1], history_count - 1);
                }
                else
                {
                    _CanvasHistory.GetComponent<MHOUIHistory>().CleanHistory();
                }
            }
        }
    }

    /// <summary>
    /// Fills the self layout when seat is the local Seat and the opponent layout otherwise. The
    /// stats button is enabled only when both P1 and P2 are set, and the stats panel is closed,
    /// which also plays the back click.
    /// </summary>
    public void UpdateSeatData(int seat, ZENMEZOGamePlayer.GamePlayerData player)
    {
        if (ZENMEZOGame.GetInstance().Seat == seat)
        {
            _Self.GetComponent<ZENMEZOPlayerLayout>().Init(player, seat);
        }
        else
        {
            _Opponent.GetComponent<ZENMEZOPlayerLayout>().Init(player, seat);
        }

        if (ZENMEZOGame.GetInstance().P1 != null && ZENMEZOGame.GetInstance().P2 != null)
        {
            _BtnOpponentStats.GetComponent<Button>().interactable = true;
        }
        else
        {
            _BtnOpponentStats.GetComponent<Button>().interactable = false;
        }
        CloseOpponentStats();
    }

    /// <summary>
    /// The self side shows seat 0 when IsFirstSeat is true and seat 1 otherwise. A seat with no
    /// player data leaves its layout as it was, while the stats button and panel are still updated.
    /// </summary>
    public void UpdateAllSeatData()
    {
        int seat = ZENMEZOGame.GetInstance().IsFirstSeat() ? 0 : 1;
        int opponent_seat = ZENMEZOGame.GetInstance().IsFirstSeat() ? 1 : 0;

        ZENMEZOGamePlayer.GamePlayerData seat_data = ZENMEZOGame.GetInstance().GetPlayerBySeat(seat);
        if (seat_data != null)
        {
            _Self.GetComponent<ZENMEZOPlayerLayout>().Init(seat_data, seat);
        }

        ZENMEZOGamePlayer.GamePlayerData opponent_seat_data = ZENMEZOGame.GetInstance().GetPlayerBySeat(opponent_seat);
        if (opponent_seat_data != null)
        {
            _Opponent.GetComponent<ZENMEZOPlayerLayout>().Init(opponent_seat_data, opponent_seat);
        }

        if (ZENMEZOGame.GetInstance().P1 != null && ZENMEZOGame.GetInstance().P2 != null)
        {
            _BtnOpponentStats.GetComponent<Button>().interactable = true;
        }
        else
        {
            _BtnOpponentStats.GetComponent<Button>().interactable = false;
        }

        CloseOpponentStats();
    }

    public void StartTimer()
    {
        _Self.GetComponent<ZENMEZOPlayerLayout>().StartTimer();
        _Opponent.GetComponent<ZENMEZOPlayerLayout>().StartTimer();
    }

    /// <summary>
    /// Besides stopping both layout timers, both turn indicators are hidden until UpdatePlayerTurn
    /// shows one again.
    /// </summary>
    public void StopTimer()
    {
        _Self.GetComponent<ZENMEZOPlayerLayout>().StopTimer();
        _Opponent.GetComponent<ZENMEZOPlayerLayout>().StopTimer();

        _SelfTime.SetActive(false);
        _OpponentTime.SetActive(false);
    }

    /// <summary>
    /// The seat shown on the self side is 0 when IsFirstSeat is true and 1 otherwise, and its
    /// indicator lights when that seat is to move. Chat closes only when the turn belongs to the
    /// local Seat, not merely the self side.
    /// </summary>
    public void UpdatePlayerTurn(int seat)
    {
        if ((ZENMEZOGame.GetInstance().IsFirstSeat() && seat == 0) || (!ZENMEZOGame.GetInstance().IsFirstSeat() && seat == 1))
        {
            _SelfTime.SetActive(true);
            _OpponentTime.SetActive(false);

            if (ZENMEZOGame.GetInstance().Seat == seat)
            {
                if (_CanvasChat != null && _CanvasChat.isActiveAndEnabled)
                {
                    CloseChatCanvas();
                }
            }
        }
        else
        {
            _SelfTime.SetActive(false);
            _OpponentTime.SetActive(true);
        }

        // Undo is offered while the other seat is to move and the history is not empty; e.g. Seat
        // 0, after its move, with Turn now 1 and one move recorded, gets the button enabled.
        DoShowUndoButton((ZENMEZOGame.GetInstance().Seat != seat) && (ZENMEZOGame.GetInstance().GetMoveHistory().Count > 0));
    }

    public void DoGameTurn()
    {
        ZENMEZOBoardScript mck = _Board.GetComponent<ZENMEZOBoardScript>();
        mck.ValidateGameTurnAndAllowAIMove();
    }

    /// <summary>
    /// Uses the same mapping as UpdatePlayerTurn: seat 0 goes to the self layout when IsFirstSeat
    /// is true and seat 1 goes there otherwise. UpdatePlayerOnlineStatus and UpdateTimeAdd route
    /// the same way.
    /// </summary>
    public void UpdateOtherPlayerTime(int seat)
    {
        if ((ZENMEZOGame.GetInstance().IsFirstSeat() && seat == 0) || (!ZENMEZOGame.GetInstance().IsFirstSeat() && seat == 1))
        {
            _Self.GetComponent<ZENMEZOPlayerLayout>().UpdateTime(seat);
        }
        else
        {
            _Opponent.GetComponent<ZENMEZOPlayerLayout>().UpdateTime(seat);
        }
    }

    public void UpdatePlayerOnlineStatus(int seat)
    {
        if ((ZENMEZOGame.GetInstance().IsFirstSeat() && seat == 0) || (!ZENMEZOGame.GetInstance().IsFirstSeat() && seat == 1))
        {
            _Self.GetComponent<ZENMEZOPlayerLayout>().UpdateOnlineStatus(seat);
        }
        else
        {
            _Opponent.GetComponent<ZENMEZOPlayerLayout>().UpdateOnlineStatus(seat);
        }
    }

    /// <summary>
    /// The room label joins the time formatted by TimeText with 0 as its second argument and the
    /// round count around fixed text. Combo and shared-chip labels are shown only in sianmode.
    /// </summary>
    public void UpdateRoomInfo(float time, int round, bool sianmode)
    {
        _RoomInfo.text = ZENMEZOHelper.TimeText(time, 0) + " นาที/" + round + " เกม";
        _ComboDetail.gameObject.SetActive(sianmode);
        _StackChipDetail.gameObject.SetActive(sianmode);
    }

    public void UpdateSpectators(int spectators)
    {
        _Spectators.text = "ดูอยู่ " + spectators + " คน";
    }

    /// <summary>
    /// Both layouts get the same array; the bool tells each whether it is the self side and so
    /// which entries to read.
    /// </summary>
    public void UpdateRoundInfo(int[] round_info)
    {
        _Self.GetComponent<ZENMEZOPlayerLayout>().UpdateScore(round_info, true);
        _Opponent.GetComponent<ZENMEZOPlayerLayout>().UpdateScore(round_info, false);
    }

    /// <summary>
    /// Clears every overlay first so the result popup is not left under another one; SetResult gets
    /// the opponent name before the self name.
    /// </summary>
    public void OpenGameEndRound(int win_flag)
    {
        CloseAllCanvas();
        _CanvasEndRound.GetComponent<MHOUIEndRound>().SetResult(win_flag, _Opponent.GetComponent<ZENMEZOPlayerLayout>().GetDisplayName(), _Self.GetComponent<ZENMEZOPlayerLayout>().GetDisplayName());
        ZENMEZOHelper.ShowPopup(_CanvasEndRound, _Block);
    }

    public void CloseGameEndRound()
    {
        ZENMEZOHelper.HidePopup(_CanvasEndRound, _Block);
    }

    public bool IsGameEndRoundOpen()
    {
        return _CanvasEndRound.gameObject.activeSelf;
    }

    /// <summary>
    /// Reward amounts handed as an array to the end-game canvas, built by the caller of
    /// DoGameEndMatch.
    /// </summary>
    public class RewardData
    {
        public int ladder;
        public int energy;
        public int chip;
        public int gold;
    };

    /// <summary>
    /// Holds match results between DoGameEndMatch and OpenGameEndMatch; one readonly instance is
    /// reused and overwritten at each match end.
    /// </summary>
    readonly ResultData _ResultData = new ResultData();

    class ResultData
    {
        public int[] ResultInfo;
        public RewardData[] ResultReward;

        /// <summary>
        /// One-shot flag: set when results arrive and cleared when the end-game canvas opens, so a
        /// second OpenGameEndMatch does nothing.
        /// </summary>
        public bool OpenEndMatchEnable;
        public int OppoWin;
        public int OppoDraw;
        public int OppoLose;
    };

    /// <summary>
    /// Shows the last entry of round in the end-round popup, so round must not be empty, then
    /// stores everything so OpenGameEndMatch can show the full result later.
    /// </summary>
    public void DoGameEndMatch(int[] round, RewardData[] reward, int win, int draw, int lose)
    {
        CloseAllCanvas();
        int round_length = round.Length;
        _CanvasEndRound.GetComponent<MHOUIEndRound>().SetResult(round[round_length - 1], _Opponent.GetComponent<ZENMEZOPlayerLayout>().GetDisplayName(), _Self.GetComponent<ZENMEZOPlayerLayout>().GetDisplayName());
        ZENMEZOHelper.ShowPopup(_CanvasEndRound, _Block);

        _ResultData.ResultInfo = round;
        _ResultData.ResultReward = reward;
        _ResultData.OpenEndMatchEnable = true;

        _ResultData.OppoWin = win;
        _ResultData.OppoDraw = draw;
        _ResultData.OppoLose = lose;

        // For seated matches not against AI, a local PlayerPrefs counter is incremented and
        // reported as achievement progress of counter x 20; e.g. the third such match reports 60.
        if (!ZENMEZOGame.GetInstance().IsPlayWithAI() && !ZENMEZOGame.GetInstance().IsNoSeat())
        {
            int rank5play = PlayerPrefs.GetInt("Rank5Play", 0);
            rank5play += 1;
            PlayerPrefs.SetInt("Rank5Play", rank5play);
            Pritaza.GameSocial.UpdateAchievementHelper("com.selderio.thaicheckers.rank5play", rank5play * 20, null);
        }
    }

    /// <summary>
    /// Does nothing unless DoGameEndMatch stored a result since the last opening. It swaps the
    /// round popup for the end-game canvas and focuses its OK button by scene path.
    /// </summary>
    public void OpenGameEndMatch()
    {
        if (_ResultData.OpenEndMatchEnable)
        {
            CloseGameEndRound();

            _ResultData.OpenEndMatchEnable = false;
            _CanvasEndgame.GetComponent<MHOUIEndGame>().Init(_ResultData.ResultInfo, _ResultData.ResultReward, _ResultData.OppoWin, _ResultData.OppoDraw, _ResultData.OppoLose);
            ZENMEZOHelper.ShowPopup(_CanvasEndgame, _Block);

            ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("CanvasEndGame/Background/Button/ButtonOK"));
        }
    }

    public void CloseGameEndMatch()
    {
        ZENMEZOHelper.HidePopup(_CanvasEndgame, _Block);
    }

    /// <summary>
    /// The game menu and others canvas are closed first so only settings is up. On first use the
    /// settings canvas is made and given the board for its number option; after that it is shown
    /// again only if hidden, so a second press does not re-show it.
    /// </summary>
    public void SettingsButton()
    {
        if (_CanvasGameMenu.isActiveAndEnabled)
        {
            ZENMEZOHelper.HidePopup(_CanvasGameMenu, _Block);
        }

        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);

        if (_CanvasOthers != null && _CanvasOthers.gameObject.activeSelf)
        {
            CloseOthersButton();
        }

        if (_CanvasSettings == null)
        {
            GameObject canvasSettings = Instantiate(Resources.Load("ZENMEZO/Prefabs/CanvasSettingsGame"), Vector3.zero, Quaternion.identity) as GameObject;
            canvasSettings.name = "CanvasSettings";
            canvasSettings.transform.Find("Background/Options/BtnNumber").GetComponent<ZENMEZOShowNumberSettings>().Board = _Board;
            _CanvasSettings = canvasSettings.GetComponent<Canvas>();

            ZENMEZOHelper.ShowPopup(_CanvasSettings, _Block);
            ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("CanvasSettings/Background/BtnClose"));
        }
        else
        {
            if (!_CanvasSettings.gameObject.activeSelf)
            {
                ZENMEZOHelper.ShowPopup(_CanvasSettings, _Block);
                ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("CanvasSettings/Background/BtnClose"));

            }
        }
    }

    /// <summary>
    /// Focus returns to the settings tab button by scene path; CloseOthersButton and
    /// CloseGameMenuButton do the same.
    /// </summary>
    public void CloseSettingsButton()
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK_BACK);
        ZENMEZOHelper.HidePopup(_CanvasSettings, _Block);
        ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("CanvasMain/LeftUI/TabButton/BtnSettings"));
    }

    /// <summary>
    /// Mirrors SettingsButton: settings is closed first, the others canvas is made on first use and
    /// only re-shown when hidden, and focus starts on its first button.
    /// </summary>
    public void OthersButton()
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);

        if (_CanvasSettings != null && _CanvasSettings.gameObject.activeSelf)
        {
            CloseSettingsButton();
        }

        if (_CanvasOthers == null)
        {
            GameObject canvasOther = Instantiate(Resources.Load("ZENMEZO/Prefabs/CanvasOthers"), Vector3.zero, Quaternion.identity) as GameObject;
            canvasOther.name = "CanvasOthers";

            _CanvasOthers = canvasOther.GetComponent<Canvas>();

            ZENMEZOHelper.ShowPopup(_CanvasOthers, _Block);
            ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("CanvasOthers/Background/ButtonRateUs"));
        }
        else
        {
            if (!_CanvasOthers.gameObject.activeSelf)
            {
                ZENMEZOHelper.ShowPopup(_CanvasOthers, _Block);
                ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("CanvasOthers/Background/ButtonRateUs"));
            }
        }
    }

    public void CloseOthersButton()
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK_BACK);
        ZENMEZOHelper.HidePopup(_CanvasOthers, _Block);
        ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("CanvasMain/LeftUI/TabButton/BtnSettings"));
    }

    /// <summary>
    /// Against AI the draw button is disabled and focus starts on concede; otherwise focus starts
    /// on request draw. The analytics event is sent either way.
    /// </summary>
    public void MenuButton()
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);

        ZENMEZOHelper.ShowPopup(_CanvasMenu, _Block);

        if (ZENMEZOGame.GetInstance().IsPlayWithAI())
        {
            _BtnRequestDraw.interactable = false;
            ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("CanvasMenu/Background/BtnConcede"));
        }
        else
        {
            ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("CanvasMenu/Background/BtnRequestDraw"));
        }

        GATrackerController.SendEvent("GamePlay", "Offer", string.Empty, 0);
    }

    public void CloseMenuButton()
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK_BACK);
        ZENMEZOHelper.HidePopup(_CanvasMenu, _Block);
        ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("CanvasMain/LeftUI/TabButton/BtnMenu"));
    }

    public void GameMenuButton()
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);

        ZENMEZOHelper.ShowPopup(_CanvasGameMenu, _Block);

        ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("CanvasMenuGame/Background/BtnSettings"));
    }

    public void CloseGameMenuButton()
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK_BACK);

        ZENMEZOHelper.HidePopup(_CanvasGameMenu, _Block);

        ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("CanvasMain/LeftUI/TabButton/BtnSettings"));
    }

    public void ScreenShotButton()
    {
        _BtnCapture.GetComponent<ZENMEZOCaptureScreen>().Capture();
        GATrackerController.SendEvent("GamePlay", "PrintScreen", string.Empty, 0);
    }

    /// <summary>
    /// Opens a two-button dialog for the opponent's draw offer; OK answers 1 and cancel answers 0
    /// through AcceptDrawButton.
    /// </summary>
    public void ShowCanvasAcceptDraw()
    {
        CloseAllCanvas();
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);
        _GameDialog = ZENMEZOGame.GetInstance().ShowGameDialog(_Opponent.GetComponent<ZENMEZOPlayerLayout>().GetDisplayName(), "ยื่นขอเสมอ", () =>
        {
            AcceptDrawButton(1);
        }, () =>
        {
            AcceptDrawButton(0);
        }, MHOUIGameDialog.Type.OK_CANCEL, MHOUIGameDialog.Mode.DRAW);
    }

    /// <summary>
    /// A result of 0 plays the back sound and logs Cancel; any other value plays the system sound
    /// and logs Accept. The answer is sent only if a Remote exists, but the event is logged
    /// regardless.
    /// </summary>
    public void AcceptDrawButton(int result)
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(result == 0 ? ZENMEZOSoundManager.SoundType.CLICK_BACK : ZENMEZOSoundManager.SoundType.CLICK_SYSTEM);

        Remote remote = GameNetwork.GetInstance().GetRemote<Remote>();
        if (remote != null)
        {
            remote.GetPacket().SendPlayerAcceptDraw(result);
        }

        GATrackerController.SendEvent("ReceiveOffer", "Draw", result == 0 ? "Cancel" : "Accept", 0);
    }

    /// <summary>
    /// Needs the board's GameStart; before that only a notification is shown. Confirming the dialog
    /// calls AcceptConcedeButton, and the cancel action is null.
    /// </summary>
    public void ConcedeButton()
    {
        if (_CanvasMenu.isActiveAndEnabled)
        {
            ZENMEZOHelper.HidePopup(_CanvasMenu, _Block);
        }

        if (_Board.GetComponent<ZENMEZOBoardScript>().GameStart)
        {
            ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);
            _Dialog = ZENMEZOGame.GetInstance().ShowDialog(
                "คุณแน่ใจนะว่าจะยอมแพ้?"
                , "หากคุณขอยอมแพ้ตอนนี้ จะเสียคะแนนให้กับ " + _Opponent.GetComponent<ZENMEZOPlayerLayout>().GetDisplayName()
                , () =>
                {
                    AcceptConcedeButton();
                }, null, MHOUIDialog.Type.OK_CANCEL);
        }
        else
        {
            ZENMEZOGame.GetInstance().ShowNotify("กรุณารอเกมเริ่มก่อน");
        }
    }

    /// <summary>
    /// With self set, the seat on the local side is used, otherwise the other one. The analytics
    /// event is sent before the check that returns when that seat has no player, so empty seats are
    /// still logged.
    /// </summary>
    public void RequestPlayerInfo(bool self)
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);

        int seat = ZENMEZOGame.GetInstance().IsFirstSeat() ? 0 : 1;
        if (!self)
        {
            seat = seat == 0 ? 1 : 0;
        }

        if (ZENMEZOGame.GetInstance().IsNoSeat())
        {
            GATrackerController.SendEvent("GamePlay", "OtherProfile", string.Empty, 0);
        }
        else if (!self)
        {
            GATrackerController.SendEvent("GamePlay", "OtherProfile", string.Empty, 0);
        }
        else
        {
            GATrackerController.SendEvent("Profile", "Open", string.Empty, 0);
        }

        if ((seat == 0 && ZENMEZOGame.GetInstance().P1 == null) || (seat == 1 && ZENMEZOGame.GetInstance().P2 == null))
        {
            return;
        }

        Remote remote = GameNetwork.GetInstance().GetRemote<Remote>();
        if (remote != null)
        {
            // The request goes out first and the canvas opens with cleared data. OpenPlayerInfo
            // fills the same canvas through SetData when called later.
            remote.GetPacket().SendPlayerInfo(seat);

            if (_CanvasPlayerInfo == null)
            {
                GameObject canvasInfo = Instantiate(Resources.Load("ZENMEZO/Prefabs/CanvasPlayerInfo"), Vector3.zero, Quaternion.identity) as GameObject;
                canvasInfo.name = "CanvasPlayerInfo";
                canvasInfo.GetComponent<MHOUIPlayerInfo>().clearData();
                _CanvasPlayerInfo = canvasInfo.GetComponent<Canvas>();

                ZENMEZOHelper.ShowPopup(_CanvasPlayerInfo, _Block);
                ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("CanvasPlayerInfo/Background/BtnClose"));
            }
            else
            {
                _CanvasPlayerInfo.GetComponent<MHOUIPlayerInfo>().clearData();

                ZENMEZOHelper.ShowPopup(_CanvasPlayerInfo, _Block);
                ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("CanvasPlayerInfo/Background/BtnClose"));
            }
        }
    }

    /// <summary>
    /// If the canvas already exists, only its data and focus are set, with no ShowPopup, so it
    /// relies on RequestPlayerInfo having shown it.
    /// </summary>
    public void OpenPlayerInfo(ZENMEZOUser.UserEntry ud, List<ZENMEZOUser.UserHistoryInfo> history_info)
    {
        if (_CanvasPlayerInfo == null)
        {
            GameObject canvasInfo = Instantiate(Resources.Load("ZENMEZO/Prefabs/CanvasPlayerInfo"), Vector3.zero, Quaternion.identity) as GameObject;
            canvasInfo.name = "CanvasPlayerInfo";
            canvasInfo.GetComponent<MHOUIPlayerInfo>().SetData(ud, history_info);
            _CanvasPlayerInfo = canvasInfo.GetComponent<Canvas>();

            ZENMEZOHelper.ShowPopup(_CanvasPlayerInfo, _Block);
            ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("CanvasPlayerInfo/Background/BtnClose"));
        }
        else
        {
            _CanvasPlayerInfo.GetComponent<MHOUIPlayerInfo>().SetData(ud, history_info);

            ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("CanvasPlayerInfo/Background/BtnClose"));
        }
    }

    /// <summary>
    /// Expects the canvas to exist. History is cleaned before hiding, and focus goes back to the
    /// board's Mak selector rather than a tab button.
    /// </summary>
    public void ClosePlayerInfo(bool sound = true)
    {
        if (sound)
        {
            ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK_BACK);
        }
        _CanvasPlayerInfo.GetComponent<MHOUIPlayerInfo>().CleanHistory();
        ZENMEZOHelper.HidePopup(_CanvasPlayerInfo, _Block);
        ZENMEZOSetSelector.GetInstance().SetMakSelector(Board);
    }

    /// <summary>
    /// When an existing canvas changes shortcut mode, tab 0 is forced so the list matches the new
    /// mode; if the mode is unchanged, the canvas is only reactivated. It is shown by SetActive,
    /// without ShowPopup or the block.
    /// </summary>
    public void OpenChatCanvas(bool addshortcut = false)
    {
        if (_CanvasChat == null)
        {
            GameObject canvasChat = Instantiate(Resources.Load("ZENMEZO/Prefabs/CanvasChat"), Vector3.zero, Quaternion.identity) as GameObject;
            canvasChat.name = "CanvasChat";
            canvasChat.GetComponent<MHOUIChat>().IsAddingShortcut = addshortcut;
            canvasChat.GetComponent<MHOUIChat>().SelectTab(0);
            _CanvasChat = canvasChat.GetComponent<Canvas>();
            _CanvasChat.gameObject.SetActive(true);
        }
        else
        {
            if (_CanvasChat.GetComponent<MHOUIChat>().IsAddingShortcut != addshortcut)
            {
                _CanvasChat.GetComponent<MHOUIChat>().IsAddingShortcut = addshortcut;
                _CanvasChat.GetComponent<MHOUIChat>().ForceSelectTab(0);
            }
            _CanvasChat.gameObject.SetActive(true);
        }
    }

    public void UpdateEmotionPage(ZENMEZOUser.InventoryData data)
    {
        if (_CanvasChat != null)
        {
            _CanvasChat.GetComponent<MHOUIChat>().UpdateEmotionList(data);
        }
    }

    /// <summary>
    /// Expects the chat canvas to exist; callers check it first.
    /// </summary>
    public void CloseChatCanvas()
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK_BACK);
        _CanvasChat.gameObject.SetActive(false);
    }

    /// <summary>
    /// One bubble per side: an emotion that arrives while that side still has an effect_bubble
    /// child is dropped, not queued.
    /// </summary>
    public void ShowEmotion(int seat, int emotion_id)
    {
        if ((ZENMEZOGame.GetInstance().IsFirstSeat() && seat == 0) || (!ZENMEZOGame.GetInstance().IsFirstSeat() && seat == 1))
        {
            if (IsShowingEmotion(true))
            {
                return;
            }
            _Self.GetComponent<ZENMEZOPlayerLayout>().ShowEmotion(true, emotion_id);
        }
        else
        {
            if (IsShowingEmotion(false))
            {
                return;
            }
            _Opponent.GetComponent<ZENMEZOPlayerLayout>().ShowEmotion(false, emotion_id);
        }
    }

    public bool IsShowingEmotion(bool self)
    {
        if (self && _Self.transform.Find("effect_bubble"))
        {
            return true;
        }
        else if (!self && _Opponent.transform.Find("effect_bubble"))
        {
            return true;
        }
        return false;
    }

    public void OpenInventoryButton()
    {
        MHOUIInventory.Open();
    }

    /// <summary>
    /// The panel opens at once with default images and "-" placeholders for both rows.
    /// OpenOpponentStats overwrites them when called; without a Remote nothing opens.
    /// </summary>
    public void RequestOppoStats()
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);

        GATrackerController.SendEvent("OppoStats", "Open", string.Empty, 0);

        Remote remote = GameNetwork.GetInstance().GetRemote<Remote>();
        if (remote != null)
        {
            remote.GetPacket().SendOpponentStats();

            _OpponentStats.SetActive(true);
            _OppoStatsBlock.SetActive(true);
            _OpponentStats.transform.Find("P1Data/Image").GetComponent<Image>().sprite = ZENMEZOGame.GetInstance().GetDefaultImageSprite();
            _OpponentStats.transform.Find("P1Data/elo").GetComponent<Text>().text = "-";
            _OpponentStats.transform.Find("P1Data/chip").GetComponent<Text>().text = "-";
            _OpponentStats.transform.Find("P1Data/play").GetComponent<Text>().text = "-";
            _OpponentStats.transform.Find("P1Data/win").GetComponent<Text>().text = "-";
            _OpponentStats.transform.Find("P1Data/draw").GetComponent<Text>().text = "-";
            _OpponentStats.transform.Find("P1Data/lose").GetComponent<Text>().text = "-";

            _OpponentStats.transform.Find("P2Data/Image").GetComponent<Image>().sprite = ZENMEZOGame.GetInstance().GetDefaultImageSprite();
            _OpponentStats.transform.Find("P2Data/elo").GetComponent<Text>().text = "-";
            _OpponentStats.transform.Find("P2Data/chip").GetComponent<Text>().text = "-";
            _OpponentStats.transform.Find("P2Data/play").GetComponent<Text>().text = "-";
            _OpponentStats.transform.Find("P2Data/win").GetComponent<Text>().text = "-";
            _OpponentStats.transform.Find("P2Data/draw").GetComponent<Text>().text = "-";
            _OpponentStats.transform.Find("P2Data/lose").GetComponent<Text>().text = "-";
        }
    }

    /// <summary>
    /// Figures are from P1's view, and P2's row mirrors them with elo and chip negated and win and
    /// lose swapped; e.g. win 5, draw 1, lose 2, elo 30 shows P2 with win 2, lose 5, elo -30, and
    /// play 8 in both rows.
    /// </summary>
    public void OpenOpponentStats(int win, int draw, int lose, int elo, int chip)
    {
        _OpponentStats.transform.Find("P1Data/Image").GetComponent<Image>().sprite = ZENMEZOGame.GetInstance().GetPlayerImage(ZENMEZOGame.GetInstance().P1.LoginType, ZENMEZOGame.GetInstance().P1.UserName, ZENMEZOGame.GetInstance().P1.LineUrl);
        _OpponentStats.transform.Find("P1Data/elo").GetComponent<Text>().text = elo.ToString();
        _OpponentStats.transform.Find("P1Data/chip").GetComponent<Text>().text = chip.ToString();
        _OpponentStats.transform.Find("P1Data/play").GetComponent<Text>().text = (win + draw + lose).ToString();
        _OpponentStats.transform.Find("P1Data/win").GetComponent<Text>().text = win.ToString();
        _OpponentStats.transform.Find("P1Data/draw").GetComponent<Text>().text = draw.ToString();
        _OpponentStats.transform.Find("P1Data/lose").GetComponent<Text>().text = lose.ToString();

        _OpponentStats.transform.Find("P2Data/Image").GetComponent<Image>().sprite = ZENMEZOGame.GetInstance().GetPlayerImage(ZENMEZOGame.GetInstance().P2.LoginType, ZENMEZOGame.GetInstance().P2.UserName, ZENMEZOGame.GetInstance().P2.LineUrl);
        _OpponentStats.transform.Find("P2Data/elo").GetComponent<Text>().text = (-elo).ToString();
        _OpponentStats.transform.Find("P2Data/chip").GetComponent<Text>().text = (-chip).ToString();
        _OpponentStats.transform.Find("P2Data/play").GetComponent<Text>().text = (win + draw + lose).ToString();
        _OpponentStats.transform.Find("P2Data/win").GetComponent<Text>().text = lose.ToString();
        _OpponentStats.transform.Find("P2Data/draw").GetComponent<Text>().text = draw.ToString();
        _OpponentStats.transform.Find("P2Data/lose").GetComponent<Text>().text = win.ToString();
    }

    public void CloseOpponentStats()
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK_BACK);
        _OpponentStats.SetActive(false);
        _OppoStatsBlock.SetActive(false);
    }

    /// <summary>
    /// Creates the history canvas if needed without activating it, then switches it to replay mode
    /// before loading the given list.
    /// </summary>
    public void InitHistoryReplay(List<ZENMEZOBoard.HistoryCode> history)
    {
        if(_CanvasHistory == null)
        {
            GameObject canvasHistory = Instantiate(Resources.Load("ZENMEZO/Prefabs/CanvasHistory"), Vector3.zero, Quaternion.identity) as GameObject;
            canvasHistory.name = "CanvasHistory";
            _CanvasHistory = canvasHistory.GetComponent<Canvas>();
        }
        MHOUIHistory history_canvas = _CanvasHistory.GetComponent<MHOUIHistory>();
        history_canvas.InitReplayMode();
        history_canvas.InitHistory(history);
    }

    /// <summary>
    /// Does nothing until a history canvas exists.
    /// </summary>
    public void HighlightHistory(int current_index)
    {
        if (_CanvasHistory == null)
        {
            return;
        }

        MHOUIHistory history = _CanvasHistory.GetComponent<MHOUIHistory>();
        history.HighlightHistory(current_index);
    }

    /// <summary>
    /// Sends the request with 0 and stores a callback that sends it with 1 and then clears itself,
    /// so the follow-up goes out at most once for each stored callback.
    /// </summary>
    public void RequestMakHistory()
    {
        Remote r = GameNetwork.GetInstance().GetRemote<Remote>();
        if (r != null)
        {
            r.GetPacket().SendPlayerRequestMakHistory(0);

            ZENMEZOGame.GetInstance().CallbackRequestDialog = delegate ()
            {
                r.GetPacket().SendPlayerRequestMakHistory(1);
                ZENMEZOGame.GetInstance().CallbackRequestDialog = null;
            };
        }
    }

    /// <summary>
    /// The first opening builds the list from the current board and sizes its content. Later
    /// openings only reactivate it, relying on UpdatePlayerMak and Undo having kept it current.
    /// </summary>
    public void OpenHistory()
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);

        if (_CanvasHistory == null)
        {
            GameObject canvasHistory = Instantiate(Resources.Load("ZENMEZO/Prefabs/CanvasHistory"), Vector3.zero, Quaternion.identity) as GameObject;
            canvasHistory.name = "CanvasHistory";
            canvasHistory.GetComponent<MHOUIHistory>().InitHistory(ZENMEZOGame.GetInstance().current_board.GetHistoryCode());
            canvasHistory.GetComponent<MHOUIHistory>().UpdateContentSize();
            canvasHistory.SetActive(true);
            _CanvasHistory = canvasHistory.GetComponent<Canvas>();
        }
        else
        {
            if (!_CanvasHistory.gameObject.activeSelf)
            {
                _CanvasHistory.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// With at least 1 gold, the dialog's OK sends the buy-time request; with less, OK opens the
    /// shop with argument 1. Without a Remote no dialog is shown.
    /// </summary>
    public void BuyTimeButton()
    {
        Remote r = GameNetwork.GetInstance().GetRemote<Remote>();
        if (r != null)
        {
            if (ZENMEZOGame.GetInstance().GetUser().Data.Gold >= 1)
            {
                _Dialog = ZENMEZOGame.GetInstance().ShowDialog(string.Empty, string.Empty, () =>
                {
                    r.GetPacket().SendPlayerRequesBuyTime();
                }, null, MHOUIDialog.Type.BUY_TIME);
            }
            else
            {
                _Dialog = ZENMEZOGame.GetInstance().ShowDialog(string.Empty, string.Empty, () =>
                {
                    MHOUIShop.Open(1);
                }, null, MHOUIDialog.Type.BUY_TIME_NO_GOLD);
            }
        }
    }

    /// <summary>
    /// Only the self layout receives the combo and shared-chip values.
    /// </summary>
    public void UpdateEatStep(int extra, int stack_chip)
    {
        _Self.GetComponent<ZENMEZOPlayerLayout>().UpdateStackCombo(extra, stack_chip);
    }

    public void UpdateEatStepText(int extra, int stack_chip)
    {
        if (_ComboDetail.isActiveAndEnabled)
        {
            _ComboDetail.text = "<color=yellow>กินแหลก</color>รวม<color=yellow> " + extra + " </color>ต่อ";
        }

        if (_StackChipDetail.isActiveAndEnabled)
        {
            _StackChipDetail.text = "เงินกองกลาง : <color=yellow> " + stack_chip + "</color>";
        }
    }

    /// <summary>
    /// Needs GameStart and at least 250 chips; with fewer, the Remote is asked for dialog code 2.
    /// The wait dialog has no buttons and stays until RejectDraw or another CloseGameDialog call.
    /// The analytics event is sent in every case.
    /// </summary>
    public void RequestDrawButton()
    {
        ZENMEZOHelper.HidePopup(_CanvasMenu, _Block);

        if (_Board.GetComponent<ZENMEZOBoardScript>().GameStart)
        {
            ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);
            Remote r = GameNetwork.GetInstance().GetRemote<Remote>();
            if (r != null)
            {
                if (ZENMEZOGame.GetInstance().GetUser().Data.Chip >= 250)
                {
                    r.GetPacket().SendPlayerRequestDraw();

                    _GameDialog = ZENMEZOGame.GetInstance().ShowGameDialog("คุณขอเสมอกัน", "รอการตอบรับ", null, null, MHOUIGameDialog.Type.NO_BUTTON, MHOUIGameDialog.Mode.DRAW);
                }
                else
                {
                    r.DoDialogCode(2);
                }
            }
        }
        else
        {
            ZENMEZOGame.GetInstance().ShowNotify("กรุณารอเกมเริ่มก่อน");
        }

        GATrackerController.SendEvent("SendOffer", "Draw", string.Empty, 0);
    }

    /// <summary>
    /// Sends the single-game give-up; GiveUpMatch sends the whole-match one.
    /// </summary>
    public void AcceptConcedeButton()
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);

        Remote r = GameNetwork.GetInstance().GetRemote<Remote>();
        if (r != null)
        {
            r.GetPacket().SendPlayerRequestGiveUp();
        }

        GATrackerController.SendEvent("SendOffer", "Concede", string.Empty, 0);
    }

    /// <summary>
    /// Reasons 1 and 2 have messages; any other reason only closes the wait dialog and shows
    /// nothing.
    /// </summary>
    public void RejectDraw(int reason)
    {
        CloseGameDialog();
        string message = string.Empty;
        if (reason == 1)
        {
            message = "ฝ่ายตรงข้ามไม่อยู่ไม่สามารถขอได้";
        }
        else if (reason == 2)
        {
            message = "ฝ่ายตรงข้ามไม่ยอมให้เสมอ";
        }

        if (!string.IsNullOrEmpty(message))
        {
            ZENMEZOGame.GetInstance().ShowNotify(message);
        }
    }

    /// <summary>
    /// Same guard as ConcedeButton, but confirming forfeits the whole match through GiveUpMatch.
    /// </summary>
    public void ConcedeAllButton()
    {
        if (_CanvasMenu.isActiveAndEnabled)
        {
            ZENMEZOHelper.HidePopup(_CanvasMenu, _Block);
        }

        if (_Board.GetComponent<ZENMEZOBoardScript>().GameStart)
        {
            ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);
            _Dialog = ZENMEZOGame.GetInstance().ShowDialog(
                "คุณแน่ใจนะว่าจะล้มกระดาน?"
                , "หากคุณล้มกระดานตอนนี้ จะถูกปรับแพ้ทุกกระดานโดยทันที"
                , () =>
                {
                    GiveUpMatch();
                }, null, MHOUIDialog.Type.OK_CANCEL);
        }
        else
        {
            ZENMEZOGame.GetInstance().ShowNotify("กรุณารอเกมเริ่มก่อน");
        }
    }

    /// <summary>
    /// A seated player in a started game must confirm a dialog that forfeits through GiveUpMatch.
    /// Viewers, and players before the game starts, leave the room at once.
    /// </summary>
    public void LobbyButton()
    {
        if (_CanvasGameMenu.isActiveAndEnabled)
        {
            ZENMEZOHelper.HidePopup(_CanvasGameMenu, _Block);
        }

        if (_Board.GetComponent<ZENMEZOBoardScript>().GameStart && !ZENMEZOGame.GetInstance().IsNoSeat())
        {
            if (_CanvasSettings != null && _CanvasSettings.isActiveAndEnabled)
            {
                ZENMEZOHelper.HidePopup(_CanvasSettings, _Block);
            }

            ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);
            _Dialog = ZENMEZOGame.GetInstance().ShowDialog(
                "ต้องการออกหรือไม่?"
                , "หากออกจากห้องตอนนี้\nคุณจะถูกปรับแพ้โดยทันที"
                , () =>
                {
                    GiveUpMatch();
                }, null, MHOUIDialog.Type.OK_CANCEL);
        }
        else
        {
            LeaveRoom();
        }
    }

    /// <summary>
    /// Switches to title music and hands the move to the login scene to the ad controller's
    /// CheckAndShowAndLoadLevel.
    /// </summary>
    public void BackToLoginButton()
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK_BACK);
        ZENMEZOGame.GetInstance().GetSoundManager().ChangeBGMPlay(ZENMEZOSoundManager.SoundType.BGM_TITLE);
        AdMobInterstitialController.CheckAndShowAndLoadLevel("ZENMEZOLogin");
    }

    public void GiveUpMatch()
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK_BACK);

        Remote r = GameNetwork.GetInstance().GetRemote<Remote>();
        if (r != null)
        {
            r.GetPacket().SendPlayerRequestGiveUpMatch();
        }
        GATrackerController.SendEvent("SendOffer", "GameLose", string.Empty, 0);
    }

    public void LeaveRoom()
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK_BACK);

        Remote r = GameNetwork.GetInstance().GetRemote<Remote>();
        if (r != null)
        {
            r.GetPacket().SendUserLeaveRoom();
        }
    }

    public void UpdateUserEnergy()
    {
        if (_CanvasPlayerInfo != null)
        {
            _CanvasPlayerInfo.GetComponent<MHOUIPlayerInfo>().UpdateUserEnergy(true);
        }
    }

    /// <summary>
    /// Viewers have no own progress to show, so exp, level and name updates return early for them.
    /// </summary>
    public void UpdateExp(int exp)
    {
        if (ZENMEZOGame.GetInstance().IsNoSeat())
        {
            return;
        }
        _Self.GetComponent<ZENMEZOPlayerLayout>().UpdateExp(exp);
    }

    public void UpdateLevel()
    {
        if (ZENMEZOGame.GetInstance().IsNoSeat())
        {
            return;
        }
        _Self.GetComponent<ZENMEZOPlayerLayout>().UpdateLevel();
    }

    public void UpdateTimeAdd(int seat, float time_add)
    {
        if ((ZENMEZOGame.GetInstance().IsFirstSeat() && seat == 0) || (!ZENMEZOGame.GetInstance().IsFirstSeat() && seat == 1))
        {
            _Self.GetComponent<ZENMEZOPlayerLayout>().UpdateTimeAdd(time_add);
        }
        else
        {
            _Opponent.GetComponent<ZENMEZOPlayerLayout>().UpdateTimeAdd(time_add);
        }
    }

    public void UpdateDisplayName()
    {
        if (ZENMEZOGame.GetInstance().IsNoSeat())
        {
            return;
        }
        _Self.GetComponent<ZENMEZOPlayerLayout>().SetDisplayName(ZENMEZOHelper.GetDisplayName(ZENMEZOGame.GetInstance().GetUser().Data));
    }

    /// <summary>
    /// Forwards a click of the given move type at pos straight to the board script.
    /// </summary>
    public void DoMakClick(int movetype, int pos)
    {
        _Board.GetComponent<ZENMEZOBoardScript>().Click(movetype, pos);
    }

    /// <summary>
    /// Lazy getter so InitBoard, UpdateUndo and LatencyMakMove all work on one queue.
    /// </summary>
    public QueueMakeMove GetQueueMakMove()
    {
        if (_QueueMakeMove == null)
        {
            _QueueMakeMove = new QueueMakeMove(this);
        }
        return _QueueMakeMove;
    }

    public LatencyMakMove GetLatencyMakMove()
    {
        if (_LatencyMakeMove == null)
        {
            _LatencyMakeMove = new LatencyMakMove(this);
        }
        return _LatencyMakeMove;
    }

    /// <summary>
    /// First-in, first-out move queue with a busy flag. Only one move is applied at a time, and the
    /// flag stays set after each move until DoQueueMakeMoveNext or Clear releases it.
    /// </summary>
    public class QueueMakeMove
    {
        readonly List<int[]> _QueueMakMove = new List<int[]>();
        readonly ZENMEZOSceneGame _SceneGame;

        public QueueMakeMove(ZENMEZOSceneGame scene)
        {
            _SceneGame = scene;
        }

        public void AddQueueMakMove(int src, int dst)
        {
            _QueueMakMove.Add(new int[] { src, dst });
        }

        bool _IsQueueMakMoveUse;
        Action _Callback;

        /// <summary>
        /// The callback runs after each applied move; Setup replaces any earlier one.
        /// </summary>
        public void Setup(Action callback)
        {
            _Callback = callback;
        }

        /// <summary>
        /// Starts the head move only when the queue is idle; otherwise the pair waits in the list.
        /// </summary>
        public void DoQueueMakeMove()
        {
            TryMoveQueueMakeMove();
        }

        /// <summary>
        /// Releases the busy flag and starts the next queued move. Without this call the queue
        /// stays blocked after the move it has applied.
        /// </summary>
        public void DoQueueMakeMoveNext()
        {
            _IsQueueMakMoveUse = false;
            TryMoveQueueMakeMove();
        }

        public void Clear()
        {
            _IsQueueMakMoveUse = false;

            _QueueMakMove.Clear();
        }

        /// <summary>
        /// Takes the head pair off the list, keeps the flag set, applies it through
        /// UpdatePlayerMak, then runs the callback. E.g. with two pairs queued, the first runs and
        /// the second waits for DoQueueMakeMoveNext; an empty list returns without setting the
        /// flag.
        /// </summary>
        private void TryMoveQueueMakeMove()
        {
            if (_QueueMakMove.Count <= 0 || _IsQueueMakMoveUse)
            {
                return;
            }
            _IsQueueMakMoveUse = true;

            int[] newMove = _QueueMakMove[0];

            _QueueMakMove.RemoveAt(0);

            _SceneGame.UpdatePlayerMak(newMove[0], newMove[1]);

            if (_Callback != null)
            {
                _Callback();
            }
        }
    };

    /// <summary>
    /// Keeps a move that was applied ahead of time from being applied a second time when the same
    /// pair arrives again.
    /// </summary>
    public class LatencyMakMove
    {
        readonly List<int[]> _LatencyMakMove = new List<int[]>();
        readonly ZENMEZOSceneGame _SceneGame;

        public LatencyMakMove(ZENMEZOSceneGame scene)
        {
            _SceneGame = scene;
        }

        /// <summary>
        /// Only the head of the pending list is compared. E.g. after DoMoveLatency(12, 21),
        /// DoMove(12, 21) removes that entry and returns, while any other pair is queued as usual
        /// and the entry stays.
        /// </summary>
        public void DoMove(int src, int dst)
        {
            if (_LatencyMakMove.Count > 0 && _LatencyMakMove[0][0] == src && _LatencyMakMove[0][1] == dst)
            {
                _LatencyMakMove.RemoveAt(0);
                return;
            }

            Move(src, dst);
        }
        /// <summary>
        /// Records the pair, then queues and applies it at once; it always returns true.
        /// </summary>
        public bool DoMoveLatency(int src, int dst)
        {
            _LatencyMakMove.Add(new int[] { src, dst });

            Move(src, dst);

            return true;
        }

        private void Move(int src, int dst)
        {
            _SceneGame.GetQueueMakMove().AddQueueMakMove(src, dst);
            _SceneGame.GetQueueMakMove().DoQueueMakeMove();
        }

        public void Clear()
        {
            _LatencyMakMove.Clear();
        }
    };

    /// <summary>
    /// Same flow as RequestDrawButton but for undo: it needs GameStart and 250 chips, shows a wait
    /// dialog without buttons, and logs the event in every case.
    /// </summary>
    public void DoUndo()
    {
        ZENMEZOHelper.HidePopup(_CanvasMenu, _Block);

        if (_Board.GetComponent<ZENMEZOBoardScript>().GameStart)
        {
            ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);
            Remote r = GameNetwork.GetInstance().GetRemote<Remote>();
            if (r != null)
            {
                if (ZENMEZOGame.GetInstance().GetUser().Data.Chip >= 250)
                {
                    r.GetPacket().SendPlayerRequestUndo();

                    _GameDialog = ZENMEZOGame.GetInstance().ShowGameDialog("คุณขอย้อนกลับ", "รอการตอบรับ", null, null, MHOUIGameDialog.Type.NO_BUTTON, MHOUIGameDialog.Mode.UNDO);
                }
                else
                {
                    r.DoDialogCode(2);
                }
            }
        }
        else
        {
            ZENMEZOGame.GetInstance().ShowNotify("กรุณารอเกมเริ่มก่อน");
        }

        GATrackerController.SendEvent("SendOffer", "Undo", string.Empty, 0);
    }

    /// <summary>
    /// A result of 0 plays the back sound and logs Cancel, and any other value plays the system
    /// sound and logs Accept; it is sent only if a Remote exists.
    /// </summary>
    public void DoUndoAccept(int result)
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(result == 0 ? ZENMEZOSoundManager.SoundType.CLICK_BACK : ZENMEZOSoundManager.SoundType.CLICK_SYSTEM);

        Remote r = GameNetwork.GetInstance().GetRemote<Remote>();
        if (r != null)
        {
            r.GetPacket().SendPlayerAcceptUndo(result);
        }

        GATrackerController.SendEvent("ReceiveOffer", "Undo", result == 0 ? "Cancel" : "Accept", 0);
    }

    /// <summary>
    /// Switches the waiting game dialog to its undo cancel mode when one exists.
    /// </summary>
    public void DoUndoCloseButton()
    {
        if (_GameDialog != null)
        {
            _GameDialog.GetComponent<MHOUIGameDialog>().CancelButtonMode(MHOUIGameDialog.Mode.UNDO);
        }
    }

    public void ShowCanvasAcceptUndo()
    {
        CloseAllCanvas();
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);
        _GameDialog = ZENMEZOGame.GetInstance().ShowGameDialog(_Opponent.GetComponent<ZENMEZOPlayerLayout>().GetDisplayName(), "ยื่นขอย้อนกลับ", () =>
        {
            DoUndoAccept(1);
        }, () =>
        {
            DoUndoAccept(0);
        }, MHOUIGameDialog.Type.OK_CANCEL, MHOUIGameDialog.Mode.UNDO);
    }

    /// <summary>
    /// Reasons 0 to 2 have messages. Any other reason leaves the message empty, and it is still
    /// passed to ShowNotify.
    /// </summary>
    public void RejectUndo(int reason)
    {
        CloseGameDialog();
        string message = string.Empty;
        if (reason == 0)
        {
            message = "ฝ่ายตรงข้ามเริ่มเดินแล้วไม่สามารถขอย้อนกลับได้";
        }
        else if (reason == 1)
        {
            message = "ฝ่ายตรงข้ามไม่ยอมให้ย้อนกลับ";
        }
        else if (reason == 2)
        {
            message = "ฝ่ายตรงข้ามไม่อยู่ไม่สามารถขอได้";
        }
        ZENMEZOGame.GetInstance().ShowNotify(message);
    }

    public void DoShowUndoButton(bool show)
    {
        _BtnUndo.interactable = show;
    }

    /// <summary>
    /// The current Turn is sent along with the move.
    /// </summary>
    public void DoSendPlayerMove(int src, int dst)
    {
        Remote r = GameNetwork.GetInstance().GetRemote<Remote>();
        if (r != null)
        {
            r.GetPacket().SendPlayerMove(src, dst, ZENMEZOGame.GetInstance().Turn);
        }
    }

    /// <summary>
    /// Repeats Start's table width calculation so the tutorial's LeftUI matches the side table. Its
    /// position is copied only when the width hits the 416 cap. The canvas is made once, but every
    /// call starts a new close coroutine.
    /// </summary>
    public void OpenGameTutorial()
    {
        if (_CanvasTutorial == null)
        {
            GameObject canvasTutorial = Instantiate(Resources.Load("ZENMEZO/Prefabs/CanvasTutorialGame"), Vector3.zero, Quaternion.identity) as GameObject;
            canvasTutorial.name = "CanvasTutorial";

            float width = transform.GetComponent<RectTransform>().sizeDelta.x;
            float height = transform.GetComponent<RectTransform>().sizeDelta.y * 0.97f;
            int pixel = Mathf.FloorToInt(height / 8);
            float tableHeight = width * 0.975f - (pixel * 8);
            if (tableHeight > 416f)
            {
                tableHeight = 416f;
            }

            canvasTutorial.transform.Find("LeftUI").gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(tableHeight, _Self.transform.parent.transform.GetComponent<RectTransform>().sizeDelta.y);

            if (tableHeight >= 416f)
            {
                canvasTutorial.transform.Find("LeftUI").gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(_Self.transform.parent.transform.GetComponent<RectTransform>().anchoredPosition.x, _Self.transform.parent.transform.GetComponent<RectTransform>().anchoredPosition.y);
            }

            canvasTutorial.transform.Find("Block").gameObject.SetActive(true);
            canvasTutorial.SetActive(true);
            _CanvasTutorial = canvasTutorial.GetComponent<Canvas>();
        }

        StartCoroutine(CloseGameTuto()); // close game tuto in 3 second
    }

    /// <summary>
    /// After 3 seconds the tutorial's Block fades out through its MHOUIFade coroutine;
    /// _CanvasTutorial must exist, which OpenGameTutorial makes sure of.
    /// </summary>
    IEnumerator CloseGameTuto()
    {
        yield return new WaitForSeconds(3.0f);
        StartCoroutine(_CanvasTutorial.transform.Find("Block").GetComponent<MHOUIFade>().FadeOutGametuto());
    }

    /// <summary>
    /// After Destroy, Unity's overloaded null check treats the field as null, so the next
    /// OpenGameTutorial builds a new canvas.
    /// </summary>
    public void HideGameTutorial()
    {
        Destroy(_CanvasTutorial.gameObject);
    }

    /// <summary>
    /// Hides every overlay that is open, including shop and inventory found by name; unlike
    /// CloseCanvas it does not stop at the first. Player info and chat close with their back sound.
    /// </summary>
    void CloseAllCanvas()
    {
        if (_CanvasSettings != null && _CanvasSettings.isActiveAndEnabled)
        {
            ZENMEZOHelper.HidePopup(_CanvasSettings, _Block);
        }
        if (_CanvasOthers != null && _CanvasOthers.isActiveAndEnabled)
        {
            ZENMEZOHelper.HidePopup(_CanvasOthers, _Block);
        }
        if (_CanvasMenu.isActiveAndEnabled)
        {
            ZENMEZOHelper.HidePopup(_CanvasMenu, _Block);
        }
        if (_CanvasGameMenu.isActiveAndEnabled)
        {
            ZENMEZOHelper.HidePopup(_CanvasGameMenu, _Block);
        }
        if (_Dialog != null && _Dialog.activeInHierarchy)
        {
            CloseDialog();
        }
        if (_GameDialog != null && _GameDialog.activeInHierarchy)
        {
            CloseGameDialog();
        }
        if (_CanvasPlayerInfo != null && _CanvasPlayerInfo.isActiveAndEnabled)
        {
            ClosePlayerInfo();
        }
        if (_CanvasChat != null && _CanvasChat.isActiveAndEnabled)
        {
            CloseChatCanvas();
        }
        if (GameObject.Find("UIShop"))
        {
            GameObject.Find("UIShop").GetComponent<MHOUIShop>().Close();
        }
        if (GameObject.Find("UIInventory"))
        {
            GameObject.Find("UIInventory").GetComponent<MHOUIInventory>().Close();
        }
    }

    void CloseDialog()
    {
        if (_Dialog != null)
        {
            _Dialog.GetComponent<MHOUIDialog>().CloseButton();
        }
    }

    void CloseGameDialog()
    {
        if (_GameDialog != null)
        {
            _GameDialog.GetComponent<MHOUIGameDialog>().CancelButton();
        }
    }

    /// <summary>
    /// Closes only the first open canvas, in the order settings, others, menu, game menu, player
    /// info; dialogs, chat, shop and inventory are not touched.
    /// </summary>
    public void CloseCanvas()
    {
        if (_CanvasSettings != null && _CanvasSettings.isActiveAndEnabled)
        {
            CloseSettingsButton();
        }
        else if (_CanvasOthers != null && _CanvasOthers.isActiveAndEnabled)
        {
            CloseOthersButton();
        }
        else if (_CanvasMenu.isActiveAndEnabled)
        {
            CloseMenuButton();
        }
        else if (_CanvasGameMenu.isActiveAndEnabled)
        {
            CloseGameMenuButton();
        }
        else if (_CanvasPlayerInfo != null && _CanvasPlayerInfo.isActiveAndEnabled)
        {
            ClosePlayerInfo();
        }
    }

    /// <summary>
    /// The IsPlayingVdoAds flag is set before the ad is shown, so repeated presses return early.
    /// The clicked event is logged when a controller exists, and the second event on every press
    /// that gets past the flag.
    /// </summary>
    public void WatchVideoButton()
    {
        if (ZENMEZOGame.GetInstance().IsPlayingVdoAds)
        {
            return;
        }

        VideoAdsController vdoAds = VideoAdsController.GetInstance();
        if (vdoAds != null)
        {
            GATrackerController.SendEvent("VideoAds", "OnVideoClicked", string.Empty, 0);
            if (vdoAds.IsReady() && vdoAds.GetVideoDisplayCount() > 0)
            {
                ZENMEZOSoundManager sm = ZENMEZOGame.GetInstance().GetSoundManager();
                sm.playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);
                ZENMEZOGame.GetInstance().IsPlayingVdoAds = true;
                vdoAds.ShowVideoAds();
            }
        }
        GATrackerController.SendEvent("EnergyFree", "VideoAds", string.Empty, 0);
    }

    public void ShowExitButton()
    {
        _BtnExit.gameObject.SetActive(true);
    }

    public void DoMatchReplayClose()
    {
        ZENMEZOMatchReplay.Close();
    }

    /// <summary>
    /// Works only for viewers. It flips which side is viewed, rebuilds the board and seats, and
    /// re-applies the turn indicator for the new layout.
    /// </summary>
    public void DoSwapViewPosition()
    {
        if (!ZENMEZOGame.GetInstance().IsNoSeat())
        {
            return;
        }
        // BlackViewer 1 becomes 2, and any other value becomes 1.
        ZENMEZOGame.GetInstance().BlackViewer = ZENMEZOGame.GetInstance().BlackViewer == 1 ? 2 : 1;

        InitBoard();
        UpdateAllSeatData();
        UpdatePlayerTurn(ZENMEZOGame.GetInstance().Turn);

        // Score texts are swapped by hand because each layout now shows the other seat; the
        // opponent's strings are saved first so they survive being overwritten.
        string winresult = _Opponent.GetComponent<ZENMEZOPlayerLayout>().GetWinScore();
        string drawResult = _Opponent.GetComponent<ZENMEZOPlayerLayout>().GetDrawScore();
        string loseResult = _Opponent.GetComponent<ZENMEZOPlayerLayout>().GetLoseScore();

        _Opponent.GetComponent<ZENMEZOPlayerLayout>().UpdateScore(_Self.GetComponent<ZENMEZOPlayerLayout>().GetWinScore(), _Self.GetComponent<ZENMEZOPlayerLayout>().GetDrawScore(), _Self.GetComponent<ZENMEZOPlayerLayout>().GetLoseScore());
        _Self.GetComponent<ZENMEZOPlayerLayout>().UpdateScore(winresult, drawResult, loseResult);

        StartCoroutine(DisableButtonWithDelay(_BtnSwapView));
    }

    /// <summary>
    /// Blocks repeated presses on the given button for 2 seconds.
    /// </summary>
    IEnumerator DisableButtonWithDelay(Button btn)
    {
        btn.interactable = false;
        yield return new WaitForSeconds(2f);
        btn.interactable = true;
    }

    /// <summary>
    /// Toggles the theme and its button sprite, then asks the board to redraw its table with
    /// argument 0.
    /// </summary>
    public void DoTableHalfFullSwitch()
    {
        ZENMEZOGame.GetInstance().FullBoardTheme = !ZENMEZOGame.GetInstance().FullBoardTheme;
        _BtnFullTableSwitch.GetComponent<Image>().sprite = _FullTableSprite[ZENMEZOGame.GetInstance().FullBoardTheme ? 1 : 0];
        _Board.GetComponent<ZENMEZOBoardScript>().SetTableTheme(0);
        StartCoroutine(DisableButtonWithDelay(_BtnFullTableSwitch));
    }

    /// <summary>
    /// The half/full switch is shown only when both seats have players with different TableThemeID
    /// values; otherwise it is hidden.
    /// </summary>
    public void ShowOrHideTableHalfFullBtn()
    {
        int seat = ZENMEZOGame.GetInstance().IsFirstSeat() ? 0 : 1;
        int opponent_seat = ZENMEZOGame.GetInstance().IsFirstSeat() ? 1 : 0;

        ZENMEZOGamePlayer.GamePlayerData seat_data = ZENMEZOGame.GetInstance().GetPlayerBySeat(seat);
        ZENMEZOGamePlayer.GamePlayerData opponent_seat_data = ZENMEZOGame.GetInstance().GetPlayerBySeat(opponent_seat);
        if (seat_data != null && opponent_seat_data != null)
        {
            if (seat_data.TableThemeID != opponent_seat_data.TableThemeID)
            {
                _BtnFullTableSwitch.gameObject.SetActive(true);
            }
            else
            {
                _BtnFullTableSwitch.gameObject.SetActive(false);
            }
        }
        else
        {
            _BtnFullTableSwitch.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Turns the shortcut page by value with wrap-around, saves it in PlayerPrefs, and redraws
    /// every slot from the 20-entry shortcut data.
    /// </summary>
    public void UpdateShortcutPage(int value)
    {
        Transform childParent = _EmotionsShortcut.transform.Find("childparent");
        Transform _tempGM = null;
        int childCount = childParent.childCount;
        int _count = 0;
        ZENMEZOGame.GetInstance().ShortcutPage += value;

        // With 5 slots, lastpage is 20 / 5 - 1 = 3, so moving forward from 3 gives 0 and back from
        // 0 gives 3. With 6 slots it is 20 / 6 - 1 = 2, so entries 18 and 19 are never reached.
        int lastpage = 20 / childCount - 1;

        if (ZENMEZOGame.GetInstance().ShortcutPage < 0)
        {
            ZENMEZOGame.GetInstance().ShortcutPage = lastpage;
            
        }
        else if (ZENMEZOGame.GetInstance().ShortcutPage > lastpage)
        {
            ZENMEZOGame.GetInstance().ShortcutPage = 0;
        }

        int shortcutPage = ZENMEZOGame.GetInstance().ShortcutPage;
        PlayerPrefs.SetInt("EmotionsShortcutPage", shortcutPage);
        // Data index of the page's first slot; e.g. page 2 with 5 slots starts at 10.
        int _pageIndex = shortcutPage * childCount;
        
        while (_count < childCount)
        {
            // Slots whose data index reaches 20 are drawn empty and open the add flow when
            // pressed.
            if(_pageIndex < 20)
            {
                int[] _shortcut = ZENMEZOGame.GetInstance().GetShortcutData();
                int emo_id = _shortcut[_pageIndex];
                UpdateShortcut(_count, emo_id, false);
            }
            else
            {
                _tempGM = childParent.GetChild(_count).Find("emo");
                _tempGM.GetComponent<Image>().color = new Color(1, 1, 1, 0);
                _tempGM.GetComponent<Button>().onClick.RemoveAllListeners();
                _tempGM.GetComponent<Button>().onClick.AddListener(() =>
                {
                    AddShortcut(_count);
                });

                _tempGM.GetComponent<ZENMEZODragInfo>().ID = -1;
                _tempGM.GetComponent<ZENMEZOShortcutDrop>().SetDefaultImage();
            }
            _count++;
            _pageIndex++;
        }
    }

    /// <summary>
    /// An id of 0 draws a transparent slot whose click calls AddShortcut for this index. Any other
    /// id shows its icon and sends that emotion on click, and empty slots get a drag ID of -1. With
    /// add set, the id is also stored at page x slot count + index; e.g. page 1, 5 slots, index 2
    /// stores at 7.
    /// </summary>
    public void UpdateShortcut(int index,int id, bool add)
    {
        Transform childParent = _EmotionsShortcut.transform.Find("childparent");
        Transform _tempGM = childParent.GetChild(index).Find("emo");
        if (id != 0)
        {
            _tempGM.GetComponent<Image>().sprite = ZENMEZOEmotionsDB.GetIcon(id);
            _tempGM.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            _tempGM.GetComponent<Button>().onClick.RemoveAllListeners();
            _tempGM.GetComponent<Button>().onClick.AddListener(() =>
            {
                SendEmotion(id);
            });

            _tempGM.GetComponent<ZENMEZODragInfo>().ID = id;
            _tempGM.GetComponent<ZENMEZOShortcutDrop>().SetDefaultImage();
        }
        else
        {
            _tempGM.GetComponent<Image>().color = new Color(1, 1, 1, 0);
            _tempGM.GetComponent<Button>().onClick.RemoveAllListeners();
            _tempGM.GetComponent<Button>().onClick.AddListener(() =>
            {
                AddShortcut(index);
            });

            _tempGM.GetComponent<ZENMEZODragInfo>().ID = -1;
            _tempGM.GetComponent<ZENMEZOShortcutDrop>().SetDefaultImage();
        }

        if (add)
        {
            ZENMEZOGame.GetInstance().SetShortcutData(ZENMEZOGame.GetInstance().ShortcutPage * childParent.childCount + index, id);
        }
    }

    /// <summary>
    /// Remembers the slot before opening chat in shortcut-adding mode, so the chat canvas can read
    /// ShortcutAddingIndex back.
    /// </summary>
    public void AddShortcut(int index)
    {
        _ShortcutAddingIndex = index;
        OpenChatCanvas(true);
    }

    /// <summary>
    /// Checks the self-side bubble on the CanvasMain scene object and sends nothing while one is
    /// showing. The bubble itself appears only when ShowEmotion is called for that seat.
    /// </summary>
    public void SendEmotion(int emotion_id)
    {
        if (GameObject.Find("CanvasMain").GetComponent<ZENMEZOSceneGame>().IsShowingEmotion(true))
        {
            return;
        }

        Remote remote = GameNetwork.GetInstance().GetRemote<Remote>();
        if (remote != null)
        {
            remote.GetPacket().SendShowEmotion(emotion_id);
        }
    }

    /// <summary>
    /// Turns the chat canvas's Block child on or off; it does nothing before the chat canvas
    /// exists.
    /// </summary>
    public void SetChatBlock(bool value)
    {
        if (_CanvasChat != null)
        {
            _CanvasChat.transform.Find("Block").gameObject.SetActive(value);
        }
    }

}
