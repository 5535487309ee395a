/*
 * Holds the state of one checkers match, plus app-wide settings, in a single object that is
 * created on first use, and stores parts of that state in PlayerPrefs. Each move goes through
 * NextTurn, which pushes the previous board and counters onto a history list. Undo walks back
 * through that list, and SaveGame and LoadGame write it to JSON and read it back. Coins, tactic
 * level progress, debug mode and an older level record are PlayerPrefs keys that are read fresh on
 * every call. Other methods find scene objects by name to refresh the player UI, and pass a
 * device-based user id and the ad settings to the purchase, video and notification controllers.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using MiniJSON;
using Facebook.Unity;
using System.Linq;

using Pritaza;

/* TC Game */
public class TCGame
{
    /// <summary>
    /// Set by the first GetInstance call; the public constructor does not assign it.
    /// </summary>
    static private TCGame _Instance = null;

    /// <summary>
    /// Filled by LoadGame from the "AILevel" pref when a saved AI game is resumed.
    /// </summary>
    private AIEntry _SelectedAIData;

    //board
    private checker.Board _Board = new checker.Board();
    /// <summary>
    /// One entry per NextTurn call, holding the state from before that move, oldest first;
    /// NewGameBoard and the other reset methods clear it.
    /// </summary>
    private List<HistoryEntry> _History = new List<HistoryEntry>();

    //time
    private float _P1Time = 0;
    /// <summary>
    /// Elapsed time per player; zeroed when a game starts and restored by LoadGame.
    /// </summary>
    private float _P2Time = 0;

    //history
    public class HistoryEntry {
        /// <summary>
        /// Board that was current before the move, as handed over by NextTurn.
        /// </summary>
        public checker.Board Board;
        /// <summary>
        /// Draw counter as it was before NextTurn changed it, so Undo can restore it exactly.
        /// </summary>
        public int DrawCount;
        public int LastMove;
        public int EatCount;
    }

    //player
    private PlayerData _P1 = new PlayerData(PlayerType.PLAYER, TCLangDB.Text("player"), 1, Resources.Load<Sprite>("TC/_ui/_player/user1"));
    /// <summary>
    /// Default opponent is the AI with id 1, and P1 takes color 1, which IsPlayerPlayBlack treats
    /// as black. These initializers run on the first GetInstance call because they load resources.
    /// </summary>
    private PlayerData _P2 = new PlayerData(PlayerType.AI, TCLangDB.Text(AIDB.GetName(1)), 2, Resources.Load<Sprite>(AIDB.GetImageProfile(1)));
    private bool _FlagCheckEditGame = false;

    /// <summary>
    /// The GS and FB names and images are candidates for P1; UpdateP1Data picks one pair depending
    /// on Facebook login state.
    /// </summary>
    private string _P1NameGS = string.Empty;
    private Sprite _P1ImgGS = null;
    private string _P1NameFB = string.Empty;
    private Sprite _P1ImgFB = null;


    private bool _HintUsed = false;

    private bool _UndoUsed = false;
    /// <summary>
    /// LastMove and EatCount are only set through their properties; NextTurn records them in
    /// history but never changes them.
    /// </summary>
    private int _LastMove = 0;
    private int _EatCount = 0;
    /// <summary>
    /// Reset to 0 by a NextTurn call without hos_move and raised by one on a call with it.
    /// </summary>
    private int _DrawCount = 0;

    private bool _IsTimePaused = false;

    /// <summary>
    /// True once any undo happens in the current game; it is saved and loaded with the game and
    /// reset only when a new board is created.
    /// </summary>
    private bool _GameUndoUsed = false;
    private bool _EnemyNoHos = false;

    private bool _ChangeTurn = false;

    public enum ControlType
    {
        REMOTE,
        JOY,
    }

    private ControlType _ControlType = ControlType.REMOTE;

    private int _MakThemeIdx = 0;

    //UI
    private int _UndoFree = 1;

    // tutorial state
    public int _TutorialState = 0;

    // Mak
    private bool _UseTwoControl = false;
    private bool _MakDropOnTile = false;
    private bool _MakCanDrag = true;
    /// <summary>
    /// These three snap lists are exposed through get-only properties, so callers fill and clear
    /// the same list instances.
    /// </summary>
    private List<AISnapData> _AISnapPoint = new List<AISnapData>();
    private List<MapSnapData> _MapSnapPoint = new List<MapSnapData>();
    private List<BuyCheckerSnapData> _BuyCheckerSnapPoint = new List<BuyCheckerSnapData>();

    // Point
    private bool _IsUpdatePoint = false;

    // Share
    private bool _IsShared = false;

    // double tap effect
    private float _MakStartDrag = 0;

    // tactic
    private bool _IsDraw = false;
    private bool _SelectingTacticLevel = false;

    //coin shop
    private bool _BuyStamp = false;
    /// <summary>
    /// Sound and Facebook managers are created once with the singleton and handed out by the
    /// getters below.
    /// </summary>
    private TCSoundManager _SoundManager = new TCSoundManager();
    private TCFBManager _FBManager = new TCFBManager();
    /// <summary>
    /// Tap counter used by HitLogo; it wraps back to 0 on the ninth tap.
    /// </summary>
    int _HitLogo = 0;

    /// <summary>
    /// Returns the instance of this singleton.
    /// </summary>
    public static TCGame GetInstance() {
        // Lazy creation, so the field initializers above, including the Resources.Load calls, run
        // on the first call.
        if (_Instance == null) {
            _Instance = new TCGame();
        }
        return _Instance;
    }

    public TCGame() { }

    public PlayerData P1 {
        get { return _P1; }
        set { _P1 = value; }
    }

    public PlayerData P2 {
        get { return _P2; }
        set { _P2 = value; }
    }

    public AIEntry SelectedAIData {
        get { return _SelectedAIData; }
        set { _SelectedAIData = value; }
    }

	public bool FlagCheckEditGame {
		get { return _FlagCheckEditGame; }
		set { _FlagCheckEditGame = value; }
	}

    public bool HintUsed {
        get { return _HintUsed; }
        set { _HintUsed = value; }
    }

    public bool UndoUsed {
        get { return _UndoUsed; }
        set { _UndoUsed = value; }
    }

    public int LastMove {
        get { return _LastMove; }
        set { _LastMove = value; }
    }

    public int EatCount {
        get { return _EatCount; }
        set { _EatCount = value; }
    }

    public int DrawCount {
        get { return _DrawCount; }
        set { _DrawCount = value; }
    }

    public float P1Time {
        get { return _P1Time; }
        set { _P1Time = value; }
    }

    public float P2Time {
        get { return _P2Time; }
        set { _P2Time = value; }
    }

    public bool IsTimePaused {
        get { return _IsTimePaused; }
        set { _IsTimePaused = value; }
    }

    public string P1NameGS {
        get { return _P1NameGS; }
        set { _P1NameGS = value; }
    }

    public Sprite P1ImgGS {
        get { return _P1ImgGS; }
        set { _P1ImgGS = value; }
    }

    public string P1NameFB {
        get { return _P1NameFB; }
        set { _P1NameFB = value; }
    }

    public Sprite P1ImgFB {
        get { return _P1ImgFB; }
        set { _P1ImgFB = value; }
    }

    public bool GameUndoUsed {
        get { return _GameUndoUsed; }
        set { _GameUndoUsed = value; }
    }

    public bool EnemyNoHos {
        get { return _EnemyNoHos; }
        set { _EnemyNoHos = value; }
    }

    public bool ChangeTurn {
        get { return _ChangeTurn; }
        set { _ChangeTurn = value; }
    }

    public bool IsPlayWithPlayer() {
        // Both checks read only P2's type, so a NETWORK opponent makes both return false.
        return _P2.Type == PlayerType.PLAYER;
    }

    public bool IsPlayWithAI() {
        return _P2.Type == PlayerType.AI;
    }

    public bool IsPlayerPlayBlack() {
        return _P1.Color == 1;
    }

    public ControlType ControlTypeValue {
        get { return _ControlType; }
        set { _ControlType = value; }
    }

    public int MakThemeIdx {
        get { return _MakThemeIdx; }
        set { _MakThemeIdx = value; }
    }

    public bool DebugMode {
        get {
            // Read from PlayerPrefs on every access rather than cached, so a change made in
            // HitLogo is seen at once.
            return PlayerPrefs.GetInt("DebugMode", 0) == 1;
        }
        set {
            PlayerPrefs.SetInt("DebugMode", value ? 1 : 0);
        }
    }

    public TCSoundManager GetSoundManager() {
        return _SoundManager;
    }

    public TCFBManager GetFBManager() {
        return _FBManager;
    }

    public List<HistoryEntry> GetHistory() {
        return _History;
    }

    //UI
    public int UndoFree {
        get { return _UndoFree; }
        set { _UndoFree = value; }
    }

    public int TutorialState {
        get { return _TutorialState; }
        set { _TutorialState = value; }
    }

    public bool UseTwoControl {
        get { return _UseTwoControl; }
        set { _UseTwoControl = value; }
    }

    public bool MakDropOnTile {
        get { return _MakDropOnTile; }
        set { _MakDropOnTile = value; }
    }

    public bool MakCanDrag {
        get { return _MakCanDrag; }
        set { _MakCanDrag = value; }
    }

    public bool IsUpdatePoint {
        get { return _IsUpdatePoint; }
        set { _IsUpdatePoint = value; }
    }

    public List<AISnapData> AISnapPoint {
        get { return _AISnapPoint; }
    }

    public List<MapSnapData> MapSnapPoint {
        get { return _MapSnapPoint; }
    }

    public List<BuyCheckerSnapData> BuyCheckSnapPoint {
        get { return _BuyCheckerSnapPoint; }
    }

    public bool IsShared {
        get { return _IsShared; }
        set { _IsShared = value; }
    }

    public float MakStartDrag {
        get { return _MakStartDrag; }
        set { _MakStartDrag = value; }
    }

    public bool IsDraw {
        get { return _IsDraw; }
        set { _IsDraw = value; }
    }

    public bool SelectingTacticLevel {
        get { return _SelectingTacticLevel; }
        set { _SelectingTacticLevel = value; }
    }

    public bool BuyStamp {
        get { return _BuyStamp; }
        set { _BuyStamp = value; }
    }

    /// <summary>
    /// Gets current checkers board.
    /// </summary>
    public checker.Board current_board {
        get { return _Board; }
    }

    /// <summary>
    /// Creates the new board.
    /// </summary>
    public void NewGameBoard(PlayerData _p1, PlayerData _p2) {
        // The three New...Board methods reset the same fields and differ only in where the board
        // comes from. DrawCount, LastMove, EatCount, UndoUsed and ChangeTurn are left as they
        // were.
        _P1 = _p1;
        _P2 = _p2;
        _P1Time = 0;
        _P2Time = 0;
        _Board = new checker.Board();
        _History.Clear();
        _GameUndoUsed = false;
        _EnemyNoHos = true;
    }

    public void NewTacticGameBoard(PlayerData _p1, PlayerData _p2, int level) {
        _P1 = _p1;
        _P2 = _p2;
        _P1Time = 0;
        _P2Time = 0;
        // Starting position comes from the tactic database entry for the given level.
        _Board = checker.Board.Load(TCTacticDB.GetBoardPattern(level));
        _History.Clear();
        _GameUndoUsed = false;
        _EnemyNoHos = true;
    }

    public void NewEditGameBoard(string patternBoard, PlayerData _p1, PlayerData _p2)
    {
        _P1 = _p1;
        _P2 = _p2;
        _P1Time = 0;
        _P2Time = 0;
        _Board = checker.Board.Load(patternBoard);
        _History.Clear();
        _GameUndoUsed = false;
        _EnemyNoHos = true;
    }

    /// <summary>
    /// Moves from cell to other.
    /// </summary>
    public void NextTurn(checker.Board new_board, bool hos_move = false) {
        // A new move clears the per-turn undo flag; GameUndoUsed keeps the per-game record.
        _UndoUsed = false;

        // save current board
        HistoryEntry history_entry = new HistoryEntry();
        // The entry stores the state from before the move, so the last entry always describes the
        // position just before the current board.
        history_entry.Board = _Board;
        history_entry.DrawCount = _DrawCount;
        // The old DrawCount is recorded first and only then updated. A hos_move raises the counter
        // by one, and any other move resets it to 0. For example, three hos moves in a row leave
        // it at 3, and the next normal move drops it to 0.
        if (!hos_move)
            _DrawCount = 0;
        else
            ++_DrawCount;
        history_entry.LastMove = _LastMove;
        history_entry.EatCount = _EatCount;
        _History.Add(history_entry);

        // setup new board
        _Board = new_board;
    }

    /// <summary>
    /// Checks undo availability.
    /// </summary>
    public bool CanUndo() {
        // Undo needs at least one earlier position.
        if (_History.Count > 0) {
            // Against the AI with P1 not on color 1, a single entry is not enough, so Undo is
            // refused until more moves exist.
            if (IsPlayWithAI() && _History.Count == 1 && !IsPlayerPlayBlack()) {
                return false;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Undo to previous board.
    /// </summary>
    public void Undo() {
        // Same guard as the UI check, so a direct call on an empty history does nothing.
        if (!CanUndo()) {
            return;
        }
        _UndoUsed = true;
        _GameUndoUsed = true;

        // Walks from the newest entry backward and stops at the first whose stored board color
        // passes CheckUndo. That is one step in a two-player game, and in an AI game it goes back
        // to the first board whose color is P1's. Example with 3 entries in an AI game: if i=1
        // fails and i=2 matches, count_undo is 2, entry 1 is restored, and entries 1 and 2 are
        // removed, leaving 1.
        int count = _History.Count;
        // Starts at count, so when no entry matches the loop falls through and restores the oldest
        // entry, emptying the history.
        int count_undo = count;
        for (int i = 1; i <= count; ++i) {
            if (CheckUndo(_History[count - i].Board.GetColor())) {
                count_undo = i;
                break;
            }
        }
        _Board = _History[count - count_undo].Board;
        _DrawCount = _History[count - count_undo].DrawCount;
        _LastMove = _History[count - count_undo].LastMove;
        _EatCount = _History[count - count_undo].EatCount;

        // Removes the restored entry and every newer one, so the history again ends just before
        // the restored board.
        _History.RemoveRange(count - count_undo, count_undo);

        GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.CLICK);

        // Lifetime undo count kept in PlayerPrefs across games. Achievement progress is the count
        // divided by 10, so 25 undos report 2.5.
        int undoCounter = PlayerPrefs.GetInt("Undo1000", 0);
        ++undoCounter;
        PlayerPrefs.SetInt("Undo1000", undoCounter);
        Pritaza.GameSocial.UpdateAchievementHelper("com.selderio.thaicheckers.undo1000", (float)undoCounter/10);
    }

    /// <summary>
    /// Is Playing with AI and multi undo
    /// </summary>
    private bool CheckUndo(int color) {
        // In two-player games every entry qualifies, so Undo steps back by exactly one move.
        if (IsPlayWithAI()) {
            return color == _P1.Color;
        }
        return true;
    }

    /// <summary>
    /// Save game for leave the game.
    /// </summary>
    public void SaveGame(string save_name) {
        // Only P1's color and P2's type are saved for the players. LoadGame rebuilds names, images
        // and the AI choice from them and from other prefs.
        var root = new Dictionary<string, object>();

        // settings
        root.Add("p1_color", _P1.Color);
        // Serialized by MiniJSON; LoadGame reads it back with Enum.Parse on its string form.
        root.Add("p2_type", _P2.Type);
        root.Add("p1_time", _P1Time);
        root.Add("p2_time", _P2Time);

        // board
        root.Add("board", current_board.Save());

        // history
        var his = new ArrayList();
        // Each history entry is saved as a row with the same four fields, using the board's own
        // Save string.
        for (int i = 0; i < _History.Count; ++i) {
            var row = new Dictionary<string, object>();
            row.Add("board", _History[i].Board.Save());
            row.Add("draw_count", _History[i].DrawCount);
            row.Add("last_move", _History[i].LastMove);
            row.Add("eat_count", _History[i].EatCount);
            his.Add(row);
        }
        root.Add("history", his);
        root.Add("undo_used", _GameUndoUsed);

        // current state
        root.Add("cur_draw_count", _DrawCount);
        root.Add("cur_last_move", _LastMove);
        root.Add("cur_eat_count", _EatCount);
        root.Add("cur_change_turn", _ChangeTurn);

        string json = Json.Serialize(root);

        // The whole game is one JSON string under save_name; ClearSaveGame removes it.
        PlayerPrefs.SetString(save_name, json);

        string str = PlayerPrefs.GetString(save_name);
    }

    /// <summary>
    /// Load game for continue playing.
    /// </summary>
    public void LoadGame(string save_name, string scene) {
        // MiniJSON returns numbers as long or double and arrays as List<object>, so numeric values
        // are parsed through ToString and the history is cast to a list. The bool flags come back
        // as bool and are cast directly.
        var root = Json.Deserialize(PlayerPrefs.GetString(save_name)) as IDictionary;

        var p2_type = (PlayerType) System.Enum.Parse(typeof(PlayerType), root["p2_type"].ToString());
        var p1_color = int.Parse(root["p1_color"].ToString());

        if (p2_type == PlayerType.PLAYER) {
            _P1 = new PlayerData(PlayerType.PLAYER, TCLangDB.Text("player") + " 1", p1_color, Resources.Load<Sprite>("TC/_ui/_player/user1"));
            // Second player takes the other color: P1 color 1 gives 2, and any other value gives
            // 1.
            _P2 = new PlayerData(PlayerType.PLAYER, TCLangDB.Text("player") + " 2", p1_color == 1 ? 2 : 1, Resources.Load<Sprite>("TC/_ui/_player/user2"));
        } else if (p2_type == PlayerType.AI) {
            // The AI is chosen from the current "AILevel" pref, default 2, and not from the save
            // data.
            int ai_id = PlayerPrefs.GetInt("AILevel", 2);
            _SelectedAIData = AIDB.GetAI(ai_id);
            _P1 = new PlayerData(PlayerType.PLAYER, TCLangDB.Text("player") + " 1", p1_color, Resources.Load<Sprite>("TC/_ui/_player/user1"));
            // For a NETWORK p2_type neither branch runs, and the current _P1 and _P2 are kept.
            _P2 = new PlayerData(PlayerType.AI, TCLangDB.Text(AIDB.GetName(ai_id)), p1_color == 1 ? 2 : 1, Resources.Load<Sprite>(AIDB.GetImageProfile(ai_id)));

        }

        _P1Time = float.Parse(root["p1_time"].ToString());
        _P2Time = float.Parse(root["p2_time"].ToString());
        _Board = checker.Board.Load(root["board"].ToString());
        // A new list replaces the old one instead of clearing it, so any list obtained earlier
        // from GetHistory no longer reflects the game.
        _History = new List<HistoryEntry>();

        List<System.Object> his = root["history"] as List<System.Object>;
        foreach (var e in his) {
            var row = e as IDictionary;
            var entry = new HistoryEntry();
            entry.Board = checker.Board.Load(row["board"].ToString());
            entry.DrawCount = int.Parse(row["draw_count"].ToString());
            entry.LastMove = int.Parse(row["last_move"].ToString());
            entry.EatCount = int.Parse(row["eat_count"].ToString());
            _History.Add(entry);
        }
        _GameUndoUsed = (bool)root["undo_used"];
        _DrawCount = int.Parse(root["cur_draw_count"].ToString());
        _LastMove = int.Parse(root["cur_last_move"].ToString());
        _EatCount = int.Parse(root["cur_eat_count"].ToString());
        _ChangeTurn = (bool)root["cur_change_turn"];

        // The scene switch is requested before the save is deleted. After this call the save is
        // gone, so a saved game can be resumed only once.
        SceneManager.LoadScene(scene);

        ClearSaveGame(save_name);
    }

    /// <summary>
    /// Clear the save game from PlayerPrefs.
    /// </summary>
    public void ClearSaveGame(string save_name) {
        PlayerPrefs.DeleteKey(save_name);
    }

    /// <summary>
    /// Update P1 data.
    /// </summary>
    public void UpdateP1Data()
    {
        // The Facebook values are used while logged in to Facebook, and the GS values otherwise.
        // An empty name or a null image keeps P1's current value.
        if (FB.IsLoggedIn)
        {
            if (!string.IsNullOrEmpty(_P1NameFB))
                _P1.Name = _P1NameFB;
            if (_P1ImgFB != null)
                _P1.Image = _P1ImgFB;
        }
        else
        {
            if (!string.IsNullOrEmpty(_P1NameGS))
                _P1.Name = _P1NameGS;
            if (_P1ImgGS != null)
                _P1.Image = _P1ImgGS;
        }


        // The visible player panel is refreshed only in the two game scenes, and only if the
        // "Canvas" object and its TCSceneGame component exist.
        if (SceneManager.GetActiveScene().name.Equals("TCGame") || SceneManager.GetActiveScene().name.Equals("TCGameLandscape")) {
            GameObject gameObject = GameObject.Find("Canvas");
            if (gameObject != null) {
                TCSceneGame sceneGame = gameObject.GetComponent<TCSceneGame>();
                if (sceneGame != null) {
                    sceneGame._P1.GetComponent<TCPlayerLayout>().UpdateData();
                }
            }
        }
    }

    public void LoadUserImage(string url) {
        // Sends the URL to whichever scene component is active, menu or game, in portrait or
        // landscape. In other scenes nothing happens.
        if (SceneManager.GetActiveScene().name.Equals("TCMenu") || SceneManager.GetActiveScene().name.Equals("TCMenuLandscape")) {
            GameObject gameObject = GameObject.Find("CanvasMain");
            if (gameObject != null) {
                TCSceneMenu sceneMenu = gameObject.GetComponent<TCSceneMenu>();
                if (sceneMenu != null) {
                    sceneMenu.StartLoadImage(url);
                }
            }
        }
        else if (SceneManager.GetActiveScene().name.Equals("TCGame") || SceneManager.GetActiveScene().name.Equals("TCGameLandscape")) {
            GameObject gameObject = GameObject.Find("Canvas");
            if (gameObject != null) {
                TCSceneGame sceneGame = gameObject.GetComponent<TCSceneGame>();
                if (sceneGame != null) {
                    sceneGame.StartLoadImage(url);
                }
            }
        }
    }

    public bool CheckUsePoint(int point) {
        // A negative point means spending. Zero is always allowed.
        if (point == 0) {
            return true;
        }
        // Without a stored "Point" key every non-zero amount is refused, even a gain. With a
        // balance of 30, a point of -30 gives 0 and passes, while -50 gives -20 and fails.
        if (PlayerPrefs.HasKey("Point")) {
            int curPoint = GetPoint();
            if (curPoint + point >= 0) {
                return true;
            }
        }

        return false;
    }

    public void UpdatePoint(int point, bool show = true) {
        // The popup shows only for gains with show set. Spending updates the balance silently.
        if (point > 0 && show) {
            ShowGetPoint(point);
        }
        
        int curPoint = GetPoint();

        // Adds the delta without bounds; CheckUsePoint is the test for whether a spend keeps the
        // balance at zero or above.
        PlayerPrefs.SetInt("Point", point + curPoint);

        // Flag for other code to notice the balance changed; it is not cleared here.
        _IsUpdatePoint = true;

        var connectController = ConnectController.GetInstance();
        // Sends the new stored balance, read back from PlayerPrefs, to ConnectController.
        connectController.SyncGold(GetPoint());
    }

    public int GetPoint() {
        return PlayerPrefs.GetInt("Point", 0);
    }

    public void ShowGetPoint(int point) {
        TCUpdatePoint.InstantiateAndShowAndDestroyPoint(point);
    }

    public static bool IsTv() {
        return Native.IsTv();
    }

    public void SetGameUserAndServerId() {
        // User id is a fixed prefix plus the device's unique identifier, and the server id is
        // always 1. The same pair goes to the purchase and video controllers.
        string userId = "gt@" + SystemInfo.deviceUniqueIdentifier;
        int serverId = 1;

        RemoteIAPController remoteIAP = RemoteIAPController.GetInstance();
        // Each controller is optional; a null instance is skipped.
        if (remoteIAP != null) {
            remoteIAP.SetGameUserAndServerId(userId, serverId);
        }

        VideoAdsController video = VideoAdsController.GetInstance();
        if (video != null) {
            video.SetGameUserAndServerId(userId, serverId);
        }

        var notif = NotificationController.GetInstance();
        if(notif != null) {
            notif.RemoteNotifyLogin(userId);
        }
    }

    public bool VideoDisplayReady() {
        var instance = VideoAdsController.GetInstance();
        // Ready only if the video controller exists, reports ready, and has a display count above
        // zero.
        if (instance != null && instance.IsReady() && instance.GetVideoDisplayCount() > 0) {
            return true;
        }
        return false;
    }

    public void ButtonVideoReadyEnable(GameObject StampDisplay) {
        if(StampDisplay != null) {
            var instance = StampDisplay.GetComponent<TCBuyStampDisplay>();
            if(instance != null) {
                instance.VideoReady(VideoDisplayReady());
            }
        }
    }

    public int[] LoadAllLevelStatus() {
        // One status per tactic level, with the array length taken from the ID of the last expert
        // entry. Level id N is stored at index N-1.
        int[] levelStatus = new int[TCTacticDB._DBExpert.Last().ID];
        // Stored as one digit character per level. A shorter string is padded with '0', so new
        // levels start at status 0. Example with 5 levels: "12" becomes "12000", which reads as
        // [1,2,0,0,0].
        string strLevelStatus = PlayerPrefs.GetString("TacticNewLevelStatus", string.Empty);
        if (strLevelStatus.Length < TCTacticDB._DBExpert.Last().ID) {
            for (int i = strLevelStatus.Length; i < TCTacticDB._DBExpert.Last().ID; ++i) {
                strLevelStatus += "0";
            }
        }
        // Only the first N characters are read, so extra characters in a longer string are
        // ignored.
        for (int i = 0; i < TCTacticDB._DBExpert.Last().ID; ++i) {
            levelStatus[i] = int.Parse(strLevelStatus[i].ToString());
        }
        return levelStatus;
    }

    public void SaveStatus(int[] status) {
        string strLevelStatus = string.Empty;
        // Writes the first N entries in order; each status must be one digit to match how
        // LoadAllLevelStatus reads one character per level.
        for (int i = 0; i < TCTacticDB._DBExpert.Last().ID; ++i) {
            strLevelStatus += status[i].ToString();
        }

        PlayerPrefs.SetString("TacticNewLevelStatus", strLevelStatus);
    }

    public int GetLevelStatus(int id) {
        // Ids above the last level return -1. Smaller ids index the array at id-1, so an id of 0
        // or below is outside it.
        if(id > TCTacticDB._DBExpert.Last().ID) {
            return -1;
        }
        return LoadAllLevelStatus()[id - 1];
    }

    public void SetLevelStatus(int id, int levelStatus) {
        // Read-modify-write of the whole string, so one level changes and the others keep their
        // stored values.
        int[] status = LoadAllLevelStatus();
        status[id - 1] = levelStatus;
        SaveStatus(status);
    }

    public int GetStar(int level, int turn) {
        // The first threshold is the highest turn count for 3 stars and the second for 2 stars;
        // anything more earns 1. With thresholds {5, 8}: turn 5 gives 3, turn 7 gives 2, and turn
        // 9 gives 1.
        int[] turnStar = TCTacticDB.GetTurnStar(level);
        if(turn <= turnStar[0]) {
            return 3;
        } else if(turn <= turnStar[1]) {
            return 2;
        } else {
            return 1;
        }
    }

    public int[] LoadAllOldLevelStatus() {
        // Reads the older "TacticLevelStatus" record and returns null when it was never written,
        // so callers can tell "absent" apart from "all zero".
        if(!PlayerPrefs.HasKey("TacticLevelStatus")) {
            return null;
        }

        // This older format has a fixed length of 100 levels, padded with '0' the same way as the
        // current format.
        int[] levelStatus = new int[100];
        string strLevelStatus = PlayerPrefs.GetString("TacticLevelStatus", string.Empty);
        if (strLevelStatus.Length < 100) {
            for (int i = strLevelStatus.Length; i < 100; ++i) {
                strLevelStatus += "0";
            }
        }
        for (int i = 0; i < 100; ++i) {
            levelStatus[i] = int.Parse(strLevelStatus[i].ToString());
        }
        return levelStatus;
    }

    public void LoadSceneMenu() {
        // TV devices use the landscape menu scene.
        if (!IsTv()) {
            SceneManager.LoadScene("TCMenu");
        } else {
            SceneManager.LoadScene("TCMenuLandscape");
        }
    }

    public void HitLogo() {
        _HitLogo += 1;
        // Every ninth tap toggles debug mode and resets the counter. The assignment inside the
        // format call flips the pref, and the new value chooses ON or OFF for the toast.
        if(_HitLogo >= 9) {
            _HitLogo = 0;
            Native.Toast(String.Format("Developer Mode is {0}", (GetInstance().DebugMode = !GetInstance().DebugMode) ? "ON" : "OFF"));
        }
    }

    public void ResetOldData() {
        // Deletes the older tactic and coin keys while the flag is unset or 0. The flag is only
        // read here, not set.
        if (PlayerPrefs.GetInt("FirstInitializedNewVersion", 0) == 0) {
            PlayerPrefs.DeleteKey("TacticCurrentLevel");
            PlayerPrefs.DeleteKey("TacticLevelStatus");
            PlayerPrefs.DeleteKey("TacticLevelStar");
            PlayerPrefs.DeleteKey("Point");
        }
    }

    //////////////////// Data Classes ////////////////////

    /// Player type.
    public enum PlayerType
    {
        /// <summary>
        /// PLAYER and AI drive IsPlayWithPlayer and IsPlayWithAI. The enum is saved by SaveGame and
        /// parsed back by LoadGame.
        /// </summary>
        PLAYER,
        AI,
        NETWORK,
    }

    /// <summary>
    /// Index, AI id and position for one snap point in AISnapPoint; the map and buy-checker classes
    /// below follow the same pattern for their lists.
    /// </summary>
    public class AISnapData
    {
        public int Idx;
        public int AIID;
        public float Pos;

        public AISnapData(int idx, int id, float pos)
        {
            Idx = idx;
            AIID = id;
            Pos = pos;
        }
    }

    public class MapSnapData
    {
        public int Idx;
        public float Pos;

        public MapSnapData(int idx, float pos)
        {
            Idx = idx;
            Pos = pos;
        }
    }

    public class BuyCheckerSnapData
    {
        public int Idx;
        public int MakID;
        public float Pos;

        public BuyCheckerSnapData(int idx, int id, float pos)
        {
            Idx = idx;
            MakID = id;
            Pos = pos;
        }
    }

    public class PlayerData
    {
        /// <summary>
        /// Color is 1 or 2 in the code here, and LoadGame gives the two players opposite values.
        /// </summary>
        public PlayerType Type;
        public string Name;
        public int Color;
        public Sprite Image;

        public PlayerData(PlayerType type, string name, int color, Sprite image)
        {
            Type = type;
            Name = name;
            Color = color;
            Image = image;
        }
    }

    public void OnIAPReady()
    {
        UpdateGameAds();
    }

    public void UpdateGameAds()
    {
        var remote = RemoteIAPController.GetInstance();
        // Owning the first non-consumable product counts as having removed ads, and it switches
        // off all three ad controllers together.
        var removeAds = remote.IsPurchased(AppConfig.IAPNonConsumableProductsID[0]);

        AdMobBannerController.Enable = !removeAds;
        AdMobInterstitialController.Enable = !removeAds;
        VideoAndInterstitialController.Enable = !removeAds;

        var buyStampDisplay = TCBuyStampDisplay.GetInstance();
        // The stamp display is present only in some scenes, so its no-ads button is refreshed only
        // if an instance exists.
        if(buyStampDisplay != null)
        {
            buyStampDisplay.ReloadNoAdsButton();
        }
    }
}
