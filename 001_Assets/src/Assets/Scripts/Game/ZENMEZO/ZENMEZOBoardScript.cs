/*
 * Renders the board held by the ZENMEZOGame singleton as 64 tile objects plus one on-board object
 * per occupied tile, highlights legal sources and destinations, and turns tile input into moves.
 * Init builds the tiles and objects; after a 0.8 s delay WaitStartGame or WaitAiStartGame sets
 * GameStart so Update's timers run. A move goes Move or MoveStep → _Game.NextTurn → UpdateBoard,
 * which rebuilds _CurrentAllMove and _CurrentAllJump and the highlights, → UpdateMak, which
 * animates the mover, parks captured objects in a die area and checks for draw or end. NextTurn
 * then hands control to the AI or the player and re-runs ShowSelectionSource. The selection fields
 * are shared by all these methods, so UpdateBoard must have filled the move lists before any
 * selection call.
 */
using System.Collections;
using System.Collections.Generic;
using checker;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ZENMEZOBoardScript : MonoBehaviour {
    const int BOARDSIZE = 8;
    [SerializeField]
    public GameObject _BlackTile;
    [SerializeField]
    public GameObject _WhiteTile;
    /// <summary>
    /// Parent RectTransform for every object made by AddMak; ClearMak empties it and AddMak places
    /// children at anchored pixel offsets from it.
    /// </summary>
    [SerializeField]
    public GameObject _MakParent;
    /// <summary>
    /// Prefab for on-board objects; SetMakTheme writes sprites into this prefab, so it must run
    /// before AddMak for new instances to carry the current theme.
    /// </summary>
    [SerializeField]
    public GameObject _MakTile;
    /// <summary>
    /// Sprites handed to tiles when highlighting a destination or step; chosen by the moving
    /// piece's board value in SelectDestination, SelectStep and SelectPlayerDestination, and filled
    /// only by SetMakTheme.
    /// </summary>
    Sprite _BlackDestination;
    Sprite _WhiteDestination;
    Sprite _BlackKingDestination;
    Sprite _WhiteKingDestination;
    ZENMEZOGame _Game;
    /// <summary>
    /// The 64 tile scripts indexed by board position 0..63; index order is fixed while the
    /// GridLayoutGroup start corner flips the display for a white player.
    /// </summary>
    ZENMEZOTileScript[] _Tile;
    /// <summary>
    /// Legal moves and jumps of the board last passed to UpdateBoard; both stay null until the
    /// first UpdateBoard, which SelectSource and ShowMoveStep check for.
    /// </summary>
    List<ZENMEZOMove> _CurrentAllMove;
    List<ZENMEZOMove> _CurrentAllJump;
    /// <summary>
    /// Board index of the currently selected source, or -1 after UpdateBoard; SendPlayerMove
    /// ignores input while it is -1.
    /// </summary>
    int _SourcePosition;
    /// <summary>
    /// Tile the player tapped while it was not yet their turn, or -1; NextTurn opens its
    /// destinations once the turn arrives.
    /// </summary>
    int _FakeSelect = -1;
    /// <summary>
    /// On-board objects in the order AddMak created them; UpdateMak matches each by its recorded
    /// tile against the board.
    /// </summary>
    List<GameObject> _ListMak;
    /// <summary>
    /// Captured objects still on screen, per colour; UpdateMak() trims them on undo so board count
    /// plus die count never exceeds 8.
    /// </summary>
    List<GameObject> _ListWhiteDie;
    List<GameObject> _ListBlackDie;
    /// <summary>
    /// Centres of the two capture areas and their width and height, set by SetDieArea; UpdateMak
    /// scatters captured objects randomly inside them.
    /// </summary>
    Vector3 _WhiteDie;
    Vector3 _BlackDie;
    Vector2 _MaxRDie;
    /// <summary>
    /// Side length of one tile in pixels; AddMak uses it for position and size, Init for the label
    /// font size.
    /// </summary>
    int _Pixel;
    /// <summary>
    /// True when the last full UpdateMak captured at least one object.
    /// </summary>
    bool _DieThisTurn = false;
    bool _ShowDST = false;
    bool _GameEnd = false;
    bool _Draw = false;
    bool _CanUndo;
    bool _HosMove;
    bool _GameStart = false;
    bool _WaitForHint = false;
    bool _CanUseHint = false;
    /// <summary>
    /// Destination and board of the last single step, kept so SetShowSelectionDestination can
    /// reopen that piece's follow-up jumps; -1 and null mean nothing is stored.
    /// </summary>
    int _NextStepDST;
    /// <summary>
    /// Board index remembered for the player's selection, -1 when none; NextTurn and ResetShow
    /// clear it.
    /// </summary>
    int _PlayerSelect;

    ZENMEZOBoard _NextStepBoard;
    /// <summary>
    /// Sources of the earlier steps in the current multi-step jump; UpdateBoard appends on each
    /// step and clears on a full move.
    /// </summary>
    List<int> _LastmoveStep;
    /// <summary>
    /// Seconds since the last move; reset by Move, MoveStep and Undo, and compared to thresholds in
    /// Update.
    /// </summary>
    float _TurnTime;
    float _HmmTime;
    float _BoredTime;
    EventSystem _EventSystem;
    ZENMEZOSceneGame _SceneGame;
    ZENMEZOGameAI _GameAI;


    public bool GetDieThisTurn() { return _DieThisTurn; }
    public bool GetShowDst() { return _ShowDST; }
    public bool GetWaitHint() { return _WaitForHint; }
    public bool GetCanHint() { return _CanUseHint; }
    /// <summary>
    /// In the ZENMEZOGame scene undo depends only on the local flag and the game; in any other
    /// scene it is also refused while destinations are shown.
    /// </summary>
    public bool GetCanUndo() { return (SceneManager.GetActiveScene().name.Equals("ZENMEZOGame")) ? (_CanUndo && (ZENMEZOGame.GetInstance().CanUndo())) : (_CanUndo && (ZENMEZOGame.GetInstance().CanUndo()) && _ShowDST == false); }
    public bool GetEndGame() { return (_GameEnd || _Draw); }
    public List<GameObject> GetListMak() { return _ListMak; }

    public void SetPixel(int p) { _Pixel = p; }
    /// <summary>
    /// Stores the capture-area centres and size used by UpdateMak; must be called before the first
    /// capture or pieces fly to the zero vector.
    /// </summary>
    public void SetDieArea(Vector3 black, Vector3 white, Vector2 area) {
        _BlackDie = black;
        _WhiteDie = white;
        _MaxRDie = area;
    }
    public void SetShowDst(bool set) { _ShowDST = set; }
    public void SetPlayerSelect(int set) { _PlayerSelect = set; }
    public void SetEndGame(bool set) { _GameEnd = set; }

    public bool GameStart {
        get {
            return _GameStart;
        }
        set {
            _GameStart = value;
        }
    }

    public float TurnTime {
        get {
            return _TurnTime;
        }
        set {
            _TurnTime = value;
        }
    }

    public float HmmTime
    {
        get
        {
            return _HmmTime;
        }
        set
        {
            _HmmTime = value;
        }
    }

    public float BoredTime
    {
        get
        {
            return _BoredTime;
        }
        set
        {
            _BoredTime = value;
        }
    }

    public bool HosMove
    {
        get
        {
            return this._HosMove;
        }
        set
        {
            this._HosMove = value;
        }
    }

    /// <summary>
    /// Caches the game singleton before Init; every other method reads the board through _Game.
    /// </summary>
    void Awake()
    {
        this._Game = ZENMEZOGame.GetInstance();
    }

    /// <summary>
    /// Rebuilds the whole board view from _Game.current_board and schedules the game start. Themes
    /// are applied first because they write into the tile and object prefabs that the loop below
    /// instantiates. _Pixel and the die area are expected to be set beforehand.
    /// </summary>
    public void Init(EventSystem es)
    {
        _Game.UndoUsed = false;
        RectTransform rectParent = GetComponent<RectTransform>();
        _ListMak = new List<GameObject>();
        _ListWhiteDie = new List<GameObject>();
        _ListBlackDie = new List<GameObject>();
        SetMakTheme();
        SetTableTheme();
        _GameEnd = false;
        _Draw = false;
        _LastmoveStep = new List<int>();
        _CanUndo = true;
        _TurnTime = 0;
        _HosMove = false;
        _PlayerSelect = -1;
        _HmmTime = 0;
        _BoredTime = 0;
        _GameStart = false;   
        _WaitForHint = false;
        _EventSystem = es;
        // The scene component is looked up three levels up the hierarchy; this fixed depth must
        // match the scene layout.
        _SceneGame = transform.parent.parent.parent.GetComponent<ZENMEZOSceneGame>();
        _GameAI = GetComponent<ZENMEZOGameAI>();
        var moveList = ZENMEZOGame.GetInstance().GetHistory();
        // With an empty history this is a fresh game: the draw counter resets and ChangeTurn
        // starts true when the side to move is the opponent's colour.
        if (moveList.Count == 0)
        {
            ZENMEZOGame.GetInstance().DrawCount = 0;
            ZENMEZOGame.GetInstance().ChangeTurn = (_Game.current_board.GetColor() == (_Game.IsPlayerPlayBlack() ? ZENMEZOBoard.COLOR_WHITE : ZENMEZOBoard.COLOR_BLACK));
        }


        _Tile = new ZENMEZOTileScript[64];
        GridLayoutGroup grid = transform.GetComponent<GridLayoutGroup>();
        // A white player sees the grid filled from the lower right, so index 0 sits at the bottom
        // and the board appears rotated; AddMak mirrors object positions the same way.
        if (!_Game.IsPlayerPlayBlack())
        {
            grid.startCorner = GridLayoutGroup.Corner.LowerRight;
        }
        else {
            grid.startCorner = GridLayoutGroup.Corner.UpperLeft;
        }
        // Unity's Destroy is deferred to the end of the frame, so the old tiles and objects are
        // still counted as children while the new ones are added.
        ClearTile();
        ClearMak();
        for (int i = 0; i < 64; i++)
        {
            // IsBlackTile alternates the two prefabs in a checkerboard; the label shows
            // ceil((i+1)/2), so tiles 0 and 1 both read 1, tiles 2 and 3 read 2, and tile 63 reads
            // 32.
            GameObject obj = (GameObject)Instantiate((IsBlackTile(i) ? _BlackTile : _WhiteTile));
            obj.name = "tile" + i;
            Transform num = obj.transform.Find("Number");
            if (num != null)
            {
                num.GetComponent<Text>().text = Mathf.Ceil((i + 1) / 2.0f).ToString();
                // Font is a third of a tile, rounded up: with _Pixel 100 it is ceil(33.33) = 34.
                num.GetComponent<Text>().fontSize = Mathf.CeilToInt(_Pixel / 3f);
            }
            RectTransform rect = obj.GetComponent<RectTransform>();
            rect.SetParent(rectParent, false);
            ZENMEZOTileScript tileScript = obj.GetComponent<ZENMEZOTileScript>();
            // The last argument tells the tile whether it belongs to the first half of the indices
            // (0..31), which SetTableTheme also uses to pick half-board themes.
            tileScript.Setup(this, IsBlackTile(i), i < 32);
            _Tile[i] = tileScript;
            // play = true makes each new object run its appear animation from its final screen
            // position.
            AddMak(ZENMEZOHelper.BoardToMakType(_Game.current_board.GetTile(i)), i, true);
        }
        if (_Game.IsPlayWithAI())
        {
            GetComponent<ZENMEZOGameAI>().NewAIData();
            // If the side to move is the player's colour, the player starts with hints available;
            // otherwise the AI is started after the delay in WaitAiStartGame.
            if ((_Game.IsPlayerPlayBlack() && ZENMEZOGame.GetInstance().current_board.GetColor() == ZENMEZOBoard.COLOR_BLACK || !_Game.IsPlayerPlayBlack() && ZENMEZOGame.GetInstance().current_board.GetColor() == ZENMEZOBoard.COLOR_WHITE))
            {
                _CanUseHint = true;
                _GameAI.SetWaitingForResult(false);
                FeedBackTurn();
            }
            else
            {
                _CanUseHint = false;
                StartCoroutine(WaitAiStartGame());
            }
        }
        else
        {
            _CanUseHint = false;
            FeedBackTurn();
        }
        // Runs in every mode; against the AI both coroutines set _GameStart after the same delay.
        StartCoroutine(WaitStartGame());
    }

    /// <summary>
    /// Builds only the 64 themed tiles with no objects, timers or selection state, for showing an
    /// empty board; _Game must already be set by Awake.
    /// </summary>
    public void InitEmpty()
    {
        RectTransform rectParent = GetComponent<RectTransform>();
        SetTableTheme();
        _Tile = new ZENMEZOTileScript[64];
        if (!_Game.IsPlayerPlayBlack())
        {
            GridLayoutGroup grid = transform.GetComponent<GridLayoutGroup>();
            grid.startCorner = GridLayoutGroup.Corner.LowerRight;
        }
        ClearTile();
        for (int i = 0; i < 64; i++)
        {
            GameObject obj = (GameObject)Instantiate((IsBlackTile(i) ? _BlackTile : _WhiteTile));
            obj.name = "tile" + i;
            Transform num = obj.transform.Find("Number");
            if (num != null)
            {
                num.GetComponent<Text>().text = Mathf.Ceil((i + 1) / 2.0f).ToString();
                num.GetComponent<Text>().fontSize = Mathf.CeilToInt(_Pixel / 3f);
            }
            RectTransform rect = obj.GetComponent<RectTransform>();
            rect.SetParent(rectParent, false);
            ZENMEZOTileScript tileScript = obj.GetComponent<ZENMEZOTileScript>();
            tileScript.Setup(this, IsBlackTile(i), i < 32);
            _Tile[i] = tileScript;
        }
    }

    /// <summary>
    /// Nothing ticks until a start coroutine sets _GameStart, and timers stop once the game has
    /// ended or drawn.
    /// </summary>
    void Update () {
        if (!_GameStart)
        {
            return;
        }
        if (!_GameEnd && !_Draw)
        {
            _TurnTime += Time.deltaTime;
            _HmmTime += Time.deltaTime;
            _BoredTime += Time.deltaTime;
            // After 3 s without a move the last-move highlight fades; _TurnTime is not reset here,
            // so FadeLastMove is called on every later frame until the next move.
            if (_TurnTime > 3)
            {
                FadeLastMove();
            }
            // Every 15 s of inactivity one of two idle sounds is played, then the timer restarts.
            if (_HmmTime > 15)
            {
                _Game.GetSoundManager().playAudioClip((int)(ZENMEZOSoundManager.SoundType.PLAY_PRESS_HMM) + ZENMEZORandom.NextInt(0, 2));//random 0->1
                _HmmTime = 0;
            }
        }
    }

    /// <summary>
    /// Clears stale highlights while keeping last-move marks and the pre-selected tile, disables
    /// every tile button, then lets SelectSource re-enable only legal sources.
    /// </summary>
    public void ShowSelectionSource()
    {
        _ShowDST = false;
        for (int i = 0; i < 64; i++)
        {
            if (_Tile[i]._HilightType != ZENMEZOTileScript.HilightType.LastMoveSrc && _Tile[i]._HilightType != ZENMEZOTileScript.HilightType.LastMoveDst && i != _FakeSelect)
            {
                _Tile[i].ResetAttribure(true);
            }
            _Tile[i].gameObject.GetComponent<Button>().enabled = false;
        }
        SelectSource();
    }

    /// <summary>
    /// Highlights what the player may touch. With a non-zero last step only moves from that square
    /// count (continuing a jump). If all counted moves share one source, its targets are shown at
    /// once; otherwise each source is marked for choice. Hints are allowed only when there is more
    /// than one move in total.
    /// </summary>
    void SelectSource()
    {
        if (_CurrentAllMove == null)
        {
            return;
        }
        // src holds the first source seen; ck stays true while every counted move starts there,
        // and ckJp turns false as soon as any counted move captures (has a Middle).
        int src = -1;
        bool ck = true;
        bool ckJp = true;
        int lastmove = ZENMEZOGame.GetInstance().GetLastMoveStep();
        if (_CurrentAllMove.Count == 1)
        {
            _CanUseHint = false;
        }
        else
        {
            _CanUseHint = true;
        }
        foreach (ZENMEZOMove move in _CurrentAllMove)
        {
            // Example: GetLastMoveStep returns 18 during a double jump, so only moves with Src 18
            // pass and the player must continue with that piece.
            if(lastmove!=0)
            {
                if(move.Src != lastmove)
                {
                    continue;
                }
            }
            _Tile[move.Src].gameObject.GetComponent<Button>().enabled = true;
            if (move.Middle != null)
            {
                ckJp = false;
            }
            if (src == -1)
            {
                src = move.Src;
            }
            else if (src != move.Src)
            {
                ck = false;
            }
        }
        if (ck)
        {
            // Single source with captures: step highlights come from a fresh single-step jump list
            // of the board, repeated for each capturing move from that source; plain moves from it
            // then get destination highlights.
            if (!ckJp)
            {
                foreach (ZENMEZOMove move in _CurrentAllMove)
                {
                    if (lastmove != 0)
                    {
                        if (move.Src != lastmove)
                        {
                            continue;
                        }
                    }
                    var item3 = _Game.current_board.GetJump(move.Src, true);
                    if (move.Src == src)
                    {
                        if (move.Middle != null && move.Middle.Count > 0)
                        {
                            foreach (ZENMEZOMove move2 in item3)
                            {
                                _Tile[move2.Src].SetSelectionSource(false);
                                _SourcePosition = move2.Src;
                                int type = _Game.current_board.GetTile(move2.Src);
                                SelectStep(type, move2.Dst);
                            }
                        }
                    }
                }
                foreach (ZENMEZOMove move in _CurrentAllMove)
                {
                    if (lastmove != 0)
                    {
                        if (move.Src != lastmove)
                        {
                            continue;
                        }
                    }
                    if (move.Src == src)
                    {
                        if (move.Middle == null || move.Middle.Count == 0)
                        {
                            _Tile[move.Src].SetSelectionSource(false);
                            _SourcePosition = move.Src;
                            int type = _Game.current_board.GetTile(move.Src);
                            SelectDestination(type, move.Dst);
                        }
                    }
                }
            }
            else
            {
                // Single source, no captures: every move gets a destination highlight and
                // _SourcePosition ends on that source.
                foreach (ZENMEZOMove move in _CurrentAllMove)
                {
                    if (lastmove != 0)
                    {
                        if (move.Src != lastmove)
                        {
                            continue;
                        }
                    }
                    _Tile[move.Src].SetSelectionSource(false);
                    _SourcePosition = move.Src;
                    int type = _Game.current_board.GetTile(move.Src);
                    SelectDestination(type, move.Dst);
                }
            }
        }
        else {
            // Several sources: each is only marked as selectable; ShowSelectionDestination runs
            // once the player picks one.
            foreach (ZENMEZOMove move in _CurrentAllMove)
            {
                if (lastmove != 0)
                {
                    if (move.Src != lastmove)
                    {
                        continue;
                    }
                }
                _Tile[move.Src].SetAllSource();
            }
        }
    }

    /// <summary>
    /// Shows targets for a chosen source on the current board or on board_, the board after a step.
    /// Jump targets come from single-step jumps of boardObj, plain targets from _CurrentAllMove;
    /// only src and these targets keep enabled buttons, and a source chosen before is reset through
    /// ResetMoveCancel.
    /// </summary>
    public void ShowSelectionDestination(int src, ZENMEZOBoard board_ = null)
    {
        _ShowDST = true;
        int total = 0;
        var boardObj = _Game.current_board;
        if (board_ != null)
        {
            boardObj = board_;
        }
        for (int i = 0; i < 64; i++)
        {
            _Tile[i].gameObject.GetComponent<Button>().enabled = false;
            _Tile[src].gameObject.GetComponent<Button>().enabled = true;
            // Old source marks are reset with false and other highlights with true; last-move
            // marks and the pre-selected tile are kept.
            if (_Tile[i]._HilightType == ZENMEZOTileScript.HilightType.Source)
            {
                _Tile[i].ResetAttribure(false);
            }
            else if(_Tile[i]._HilightType != ZENMEZOTileScript.HilightType.LastMoveSrc && _Tile[i]._HilightType != ZENMEZOTileScript.HilightType.LastMoveDst && i != _FakeSelect)
            {
                _Tile[i].ResetAttribure(true);
            }
        }
        foreach (ZENMEZOMove move in _CurrentAllJump)
        {
            if (move.Src == src)
            {
                if (move.Middle != null && move.Middle.Count > 0)
                {
                    total++;
                }
            }
        }
        // For each capturing move from src, all single-step jumps of boardObj from src are shown;
        // several capturing moves from one source mark the same tiles repeatedly.
        foreach (ZENMEZOMove move in _CurrentAllJump)
        {
            if (move.Src == src)
            {
                if (move.Middle != null && move.Middle.Count > 0)
                {
                    List<ZENMEZOMove> list3 = boardObj.GetJump(src, true);
                    foreach (ZENMEZOMove move2 in list3)
                    {
                        int type = boardObj.GetTile(move.Src);
                        _Tile[move2.Dst].gameObject.GetComponent<Button>().enabled = true;
                        SelectStep(type, move2.Dst);
                    }
                }
            }
        }
        total = 0;
        foreach (ZENMEZOMove move in _CurrentAllMove)
        {
            if (move.Src == src)
            {
                if (move.Middle == null || move.Middle.Count == 0)
                {
                    total++;
                }
            }
        }
        foreach (ZENMEZOMove move in _CurrentAllMove)
        {
            if (move.Src == src)
            {
                if (move.Middle == null || move.Middle.Count == 0)
                {
                    int type = boardObj.GetTile(move.Src);
                    _Tile[move.Dst].gameObject.GetComponent<Button>().enabled = true; 
                    SelectDestination(type, move.Dst);
                }
            }
        }
        _Tile[src].SetSelectionSource(true);
        // Switching from one source to another cancels the previous source's selected look; the -1
        // check skips this right after UpdateBoard.
        if (src != _SourcePosition)
        {
            if (_SourcePosition >= 0)
            {
                _Tile[_SourcePosition].ResetMoveCancel();
            }
        }
        _SourcePosition = src;
    }

    /// <summary>
    /// Pre-selects a tile during the opponent's turn. Only tiles holding the player's own colour
    /// react (with one of three random sounds); the previous pre-selection is cleared so at most
    /// one tile carries it.
    /// </summary>
    public void ShowFakeMakSelect(int src) {
        if ((ZENMEZOGame.GetInstance().IsPlayerPlayBlack() && ZENMEZOBoard.IsBlack(ZENMEZOGame.GetInstance().current_board.GetTile(src))) || (!ZENMEZOGame.GetInstance().IsPlayerPlayBlack() && ZENMEZOBoard.IsWhite(ZENMEZOGame.GetInstance().current_board.GetTile(src))))
        {
            ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip((int)(ZENMEZOSoundManager.SoundType.PLAY_NPC_SELECT_FIRST) + ZENMEZORandom.NextInt(0, 3));//random 0->2
        }
        else {
            return;
        }
        if (_FakeSelect != -1)
        {
            _Tile[_FakeSelect].ResetAttribure(true);
        }
        _Tile[src].SetFakeSelectionSource();
        _FakeSelect = src;
    }

    /// <summary>
    /// The four cases pick the destination sprite matching the moving piece's colour and king
    /// state; any other board value leaves the tile unchanged. SelectStep and
    /// SelectPlayerDestination below follow the same mapping.
    /// </summary>
    void SelectDestination(int type, int dst)
    {
        switch (type)
        {
            case ZENMEZOBoard.COLOR_BLACK:
                _Tile[dst].SetSelectionDestination(_BlackDestination);
                break;
            case ZENMEZOBoard.COLOR_WHITE:
                _Tile[dst].SetSelectionDestination(_WhiteDestination);
                break;
            case ZENMEZOBoard.COLOR_BLACK_KING:
                _Tile[dst].SetSelectionDestination(_BlackKingDestination);
                break;
            case ZENMEZOBoard.COLOR_WHITE_KING:
                _Tile[dst].SetSelectionDestination(_WhiteKingDestination);
                break;
        }
    }

    void SelectStep(int type, int dst)
    {
        switch (type)
        {
            case ZENMEZOBoard.COLOR_BLACK:
                _Tile[dst].SetSelectionStep(_BlackDestination);
                break;
            case ZENMEZOBoard.COLOR_WHITE:
                _Tile[dst].SetSelectionStep(_WhiteDestination);
                break;
            case ZENMEZOBoard.COLOR_BLACK_KING:
                _Tile[dst].SetSelectionStep(_BlackKingDestination);
                break;
            case ZENMEZOBoard.COLOR_WHITE_KING:
                _Tile[dst].SetSelectionStep(_WhiteKingDestination);
                break;
        }
    }

    void SelectPlayerDestination(int type, int dst)
    {
        switch (type)
        {
            case ZENMEZOBoard.COLOR_BLACK:
                _Tile[dst].SetPlayerDestination(_BlackDestination);
                break;
            case ZENMEZOBoard.COLOR_WHITE:
                _Tile[dst].SetPlayerDestination(_WhiteDestination);
                break;
            case ZENMEZOBoard.COLOR_BLACK_KING:
                _Tile[dst].SetPlayerDestination(_BlackKingDestination);
                break;
            case ZENMEZOBoard.COLOR_WHITE_KING:
                _Tile[dst].SetPlayerDestination(_WhiteKingDestination);
                break;
        }
    }

    /// <summary>
    /// Forwards a tap on a destination to the scene and the latency mover, but only when a source
    /// is selected, it is the local turn, no replay is running and the game has started.
    /// </summary>
    public void SendPlayerMove(int dst)
    {

        if (_SourcePosition == -1 || !ZENMEZOGame.GetInstance().IsMyTurn())
        {
            return;
        }
        if(ZENMEZOMatchReplay.IsWorking())
        {
            return;
        }

        if (!_GameStart)
        {
            return;
        }
        _SceneGame.DoSendPlayerMove(_SourcePosition, dst);
        _SceneGame.GetLatencyMakMove().DoMoveLatency(_SourcePosition, dst);
    }

    /// <summary>
    /// Applies a complete move from _CurrentAllMove. The jump list and the piece type are read
    /// before _Game.NextTurn replaces the board, so jumps.Count and _HosMove describe the piece as
    /// it was before moving. An unknown src/dst pair still resets the timers and _HosMove but
    /// changes nothing else.
    /// </summary>
    public void Move(int src, int dst)
    {
        if (src == -1)
        {
            return;
        }
        _SceneGame.DoUndoCloseButton();
        ZENMEZOMove move = null;
        _TurnTime = 0;
        _HmmTime = 0;
        _BoredTime = 0;
        foreach (ZENMEZOMove mov in _CurrentAllMove)
        {
            if (mov.Src == src && mov.Dst == dst)
            {
                move = mov;
                break;
            }
        }
        var jumps = _Game.current_board.GetJump(src, false);
        // _HosMove is true when BoardToMakType of the source is above 1; it is passed to
        // _Game.NextTurn with the move.
        if (ZENMEZOHelper.BoardToMakType(_Game.current_board.GetTile(src)) > 1)
        {
            _HosMove = true;
        }
        else
        {
            _HosMove = false;
        }
        if(move == null)
        {
            return;
        }
        Global.GetInstance().GetEffectController().IsStartedGame = true;
        _Game.NextTurn(move.BoardObj,_HosMove);
        UpdateBoard();
        // board_ is null here, so UpdateMak also checks for draw and game end.
        UpdateMak(move,null,jumps.Count);
    }

    /// <summary>
    /// Applies one step of a multi-step capture: the matching jump is looked up among single-step
    /// jumps from src, the game advances with false, and UpdateBoard(move) records the step in
    /// _LastmoveStep.
    /// </summary>
    public void MoveStep(int src, int dst)
    {
        ZENMEZOMove move = null;
        _TurnTime = 0;
        _HmmTime = 0;
        _BoredTime = 0;
        var jumps = _Game.current_board.GetJump(src, true);
        foreach (ZENMEZOMove mov in jumps)
        {
            if (mov.Dst == dst)
            {
                move = mov;
                break;
            }
        }
        if (move == null)
        {
            return;
        }
        _Game.NextTurn(move.BoardObj, false);
        UpdateBoard(move);
        // On the bot's turn with a known AI source the objects are not animated here; only draw
        // and end are checked against the new board.
        if (ZENMEZOGame.GetInstance().IsBotTurn())
        {//ai
            if (_GameAI.GetAISRC() == -1)
            {//not found src
                UpdateMak(move, move.BoardObj, jumps.Count);
            }
            else
            {
                checkDraw();
                if (_CurrentAllMove.Count == 0)
                {
                    _GameEnd = true;
                }
            }
        }
        else
        {
            UpdateMak(move, move.BoardObj, jumps.Count);
        }
    }

    public void Click(int movetype,int pos)
    {
        _Tile[pos].DoClick(movetype,pos);
    }

    /// <summary>
    /// Redraws board, objects and source highlights from the current board without calling
    /// _Game.Undo, then recomputes ChangeTurn the same way Init does.
    /// </summary>
    public void DoUndo()
    {
        UpdateBoard();
        UpdateMak();
        ShowSelectionSource();
        ZENMEZOGame.GetInstance().ChangeTurn = (_Game.current_board.GetColor() == (_Game.IsPlayerPlayBlack() ? ZENMEZOBoard.COLOR_WHITE : ZENMEZOBoard.COLOR_BLACK));
    }
    /// <summary>
    /// Steps the game back, rebuilds the view without animation, re-arms the AI and resets the idle
    /// timers; ChangeTurn is true when the side to move is the opponent's colour.
    /// </summary>
    public void Undo() {
        if (!_Game.CanUndo())
        {
            return;
        }
        _Game.Undo();
        UpdateBoard();
        UpdateMak();
        ShowSelectionSource();
        _GameAI.SetAIReady(true);
        _TurnTime = 0;
        _HmmTime = 0;
        _BoredTime = 0;
        ZENMEZOGame.GetInstance().ChangeTurn = (_Game.current_board.GetColor() == (_Game.IsPlayerPlayBlack() ? ZENMEZOBoard.COLOR_WHITE : ZENMEZOBoard.COLOR_BLACK));

    }


    /// <summary>
    /// Recomputes legal moves from move.BoardObj (after a single step) or the current board, resets
    /// _SourcePosition to -1, and redraws last-move marks while keeping PlayerSource and
    /// PlayerDestination highlights. For a step the source joins _LastmoveStep; for a full move the
    /// list is emptied.
    /// </summary>
    void UpdateBoard(ZENMEZOMove move = null)
    {
        ZENMEZOBoard board = _Game.current_board;
        if (move != null)
        {
            board = move.BoardObj;
        }
        _CurrentAllMove = board.GetAllMove();
        _CurrentAllJump = board.GetAllJump();
        _SourcePosition = -1;
        for (int i = 0; i < 64; i++)
        {
            // A tile still marked as last-move source gets a fade animation before being reset,
            // only when the MakShadow setting is on.
            if (_Tile[i]._HilightType == ZENMEZOTileScript.HilightType.LastMoveSrc && ZENMEZOStorage.GetInstance().MakShadow)
            {
                PlayLastMoveFade(i);
            }
            if (_Tile[i]._HilightType == ZENMEZOTileScript.HilightType.PlayerSource || _Tile[i]._HilightType == ZENMEZOTileScript.HilightType.PlayerDestination)
            {
                continue;
            }
            _Tile[i].ResetAttribure(true);
        }
        // Earlier steps of the current jump stay marked. Example: steps 9→27 then 27→45 leave 9 in
        // the list and mark it again, while 27 and 45 become this step's source and destination.
        for (int i = 0; i < _LastmoveStep.Count; i++) {
            var item = _Tile[_LastmoveStep[i]];
            item.SetLastMoveSource();
        }
        ZENMEZOMove lastMove = board.GetLastMove();
        int lastSrc = (lastMove != null) ? lastMove.Src : -1;
        int lastDst = (lastMove != null) ? lastMove.Dst : -1;
        if (move != null)
        {
            lastSrc = move.Src;
            lastDst = move.Dst;
            _LastmoveStep.Add(lastSrc);
        }
        else {
            _LastmoveStep.Clear();
        }
        for (int i = 0; i < 64; i++)
        {
            ZENMEZOTileScript item = _Tile[i];
            if (i == lastSrc)
            {
                item.SetLastMoveSource();
            }
            else if (i == lastDst)
            {
                item.SetLastMoveDestination();
            }
        }
        // While the AI awaits a result the step is not stored, so SetShowSelectionDestination then
        // shows nothing for it.
        if (move != null && !_GameAI.GetWaitingForResult())
        {
            _NextStepDST = move.Dst;
            _NextStepBoard = move.BoardObj;
        }
        // Against the AI this counts tiles whose mapped type is 2 or 3; when the count chosen by
        // the player's colour is non-zero, EnemyNoHos is cleared. It is never set back to true
        // here.
        if (ZENMEZOGame.GetInstance().IsPlayWithAI())
        {
            int tsw = 0;
            int tsb = 0;
            for (int i = 0; i < 64; i++)
            {
                if (ZENMEZOHelper.BoardToMakType(_Game.current_board.GetTile(i)) == 2)
                {
                    tsw++;
                }
                if (ZENMEZOHelper.BoardToMakType(_Game.current_board.GetTile(i)) == 3)
                {
                    tsb++;
                }
            }
            if (ZENMEZOGame.GetInstance().IsPlayerPlayBlack() && tsb > 0 ||  !ZENMEZOGame.GetInstance().IsPlayerPlayBlack() && tsw > 0)
            {
                ZENMEZOGame.GetInstance().EnemyNoHos = false;
            }
        }
    }

    /// <summary>
    /// Creates one object for a board value, placed by tile index. Example with _Pixel 100 and pos
    /// 10: the normal layout gives (50 + 2*100, -50 - 1*100) = (250, -150); the mirrored layout
    /// uses 63 - 10 = 53 and gives (550, -650). Types that are neither colour create nothing.
    /// </summary>
    void AddMak(int type, int pos, bool play = false)
    {
        // _Pixel / 2 is integer division, so an odd size such as 75 centres at 37.
        Vector2 s1 = new Vector2(_Pixel / 2 + pos % 8 * _Pixel, -_Pixel / 2 - pos / 8 * _Pixel);
        Vector2 s2 = new Vector2(_Pixel / 2 + (63 - pos) % 8 * _Pixel, -_Pixel / 2 - (63 - pos) / 8 * _Pixel);

        if (type == ZENMEZOHelper.BoardToMakType(ZENMEZOBoard.COLOR_BLACK) || type == ZENMEZOHelper.BoardToMakType(ZENMEZOBoard.COLOR_BLACK_KING))
        {
            RectTransform rectParent = _MakParent.GetComponent<RectTransform>();
            GameObject obj = (GameObject)Instantiate(_MakTile);
            RectTransform rect = obj.GetComponent<RectTransform>();
            rect.SetParent(rectParent, false);
            // Mirrored coordinates are used for a white player, matching the LowerRight grid start
            // set in Init.
            if (ZENMEZOGame.GetInstance().IsPlayerPlayBlack())
            {
                rect.anchoredPosition = s1;
            }
            else
            {
                rect.anchoredPosition = s2;
            }
            rect.sizeDelta = new Vector2(_Pixel, _Pixel);
            // The object's name records its colour; UpdateMak and SetMakTheme branch on this name.
            obj.name = "black";
            ZENMEZOMakScript makScript = obj.GetComponent<ZENMEZOMakScript>();
            makScript.Setup(pos, type);
            if (play)
            {
                makScript.Add(rect.position);
            }
            _ListMak.Add(obj);
        }
        else if (type == ZENMEZOHelper.BoardToMakType(ZENMEZOBoard.COLOR_WHITE) || type == ZENMEZOHelper.BoardToMakType(ZENMEZOBoard.COLOR_WHITE_KING))
        {
            RectTransform rectParent = _MakParent.GetComponent<RectTransform>();
            GameObject obj = (GameObject)Instantiate(_MakTile);
            RectTransform rect = obj.GetComponent<RectTransform>();
            rect.SetParent(rectParent, false);
            if (ZENMEZOGame.GetInstance().IsPlayerPlayBlack())
            {
                rect.anchoredPosition = s1;
            }
            else
            {
                rect.anchoredPosition = s2;
            }
            rect.sizeDelta = new Vector2(_Pixel, _Pixel);
            obj.name = "white";
            ZENMEZOMakScript makScript = obj.GetComponent<ZENMEZOMakScript>();
            makScript.Setup(pos, type);
            if (play)
            {
                makScript.Add(rect.position);
            }
            _ListMak.Add(obj);
        }
    }

    /// <summary>
    /// Rebuilds every object from the current board without animation (used after undo) and counts
    /// each colour. Die objects beyond 8 minus the on-board count are destroyed from the end of the
    /// list, so the most recent captures disappear first. Example: 7 black on board and 3 in the
    /// die list gives 10, so the last 2 are removed.
    /// </summary>
    void UpdateMak()
    {
        int tb = 0;
        int tw = 0;
        for (int i = 0; i < _ListMak.Count; i++) {
            Destroy(_ListMak[i].gameObject);
        }
        _ListMak.Clear();
        for (int i = 0; i < 64;i++) {
            int t = ZENMEZOHelper.BoardToMakType(_Game.current_board.GetTile(i));
            AddMak(t, i);
            if (t == ZENMEZOHelper.BoardToMakType(ZENMEZOBoard.COLOR_BLACK) || t == ZENMEZOHelper.BoardToMakType(ZENMEZOBoard.COLOR_BLACK_KING))
            {
                tb++;
            }
            if (t == ZENMEZOHelper.BoardToMakType(ZENMEZOBoard.COLOR_WHITE) || t == ZENMEZOHelper.BoardToMakType(ZENMEZOBoard.COLOR_WHITE_KING))
            {
                tw++;
            }
        }
        //Undo And Destroy Mak Die
        if(tb + _ListBlackDie.Count > 8)
        {
            for(int i = 0, n = tb + _ListBlackDie.Count - 8; i < n; i++)
            {
                Destroy(_ListBlackDie[_ListBlackDie.Count - 1].gameObject);
                _ListBlackDie.RemoveAt(_ListBlackDie.Count - 1);
            }
        }
        if (tw + _ListWhiteDie.Count > 8)
        {
            for (int i = 0, n = tw + _ListWhiteDie.Count - 8; i < n; i++)
            {
                Destroy(_ListWhiteDie[_ListWhiteDie.Count - 1].gameObject);
                _ListWhiteDie.RemoveAt(_ListWhiteDie.Count - 1);
            }
        }
    }

    /// <summary>
    /// Animates one move by comparing each object's recorded type with board. A mismatch on the
    /// source tile moves the object to move.Dst with the type found there, which also covers
    /// promotion; a mismatch anywhere else counts as a capture and sends the object to a die area.
    /// board_ is set for a single step, and only without it are draw and end checked.
    /// </summary>
    void UpdateMak(ZENMEZOMove move, ZENMEZOBoard board_ = null,int jump = 0)
    {
        List<int> listKill = new List<int>();
        int src = move.Src;
        _DieThisTurn = false;
        ZENMEZOBoard board = _Game.current_board;
        if (board_ != null)
        {
            board = board_;
        }
        for (int i = 0; i < _ListMak.Count; i++)
        {
            ZENMEZOMakScript item = _ListMak[i].GetComponent<ZENMEZOMakScript>();
            if (ZENMEZOHelper.BoardToMakType(board.GetTile(item._Data.Tile)) != (int)(item._Data.Type))
            {
                if (item._Data.Tile == src)
                {
                    _ShowDST = false;
                    _ListMak[i].GetComponent<ZENMEZOMakScript>().Move(move.Dst, _Tile[move.Dst].GetComponent<RectTransform>().position, ZENMEZOHelper.BoardToMakType(board.GetTile(move.Dst)),jump);
                }
                else if (item._Data.Tile != src)
                {
                    _DieThisTurn = true;
                    // Any capture resets the game's draw counter.
                    _Game.DrawCount = 0;
                    Vector3 newpos;
                    // The random offset spans the die area around its centre. Example: width 40
                    // gives bounds ceil(-20) = -20 and ceil(20) + 1 = 21; the ternaries keep the
                    // smaller bound first when a size is negative.
                    int dieminx = (int)Mathf.CeilToInt(-_MaxRDie.x / 2);
                    int diemax = (int)Mathf.CeilToInt(_MaxRDie.x / 2) + 1;
                    int dieminy = (int)Mathf.CeilToInt(-_MaxRDie.y / 2);
                    int diemaxy = (int)Mathf.CeilToInt(_MaxRDie.y / 2) + 1;
                    float dierandox = ZENMEZORandom.NextInt((dieminx < diemax) ? dieminx : diemax, (diemax > dieminx) ? diemax : dieminx);
                    float dierandoy = ZENMEZORandom.NextInt((dieminy < diemaxy) ? dieminy : diemaxy, (diemaxy > dieminy) ? diemaxy : dieminy);
                    // Captured black goes to _WhiteDie for a black player and to _BlackDie
                    // otherwise, and white the other way round, so each side's captures land in
                    // the area set for that perspective.
                    if (_ListMak[i].name == "black")
                    {
                        if (ZENMEZOGame.GetInstance().IsPlayerPlayBlack())
                        {
                            newpos = new Vector2(_WhiteDie.x + dierandox, _WhiteDie.y + dierandoy);
                        }
                        else {
                            newpos = new Vector2(_BlackDie.x + dierandox, _BlackDie.y + dierandoy);
                        
                        }
                        _ListBlackDie.Add(_ListMak[i].gameObject);
                    }
                    else
                    {
                        if (ZENMEZOGame.GetInstance().IsPlayerPlayBlack())
                        {
                            newpos = new Vector2(_BlackDie.x + dierandox, _BlackDie.y + dierandoy);
                        }
                        else
                        {
                            newpos = new Vector2(_WhiteDie.x + dierandox, _WhiteDie.y + dierandoy);

                        }
                        _ListWhiteDie.Add(_ListMak[i].gameObject);
                    }
                    _ListMak[i].GetComponent<ZENMEZOMakScript>().Die(newpos);
                    listKill.Add(item._Data.Tile);
                }
            }
        }
        // Captured objects leave _ListMak only after the scan so indices stay valid while
        // iterating; they remain alive in the die lists.
        if (listKill.Count > 0)
        {
            for (int j = 0; j < listKill.Count; j++)
            {
                for (int i = 0; i < _ListMak.Count; i++)
                {
                    if (listKill[j] == _ListMak[i].GetComponent<ZENMEZOMakScript>()._Data.Tile)
                    {
                        _ListMak.RemoveAt(i);

                    }
                }
            }
        }
        // After a full move: a draw check, and the game ends when the side to move has no legal
        // move.
        if(board_ == null)
        {
            checkDraw();
            if (_CurrentAllMove.Count == 0)
            {
                _GameEnd = true;
            }
        }
    }

    /// <summary>
    /// Destroys every child of the board; Unity removes them at the end of the frame, so childCount
    /// stays constant during the loop.
    /// </summary>
    void ClearTile()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
    }

    void ClearMak()
    {
        for (int i = 0; i < _MakParent.transform.childCount; i++)
        {
            Destroy(_MakParent.transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Checkerboard test: even rows mark even indices, odd rows odd ones. Examples: 0 (row 0) true,
    /// 8 (row 1, even) false, 9 (row 1, odd) true.
    /// </summary>
    bool IsBlackTile(int pos)
    {
        return ((pos / 8) % 2 == 0) ? (pos % 2 == 0) : (pos % 2 != 0);
    }


    
    /// <summary>
    /// Called between turns. Clears UI focus, sends final feedback if the game ended or drew,
    /// otherwise routes the turn: against the AI either starts the search or resets AI state and
    /// re-enables undo and hints; in a two-player game it flips ChangeTurn when the colour to move
    /// changes. It then redraws sources and replays any pre-selection made earlier.
    /// </summary>
    public void NextTurn()
    {
        _EventSystem.SetSelectedGameObject(null);
        if (_GameEnd)
        {
            FeedBackTurn(false);
            return;
        }
        else if (_Draw)
        {
            FeedBackTurn(false);
            return;
        }
        if (ZENMEZOGame.GetInstance().IsPlayWithAI())
        {
            // The AI plays when the colour to move is the one the player does not hold.
            if(_Game.current_board.GetColor() == (_Game.IsPlayerPlayBlack() ? ZENMEZOBoard.COLOR_WHITE : ZENMEZOBoard.COLOR_BLACK))
            {
                ValidateGameTurnAndAllowAIMove();
            }
            else
            {
                FeedBackTurn();
                _GameAI.SetAIStep(0);
                _GameAI.SetAIReady(true);
                _GameAI.SetAISRC(-1);
                if (ZENMEZOGame.GetInstance().ChangeTurn)
                {
                    ZENMEZOGame.GetInstance().Step = 1;
                }
                _CanUndo = true;
                _CanUseHint = true;
                ZENMEZOGame.GetInstance().ChangeTurn = false;
            }
        }
        else {
            _CanUseHint = false;
            // ChangeTurn records which side last received the turn; Step returns to 1 and turn
            // feedback plays only when the colour to move actually differs from what ChangeTurn
            // says.
            if (ZENMEZOGame.GetInstance().ChangeTurn)
            {
                if (_Game.current_board.GetColor() == (_Game.IsPlayerPlayBlack() ? ZENMEZOBoard.COLOR_BLACK : ZENMEZOBoard.COLOR_WHITE))
                {
                    ZENMEZOGame.GetInstance().Step = 1;
                    ZENMEZOGame.GetInstance().ChangeTurn = false;
                    FeedBackTurn();
                }
            }
            else
            {
                if (_Game.current_board.GetColor() == (_Game.IsPlayerPlayBlack() ? ZENMEZOBoard.COLOR_WHITE : ZENMEZOBoard.COLOR_BLACK))
                {
                    ZENMEZOGame.GetInstance().Step = 1;
                    ZENMEZOGame.GetInstance().ChangeTurn = true;
                    FeedBackTurn();
                }
            }
         
        }
        if (_PlayerSelect == -1 && _FakeSelect == -1)
        {
            ShowSelectionSource();
        }
        else {
            ShowSelectionSource();
            // A pre-selected tile still holding a piece (mapped type not -1) is opened only once
            // it is the player's turn and the tile became a selectable source; _FakeSelect is
            // cleared only on the player's turn.
            if (_FakeSelect != -1 && ZENMEZOHelper.BoardToMakType(_Game.current_board.GetTile(_FakeSelect)) != -1)
            {
                if(_Game.current_board.GetColor() == (_Game.IsPlayerPlayBlack() ? ZENMEZOBoard.COLOR_BLACK : ZENMEZOBoard.COLOR_WHITE))
                {
                        if (_Tile[_FakeSelect]._HilightType == ZENMEZOTileScript.HilightType.Source)
                        {
                            ShowSelectionDestination(_FakeSelect);
                            _Tile[_FakeSelect].GetComponent<ZENMEZOTileScript>().SendPlayerClick();
                        }
                    _FakeSelect = -1;
                }
            }
            else if (_PlayerSelect != -1 && _CurrentAllJump != null && _CurrentAllJump.Count == 0 && ZENMEZOHelper.BoardToMakType(_Game.current_board.GetTile(_PlayerSelect)) != -1)
            {
                if (_Game.current_board.GetColor() == (_Game.IsPlayerPlayBlack() ? ZENMEZOBoard.COLOR_BLACK : ZENMEZOBoard.COLOR_WHITE))
                {
                    if (_Tile[_PlayerSelect]._HilightType == ZENMEZOTileScript.HilightType.Source)
                    {
                        ShowSelectionDestination(_PlayerSelect);
                    }
                    _PlayerSelect = -1;
                }
                else
                {
                    ShowMoveStep(_PlayerSelect);
                }
            }
        }
    }

    /// <summary>
    /// Locks undo and hints, marks the AI as waiting, and starts a search only if the AI was ready;
    /// AI readiness is set to true afterwards in every case. Step and ChangeTurn are set for the AI
    /// side only when ChangeTurn was false.
    /// </summary>
    public void ValidateGameTurnAndAllowAIMove()
    {
        if (ZENMEZOGame.GetInstance().IsPlayWithAI() && ZENMEZOGame.GetInstance().IsBotTurn())
        {
            _CanUndo = false;
            _CanUseHint = false;
            _GameAI.SetWaitingForResult(true); 
            if (_GameAI.GetAIReady())
            {
                _GameAI.AISearch();
            }
            _GameAI.SetAIReady(true);
            if (!ZENMEZOGame.GetInstance().ChangeTurn)
            {
                ZENMEZOGame.GetInstance().Step = 1;
                ZENMEZOGame.GetInstance().ChangeTurn = true;
            }
        }
    }

    /// <summary>
    /// Shows the follow-up targets stored by the last single step and clears them, so each stored
    /// step is shown at most once.
    /// </summary>
    public void SetShowSelectionDestination()
    {
        if(_NextStepDST != -1 && _NextStepBoard != null)
        {
            ShowSelectionDestination(_NextStepDST, _NextStepBoard);
        }
        _NextStepDST = -1;
        _NextStepBoard = null;
    }

    public void checkDraw()
    {
        checkDrawHos();
    }

    /// <summary>
    /// Declares a draw only when no capture is possible, no tile maps to type 0 or 1, and exactly
    /// one tile of type 2 and one of type 3 remain. Any type 0 or 1 returns at once; the loop stops
    /// early when either count passes 1. Example: a board holding just one type-2 and one type-3
    /// piece with no jumps gives a draw.
    /// </summary>
    public void checkDrawHos()
    {
        if (_Game.current_board.GetAllJump().Count > 0)
        {
            return;
        }
        int tb = 0;
        int tw = 0;
        for (int i = 0; i < 64; i++)
        {
            switch (ZENMEZOHelper.BoardToMakType(_Game.current_board.GetTile(i)))
            {
                case 0:
                    return;
                case 1:
                    return;
                case 2:
                    tb++;
                    break;
                case 3:
                    tw++;
                    break;
            }
            if (tb > 1 || tw > 1)
            {
                break;
            }
        }
        if (tb == 1 && tw == 1)
        {
            _Draw = true;
        }

    }

    /// <summary>
    /// Counts earlier history entries (the last one excluded) equal to the current board; the
    /// second match sets _Draw, so the position has appeared at least twice before.
    /// </summary>
    public void checkDrawRepeat()
    {
        int count = 0;
        List<ZENMEZOGame.HistoryEntry> _his = _Game.GetHistory();
        for (int i = 0; i < _his.Count - 1; i++)
        {
            if (_his[i].Board.Equals(_Game.current_board))
            {
                count++;
                if (count >= 2)
                {
                    _Draw = true;
                    return;
                }
            }
        }
    }
    /// <summary>
    /// Turn feedback is skipped during replays and on the opponent's turn; the sound is optional,
    /// vibration follows the stored setting.
    /// </summary>
    void FeedBackTurn(bool sound = true)
    {
        if(ZENMEZOMatchReplay.IsWorking())
        {
            return;
        }

        if (!ZENMEZOGame.GetInstance().IsMyTurn())//Not player's turn
        {
            return;
        }
        if (sound) 
        {
            _Game.GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.PLAY_PHASE_TURN);
        }
        if (ZENMEZOStorage.GetInstance().Vibrate)
        {
            Pritaza.Native.Vibrate();
        }
    }
    /// <summary>
    /// Delays the start so the appear animations started by AddMak can run, then enables input and
    /// timers and draws the first sources. A stored "GameMove" call is then run with the network
    /// remote; if the key is still pending afterwards, a custom exception is recorded with
    /// Crashlytics.
    /// </summary>
    IEnumerator WaitStartGame()
    {
        yield return new WaitForSeconds(0.8f);
        _GameStart = true;
        UpdateBoard();
        ShowSelectionSource();

        Remote remote = GameNetwork.GetInstance().GetRemote<Remote>();
        if (remote != null)
        {
            Pending.Call("GameMove", remote);
        }

        if (Pending.HasKey("GameMove"))
        {
            Fabric.Crashlytics.Crashlytics.RecordCustomException("GameMove not empty", "GameMove not empty", string.Empty);
        }
    }

    /// <summary>
    /// AI-first start: after the same delay, NextTurn sees the AI's colour to move and starts its
    /// search.
    /// </summary>
    IEnumerator WaitAiStartGame()
    {
        yield return new WaitForSeconds(0.8f);
        _GameStart = true;
        NextTurn();
    }

    /// <summary>
    /// Spawns the step-number animation over tile dst, placed in the board's parent at sibling
    /// index 5 so its draw order is fixed; dst -1 means no tile and does nothing.
    /// </summary>
    public void PlayAnimationStep(int dst,int step)
    {
        if (dst == -1)
        {
            return;
        }

        GameObject obj = Instantiate(Resources.Load("ZENMEZO/Prefabs/StepAnimation")) as GameObject;
        obj.name = "step";
        obj.transform.SetParent(this.transform.parent);
        obj.transform.localScale = new Vector3(1, 1, 1);
        obj.GetComponent<RectTransform>().position = _Tile[dst]._SelectFilter.GetComponent<RectTransform>().position;
        obj.GetComponent<RectTransform>().SetSiblingIndex(5);
        Animator anim = obj.GetComponent<Animator>();
        anim.SetInteger("step", step);
        anim.enabled = true;
    }
    
    /// <summary>
    /// Against the AI nothing plays during the AI's turn. Otherwise each object standing on a jump
    /// source plays PlayKapib once; during a multi-step jump only the piece on the last step square
    /// qualifies.
    /// </summary>
    public void ShowKapib()
    {
        if (_Game.IsPlayWithAI())
        {
            if (_Game.current_board.GetColor() == (_Game.IsPlayerPlayBlack() ? ZENMEZOBoard.COLOR_WHITE : ZENMEZOBoard.COLOR_BLACK))
            {
                return;
            }
        }
        List<ZENMEZOMove> list = _Game.current_board.GetAllJump();
        int lastmove = ZENMEZOGame.GetInstance().GetLastMoveStep();
        for (int i = 0; i < _ListMak.Count; i++)
        {
            for (int j = 0; j < list.Count; j++)
            {
                if (lastmove != 0)
                {
                    if (list[j].Src != lastmove)
                    {
                        continue;
                    }
                }
                if (_ListMak[i].GetComponent<ZENMEZOMakScript>()._Data.Tile == list[j].Src)
                {
                    _ListMak[i].GetComponent<ZENMEZOMakScript>().PlayKapib();
                    break;
                }
            }
        }

    }

    public void FadeLastMove()
    {
        for (int i = 0; i < 64; i++)
        {
            if (_Tile[i]._HilightType == ZENMEZOTileScript.HilightType.LastMoveSrc)
            {
                _Tile[i].SetFade();
            }
        }
    }

    /// <summary>
    /// Step 2 sets a one-time shake and any larger step a looping one; steps below 2 leave the
    /// animator unchanged.
    /// </summary>
    public void PlayAnimationShake(int step)
    {
        Animator anim_p = transform.parent.parent.GetComponent<Animator>();
        if (step == 2)
        {
            anim_p.SetInteger("state", 1);//shake once
        }
        else if (step > 2)
        {
            anim_p.SetInteger("state", 2);//shake loop
        }
    }

    /// <summary>
    /// Previews plain moves for src from GetMoveStep with player-source and player-destination
    /// highlights. Nothing is shown while captures exist or before the first UpdateBoard; old
    /// previews are cleared first, and the type test filters by colour depending on the player's
    /// side.
    /// </summary>
    public void ShowMoveStep(int src)
    {
        if (_CurrentAllJump == null || _CurrentAllJump.Count > 0)
        {
            return;
        }
        for (int i = 0; i < 64; i++)
        {
            if (_Tile[i]._HilightType == ZENMEZOTileScript.HilightType.PlayerSource || _Tile[i]._HilightType == ZENMEZOTileScript.HilightType.PlayerDestination)
            {
                _Tile[i].ResetAttribure(true);
            }
        }
        int type = ZENMEZOHelper.BoardToMakType(_Game.current_board.GetTile(src));
        if ((type % 2 == ZENMEZOBoard.COLOR_BLACK && _Game.IsPlayerPlayBlack())
            || (type % 2 != ZENMEZOBoard.COLOR_BLACK && !_Game.IsPlayerPlayBlack()))
        {
            return;
        }
        List<ZENMEZOMove> moveStep = _Game.current_board.GetMoveStep(src);
        foreach (ZENMEZOMove move in moveStep)
        {
            _Tile[move.Src].SetPlayerSource();
            int move2 = _Game.current_board.GetTile(move.Src);
            SelectPlayerDestination(move2, move.Dst);
        }
    }

    /// <summary>
    /// Tapping a previewed destination keeps the preview; any other tap clears all player-source
    /// and player-destination highlights and forgets _PlayerSelect.
    /// </summary>
    public void ResetShow(int src)
    {
        if (_Tile[src]._HilightType == ZENMEZOTileScript.HilightType.PlayerDestination)
        {
            return;
        }
        for (int i = 0; i < 64; i++)
        {
            if (_Tile[i]._HilightType == ZENMEZOTileScript.HilightType.PlayerSource || _Tile[i]._HilightType == ZENMEZOTileScript.HilightType.PlayerDestination)
            {
                _Tile[i].ResetAttribure(true);
            }
        }
        _PlayerSelect = -1;
    }

    /// <summary>
    /// The fade direction follows the tile's current filter alpha: below 0.9 plays state 1,
    /// otherwise state 2, sized to one tile and placed like the step animation.
    /// </summary>
    void PlayLastMoveFade(int src)
    {
        if (src == -1)
        {
            return;
        }
        int type = (_Tile[src]._SelectFilter.GetComponent<Image>().color.a) < 0.9f ? 1 : 2;//forward : reverse
        GameObject obj = Instantiate(Resources.Load("ZENMEZO/Prefabs/FadeAnimation")) as GameObject;
        obj.name = "fade";
        obj.transform.Find("Image").GetComponent<RectTransform>().sizeDelta = new Vector2(_Pixel, _Pixel);
        obj.transform.SetParent(this.transform.parent);
        obj.transform.localScale = new Vector3(1, 1, 1);
        obj.GetComponent<RectTransform>().position = _Tile[src]._SelectFilter.GetComponent<RectTransform>().position;
        obj.GetComponent<RectTransform>().SetSiblingIndex(5);
        Animator anim = obj.GetComponent<Animator>();
        anim.SetInteger("state", type);
        anim.enabled = true;
    }

    /// <summary>
    /// Loads object themes: black sprites come from whichever player holds black, white sprites
    /// from whichever holds white. The prefab and destination sprites are always updated; existing
    /// on-board objects are retextured only when type (1 or 2) names a player who holds that
    /// colour, and die objects are always retextured.
    /// </summary>
    public void SetMakTheme(int type = 0)
    {
        // Without both players nothing changes, so destination sprites keep their earlier values
        // or stay unset.
        if (ZENMEZOGame.GetInstance().P1 == null || ZENMEZOGame.GetInstance().P2 == null)
        {
            return;
        }
        ZENMEZOMakTheme P1Data = ZENMEZOMakDB.GetTheme(ZENMEZOGame.GetInstance().P1.Color == ZENMEZOBoard.COLOR_BLACK ? ZENMEZOGame.GetInstance().P1.MakThemeID : ZENMEZOGame.GetInstance().P2.MakThemeID);
        ZENMEZOMakTheme P2Data = ZENMEZOMakDB.GetTheme(ZENMEZOGame.GetInstance().P1.Color == ZENMEZOBoard.COLOR_WHITE ? ZENMEZOGame.GetInstance().P1.MakThemeID : ZENMEZOGame.GetInstance().P2.MakThemeID);
        ZENMEZOMakScript script = _MakTile.GetComponent<ZENMEZOMakScript>();
        if (script == null || P1Data == null || P2Data == null)
        {
            return;
        }
        script._Black = P1Data.black;
        script._BlackKing = P1Data.black_king;
        _BlackDestination = P1Data.black_a;
        _BlackKingDestination = P1Data.black_king_a;

        script._White = P2Data.white;
        script._WhiteKing = P2Data.white_king;
        _WhiteDestination = P2Data.white_a;
        _WhiteKingDestination = P2Data.white_king_a;

        for (int i = 0; i < _ListMak.Count; i++)
        {
            ZENMEZOMakScript item = _ListMak[i].GetComponent<ZENMEZOMakScript>();
            if (_ListMak[i].name.Equals("black"))//P1
            {
                if ((type == 1 && ZENMEZOGame.GetInstance().P1.Color == ZENMEZOBoard.COLOR_BLACK)//buy table p1
                    || (type == 2 && ZENMEZOGame.GetInstance().P2.Color == ZENMEZOBoard.COLOR_BLACK))//buy table p2
                {
                    item._Black = P1Data.black;
                    item._BlackKing = P1Data.black_king;
                    item.SetMakTexture(ZENMEZOHelper.BoardToMakType(_Game.current_board.GetTile(item._Data.Tile)));
                }
            }
            else if (_ListMak[i].name.Equals("white"))//P2
            {
                if ((type == 1 && ZENMEZOGame.GetInstance().P1.Color == ZENMEZOBoard.COLOR_WHITE) || (type == 2 && ZENMEZOGame.GetInstance().P2.Color == ZENMEZOBoard.COLOR_WHITE))
                {
                    item._White = P2Data.white;
                    item._WhiteKing = P2Data.white_king;
                    item.SetMakTexture(ZENMEZOHelper.BoardToMakType(_Game.current_board.GetTile(item._Data.Tile)));
                }
            }
        }

        for (int i = 0; i < _ListBlackDie.Count; i++)
        {
            ZENMEZOMakScript item = _ListBlackDie[i].GetComponent<ZENMEZOMakScript>();
            item._Black = P1Data.black;
            item._BlackKing = P1Data.black_king;
            item.SetMakTexture(0);
        }
        for (int i = 0; i < _ListWhiteDie.Count; i++)
        {
            ZENMEZOMakScript item = _ListWhiteDie[i].GetComponent<ZENMEZOMakScript>();
            item._White = P2Data.white;
            item._WhiteKing = P2Data.white_king;
            item.SetMakTexture(1);
        }
    }

    /// <summary>
    /// Applies table themes: P1Seat is this client's seat when IsFirstSeat is true and the other
    /// seat otherwise, and a missing seat falls back to a fixed theme ID. Prefab sprites are set
    /// first so tiles created later match, then existing tiles are repainted if _Tile exists.
    /// </summary>
    public void SetTableTheme(int type = 0) 
    {
        int index1 = ZENMEZOGame.GetInstance().IsFirstSeat() ? 0 : 1;
        int index2 = ZENMEZOGame.GetInstance().IsFirstSeat() ? 1 : 0;
        ZENMEZOGamePlayer.GamePlayerData P1Seat = ZENMEZOGame.GetInstance().GetPlayerBySeat(index1);
        ZENMEZOGamePlayer.GamePlayerData P2Seat = ZENMEZOGame.GetInstance().GetPlayerBySeat(index2);
        ZENMEZOTableTheme tableP1 = ZENMEZOTableDB.GetTheme(P1Seat != null ? P1Seat.TableThemeID : 1101);
        ZENMEZOTableTheme tableP2 = ZENMEZOTableDB.GetTheme(P2Seat != null ? P2Seat.TableThemeID : 1101);
        ZENMEZOTileScript p1 = _BlackTile.GetComponent<ZENMEZOTileScript>();
        ZENMEZOTileScript p2 = _WhiteTile.GetComponent<ZENMEZOTileScript>();
        if (p1 == null || p2 == null || tableP1 == null || tableP2 == null)
        {
            return;
        }
        p1._SelfBlack = tableP1.tile_black;
        p1._OppoBlack = tableP2.tile_black;
        p2._SelfWhite = tableP1.tile_white;
        p2._OppoWhite = tableP2.tile_white;

        if (SceneManager.GetActiveScene().name.Equals("ZENMEZOGame"))
        {
            var temp = GameObject.Find("CanvasMain");
            if (temp != null)
            {
                ZENMEZOSceneGame oscript = temp.GetComponent<ZENMEZOSceneGame>();
                oscript.ShowOrHideTableHalfFullBtn();
            }
        }

        if (_Tile != null)
        {        
            // Full-board mode paints all 64 tiles with tableP1.
            if (ZENMEZOGame.GetInstance().FullBoardTheme)
            {
                for (int i = 0; i < _Tile.Length; i++) {
                    _Tile[i].GetComponent<Image>().sprite = IsBlackTile(i) ? tableP1.tile_black : tableP1.tile_white;
                }
            }
            else
            {
                // type 0 splits the board: indices 0..31 use tableP2 for a black player and
                // tableP1 for a white one, and 32..63 the reverse.
                if (type == 0)//all
                {
                    for (int i = 0; i < _Tile.Length; i++) {
                        if (i < 32)
                        {
                            if (ZENMEZOGame.GetInstance().IsPlayerPlayBlack())
                            {
                                _Tile[i].GetComponent<Image>().sprite = IsBlackTile(i) ? tableP2.tile_black : tableP2.tile_white;
                            }
                            else
                            {
                                _Tile[i].GetComponent<Image>().sprite = IsBlackTile(i) ? tableP1.tile_black : tableP1.tile_white;
                            }
                        }
                        else {
                            if (ZENMEZOGame.GetInstance().IsPlayerPlayBlack())
                            {
                                _Tile[i].GetComponent<Image>().sprite = IsBlackTile(i) ? tableP1.tile_black : tableP1.tile_white;
                            }
                            else {
                                _Tile[i].GetComponent<Image>().sprite = IsBlackTile(i) ? tableP2.tile_black : tableP2.tile_white;
                            }
                        }
                    }
                }
                else if (type == 1)//own
                {
                    if (ZENMEZOGame.GetInstance().IsFirstSeat())
                    {
                        for (int i = 0; i < 32; i++)
                        {
                            _Tile[i].GetComponent<Image>().sprite = IsBlackTile(i) ? tableP2.tile_black : tableP2.tile_white;
                        }
                    }
                    else
                    {
                        for (int i = 32; i < _Tile.Length; i++)
                        {
                            _Tile[i].GetComponent<Image>().sprite = IsBlackTile(i) ? tableP2.tile_black : tableP2.tile_white;
                        }
                    }
                }

            }
       
        }
    }
}
