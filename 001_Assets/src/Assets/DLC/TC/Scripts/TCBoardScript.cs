/*
 * Runs an 8x8 board screen in Unity. It builds the tile and piece objects from the shared TCGame
 * board, highlights the sources and destinations a side may pick, and applies player moves,
 * stepped jumps and AI moves. It also animates captures and detects ends and draws. Init must run
 * first: it builds the 64 tiles, creates the AI thread and resets flags. StartGame then counts the
 * starting pieces and starts coroutines that set _GameStart, and from then on Update polls the AI
 * and hint threads every frame. A move passes through Move, MoveStep or the AI branch of Update
 * into TCGame.NextTurn. UpdateBoard then refreshes move lists and highlights, and UpdateMak
 * animates pieces moving or dying. The public NextTurn switches sides, starts AI searches and
 * shows draw-count banners, using TCGame's shared LastMove, EatCount, ChangeTurn and DrawCount to
 * link the steps of one turn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using checker;
using Pritaza;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TCBoardScript : MonoBehaviour
{
    /// <summary>
    /// Board edge length; a tile index pos runs 0..63, with row pos/8 and column pos%8, and every
    /// loop below walks BOARDSIZE*BOARDSIZE tiles.
    /// </summary>
    private const int BOARDSIZE = 8;
    /// <summary>
    /// Prefabs for the two tile colours; IsBlackTile decides which one each index receives in Init.
    /// </summary>
    [SerializeField]
    public GameObject _BlackTile;
    [SerializeField]
    public GameObject _WhiteTile;
    /// <summary>
    /// Parent RectTransform for piece objects; AddMak places pieces in its local space by pixel
    /// offsets, not through the tile grid layout.
    /// </summary>
    [SerializeField]
    public GameObject _MakParent;
    [SerializeField]
    public GameObject _MakTile;
    /// <summary>
    /// Destination sprites start from Resources in Awake and are replaced by SetMakTheme when a
    /// theme component is found.
    /// </summary>
    [SerializeField]
    public Sprite _BlackDestination;
    [SerializeField]
    public Sprite _WhiteDestination;
    [SerializeField]
    public Sprite _BlackKingDestination;
    [SerializeField]
    public Sprite _WhiteKingDestination;
    private TCGame _Game;
    /// <summary>
    /// One tile script per board index 0..63, filled in Init in index order.
    /// </summary>
    private TCTileScript[] _Tile;
    /// <summary>
    /// Legal moves and jumps of the board last shown; refreshed by UpdateBoard (CheckGameEditDraw
    /// also refreshes _CurrentAllMove) and null until then.
    /// </summary>
    private List<Move> _CurrentAllMove;
    private List<Move> _CurrentAllJump;
    /// <summary>
    /// Currently selected source tile; -1 means none, and Move and MoveStep then return at once.
    /// </summary>
    private int _SourcePosition;
    /// <summary>
    /// Live piece objects on the board; captured pieces move to _ListWhiteDie or _ListBlackDie so
    /// UpdateMak() can take one back after an undo.
    /// </summary>
    private List<GameObject> _ListMak;
    private List<GameObject> _ListWhiteDie;
    private List<GameObject> _ListBlackDie;
    /// <summary>
    /// Centres of the two capture areas and the width and height of the random scatter around them,
    /// all set by SetDieArea.
    /// </summary>
    private Vector3 _WhiteDie;
    private Vector3 _BlackDie;
    private Vector2 _MaxRDie;
    /// <summary>
    /// Tile size in pixels, used to place pieces, size fade images and scale tile numbers; SetPixel
    /// must run before Init.
    /// </summary>
    private int _Pixel;
    /// <summary>
    /// _AI plays the opponent; _AIHint is built lazily by GetAIHint and serves both hints and the
    /// draw check in checkDrawHos.
    /// </summary>
    private TCAIThread _AI;
    private TCAIThread _AIHint;
    /// <summary>
    /// True from the moment NextTurn hands the turn to the AI until Update applies the AI's final
    /// move.
    /// </summary>
    private bool _WaitingForResult;
    private bool _DieThisTurn;
    private bool _ShowDST;
    private bool _GameEnd;
    private bool _Draw;
    /// <summary>
    /// Gate for applying one AI step at a time: Update clears it when it applies a step, and
    /// NextTurn sets it again, which also decides whether NextTurn starts a fresh search.
    /// </summary>
    private bool _AIReady;
    private bool _CanUndo;
    private bool _GameStart;
    private bool _WaitForHint;
    private bool _CanUseHint;
    /// <summary>
    /// One-shot flags so each first-capture and first-king talk line plays once per game.
    /// </summary>
    private bool _AIFirstEat;
    private bool _PlayerFirstEat;
    private bool _AIFirstKing;
    private bool _PlayerFirstKing;
    /// <summary>
    /// Destination and intermediate board of the player's latest jump step, kept for
    /// SetShowSelectionDestination; -1 and null mean nothing pending.
    /// </summary>
    private int _NextStepDST;
    /// <summary>
    /// Index into the AI move's Middle list while its stepped jump is replayed; _AISRC stays -1
    /// until the last step is applied.
    /// </summary>
    private int _AIStep;
    private int _AISRC;
    /// <summary>
    /// Tile the player pre-selected while waiting; -1 means none.
    /// </summary>
    private int _PlayerSelect;
    /// <summary>
    /// Piece counts at game start, compared by UpdateMak() with on-board plus captured counts after
    /// an undo.
    /// </summary>
    private int black_countStart;
    private int white_countStart;
    private Board _NextStepBoard;
    /// <summary>
    /// Sources of every jump step taken this turn, re-marked as last-move sources on each
    /// UpdateBoard(move); cleared by a full UpdateBoard().
    /// </summary>
    private List<int> _LastmoveStep;
    /// <summary>
    /// Accumulator for CalSelectMak; it is cleared only by SelectMak.
    /// </summary>
    private List<int> _Selectable;
    /// <summary>
    /// Seconds since the last action, driving last-move fading, idle sounds and bored talk in
    /// Update.
    /// </summary>
    private float _TurnTime;
    private float _HmmTime;
    private float _BoredTime;
    private EventSystem _EventSystem;
    /// <summary>
    /// _LastSelect is set from outside and restored by SelectMak; _LastSelectedGameObject is the
    /// selection Update saw on the previous frame.
    /// </summary>
    private GameObject _LastSelect;
    private GameObject _LastSelectedGameObject;
    private TCSceneGame _SceneGame;
    private TCAITalk _AITalk;
    private int _TurnCount;
    /// <summary>
    /// Lets NextTurn count each AI turn once: it is cleared after counting and set again only when
    /// the player's side comes up.
    /// </summary>
    private bool _EnableCountTurn = true;

    public int TurnCount()
    {
        return _TurnCount;
    }

    public bool GetGameStart()
    {
        return _GameStart;
    }

    public bool GetDieThisTurn()
    {
        return _DieThisTurn;
    }

    public bool GetShowDst()
    {
        return _ShowDST;
    }

    public bool GetAiThink()
    {
        return _WaitingForResult;
    }

    public bool GetWaitHint()
    {
        return _WaitForHint;
    }

    public bool GetCanHint()
    {
        return _CanUseHint;
    }

    /// <summary>
    /// In the TCGame scene an open destination display does not block undo; in every other scene it
    /// does.
    /// </summary>
    public bool GetCanUndo()
    {
        if (SceneManager.GetActiveScene().name.Equals ("TCGame"))
            return _CanUndo && TCGame.GetInstance ().CanUndo ();
        else
            return _CanUndo && TCGame.GetInstance ().CanUndo () && !_ShowDST;
    }

    /// <summary>
    /// True both for a decided game and for a draw.
    /// </summary>
    public bool GetEndGame()
    {
        return _GameEnd || _Draw;
    }

    public List<GameObject> GetListMak()
    {
        return _ListMak;
    }

    public void SetPixel(int p)
    {
        _Pixel = p;
    }

    public void SetDieArea(Vector3 black, Vector3 white, Vector2 area)
    {
        _BlackDie = black;
        _WhiteDie = white;
        _MaxRDie = area;
    }

    public void SetShowDst(bool set)
    {
        _ShowDST = set;
    }

    public void SetPlayerSelect(int set)
    {
        _PlayerSelect = set;
    }

    public void SetEndGame(bool set)
    {
        _GameEnd = set;
    }

    public void SetGameStart(bool set)
    {
        _GameStart = set;
    }

    public void SetLestSelect(GameObject set)
    {
        _LastSelect = set;
    }

    /// <summary>
    /// Loads default destination sprites before Init, so the selection methods have sprites even if
    /// SetMakTheme returns early.
    /// </summary>
    protected void Awake()
    {
        _BlackDestination = Resources.Load<Sprite>("TC/_ui/_mak/black");
        _WhiteDestination = Resources.Load<Sprite>("TC/_ui/_mak/white");
        _BlackKingDestination = Resources.Load<Sprite>("TC/_ui/_mak/black_king");
        _WhiteKingDestination = Resources.Load<Sprite>("TC/_ui/_mak/white_king");
    }

    /// <summary>
    /// Prepares the board for a game: resets flags, links the scene objects, builds tiles and
    /// pieces from TCGame.current_board and creates the AI. _Pixel must already be set, because
    /// AddMak and the tile number font size depend on it.
    /// </summary>
    public void Init(EventSystem es)
    {
        _Game = TCGame.GetInstance();
        _Game.UndoUsed = false;
        _Game.HintUsed = false;
        // Despite its name this is the RectTransform that tile objects are parented to.
        var gridLayoutGroup = GetComponent<RectTransform>();
        _ListMak = new List<GameObject>();
        _ListWhiteDie = new List<GameObject>();
        _ListBlackDie = new List<GameObject>();
        // SetMakTheme writes sprites onto the _MakTile template, so it must run before AddMak
        // instantiates pieces from it.
        SetMakTheme();
        _GameEnd = false;
        _Draw = false;
        _AIReady = true;
        _AISRC = -1;
        _LastmoveStep = new List<int>();
        _AIStep = 0;
        _CanUndo = true;
        _TurnTime = 0;
        _PlayerSelect = -1;
        _HmmTime = 0;
        _BoredTime = 0;
        _GameStart = false;
        _WaitForHint = false;
        _AIFirstEat = false;
        _PlayerFirstEat = false;
        _AIFirstKing = false;
        _PlayerFirstKing = false;
        _EventSystem = es;
        // Relies on the hierarchy: the TCSceneGame component must sit exactly three parents above
        // this object.
        _SceneGame = transform.parent.parent.parent.GetComponent<TCSceneGame>();
        _AITalk = _SceneGame.GetComponent<TCAITalk>();
        _Selectable = new List<int>();
        List<TCGame.HistoryEntry> history = TCGame.GetInstance().GetHistory();
        // Counters are reset only for a fresh game with no history; a resumed game keeps its
        // LastMove, EatCount, DrawCount and ChangeTurn.
        if (history.Count == 0) {
            TCGame.GetInstance().LastMove = 0;
            TCGame.GetInstance().EatCount = 0;
            TCGame.GetInstance().DrawCount = 0;
            TCGame.GetInstance().ChangeTurn = false;
            // In two-player mode ChangeTurn starts true when P1 plays white, matching the toggling
            // rules in NextTurn.
            if(TCGame.GetInstance().IsPlayWithPlayer() && TCGame.GetInstance().P1.Color == Board.WHITE){
                TCGame.GetInstance().ChangeTurn = true;
            }
        }
        _Tile = new TCTileScript[BOARDSIZE*BOARDSIZE];
        // A player who is not black sees the board from the other side: the grid fills from the
        // lower right, and AddMak mirrors piece positions the same way.
        if(!_Game.IsPlayerPlayBlack()){
            GridLayoutGroup grid = transform.GetComponent<GridLayoutGroup>();
            grid.startCorner = GridLayoutGroup.Corner.LowerRight;
        }
        if (SceneManager.GetActiveScene().name.Equals ("TCGameLandscape2")) {
            ChangeControl();
        }
        // Tiles are parented in index order, so the grid layout places child number pos at board
        // index pos.
        for (int pos=0; pos<BOARDSIZE*BOARDSIZE; ++pos)
        {
            GameObject ob = Instantiate(IsBlackTile(pos)?_BlackTile:_WhiteTile);
            ob.name = "tile"+pos;
            Transform obj = ob.transform.Find("Number");
            if(obj != null){
                // Labels count pairs of squares: ceil((pos+1)/2) gives 1 for pos 0 and 1, 2 for
                // pos 2, and 5 for pos 9; the font is a third of _Pixel, for example 30 for 90.
                obj.GetComponent<Text>().text = Mathf.Ceil((pos+1)/2f)+"";
                obj.GetComponent<Text>().fontSize = Mathf.CeilToInt(_Pixel/3f);
            }
            RectTransform rectTransform = ob.GetComponent<RectTransform>();
            rectTransform.SetParent(gridLayoutGroup, false);

            TCTileScript ts = ob.GetComponent<TCTileScript>();
            ts.Setup(this);
            _Tile[pos] = ts;
            // Passing play=true runs the piece's add animation, unlike the rebuild in UpdateMak().
            AddMak(TCHelper.BoardToMakType(_Game.current_board.GetTile(pos)), pos, true);

        }

        if (_Game.SelectedAIData == null) {
            _Game.SelectedAIData = AIDB.GetAI(1);
        }

        // Easy brains use TCSimpleNegamax with TCBasicEval, others IterativeNegamax with
        // TCOpenPathEval; a Random value above zero wraps the searcher in TCAIRandom. Only the
        // non-easy, non-random case passes Brain.FixDepth; the others pass false.
        if (_Game.SelectedAIData.Brain.EasyMode) {
            if (_Game.SelectedAIData.Brain.Random > 0) {
                _AI = new TCAIThread(new TCAIRandom(new TCSimpleNegamax(new TCBasicEval(), _Game.SelectedAIData.Brain.Time, _Game.SelectedAIData.Brain.Depth, _Game.SelectedAIData.Brain.RandomTurn, true, false), _Game.SelectedAIData.Brain.Random));
            } else {
                _AI = new TCAIThread(new TCSimpleNegamax(new TCBasicEval(), _Game.SelectedAIData.Brain.Time, _Game.SelectedAIData.Brain.Depth, _Game.SelectedAIData.Brain.RandomTurn, true, false));
            }
        } else {
            if (_Game.SelectedAIData.Brain.Random > 0) {
                _AI = new TCAIThread(new TCAIRandom(new IterativeNegamax(new TCOpenPathEval(TCPositionScoreDB.GetDefaultPositionScore()), _Game.SelectedAIData.Brain.Time, _Game.SelectedAIData.Brain.Depth, _Game.SelectedAIData.Brain.RandomTurn, true, false), _Game.SelectedAIData.Brain.Random));
            } else {
                _AI = new TCAIThread(new IterativeNegamax(new TCOpenPathEval(TCPositionScoreDB.GetDefaultPositionScore()), _Game.SelectedAIData.Brain.Time, _Game.SelectedAIData.Brain.Depth, _Game.SelectedAIData.Brain.RandomTurn, true, _Game.SelectedAIData.Brain.FixDepth));
            }
        }
    }

    /// <summary>
    /// Must follow Init. If the player moves first against the AI, hints are enabled, the AI timer
    /// is hidden and the draw-count banner may show; otherwise WaitAiStartGame calls NextTurn after
    /// 0.8 s so the AI searches. Two-player games go straight to feedback.
    /// </summary>
    public void StartGame()
    {
        if(_Game.IsPlayWithAI()){
            if(_Game.IsPlayerPlayBlack() && TCGame.GetInstance().current_board.GetColor() == Board.BLACK ||
                !_Game.IsPlayerPlayBlack() && TCGame.GetInstance().current_board.GetColor() == Board.WHITE)
            {
                _CanUseHint = true;
                _WaitingForResult = false;
                if (_SceneGame != null) {
                    _SceneGame._AITime.SetActive(false);
                    _SceneGame._AITime.GetComponent<CanvasGroup>().blocksRaycasts = false;
                    if (TCHelper.CheckShowDrawCount())
                    {
                        _SceneGame._TurnStatus.GetComponent<Animator>().SetTrigger("NextTurn");
                        _SceneGame._TurnStatus.GetComponentInChildren<Text>().text = string.Format(TCLangDB.Text("tacticText1"), TCHelper.ShowDrawCount());
                        SetTutorialStateSameTrick();
                    }
                }
                FeedBackTurn();
            }
            else
            {
                _CanUseHint = false;
                StartCoroutine( WaitAiStartGame());
            }
        }else if(TCGame.GetInstance().IsPlayWithPlayer()){
            _CanUseHint = false;
            if (_SceneGame != null && TCHelper.CheckShowDrawCount())
            {
                _SceneGame._TurnStatus.GetComponent<Animator>().SetTrigger("NextTurn");
                _SceneGame._TurnStatus.GetComponentInChildren<Text>().text = string.Format(TCLangDB.Text("tacticText1"), TCHelper.ShowDrawCount ());
                SetTutorialStateSameTrick();
            }
            FeedBackTurn();
        }

        // Adds the starting black and white pieces into fields that start at zero; UpdateMak()
        // compares against them after an undo.
        for(int i=0;i<BOARDSIZE*BOARDSIZE;i++){
            int type = TCHelper.BoardToMakType(_Game.current_board.GetTile(i));
            if (type == TCHelper.BoardToMakType(Board.B_MAN) ||
                type == TCHelper.BoardToMakType(Board.B_KING))
            {
                black_countStart++;
            }

            if (type == TCHelper.BoardToMakType(Board.W_MAN) ||
                type == TCHelper.BoardToMakType(Board.W_KING))
            {
                white_countStart++;
            }
        }

        // WaitStartGame runs in every mode, so in an AI-first game both coroutines set _GameStart
        // after the same 0.8 s delay.
        StartCoroutine(WaitStartGame());
        SetEditGame();
    }

    /// <summary>
    /// Runs once after a board edit, as the flag is cleared at the end: it checks for an immediate
    /// draw or end, then sets ChangeTurn true when the side to move is the opposite of the player's
    /// colour.
    /// </summary>
    private void SetEditGame(){
        if (!TCGame.GetInstance ().FlagCheckEditGame)
            return;

        CheckGameEditDraw();
        TCGame.GetInstance().ChangeTurn = 
            (_Game.current_board.GetColor() == (_Game.IsPlayerPlayBlack()?Board.WHITE:Board.BLACK));
        TCGame.GetInstance().FlagCheckEditGame = false;
    }

    /// <summary>
    /// Nothing happens before _GameStart. Timers advance only while the game is running and not
    /// paused: after 3 s the last move fades, which repeats every frame until the next action
    /// resets _TurnTime; every 15 s an idle sound plays; every 20 s the bored talk runs.
    /// </summary>
    protected void Update() {
        if (!_GameStart)
            return;

        if (!_GameEnd && !_Draw && !TCGame.GetInstance().IsTimePaused) {
            _TurnTime += Time.deltaTime;
            _HmmTime += Time.deltaTime;
            _BoredTime += Time.deltaTime;

            if (_TurnTime > 3.0f) {
                FadeLastMove ();
            }
            if (_HmmTime > 15.0f) {
                _Game.GetSoundManager().playAudioClip(32+TCRandom.NextInt(0, 2));
                _HmmTime = 0;
            }
            if (_BoredTime > 20.0f) {
                if(_AITalk != null)
                    _AITalk.TalkBored();
                _BoredTime = 0;
            }
        }

        // Is ai thinking?
        if (TCGame.GetInstance().IsPlayWithAI())
        {
            if(TCGame.GetInstance().IsTimePaused){
                return;
            }
            // GetResult stays null until the search finishes, and a result is applied only when
            // the effect controller's animation queue is empty and no event is playing, so moves
            // never overlap running animations.
            if (_WaitingForResult)
            {
                var testMove = _AI.GetResult();
                if (testMove != null && Global.GetInstance().GetEffectController().CountAnimationQueue() == 0 && !Global.GetInstance ().GetEffectController().IsPlayingEvent)
                {
                    // A stepped jump is replayed one leg per ready cycle. For Src s, Middle [a,b]
                    // and Dst d: step 0 plays s→a, step 1 a→b, step 2 b→d with _AISRC=b, and at
                    // _AIStep 3 the else branch finishes the turn. Each leg is matched against
                    // GetJump(tmpSrc, true).
                    if (testMove.Middle != null && _AIStep<=testMove.Middle.Count)
                    {
                        if (_AIReady == true) {
                            _AIReady = false;

                            Move result = null;
                            _TurnTime = 0;
                            _HmmTime = 0;
                            _BoredTime = 0;

                            int tmpSrc = testMove.Src;
                            int tmpDst = testMove.Middle[0];

                            if (_AIStep > 0) {
                                tmpSrc = testMove.Middle [_AIStep - 1];

                                if (_AIStep == testMove.Middle.Count) {
                                    tmpDst = testMove.Dst;
                                    _AISRC = tmpSrc;
                                } else {
                                    tmpDst = testMove.Middle [_AIStep];
                                }
                            }

                            // Check Move
                            var moves = _Game.current_board.GetJump (tmpSrc, true);
                            foreach (var move in moves) {
                                if (move.Dst == tmpDst) {
                                    result = move;
                                    _AIStep++;
                                    break;
                                }
                            }
                            // With no matching leg, _AIReady stays false, so no further AI step is
                            // applied until NextTurn or Undo resets it.
                            if (result == null)
                                return;

                            // Legs use the step board and UpdateMak with board_ set, which skips
                            // the draw and end checks until the final application below.
                            _Game.NextTurn (result.BoardObj, false);
                            UpdateBoard (result);
                            UpdateMak (result, result.BoardObj, moves.Count);
                        }

                    }else{
                        _TurnTime = 0;
                        _HmmTime = 0;
                        _BoredTime = 0;

                        if (_AIStep > 0) {
                            if(_AITalk != null)
                                _AITalk.TalkTuantEat();
                        }

                        if (_SceneGame != null){
                            _SceneGame._AITime.SetActive(false);
                            _SceneGame._AITime.GetComponent<CanvasGroup>().blocksRaycasts = false;
                        }
                        // The jump count is taken before NextTurn changes the source tile, and the
                        // piece's Move animation receives it.
                        var moves = _Game.current_board.GetJump (testMove.Src, false);

                        bool checkMainBoard = false;
                        // checkMainBoard is passed to NextTurn as true when the mak type at the
                        // source is above 1.
                        if (TCHelper.BoardToMakType(_Game.current_board.GetTile(testMove.Src)) > 1)
                        {
                            checkMainBoard = true;
                        }
                        else
                        {
                            checkMainBoard = false;
                        }
                        // After a replayed jump, EatCount is lowered by one if it is positive
                        // before the full board is committed.
                        if (_AISRC != -1 && TCGame.GetInstance().EatCount > 0) {
                            TCGame.GetInstance().EatCount--;
                        }

                        // A full UpdateBoard() clears the last-move trail. A plain move still
                        // needs UpdateMak to animate, while after a stepped jump the pieces
                        // already moved leg by leg, so only the draw and end checks remain.
                        _Game.NextTurn(testMove.BoardObj, checkMainBoard);

                        UpdateBoard ();
                        if (_AISRC == -1) {
                            UpdateMak (testMove, null, moves.Count);
                        } else {
                            checkDraw ();
                            if (_CurrentAllMove.Count == 0) {
                                _GameEnd = true;
                            }
                        }
                        _WaitingForResult = false;
                    }
                }
            }
        }

        // Is ai hinting?
        if (_WaitForHint)
        {
            if(TCGame.GetInstance().IsTimePaused){
                return;
            }
            Move result = GetAIHint().GetResult();
            if (result != null)
            {
                TCHelper.ShowHilightOnTile(_SceneGame._HintSrc,_Tile[result.Src].transform.position);
                if(result.Middle != null){
                    TCHelper.ShowHilightOnTile(_SceneGame._HintDst,_Tile[result.Middle[0]].transform.position);
                }else{
                    TCHelper.ShowHilightOnTile(_SceneGame._HintDst,_Tile[result.Dst].transform.position);
                }
                _Game.GetSoundManager().playAudioClip(20+TCRandom.NextInt(0, 3));
                ShowSelectionDestination(_Tile[result.Src].GetPosition());
                if(TCGame.IsTv()){
                    _EventSystem.SetSelectedGameObject(null);
                    if(result.Middle != null){
                        _EventSystem.SetSelectedGameObject(_Tile[result.Middle[0]].gameObject);
                    }else{
                        _EventSystem.SetSelectedGameObject(_Tile[result.Dst].gameObject);
                    }
                }
                SetPlayerSelect(-1);
                _WaitForHint = false;
                _CanUndo = true;
                _SceneGame._HintTime.SetActive(false);
                _SceneGame._HintTime.GetComponent<CanvasGroup>().blocksRaycasts = false;
            }
        }

        // In the landscape scenes the TV highlight follows the selected tile or one of the named
        // buttons and is hidden for anything else.
        if (SceneManager.GetActiveScene().name.Equals ("TCGameLandscape") || SceneManager.GetActiveScene().name.Equals ("TCGameLandscape2")) {
            if (_EventSystem.currentSelectedGameObject != null && _EventSystem.currentSelectedGameObject.name.StartsWith("tile")) {
                TCHelper.ShowHilightOnTile(_SceneGame._HilightTV,_EventSystem.currentSelectedGameObject.transform.position);
            }else if (_EventSystem.currentSelectedGameObject != null && (_EventSystem.currentSelectedGameObject.name == "UndoButton"
                || _EventSystem.currentSelectedGameObject.name == "MenuButton" || _EventSystem.currentSelectedGameObject.name == "CancelButton"
                || _EventSystem.currentSelectedGameObject.name == "HintButton" || _EventSystem.currentSelectedGameObject.name == "TutorialButton")) {
                TCHelper.ShowHilightOnTile(_SceneGame._HilightTV,_EventSystem.currentSelectedGameObject.transform.position);
            } else {
                _SceneGame._HilightTV.SetActive (false);
            }
        }

        // In TCGameLandscape the rest of the frame is skipped while the selection has not changed
        // since the last frame, which also skips the B key check.
        if (SceneManager.GetActiveScene().name.Equals ("TCGameLandscape") && _EventSystem.currentSelectedGameObject != null &&
            _LastSelectedGameObject != null && _LastSelectedGameObject == _EventSystem.currentSelectedGameObject) {
            return;
        }

        // Moving the selection from a tile to the menu or cancel button redirects it to the undo
        // button whenever undo is allowed.
        if (SceneManager.GetActiveScene().name.Equals ("TCGameLandscape") && _EventSystem.currentSelectedGameObject != null ) {
            if (_LastSelectedGameObject != null) {
                if (_EventSystem.currentSelectedGameObject.gameObject.name.Equals ("MenuButton") ||
                    _EventSystem.currentSelectedGameObject.gameObject.name.Equals ("CancelButton")
                    ) {
                    if (_LastSelectedGameObject.name.StartsWith ("tile") && GetCanUndo ()) {
                        _EventSystem.SetSelectedGameObject(_SceneGame._UndoButton);
                    }
                }
            }


            _LastSelectedGameObject = _EventSystem.currentSelectedGameObject;
        }

        // Pressing B triggers the bored talk at once.
        if (Input.GetKeyDown(KeyCode.B) && _AITalk != null)
        {
            _AITalk.TalkBored();
        }
    }

    /// <summary>
    /// Clears every highlight except the last-move markers, disables every tile button, then lets
    /// SelectSource re-enable sources only on the player's turn against the AI, or on either turn
    /// in two-player mode.
    /// </summary>
    public void ShowSelectionSource()
    {
        _ShowDST = false;
        for(int i=0;i<BOARDSIZE*BOARDSIZE;i++){
            if(_Tile[i]._HilightType != TCTileScript.HilightType.LastMoveSrc &&
                _Tile[i]._HilightType != TCTileScript.HilightType.LastMoveDst){
                _Tile[i].ResetAttribure();
            }
            _Tile[i].gameObject.GetComponent<Button> ().enabled = false;
        }
        if(_Game.IsPlayWithAI()){
            if(_Game.current_board.GetColor() == (_Game.IsPlayerPlayBlack()?Board.BLACK:Board.WHITE)){
                SelectSource();
            }
        }else if(_Game.IsPlayWithPlayer()){
            SelectSource();
        }

    }

    /// <summary>
    /// Highlights the tiles that may move. When TCGame.LastMove is nonzero only moves whose Src
    /// equals it count. Several sources are marked with SetAllSource; a single source gets its
    /// destinations or jump steps shown directly.
    /// </summary>
    private void SelectSource()
    {
        int src = -1;
        bool isOneSrc = true;
        bool noMiddle = true;
        int countSelectMak = 0;
        // Hints are disabled when exactly one move exists.
        if (_CurrentAllMove.Count == 1) {
            
            _CanUseHint = false;
        } else {
            
            _CanUseHint = true;
        }

        // The matching sources are counted first so CalSelectMak knows when the last one has been
        // added.
        foreach (var move in _CurrentAllMove)
        {
            if (TCGame.GetInstance ().LastMove != 0 && move.Src != TCGame.GetInstance ().LastMove)
                continue;
            countSelectMak++;
        }
        foreach (var move in _CurrentAllMove)
        {
            if (TCGame.GetInstance ().LastMove != 0 && move.Src != TCGame.GetInstance ().LastMove)
                continue;
            _Tile[move.Src].gameObject.GetComponent<Button> ().enabled = true;
            if (CheckSelectMak()) {
                CalSelectMak (countSelectMak, move.Src, true, true);
            }
            if (move.Middle != null)
                noMiddle = false;
            // src keeps the first source seen, and any different source clears isOneSrc. With no
            // moves isOneSrc stays true and nothing is shown.
            if (src == -1)
            {
                src = move.Src;
            }
            else if (src != move.Src)
            {
                isOneSrc = false;
            }

        }
        if(isOneSrc){
            // With a single source that has jump moves, the first jump legs from GetJump(src,
            // true) are shown as steps, and then any plain destinations from the same source.
            if (!noMiddle)
            {
                foreach (var move in _CurrentAllMove)
                {
                    if (TCGame.GetInstance ().LastMove != 0 && move.Src != TCGame.GetInstance ().LastMove)
                        continue;
                    List<Move> jumps = _Game.current_board.GetJump(move.Src, true);
                    if (move.Src == src && move.Middle != null && move.Middle.Count>0)
                    {
                        foreach (var jump in jumps)
                        {
                            _Tile[jump.Src].SetSelectionSource(false);
                            _SourcePosition = jump.Src;
                            int tile = _Game.current_board.GetTile(jump.Src);
                            SelectStep(tile, jump.Dst);
                        }
                    }
                }

                foreach (var move in _CurrentAllMove)
                {
                    if (TCGame.GetInstance ().LastMove != 0 && move.Src != TCGame.GetInstance ().LastMove)
                        continue;
                    if (move.Src == src)
                    {
                        if (move.Middle == null || move.Middle.Count == 0)
                        {
                            _Tile[move.Src].SetSelectionSource(false);
                            _SourcePosition = move.Src;
                            int tile = _Game.current_board.GetTile(move.Src);
                            SelectDestination(tile, move.Dst);
                        }
                    }
                }
            }
            else
            {
                foreach (var move in _CurrentAllMove)
                {
                    if (TCGame.GetInstance ().LastMove != 0 && move.Src != TCGame.GetInstance ().LastMove)
                        continue;
                    _Tile[move.Src].SetSelectionSource(false);
                    _SourcePosition = move.Src;
                    int tile = _Game.current_board.GetTile(move.Src);
                    SelectDestination(tile, move.Dst);
                }
            }
        }else{
            foreach (var move in _CurrentAllMove) {
                if (TCGame.GetInstance ().LastMove != 0 && move.Src != TCGame.GetInstance ().LastMove)
                    continue;
                _Tile[move.Src].SetAllSource();
            }
        }
    }

    /// <summary>
    /// Opens the destinations of tile src, using board_ instead of the current board when given, so
    /// the legs that follow a completed jump step can be shown. Only src and the shown targets keep
    /// enabled buttons.
    /// </summary>
    public void ShowSelectionDestination(int src, Board board_ = null)
    {
        _ShowDST = true;
        int countStep = 0;
        Board currentBoard = _Game.current_board;
        if (board_ != null) currentBoard = board_;

        for(int i=0;i<BOARDSIZE*BOARDSIZE;i++){
            _Tile[i].gameObject.GetComponent<Button> ().enabled = false;
            _Tile[src].gameObject.GetComponent<Button> ().enabled = true;
            // A Source highlight is reset with false, while other highlights except last-move
            // markers are cleared fully.
            if (_Tile[i]._HilightType == TCTileScript.HilightType.Source) {
                _Tile[i].ResetAttribure(false);
            }else if(_Tile[i]._HilightType != TCTileScript.HilightType.LastMoveSrc &&
                _Tile[i]._HilightType != TCTileScript.HilightType.LastMoveDst){
                _Tile[i].ResetAttribure();
            }
        }

        // countStep counts jump moves from src so CalSelectMak can tell when to choose a
        // controller selection.
        foreach (var jump in _CurrentAllJump)
        {
            if (jump.Src == src && jump.Middle != null && jump.Middle.Count>0) {
                countStep++;
            }
        }

        foreach (var jump in _CurrentAllJump)
        {
            if (jump.Src == src && jump.Middle != null && jump.Middle.Count>0)
            {
                // For jumps, the next legs come from GetJump on the board in use, not from the
                // stored jump list, so they reflect the intermediate position.
                List<Move> nextStep = currentBoard.GetJump(src, true);
                foreach (var step in nextStep)
                {
                    int tile = currentBoard.GetTile(jump.Src);
                    _Tile[step.Dst].gameObject.GetComponent<Button> ().enabled = true;
                    if (CheckSelectMak()) {
                        CalSelectMak (countStep, step.Dst);
                    }
                    SelectStep(tile, step.Dst);
                }
            }
        }
        countStep = 0;
        foreach (var move in _CurrentAllMove)
        {
            if (move.Src == src)
            {
                if (move.Middle == null || move.Middle.Count == 0)
                {
                    countStep++;
                }
            }
        }
        foreach (var move in _CurrentAllMove)
        {
            if (move.Src == src)
            {
                if (move.Middle == null || move.Middle.Count == 0)
                {
                    int tile = currentBoard.GetTile(move.Src);
                    _Tile[move.Dst].gameObject.GetComponent<Button> ().enabled = true;
                    if (CheckSelectMak()) {
                        CalSelectMak (countStep, move.Dst);
                    }
                    SelectDestination(tile, move.Dst);
                }
            }
        }
        // Marks src as selected and cancels the previous source's move display when the selection
        // moved to another tile.
        _Tile[src].SetSelectionSource(true);
        if(src != _SourcePosition && _SourcePosition >= 0) {
            _Tile[_SourcePosition].ResetMoveCancel();
        }
        _SourcePosition = src;
    }

    /// <summary>
    /// Maps a raw tile value to the sprite for a final destination: 1 black, 2 white, 5 black king,
    /// 6 white king; any other value shows nothing. SelectStep and SelectPlayerDestination use the
    /// same mapping for jump legs and move previews.
    /// </summary>
    private void SelectDestination(int type ,int dst)
    {
        switch (type)
        {
            case 1:{
                    _Tile[dst].SetSelectionDestination(_BlackDestination);
                }
                break;
            case 2:{
                    _Tile[dst].SetSelectionDestination(_WhiteDestination);
                }
                break;
            case 5:{
                    _Tile[dst].SetSelectionDestination(_BlackKingDestination);
                }
                break;
            case 6:{
                    _Tile[dst].SetSelectionDestination(_WhiteKingDestination);
                }
                break;
            default:break;
        }

    }

    private void SelectStep(int type ,int dst)
    {
        switch (type)
        {
            case 1:{
                    _Tile[dst].SetSelectionStep(_BlackDestination);
                }
                break;
            case 2:{
                    _Tile[dst].SetSelectionStep(_WhiteDestination);
                }
                break;
            case 5:{
                    _Tile[dst].SetSelectionStep(_BlackKingDestination);
                }
                break;
            case 6:{
                    _Tile[dst].SetSelectionStep(_WhiteKingDestination);
                }
                break;
            default:break;
        }

    }

    private void SelectPlayerDestination(int type ,int dst)
    {
        switch (type)
        {
            case 1:{
                    _Tile[dst].SetPlayerDestination(_BlackDestination);
                }
                break;
            case 2:{
                    _Tile[dst].SetPlayerDestination(_WhiteDestination);
                }
                break;
            case 5:{
                    _Tile[dst].SetPlayerDestination(_BlackKingDestination);
                }
                break;
            case 6:{
                    _Tile[dst].SetPlayerDestination(_WhiteKingDestination);
                }
                break;
            default:break;
        }

    }

    /// <summary>
    /// Completes a player's plain or full move from _SourcePosition to dst. Undo and hint are
    /// locked and timers reset even when no move matches, in which case nothing else changes.
    /// </summary>
    public void Move(int dst)
    {
        if (_SourcePosition == -1) return;

        Move result = null;
        _CanUndo = false;
        _CanUseHint = false;
        _TurnTime = 0;
        _HmmTime = 0;
        _BoredTime = 0;

        foreach (var move in _CurrentAllMove)
        {
            if (move.Src == _SourcePosition && move.Dst == dst)
            {
                result = move;
                break;
            }
        }

        // The jump count and checkMainBoard are read before NextTurn, because afterwards the
        // source tile holds the new position.
        var moves = _Game.current_board.GetJump(_SourcePosition, false);
        bool checkMainBoard = false;
        if (TCHelper.BoardToMakType(_Game.current_board.GetTile(_SourcePosition)) > 1)
        {
            checkMainBoard = true;
        }
        else
        {
            checkMainBoard = false;
        }
        if (result == null)
            return;

        Global.GetInstance().GetEffectController().IsStartedGame = true;

        // UpdateBoard must run before UpdateMak so _CurrentAllMove reflects the new board when
        // UpdateMak checks whether any moves remain.
        _Game.NextTurn(result.BoardObj, checkMainBoard);
        UpdateBoard ();
        UpdateMak(result, null, moves.Count);
    }

    /// <summary>
    /// Applies one leg of a jump to dst. The step board goes to NextTurn with false,
    /// UpdateBoard(result) extends the last-move trail, and UpdateMak with board_ set defers the
    /// draw and end checks.
    /// </summary>
    public void MoveStep(int dst)
    {
        if (_SourcePosition == -1) return;

        Move result = null;
        _CanUndo = false;
        _CanUseHint = false;
        _TurnTime = 0;
        _HmmTime = 0;
        _BoredTime = 0;

        var moves = _Game.current_board.GetJump(_SourcePosition, true);
        foreach (var move in moves)
        {
            if (move.Dst == dst)
            {
                result = move;
                break;
            }
        }

        if (result == null)
            return;

        _Game.NextTurn(result.BoardObj, false);
        UpdateBoard(result);
        UpdateMak (result, result.BoardObj, moves.Count);
    }

    /// <summary>
    /// Steps back one history entry. The turn count drops only when EatCount is below 1. Pieces are
    /// rebuilt without animation and sources shown again; in two-player mode ChangeTurn is
    /// recomputed as in SetEditGame, and against the AI it is cleared.
    /// </summary>
    public void Undo()
    {
        if (!_Game.CanUndo())
            return;
        if(TCGame.GetInstance().EatCount < 1){
            _TurnCount--;
        }
        _Game.Undo();
        UpdateBoard ();
        UpdateMak();
        ShowSelectionSource();
        _AIReady = true;
        _TurnTime = 0;
        _HmmTime = 0;
        _BoredTime = 0;
        if (PlayerPrefs.GetInt ("TacticMode", 0) == 1)
            UpdateTactic ();

        if (TCGame.GetInstance().IsPlayWithPlayer()) {

            if (SceneManager.GetActiveScene().name.Equals ("TCGameLandscape2")) {
                ChangeControl();
            }

            TCGame.GetInstance().ChangeTurn = 
                (_Game.current_board.GetColor() == (_Game.IsPlayerPlayBlack()?Board.WHITE:Board.BLACK));
        }else if(TCGame.GetInstance().IsPlayWithAI()){
            TCGame.GetInstance().ChangeTurn = false;
        }

        Global.GetInstance().GetEffectController().IsP1Turn =
            (_Game.current_board.GetColor() 
             == (_Game.IsPlayerPlayBlack()?Board.BLACK:Board.WHITE));
    }

    /// <summary>
    /// Refreshes move lists and highlights. Without a move it shows the current board and clears
    /// the trail of jump sources; with a move it shows that move's board and appends move.Src to
    /// the trail.
    /// </summary>
    private void UpdateBoard(Move move = null)
    {
        Board board = _Game.current_board;

        if (move != null) {
            board = move.BoardObj;
        }
        _CurrentAllMove = board.GetAllMove();
        _CurrentAllJump = board.GetAllJump();
        _SourcePosition = -1;
        _SceneGame._HintSrc.SetActive(false);
        _SceneGame._HintDst.SetActive(false);

        // Tiles still marked as last-move sources play a fade when the MakShadow preference is
        // nonzero (default 1), and are then reset unless they show a player preview.
        for (int i=0; i<BOARDSIZE*BOARDSIZE; ++i) {
            if (_Tile[i]._HilightType == TCTileScript.HilightType.LastMoveSrc && PlayerPrefs.GetInt ("MakShadow",1) != 0) {
                PlayLastMoveFade(i);
            }
            // Check is player selecting
            if (_Tile[i]._HilightType == TCTileScript.HilightType.PlayerSource ||
                _Tile[i]._HilightType == TCTileScript.HilightType.PlayerDestination) {
                continue;
            }
            _Tile[i].ResetAttribure();
        }

        // Example for a jump s→a→b: after the first leg the trail is [s], with s marked as source
        // and a as destination; after the second leg the trail is [s, a], both marked as sources,
        // and b is marked as destination.
        for (int i=0; i<_LastmoveStep.Count; i++) {
            TCTileScript t = _Tile [_LastmoveStep [i]];
            t.SetLastMoveSource ();
        }

        var lastMove = board.GetLastMove ();
        int src = lastMove == null ? -1 : lastMove.Src;
        int dst = lastMove == null ? -1 : lastMove.Dst;
        if (move != null) {
            src = move.Src;
            dst = move.Dst;
            _LastmoveStep.Add (src);
        } else {
            _LastmoveStep.Clear ();
        }

        for (int i=0; i<BOARDSIZE*BOARDSIZE; ++i) {
            TCTileScript t = _Tile [i];

            if (i == src) {
                t.SetLastMoveSource ();
            } else if (i == dst) {
                t.SetLastMoveDestination ();
            }
        }

        // Stores the player's latest leg for SetShowSelectionDestination; AI legs are excluded
        // while _WaitingForResult is true.
        if (move != null && _WaitingForResult == false  ) {
            _NextStepDST = move.Dst;
            _NextStepBoard = move.BoardObj;
        }

        // Against the AI, white tallies mak type 2 and black mak type 3. If the player is black
        // and white exceeds 3, or the player is white and black exceeds 3, and GameUndoUsed is
        // false, the achievement is updated. A nonzero tally of the player's own colour clears
        // EnemyNoHos.
        if (TCGame.GetInstance().IsPlayWithAI()) {
            int white = 0;
            int black = 0;
            for (int i = 0; i < BOARDSIZE * BOARDSIZE; ++i) {
                if (TCHelper.BoardToMakType (_Game.current_board.GetTile (i)) == 2) {
                    white++;
                }
                if (TCHelper.BoardToMakType (_Game.current_board.GetTile (i)) == 3) {
                    black++;
                }
            }
            if (TCGame.GetInstance ().IsPlayerPlayBlack () && white > 3 || !TCGame.GetInstance ().IsPlayerPlayBlack () && black > 3) {
                if (!TCGame.GetInstance ().GameUndoUsed) {
                    GameSocial.UpdateAchievementHelper("com.selderio.thaicheckers.hos4", 100, null);
                }
            }

            if (TCGame.GetInstance ().IsPlayerPlayBlack () && black > 0 || !TCGame.GetInstance ().IsPlayerPlayBlack () && white > 0) {
                TCGame.GetInstance ().EnemyNoHos = false;
            }
        }
    }

    /// <summary>
    /// Creates a piece object for black or white mak types and ignores any other type. x = _Pixel/2
    /// + col*_Pixel, y = -_Pixel/2 - row*_Pixel; with _Pixel 80, pos 10 gives (200, -120). The
    /// mirrored position uses 63-pos, so pos 10 becomes 53, giving (440, -520), for a player who is
    /// not black.
    /// </summary>
    private void AddMak(int type , int pos, bool play = false)
    {
        Vector2 position = new Vector2(_Pixel/2 + (pos%8 * _Pixel),-_Pixel/2 - (pos/8 * _Pixel));
        Vector2 position2 = new Vector2(_Pixel/2 + (((BOARDSIZE*BOARDSIZE)-1 - pos)%8 * _Pixel),-_Pixel/2 - ((((BOARDSIZE*BOARDSIZE)-1) - pos)/8 * _Pixel));
        if (type == TCHelper.BoardToMakType (Board.B_MAN) || type == TCHelper.BoardToMakType (Board.B_KING)) {
            RectTransform gridLayoutGroup = _MakParent.GetComponent<RectTransform>();
            GameObject obj = Instantiate(_MakTile);
            RectTransform rectTransform = obj.GetComponent<RectTransform>();
            rectTransform.SetParent(gridLayoutGroup, false);
            if(TCGame.GetInstance().IsPlayerPlayBlack()){
                rectTransform.anchoredPosition = position;
            }else{
                rectTransform.anchoredPosition = position2;
            }
            rectTransform.sizeDelta = new Vector2(_Pixel, _Pixel);

            // The object name records the colour; UpdateMak reads it to choose the capture area.
            obj.name = "black";
            TCMakScript mak = obj.GetComponent<TCMakScript> ();
            mak.Setup (pos, type);
            if(play)
                mak.Add(rectTransform.position);
            _ListMak.Add(obj);
        } else if (type == TCHelper.BoardToMakType (Board.W_MAN) || type == TCHelper.BoardToMakType (Board.W_KING)) {
            RectTransform gridLayoutGroup = _MakParent.GetComponent<RectTransform>();
            GameObject obj = Instantiate(_MakTile);
            RectTransform rectTransform = obj.GetComponent<RectTransform>();
            rectTransform.SetParent(gridLayoutGroup, false);
            if(TCGame.GetInstance().IsPlayerPlayBlack()){
                rectTransform.anchoredPosition = position;
            }else{
                rectTransform.anchoredPosition = position2;
            }
            rectTransform.sizeDelta = new Vector2(_Pixel, _Pixel);

            obj.name = "white";
            TCMakScript mak = obj.GetComponent<TCMakScript> ();
            mak.Setup (pos, type);
            if(play)
                mak.Add(rectTransform.position);
            _ListMak.Add(obj);
        }
    }

    /// <summary>
    /// Rebuilds all pieces from the board after an undo without add animations. When on-board plus
    /// captured count exceeds the starting count, the newest captured object is destroyed: start
    /// 12, board 11 and die list 2 gives 13, so one is removed. At most one per colour is removed
    /// per call.
    /// </summary>
    private void UpdateMak()
    {
        int black = 0;
        int white = 0;
        for(int i=0;i<_ListMak.Count;i++){
            Destroy (_ListMak [i].gameObject);
        }
        _ListMak.Clear();
        for (int i=0; i<(BOARDSIZE*BOARDSIZE); i++) {
            int type = TCHelper.BoardToMakType (_Game.current_board.GetTile (i));
            AddMak (type, i);
            // For Check remove die rock
            if (type == TCHelper.BoardToMakType (Board.B_MAN) || type == TCHelper.BoardToMakType (Board.B_KING)) {
                black++;
            }
            if (type == TCHelper.BoardToMakType (Board.W_MAN) || type == TCHelper.BoardToMakType (Board.W_KING)) {
                white++;
            }
        }

        if (black+(_ListBlackDie.Count) > black_countStart && _ListBlackDie.Count > 0) {
            Destroy (_ListBlackDie [_ListBlackDie.Count - 1].gameObject);
            _ListBlackDie.RemoveAt (_ListBlackDie.Count - 1);
        }

        if (white+(_ListWhiteDie.Count) > white_countStart && _ListWhiteDie.Count > 0) {
            Destroy (_ListWhiteDie [_ListWhiteDie.Count - 1].gameObject);
            _ListWhiteDie.RemoveAt (_ListWhiteDie.Count - 1);
        }
    }

    /// <summary>
    /// Syncs piece objects with the board after a move. A piece whose recorded type no longer
    /// matches its tile is either the mover at move.Src, animated to move.Dst with its new type, or
    /// a captured piece sent to a capture area.
    /// </summary>
    private void UpdateMak(Move move, Board board_ = null, int jump = 0)
    {
        List<int> removeList = new List<int>();
        int tile = move.Src;
        _DieThisTurn = false;
        Board currentBoard = _Game.current_board;
        if (board_ != null) currentBoard = board_;

        for(int i=0;i<_ListMak.Count;i++){
            TCMakScript mak = _ListMak [i].GetComponent<TCMakScript> ();
            if (TCHelper.BoardToMakType( currentBoard.GetTile (mak._Data.Tile)) != (int)mak._Data.Type) {
                if (mak._Data.Tile == tile) {
                    _ShowDST = false;
                    _ListMak[i].GetComponent<TCMakScript>().Move (move.Dst, _Tile[move.Dst].GetComponent<RectTransform>().position, TCHelper.BoardToMakType( currentBoard.GetTile(move.Dst)), jump);
                }
                else if(mak._Data.Tile != tile){
                    // Any capture resets DrawCount to zero and sets _DieThisTurn for this call.
                    _DieThisTurn = true;
                    _Game.DrawCount = 0;

                    // Integer scatter bounds: a width of 5 gives ceil(-2.5) = -2 and ceil(2.5)+1 =
                    // 4; the ternaries order the bounds for negative sizes. TCGameLandscape2
                    // instead draws in hundredths, so a width of 0.5 uses NextInt(-25, 26) divided
                    // by 100.
                    int minX = Mathf.CeilToInt( -_MaxRDie.x/2);
                    int maxX = Mathf.CeilToInt( _MaxRDie.x/2)+1;
                    int minY = Mathf.CeilToInt( -_MaxRDie.y/2);
                    int maxY = Mathf.CeilToInt( _MaxRDie.y/2)+1;


                    Vector3 dieposition;
                    float x = ZENMEZORandom.NextInt( minX<maxX?minX:maxX, maxX>minX?maxX:minX );
                    float y = ZENMEZORandom.NextInt(  minY<maxY?minY:maxY, maxY>minY?maxY:minY );
                    if(SceneManager.GetActiveScene().name.Equals ("TCGameLandscape2")){
                        x = TCRandom.NextInt( Mathf.CeilToInt( -_MaxRDie.x*100 / 2), Mathf.CeilToInt( _MaxRDie.x*100 / 2)+1 );
                        y = TCRandom.NextInt( Mathf.CeilToInt( -_MaxRDie.y*100/ 2), Mathf.CeilToInt( _MaxRDie.y*100 / 2)+1 );
                        x = x/100f;
                        y = y/100f;
                    }

                    // The capture area depends on the piece's name and the player's colour; the
                    // first capture in each case triggers TalkHappy or TalkSadShock once per game.
                    if(_ListMak [i].name == "black")
                    {
                        if(TCGame.GetInstance().IsPlayerPlayBlack()){
                            dieposition = new Vector2(_WhiteDie.x+x, _WhiteDie.y+y);
                            if(!_AIFirstEat){
                                if(_AITalk != null)
                                    _AITalk.TalkHappy();
                                _AIFirstEat = true;
                            }
                        }else{
                            dieposition = new Vector2(_BlackDie.x+x, _BlackDie.y+y);
                            if(!_PlayerFirstEat){
                                if(_AITalk != null)
                                    _AITalk.TalkSadShock();
                                _PlayerFirstEat = true;
                            }
                        }
                        _ListBlackDie.Add(_ListMak[i].gameObject);
                    }
                    else
                    {
                        if(TCGame.GetInstance().IsPlayerPlayBlack()){
                            dieposition = new Vector2(_BlackDie.x+x, _BlackDie.y+y);
                            if(!_PlayerFirstEat){
                                if(_AITalk != null)
                                    _AITalk.TalkSadShock();
                                _PlayerFirstEat = true;
                            }
                        }else{
                            dieposition = new Vector2(_WhiteDie.x+x, _WhiteDie.y+y);
                            if(!_AIFirstEat){
                                if(_AITalk != null)
                                    _AITalk.TalkHappy();
                                _AIFirstEat = true;
                            }
                        }
                        _ListWhiteDie.Add(_ListMak[i].gameObject);
                    }
                    _ListMak[i].GetComponent<TCMakScript>().Die(dieposition);
                    removeList.Add(mak._Data.Tile);

                }
            }
        }
        // Captured tiles are removed from _ListMak only after the scan, so the indices used while
        // scanning stay valid.
        if (removeList.Count > 0) {
            for (int i = 0; i < removeList.Count; i++) {
                for (int j = 0; j < _ListMak.Count; j++) {
                    if (removeList [i] == _ListMak [j].GetComponent<TCMakScript> ()._Data.Tile) {
                        _ListMak.RemoveAt (j);
                    }
                }
            }
        }

        // board_ is null only when a whole move has been committed, so only then are draw and end
        // checked; no moves left ends the game.
        if (board_ == null) {
            checkDraw ();
            if (_CurrentAllMove.Count == 0) {
                _GameEnd = true;
            }
        }
    }

    /// <summary>
    /// color is the side to move, which has no legal moves; IsDraw is cleared for the scene.
    /// </summary>
    private void EndGame(int color)
    {
        if (_SceneGame == null)
            return;
        _SceneGame.EndGame (color);
        TCGame.GetInstance().IsDraw = false;
    }

    private void DrawGame()
    {
        if (_SceneGame == null)
            return;
        _SceneGame.DrawGame ();
        TCGame.GetInstance().IsDraw = true;
    }

    /// <summary>
    /// Checkerboard parity: an even row is black at even indices and an odd row at odd ones, since
    /// 8 is even and pos%2 equals column parity. Pos 0 and 9 are black, pos 8 is white.
    /// </summary>
    private bool IsBlackTile( int pos)
    {
        if(((pos/8)%2==0))
        {
            return ((pos%2==0));
        }
        else
        {
            return !((pos%2==0));
        }
    }

    /// <summary>
    /// Advances the UI to the side now to move. On an end or draw it locks undo and hint and counts
    /// a turn when the opponent is to move, then shows the result. Otherwise it starts the AI, or
    /// prepares the player's turn and toggles ChangeTurn for two players.
    /// </summary>
    public void NextTurn()
    {
        _EventSystem.SetSelectedGameObject (null);
        Global.GetInstance().GetEffectController().IsP1Turn = (_Game.current_board.GetColor() 
            == (_Game.IsPlayerPlayBlack()?Board.BLACK:Board.WHITE));

        if (_GameEnd) {
            if (_Game.current_board.GetColor () == (_Game.IsPlayerPlayBlack () ? Board.WHITE : Board.BLACK)) {
                _CanUndo = false;
                _CanUseHint = false;
                _TurnCount++;
                if (PlayerPrefs.GetInt ("TacticMode", 0) == 1)
                    UpdateTactic ();
            }
            EndGame (TCGame.GetInstance ().current_board.GetColor ());
            FeedBackTurn (false);
       }
        else if (_Draw) {
            if (_Game.current_board.GetColor () == (_Game.IsPlayerPlayBlack () ? Board.WHITE : Board.BLACK)) {
                _CanUndo = false;
                _CanUseHint = false;
                _TurnCount++;
                if (PlayerPrefs.GetInt ("TacticMode", 0) == 1)
                    UpdateTactic ();
            }
            DrawGame ();
            FeedBackTurn (false);
        }
        else
        {
            if (_Game.IsPlayWithAI ()) {
                
                // The AI's turn. A step applied by Update has cleared _AIReady, so this call
                // releases the next step instead of starting a new search; only a ready AI
                // searches.
                if (_Game.current_board.GetColor () == (_Game.IsPlayerPlayBlack () ? Board.WHITE : Board.BLACK)) {
                    _CanUndo = false;
                    _CanUseHint = false;
                    _WaitingForResult = true;

                    if (_EnableCountTurn) {
                        _TurnCount++;
                        if (PlayerPrefs.GetInt ("TacticMode", 0) == 1)
                            UpdateTactic ();
                        
                        _EnableCountTurn = false;
                    }

                    if (_AIReady) {
                        _AI.Search (_Game.current_board);
                    }
                    _AIReady = true;

                    if (_SceneGame != null) {
                        _SceneGame._AITime.SetActive (true);
                        _SceneGame._AITime.GetComponent<CanvasGroup> ().blocksRaycasts = true;
                    }
                    // The first pass of an AI turn, with ChangeTurn false, resets LastMove and
                    // EatCount, with an angry talk if the player captured more than once.
                    if (!TCGame.GetInstance ().ChangeTurn) {
                        if (TCGame.GetInstance ().EatCount > 1) {
                            if(_AITalk != null)
                                _AITalk.TalkSadAngry();
                        }
                        TCGame.GetInstance ().LastMove = 0;
                        TCGame.GetInstance ().EatCount = 0;
                        TCGame.GetInstance ().ChangeTurn = true;
                    }
                }
                else
                {
                    // The player's turn: AI step state and turn counting are reset; when
                    // ChangeTurn shows a fresh turn, the draw-count banner may show and LastMove
                    // and EatCount reset.
                    FeedBackTurn();
                    _AIStep = 0;
                    _AIReady = true;
                    _AISRC = -1;
                    _EnableCountTurn = true;
                    if (TCGame.GetInstance ().ChangeTurn) {
                        if (TCHelper.CheckShowDrawCount ()) {
                            _SceneGame._TurnStatus.GetComponent<Animator> ().SetTrigger ("NextTurn");
                            _SceneGame._TurnStatus.GetComponentInChildren<Text> ().text = string.Format (TCLangDB.Text ("tacticText1"), TCHelper.ShowDrawCount ());
                            SetTutorialStateSameTrick ();
                        }
                        TCGame.GetInstance ().LastMove = 0;
                        TCGame.GetInstance ().EatCount = 0;
                    }
                    _CanUndo = true;
                    _CanUseHint = true;
                    TCGame.GetInstance ().ChangeTurn = false;
                }
            }
            else
            {
                _CanUndo = true;
                _CanUseHint = false;
                if (SceneManager.GetActiveScene().name.Equals ("TCGameLandscape2")) {
                    ChangeControl();
                }
                // Two-player mode: ChangeTurn true with P1's colour to move resets to false, and
                // false with the other colour to move sets it true. The banner text is turned 180
                // degrees for the second side except in TCGameLandscape2.
                if (TCGame.GetInstance ().ChangeTurn) {
                    if (_Game.current_board.GetColor () == (_Game.IsPlayerPlayBlack () ? Board.BLACK : Board.WHITE)) {
                        if (TCHelper.CheckShowDrawCount()) {
                            GameObject t = _SceneGame._TurnStatus;
                            t.GetComponentInChildren<Text>().text = string.Format (TCLangDB.Text ("tacticText1"), TCHelper.ShowDrawCount ());
                            RectTransform tr = t.GetComponentInChildren<Text>().rectTransform;
                            tr.rotation = Quaternion.Euler (new Vector3 (tr.rotation.x, tr.rotation.y, 0));
                            tr.anchoredPosition = new Vector2 (tr.anchoredPosition.x, -10);
                            t.GetComponent<Animator>().SetTrigger("NextTurn");
                            SetTutorialStateSameTrick();
                        }
                        TCGame.GetInstance ().LastMove = 0;
                        TCGame.GetInstance ().EatCount = 0;
                        TCGame.GetInstance ().ChangeTurn = false;
                        FeedBackTurn ();
                    }
                }else {
                    if (_Game.current_board.GetColor () == (_Game.IsPlayerPlayBlack () ? Board.WHITE : Board.BLACK)) {
                        if (TCHelper.CheckShowDrawCount()) {
                            GameObject t = _SceneGame._TurnStatus;
                            t.GetComponentInChildren<Text>().text = string.Format (TCLangDB.Text ("tacticText1"), TCHelper.ShowDrawCount ());
                            RectTransform tr = t.GetComponentInChildren<Text>().rectTransform;
                            tr.anchoredPosition = new Vector2 (tr.anchoredPosition.x, -10);
                            if (!SceneManager.GetActiveScene().name.Equals ("TCGameLandscape2")) {
                                tr.rotation = Quaternion.Euler (new Vector3 (tr.rotation.x, tr.rotation.y, 180));
                                tr.anchoredPosition = new Vector2 (tr.anchoredPosition.x, 15);
                            }
                            t.GetComponent<Animator>().SetTrigger("NextTurn");
                            SetTutorialStateSameTrick();
                        }
                        TCGame.GetInstance ().LastMove = 0;
                        TCGame.GetInstance ().EatCount = 0;
                        TCGame.GetInstance ().ChangeTurn = true;
                        FeedBackTurn ();
                    }
                }
            }

            // If a tile was pre-selected and no jump is forced, on the player's turn its
            // destinations open when it is a highlighted source; otherwise a move preview shows.
            if (_PlayerSelect == -1) {
                ShowSelectionSource();
            }
            else {
                ShowSelectionSource ();
                if (_CurrentAllJump != null
                    && _CurrentAllJump.Count == 0  
                    && TCHelper.BoardToMakType(_Game.current_board.GetTile(_PlayerSelect)) != -1) {
                    if (_Game.current_board.GetColor () == (_Game.IsPlayerPlayBlack () ? Board.BLACK : Board.WHITE)) {
                        if (_Tile [_PlayerSelect]._HilightType == TCTileScript.HilightType.Source) {
                            ShowSelectionDestination (_PlayerSelect);
                        }
                        _PlayerSelect = -1;
                    } else {
                        ShowMoveStep (_PlayerSelect);
                    }
                }
            }
            // A single capture sets tutorial state 2 until TutEatItAll is set, on the player's
            // turn only when playing the AI.
            if(TCGame.GetInstance().EatCount == 1){
                if(TCGame.GetInstance().IsPlayWithAI()){
                    if(_Game.current_board.GetColor () == (_Game.IsPlayerPlayBlack () ? Board.BLACK : Board.WHITE)){
                        if(PlayerPrefs.GetInt("TutEatItAll", 0) == 0){
                            TCGame.GetInstance()._TutorialState = 2;
                        }
                    }
                }else{
                    if(PlayerPrefs.GetInt("TutEatItAll", 0) == 0){
                        TCGame.GetInstance()._TutorialState = 2;
                    }
                }
            }
        }
    }



    /// <summary>
    /// Finds the scene's TCSceneGame through a GameObject named Canvas and passes the current turn
    /// count.
    /// </summary>
    public void UpdateTactic(){
        GameObject obj = GameObject.Find ("Canvas");
        if (obj != null) {
            TCSceneGame sceneGame = obj.GetComponent<TCSceneGame>();
            if (sceneGame != null) {
                sceneGame.UpdateTacticStat (_TurnCount);
            }
        }
    }

    /// <summary>
    /// One-shot: shows the legs after the player's last jump step, then forgets them.
    /// </summary>
    public void SetShowSelectionDestination()
    {
        if (_NextStepDST != -1 && _NextStepBoard != null) {
            ShowSelectionDestination (_NextStepDST, _NextStepBoard);
        }
        _NextStepDST = -1;
        _NextStepBoard = null;
    }

    public void checkDraw()
    {
        checkDrawHos();
        checkDrawNotEat ();
    }

    /// <summary>
    /// Declares a draw only when no jump exists and the board holds exactly one mak type 2 and one
    /// mak type 3, with no type 0 or 1. The hint AI then scores the position, and an absolute score
    /// below 1000000 makes it a draw.
    /// </summary>
    public void checkDrawHos() {
        if (_Game.current_board.GetAllJump ().Count > 0) {
            return;
        }

        int countWhite = 0;
        int countBlack = 0;
        for (int i = 0; i < BOARDSIZE * BOARDSIZE; ++i)
        {
            switch (TCHelper.BoardToMakType (_Game.current_board.GetTile (i))) {
            case 0:
                {
                    return;
                }
            case 1:
                {
                    return;
                }
            case 2:
                {
                    countWhite++;
                }
                break;
            case 3:
                {
                    countBlack++;
                }
                break;
            default: break;
            }
            if (countWhite > 1 || countBlack > 1) {
                return;
            }

        }

        if (countWhite == 1 && countBlack == 1) {
            TCAIThread ai = GetAIHint ();
            int bestScore = ai.FindBestScore(_Game.current_board);
            if (Math.Abs(bestScore) < 1000000) {
                _Draw = true;
            }
        }
    }

    /// <summary>
    /// Counts earlier history entries, excluding the last, equal to the current board; a second
    /// match makes a draw.
    /// </summary>
    public void checkDrawRepeat()
    {
        int count = 0;
        List<TCGame.HistoryEntry> l = _Game.GetHistory ();
        for (int i = 0; i < l.Count - 1; i++) {
            if (l [i].Board.Equals (_Game.current_board)) {
                count++;
                if (count >= 2) {
                    _Draw = true;
                    return;
                }
            }
        }
    }

    /// <summary>
    /// DrawCount is reset by captures in UpdateMak; tactic mode draws at the level's turn limit
    /// from TCTacticDB, and every mode draws at 32.
    /// </summary>
    public void checkDrawNotEat()
    {
        if (PlayerPrefs.GetInt ("TacticMode") == 1 && _Game.DrawCount >= TCTacticDB.GetTurn(PlayerPrefs.GetInt ("TacticCurrentLevel"))) {
            _Draw = true;
        }
        if (_Game.DrawCount >= 32) {
            _Draw = true;
        }
    }

    /// <summary>
    /// Sound is skipped on end screens; vibration follows the Vibration preference, which defaults
    /// to on.
    /// </summary>
    private void FeedBackTurn(bool sound = true)
    {
        if (sound) {
            _Game.GetSoundManager ().playAudioClip (TCSoundManager.SoundType.PLAY_PHASE_TURN);
        }
        if (PlayerPrefs.GetInt ("Vibration", 1) == 1) {
            Native.Vibrate ();
        }
    }

    private IEnumerator WaitAiStartGame() {
        yield return new WaitForSeconds(0.8f);
        _GameStart = true;

        NextTurn();
    }

    /// <summary>
    /// After the delay, enables Update and shows the first position and sources.
    /// </summary>
    private IEnumerator WaitStartGame() {
        yield return new WaitForSeconds(0.8f);
        _GameStart = true;
        UpdateBoard ();
        ShowSelectionSource ();
    }

    /// <summary>
    /// Spawns a step animation on tile dst among the board parent's children at sibling index 3,
    /// with step passed to its animator.
    /// </summary>
    public void PlayAnimationStep(int dst ,int step)
    {
        if (dst == -1)
            return;
        GameObject ob = Instantiate(Resources.Load("TC/Prefabs/StepAnimation")) as GameObject;
        ob.name = "step";
        ob.transform.SetParent(transform.parent);
        ob.transform.localScale = new Vector3(1,1, 1);
        ob.GetComponent<RectTransform>().position = _Tile[dst]._SelectFilter.GetComponent<RectTransform>().position;
        ob.GetComponent<RectTransform>().SetSiblingIndex(3);
        var animator = ob.GetComponent<Animator>();
        animator.SetInteger("step",step);
        animator.enabled = true;
    }

    /// <summary>
    /// Plays PlayKapib on each piece that can start a jump, respecting the LastMove filter, except
    /// on the AI's turn.
    /// </summary>
    public void ShowKapib()
    {
        if (_Game.IsPlayWithAI()) {
            if(_Game.current_board.GetColor() == (_Game.IsPlayerPlayBlack()?Board.WHITE:Board.BLACK)){
                return;
            }
        }
        var moves = _Game.current_board.GetAllJump();
        for(int i=0;i<_ListMak.Count;i++){
            for(int j=0;j<moves.Count;j++){
                if (TCGame.GetInstance ().LastMove != 0 && moves [j].Src != TCGame.GetInstance ().LastMove)
                    continue;
                if (_ListMak [i].GetComponent<TCMakScript> ()._Data.Tile == moves [j].Src) {
                    _ListMak [i].GetComponent<TCMakScript> ().PlayKapib();
                    break;
                }
            }
        }
    }

    public void FadeLastMove(){
        for (int i = 0; i < BOARDSIZE * BOARDSIZE; i++) {
            if (_Tile [i]._HilightType == TCTileScript.HilightType.LastMoveSrc) {
                _Tile [i].SetFade ();
            }
        }
    }

    /// <summary>
    /// Board animator state 1 for a single step, 2 for more; step 0 or below leaves it unchanged.
    /// </summary>
    public void PlayAnimationShake(int step)
    {
        var animator = transform.parent.parent.GetComponent<Animator>();
        if(step==1){
            animator.SetInteger("state",1);
        }else if(step>1){
            animator.SetInteger("state",2);
        }
    }

    /// <summary>
    /// Shows a move preview for src only when no jump is pending. It returns when the piece's mak
    /// type is odd and the player is black, or even and the player is white; otherwise GetMoveStep
    /// supplies the preview legs.
    /// </summary>
    public void ShowMoveStep(int src)
    {
        if (_CurrentAllJump == null || _CurrentAllJump.Count > 0) {
            return;
        }
        for(int i=0;i<64;i++){
            if(_Tile[i]._HilightType == TCTileScript.HilightType.PlayerSource ||
                _Tile[i]._HilightType == TCTileScript.HilightType.PlayerDestination){
                _Tile[i].ResetAttribure();
            }
        }
        int makType = TCHelper.BoardToMakType(_Game.current_board.GetTile(src));
        if ((makType % 2 == 1 && _Game.IsPlayerPlayBlack()) ||
            (makType % 2 != 1 && !_Game.IsPlayerPlayBlack()) ) {
            return;
        }
        List<Move> nextStep = _Game.current_board.GetMoveStep(src);
        foreach (var step in nextStep)
        {
            _Tile[step.Src].SetPlayerSource();
            int tile = _Game.current_board.GetTile(step.Src);
            SelectPlayerDestination(tile, step.Dst);
        }
    }

    /// <summary>
    /// A click on a preview destination keeps the preview; any other tile clears it and the
    /// pre-selection.
    /// </summary>
    public void ResetShow(int src){
        if(_Tile[src]._HilightType == TCTileScript.HilightType.PlayerDestination){
            return;
        }
        for(int i=0;i<64;i++){
            if(_Tile[i]._HilightType == TCTileScript.HilightType.PlayerSource ||
                _Tile[i]._HilightType == TCTileScript.HilightType.PlayerDestination){
                _Tile[i].ResetAttribure();
            }
        }
        _PlayerSelect = -1;
    }

    private void PlayLastMoveFade(int src){
        if (src == -1)
            return;
        // State 1 when the tile's filter alpha is already below 0.9, otherwise 2.
        int state = _Tile[src]._SelectFilter.GetComponent<Image>().color.a < 0.9f ? 1 : 2;
        GameObject g = Instantiate (Resources.Load ("TC/Prefabs/FadeAnimation")) as GameObject;
        g.name = "fade";
        g.transform.Find ("Image").GetComponent<RectTransform>().sizeDelta = new Vector2 (_Pixel, _Pixel);
        g.transform.SetParent (transform.parent);
        g.transform.localScale = new Vector3 (1, 1, 1);
        g.GetComponent<RectTransform> ().position = _Tile [src]._SelectFilter.GetComponent<RectTransform> ().position;
        g.GetComponent<RectTransform> ().SetSiblingIndex (3);
        var animator = g.GetComponent<Animator> ();
        animator.SetInteger ("state", state);
        animator.enabled = true;
    }

    /// <summary>
    /// Controller-driven selection is used only in the two landscape scenes.
    /// </summary>
    private bool CheckSelectMak() {
        if (SceneManager.GetActiveScene().name.Equals ("TCGameLandscape") || SceneManager.GetActiveScene().name.Equals ("TCGameLandscape2")) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Collects tiles until count have been added, then SelectMak picks one and clears the list.
    /// </summary>
    private void CalSelectMak(int count, int src , bool last_select = false, bool scale = false) {
        _Selectable.Add (src);
        if (_Selectable.Count == count) {
            SelectMak (count, last_select, scale);
        }
    }

    /// <summary>
    /// Selects the first collected tile for a player who is black and the last one otherwise;
    /// two-player mode decides by ChangeTurn and the side to move. A _LastSelect named like
    /// "tile12" parses to 12 and is restored when it was collected.
    /// </summary>
    private void SelectMak(int count, bool last_select, bool scale) {
        if (_Game.IsPlayWithAI ()) {
            if (_Game.IsPlayerPlayBlack ()) {
                _EventSystem.SetSelectedGameObject (null);
                _EventSystem.SetSelectedGameObject (_Tile [_Selectable [0]].gameObject);
            } else {
                _EventSystem.SetSelectedGameObject (null);
                _EventSystem.SetSelectedGameObject (_Tile [_Selectable [count - 1]].gameObject);
            }
        } else if (_Game.IsPlayWithPlayer ())
        {
            if (_Game.ChangeTurn)
            {
                if (_Game.current_board.GetColor() == Board.BLACK) {
                    _EventSystem.SetSelectedGameObject (null);
                    _EventSystem.SetSelectedGameObject (_Tile [_Selectable [0]].gameObject);
                } else {
                    _EventSystem.SetSelectedGameObject (null);
                    _EventSystem.SetSelectedGameObject (_Tile [_Selectable [count - 1]].gameObject);
                }
            } else {
                if (_Game.current_board.GetColor() == Board.WHITE) {
                    _EventSystem.SetSelectedGameObject (null);
                    _EventSystem.SetSelectedGameObject (_Tile [_Selectable [count - 1]].gameObject);
                } else {
                    _EventSystem.SetSelectedGameObject (null);
                    _EventSystem.SetSelectedGameObject (_Tile [_Selectable [0]].gameObject);
                }
            }
        }

        if (last_select) {
            if (_LastSelect != null) {
                bool check = false;
                int s = int.Parse ((_LastSelect.name).Substring (4));
                for (int i = 0; i < _Selectable.Count; i++) {
                    if (s == _Selectable [i]) {
                        check = true;
                        break;
                    }
                }
                if (check) {
                    _EventSystem.SetSelectedGameObject (null);
                    _EventSystem.SetSelectedGameObject (_LastSelect);
                }
            }
        }
        _Selectable.Clear ();
    }

    /// <summary>
    /// Turns the landscape layout, grid corner and piece rotation toward the side to move; with
    /// UseTwoControl the input module switches to that side's axes and buttons.
    /// </summary>
    public void ChangeControl(){
        if (TCGame.GetInstance().IsPlayerPlayBlack() && TCGame.GetInstance().current_board.GetColor() == Board.BLACK ||
            !TCGame.GetInstance().IsPlayerPlayBlack() && TCGame.GetInstance().current_board.GetColor() == Board.WHITE) {
            _SceneGame._RenderCamera.transform.position = new Vector3 (-3.38f, 1.16f, -8f);
            if (TCGame.GetInstance().IsPlayerPlayBlack()) {
                _SceneGame._Board.GetComponent<GridLayoutGroup> ().startCorner = GridLayoutGroup.Corner.UpperLeft;
            } else {
                _SceneGame._Board.GetComponent<GridLayoutGroup> ().startCorner = GridLayoutGroup.Corner.LowerRight;
            }
            _SceneGame._Screen1.offsetMin = new Vector2 (0, 0);
            _SceneGame._Screen1.offsetMax = new Vector2 (0, 0);
            _SceneGame._Screen2.anchoredPosition = new Vector2 (658, 0);
            _SceneGame._Mak.transform.localEulerAngles = new Vector3 (0, 0, 0);
            if (TCGame.GetInstance ().UseTwoControl) {
                _EventSystem.GetComponent<StandaloneInputModule> ().horizontalAxis = "HorizontalP1";
                _EventSystem.GetComponent<StandaloneInputModule> ().verticalAxis = "VerticalP1";
                _EventSystem.GetComponent<StandaloneInputModule> ().submitButton = "SubmitP1";
                _EventSystem.GetComponent<StandaloneInputModule> ().cancelButton = "CancelP1";
            }
        } else {
            _SceneGame._RenderCamera.transform.position = new Vector3 (3.38f, 1.16f, -8f);
            if (TCGame.GetInstance().IsPlayerPlayBlack()) {
                _SceneGame._Board.GetComponent<GridLayoutGroup> ().startCorner = GridLayoutGroup.Corner.LowerRight;
            } else {
                _SceneGame._Board.GetComponent<GridLayoutGroup> ().startCorner = GridLayoutGroup.Corner.UpperLeft;
            }
            _SceneGame._Screen1.offsetMin = new Vector2 (676, 0);
            _SceneGame._Screen1.offsetMax = new Vector2 (676, 0);
            _SceneGame._Screen2.anchoredPosition = new Vector2 (-18, 0);
            _SceneGame._Mak.transform.localEulerAngles = new Vector3 (0, 0, 180);
            if (TCGame.GetInstance ().UseTwoControl) {
                _EventSystem.GetComponent<StandaloneInputModule> ().horizontalAxis = "HorizontalP2";
                _EventSystem.GetComponent<StandaloneInputModule> ().verticalAxis = "VerticalP2";
                _EventSystem.GetComponent<StandaloneInputModule> ().submitButton = "SubmitP2";
                _EventSystem.GetComponent<StandaloneInputModule> ().cancelButton = "CancelP2";
            }
        }
    }
    
    /// <summary>
    /// Applies the chosen piece theme to the _MakTile template and the destination sprites. Against
    /// AI levels 101 to 104, the AI's colour uses theme AILevel-97 instead, so level 103 uses theme
    /// 6.
    /// </summary>
    public void SetMakTheme() {
        TCMakEntry makEntry = MakDB.GetMak (TCGame.GetInstance ().MakThemeIdx);
        TCMakTheme makEntryTheme = makEntry.Theme.GetComponent<TCMakTheme>();
        TCMakScript mak = _MakTile.GetComponent<TCMakScript>();

        if (makEntryTheme == null || mak == null) {
            return;
        }
        
        mak._Black = makEntryTheme.black;
        mak._BlackKing = makEntryTheme.black_king;
        mak._White = makEntryTheme.white;
        mak._WhiteKing = makEntryTheme.white_king;
        _BlackDestination = makEntryTheme.black_a;
        _BlackKingDestination = makEntryTheme.black_king_a;
        _WhiteDestination = makEntryTheme.white_a;
        _WhiteKingDestination = makEntryTheme.white_king_a;

        if (_Game.IsPlayWithAI ()) {
            int AILevel = PlayerPrefs.GetInt("AILevel", 2);
            if(AILevel == 101 || 
                AILevel == 102 ||
                AILevel == 103 ||
                AILevel == 104 ){
                TCMakEntry makEntryLevel = MakDB.GetMak (AILevel - 97);
                TCMakTheme makEntryLevelTheme = makEntryLevel.Theme.GetComponent<TCMakTheme>();
                if (TCGame.GetInstance ().IsPlayerPlayBlack ()) {
                    mak._White = makEntryLevelTheme.white;
                    mak._WhiteKing = makEntryLevelTheme.white_king;
                    _WhiteDestination = makEntryLevelTheme.white_a;
                    _WhiteKingDestination = makEntryLevelTheme.white_king_a;
                } else {
                    mak._Black = makEntryLevelTheme.black;
                    mak._BlackKing = makEntryLevelTheme.black_king;
                    _BlackDestination = makEntryLevelTheme.black_a;
                    _BlackKingDestination = makEntryLevelTheme.black_king_a;
                }
            }
        }
    }

    /// <summary>
    /// Sets tutorial state 1 when the shown draw count is 24 or 25 against the AI, or 25 in
    /// two-player mode while TutSameTricks is unset.
    /// </summary>
    private void SetTutorialStateSameTrick(){
        bool specialState1 = ((TCHelper.ShowDrawCount() == 25 || TCHelper.ShowDrawCount() == 24) && TCGame.GetInstance().IsPlayWithAI());
        bool specialState2 = ((TCHelper.ShowDrawCount() == 25) && TCGame.GetInstance().IsPlayWithPlayer());
        if(specialState1 || (specialState2 && PlayerPrefs.GetInt("TutSameTricks",0) == 0)){
            TCGame.GetInstance()._TutorialState = 1;
        }
    }

    /// <summary>
    /// Builds the hint AI once and caches it, so later preference changes have no effect on it.
    /// Defaults are 2, 6 and fixed depth; tactic mode uses brain 300 when present, and other games
    /// use the AILevel settings.
    /// </summary>
    private TCAIThread GetAIHint()
    {
        if (_AIHint == null) {
            int time=2;
            int depth=6;
            int random = 0;
            bool fix = true;
            if (PlayerPrefs.GetInt ("TacticMode") == 1) {
                Brain brain = AIDB.GetBrain (300);
                if (brain != null) {
                    time = brain.Time;
                    depth = brain.Depth;
                    fix = brain.FixDepth;
                }
            } else {
                int level = PlayerPrefs.GetInt ("AILevel", 2);
                time = AIDB.GetTime (level);
                depth = AIDB.GetDepth(level);
                fix = AIDB.GetFixDepth(level);
            }
            _AIHint = new TCAIThread(new IterativeNegamax(new TCOpenPathEval(TCPositionScoreDB.GetDefaultPositionScore()), time, depth, random, true, fix));
        }
        return _AIHint;
    }

    /// <summary>
    /// Starts a hint search if allowed and locks hint and undo; Update shows the result and
    /// re-enables undo.
    /// </summary>
    public void ShowHint()
    {
        if (_CanUseHint)
        {
            TCAIThread ai = GetAIHint();
            _CanUseHint = false;
            _CanUndo = false;
            _WaitForHint = true;
            TCGame.GetInstance().HintUsed = true;
            _SceneGame._HintTime.SetActive(true);
            _SceneGame._HintTime.GetComponent<CanvasGroup>().blocksRaycasts = true;
            ai.Search(TCGame.GetInstance().current_board);
        }
    }

    /// <summary>
    /// Plays the fear or taunt line once for each side's first king, chosen by king colour and the
    /// player's colour.
    /// </summary>
    public void CheckFirstKing(TCMakScript.MakType type){
        if(_AIFirstKing && _PlayerFirstKing){
            return;
        }
        if(type == TCMakScript.MakType.BLACK_KING){
            if(!_PlayerFirstKing && TCGame.GetInstance().IsPlayerPlayBlack()){
                _PlayerFirstKing = true;
                if(_AITalk != null)
                    _AITalk.TalkSadFear();
            }else if(!_AIFirstKing && !TCGame.GetInstance().IsPlayerPlayBlack()){
                _AIFirstKing = true;
                if(_AITalk != null)
                    _AITalk.TalkTuantKing();
            }

        }else if(type == TCMakScript.MakType.WHITE_KING){
            if(!_PlayerFirstKing && !TCGame.GetInstance().IsPlayerPlayBlack()){
                _PlayerFirstKing = true;
                if(_AITalk != null)
                    _AITalk.TalkSadFear();
            }else if(!_AIFirstKing && TCGame.GetInstance().IsPlayerPlayBlack()){
                _AIFirstKing = true;
                if(_AITalk != null)
                    _AITalk.TalkTuantKing();
            }
        }
    }

    /// <summary>
    /// Used for edited boards: it refreshes _CurrentAllMove itself because UpdateBoard may not have
    /// run yet, then shows a draw or an end when no move remains.
    /// </summary>
    public void CheckGameEditDraw(){
        checkDraw ();
        _CurrentAllMove = TCGame.GetInstance().current_board.GetAllMove();
        if (_Draw) {
            DrawGame ();
        } else if (_CurrentAllMove.Count == 0) {
            EndGame (TCGame.GetInstance ().current_board.GetColor ());
        }
    }
}
