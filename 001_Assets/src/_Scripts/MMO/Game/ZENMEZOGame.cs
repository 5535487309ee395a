/*
 * Holds the game's process-wide state in one shared instance reached through GetInstance: login
 * fields, server choice, dialog helpers, ranking caches and the current match board. A login
 * starts in DoLogin, which runs the ConnectToServer coroutine on ZENMEZOMain. On success,
 * LoginToServer sends the login packet and hands the Remote to GameNetwork, whose events Update
 * then pumps each frame. A failed connect retries through DoReconnect with a falling counter
 * before it ends in a dialog. During play, StartGameBoard loads the board from a move list,
 * NextTurn pushes each earlier board into _History, and DoUndo and Undo roll both back. The class
 * is not a MonoBehaviour, so Unity does not call Awake, Start, Update or OnApplicationQuit on its
 * own.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using checker;
using Pritaza;

public class ZENMEZOGame
{
    #region Variables

    /// <summary>
    /// Created once when the type is initialised. GetInstance returns this object, and members here
    /// also call GetInstance on themselves, so both paths reach the same state.
    /// </summary>
    private static readonly ZENMEZOGame _Instance = new ZENMEZOGame();
    private readonly MHOFBManager _FBManager = new MHOFBManager();
    private ZENMEZOUser _User;
    private ZENMEZORoom _Room;
    /// <summary>
    /// Permission strings for the current user. UserPerm replaces the whole list and never merges
    /// into it.
    /// </summary>
    private List<string> _UserPerm = new List<string>();

    /// <summary>
    /// One integer list per room setting, held through CreateRoomData.
    /// </summary>
    public class CreateRoom
    {
        public List<int> Time;
        public List<int> TimeAdd;
        public List<int> Round;
        public List<int> Point;
        public List<int> Bet;
        public List<int> ChipCharge;
    }
    public class MatchInfo
    {
        public int game_id;
        public int round;
        public float time;
        public float time_add;
        public int user1;
        public int user2;
        public string name1;
        public string name2;
        public string start_t;
    }
    public class MatchData
    {
        public int round;
        public List<ZENMEZOMove> play_data;
        public int user_win;
    }

    /// <summary>
    /// Entry type of the four ranking and top-chip lists below.
    /// </summary>
    public class ObjectData
    {
        public string LoginType;
        public int UserID;
        public string UserName;
        public string DisplayName;
        public string FirstName;
        public string LastName;
        public string LadderName;
        public int LadderPoint;
        public bool Online;
        public string LineUrl;
    }

    private GameObject _CurBg;
    public ZENMEZOShop.ShopData[][] ShopData;
    private string _ShopSaleDate = string.Empty;
    public List<int> SianBetData { set; get; }

    /// <summary>
    /// Twenty emotion shortcut slots. Awake loads them from the PlayerPrefs keys
    /// EmotionsShortcutSlot0 to EmotionsShortcutSlot19, and SetShortcutData writes them back one
    /// slot at a time. A slot that was never saved reads as 0.
    /// </summary>
    private readonly int[] _ShortcutData = new int[20];
    private int _ShortcutPage;

    public ZENMEZORoom.RoomData_[][] Rooms { set; get; }

    private string _EventCode = string.Empty;
    private string _RewardCode = string.Empty;

    /// <summary>
    /// True when EventCode or RewardCode holds text. Null and empty both count as no code, so the
    /// check still works if a setter was given null.
    /// </summary>
    public bool IsRedeemCode()
    {
        return !string.IsNullOrEmpty(EventCode) || !string.IsNullOrEmpty(RewardCode);
    }

    private bool _IsPlayingVdoAds;

    private int _RoomListed;

	/// <summary>
	/// Current player picture. Setting it through playerImage also pushes it into the user data and
	/// the profile HUD.
	/// </summary>
	private UnityEngine.Sprite _PlayerImg = null;
	/// <summary>
	/// Fallback sprites, loaded in Awake and handed out by GetPlayerImage according to login type.
	/// They stay null until Awake runs.
	/// </summary>
	private UnityEngine.Sprite _DefaultImageSprite = null;
	private UnityEngine.Sprite _DefaultImageSpriteGC = null;
	private UnityEngine.Sprite _DefaultImageSpriteGPGS = null;

	private string _PlatformName;

	private string _LoginType = string.Empty;
	private string _Id = string.Empty;
	private string _Pwd = string.Empty;
	private string _FirstName = string.Empty;
	private string _MiddleName = string.Empty;
	private string _LastName = string.Empty;
	/// <summary>
	/// Starts as "none", but ResetLoginData sets it to an empty string. A comparison against "none"
	/// therefore only matches before the first reset.
	/// </summary>
	private string _Gender = "none";
	private string _LineImgURL = string.Empty;
	private string _ClientID = string.Empty;

	private bool _LoginToServerAfter = false;
	private bool _AutoShareEat4Steps = false;
	private bool _AutoShareLevelUp = false;
	private bool _AutoShareGainChip = false;

	private int _CCU = 0;
	private int _SianCount = 0;

	// News Dialog
	private bool _AlreadyShowNews = false;

	/// <summary>
	/// The ranking and top-chip request types and load times all start at -1, and each list starts
	/// empty. This class only stores them through the properties below.
	/// </summary>
	private int _RankingRequestType = -1;

	private int _MonthlyRankingLoadTime = -1;
	private string _MonthlyRankingText = string.Empty;
	private List<ObjectData> _MonthlyRankingList = new List<ObjectData>();

	private int _LifeRankingLoadTime = -1;
	private string _LifeRankingText = string.Empty;
	private List<ObjectData> _LifeRankingList = new List<ObjectData>();

	private int _TopChipRequestType = -1;

	private int _MonthlyTopChipLoadTime = -1;
	private string _MonthlyTopChipText = string.Empty;
	private List<ObjectData> _MonthlyTopChipList = new List<ObjectData>();

	private int _LifeTopChipLoadTime = -1;
	private string _LifeTopChipText = string.Empty;
	private List<ObjectData> _LifeTopChipList = new List<ObjectData>();

    private int _RankingReward = 0;

    /// <summary>
    /// Delegate for callback on enter into a Lobby.
    /// </summary>
    private System.Action _CallbackEnterLobby = null;

    /// <summary>
    /// Host, port and label of one game server. ConnectToServer picks one of these by ServerSelect.
    /// </summary>
    public class ServerConfig
    {
        public string Host;
        public int Port;
        public string Name;
    }

    /// <summary>
    /// Indexed by ServerSelect, with the entries named local, alpha, beta and release at indices 0
    /// to 3. DoLogin treats indices 0–2 differently from index 3 when it computes the value it
    /// passes to the IAP and redeem controllers.
    /// </summary>
    private readonly ZENMEZOGame.ServerConfig[] _ServerConfig = {new ZENMEZOGame.ServerConfig { Host = "127.0.0.1"   , Port = 12000, Name = "local" }, 
                                                             new ZENMEZOGame.ServerConfig { Host = "alpha.example", Port = 12000, Name = "alpha" }, 
                                                             new ZENMEZOGame.ServerConfig { Host = "game.example", Port = 29290, Name = "beta" }, 
                                                             new ZENMEZOGame.ServerConfig { Host = "game.example", Port = 29291, Name = "release" }};
    
    private int _DragID = -1;
	private int _DropID = -1;


    private readonly ZENMEZOSoundManager _SoundManager = new ZENMEZOSoundManager();
    private readonly ZENMEZOAdminCommand _AdminCMD = new ZENMEZOAdminCommand();
    private ZENMEZOBoard _Board = new ZENMEZOBoard();
    /// <summary>
    /// Stack of earlier boards. Each NextTurn pushes one entry and Undo pops them. StartGameBoard
    /// clears it when a game is loaded.
    /// </summary>
    private readonly List<HistoryEntry> _History = new List<HistoryEntry>();

    #endregion

    #region class HistoryEntry
    public class CardInfo
    {
        public int[] Cards;
        public int CardType;
    }

    public class RewardInfo
    {
        public int Seat;
        public int Chip;
    }

    /// <summary>
    /// Snapshot taken before a turn is replaced: the board as it was and the draw count at that
    /// moment, so Undo can restore the count.
    /// </summary>
    public class HistoryEntry
    {
        public ZENMEZOBoard Board;
        public int DrawCount = 0;
        public int EatCount = 0;
    }

    #endregion

    #region Insteadable Class Members

    public MHOFBManager GetFBManager()
    {
        return _FBManager;
    }

    public ZENMEZOUser GetUser()
    {
        return _User;
    }

    public void NewUser(ZENMEZOUser.UserEntry ud)
    {
        _User = new ZENMEZOUser(ud);
    }

    public List<string> UserPerm
    {
        get { return _UserPerm; }
        set { _UserPerm = value; }
    }

    public ZENMEZORoom GetRoom()
    {
        return _Room;
    }

    public void NewRoom(ZENMEZORoom.RoomData rd)
    {
        _Room = new ZENMEZORoom(rd);
    }

    public GameObject CurBg
    {
        get { return _CurBg; }
        set { _CurBg = value; }
    }

    public ZENMEZOShop.ShopData[][] GetShopData()
    {
        return ShopData;
    }

    public string ShopSaleDate
    {
        get { return _ShopSaleDate; }
        set { _ShopSaleDate = value; }
    }

    public ZENMEZOGame.CreateRoom CreateRoomData { get; set; }

    public int[] GetShortcutData()
    {
        return _ShortcutData;
    }

    /// <summary>
    /// key must be 0–19. An out-of-range key throws on the array write before anything reaches
    /// PlayerPrefs. The value is saved under the same key name that Awake reads, so it survives a
    /// restart.
    /// </summary>
    public void SetShortcutData(int key, int value)
    {
        _ShortcutData[key] = value;
        PlayerPrefs.SetInt("EmotionsShortcutSlot" + key, value);
    }

    public int ShortcutPage
    {
        get { return _ShortcutPage; }
        set { _ShortcutPage = value; }
    }

    /// <summary>
    /// เก็บโค้ดที่ได้จากกิจกรรม
    /// </summary>
    public string EventCode
    {
        get { return _EventCode; }
        set { _EventCode = value; }
    }

    public string RewardCode
    {
        get { return _RewardCode; }
        set { _RewardCode = value; }
    }

    public bool IsPlayingVdoAds
    {
        get { return _IsPlayingVdoAds; }
        set { _IsPlayingVdoAds = value; }
    }

    public int RoomListed
    {
        get { return _RoomListed; }
        set { _RoomListed = value; }
    }

    public UnityEngine.Sprite playerImage
    {
        get
        {
            return _PlayerImg;
        }

        set
        {
            _PlayerImg = value;

            // Keeps _User.Data.Image and the lobby profile HUD in step with the new sprite. When
            // no user exists yet, the setter only stores the sprite.
            UpdateConsoleImage();
        }
    }

    public UnityEngine.Sprite GetDefaultImageSprite()
    {
        return _DefaultImageSprite;
    }

    public UnityEngine.Sprite GetGCDefaultImageSprite()
    {
        return _DefaultImageSpriteGC;
    }

    public UnityEngine.Sprite GetGPGSDefaultImageSprite()
    {
        return _DefaultImageSpriteGPGS;
    }

    /// <summary>
    /// Picks a sprite by login type. An empty login type or name, or "ln" without a url, returns
    /// the generic default. "gp" and "gt" return the GPGS default and "gc" the GC default. Any
    /// other type asks ImageManager for the image, and its return value replaces the starting
    /// playerImage value. The callback swaps in a sprite built from the downloaded texture when a
    /// texture arrives.
    /// </summary>
    public UnityEngine.Sprite GetPlayerImage(string login_type, string name, string url)
    {
        UnityEngine.Sprite img = playerImage;
        if (string.IsNullOrEmpty(login_type) || string.IsNullOrEmpty(name) || (login_type.Equals("ln") && string.IsNullOrEmpty(url)))
        {
            return GetDefaultImageSprite();
        }
        else if (login_type.Equals("gp") || login_type.Equals("gt"))
        {
            return GetGPGSDefaultImageSprite();
        }
        else if (login_type.Equals("gc"))
        {
            return GetGCDefaultImageSprite();
        }
        else if (login_type.Equals("ln"))
        {
            // For "ln" the image is keyed by name under the "www" category and fetched from url.
            // For example, name "u1" with url U requests ("u1", "www", U).
            img = ImageManager.RequestImage(name, "www", url, (UnityEngine.WWW www, object[] args) => { 
                if(www != null && www.texture != null)
                {
                    img = ImageManager.GetSprite(www.texture);
                }
            }, WWWLoader.Flag.IMMEDIATELY);
        }
        else
        {
            // Other login types pass name both as the key and as the third argument, with
            // login_type as the category. For example, type "ab" and name "123" request ("123",
            // "ab", "123").
            img = ImageManager.RequestImage(name, login_type, name, (UnityEngine.WWW www, object[] args) => { 
                if(www != null && www.texture != null)
                {
                    img = ImageManager.GetSprite(www.texture);
                }
            }, WWWLoader.Flag.IMMEDIATELY);
        }
        return img;
    }

    public bool AutoShareEat4Steps
    {
        get { return _AutoShareEat4Steps; }
        set { _AutoShareEat4Steps = value; }
    }

    public bool AutoShareLevelUp
    {
        get { return _AutoShareLevelUp; }
        set { _AutoShareLevelUp = value; }
    }

    public bool AutoShareGainChip
    {
        get { return _AutoShareGainChip; }
        set { _AutoShareGainChip = value; }
    }

    public int CCU
    {
        get { return _CCU; }
        set { _CCU = value; }
    }

    public int SianCount
    {
        get { return _SianCount; }
        set { _SianCount = value; }
    }

    public string PlatformName
    {
        get { return _PlatformName; }
        set { _PlatformName = value; }
    }

    public string LoginType
    {
        get { return _LoginType; }
        set { _LoginType = value; }
    }

    public string Id
    {
        get { return _Id; }
        set { _Id = value; }
    }

    public string Pwd
    {
        get { return _Pwd; }
        set { _Pwd = value; }
    }

    public string FirstName
    {
        get { return _FirstName; }
        set { _FirstName = value; }
    }

    public string MiddleName
    {
        get { return _MiddleName; }
        set { _MiddleName = value; }
    }

    public string LastName
    {
        get { return _LastName; }
        set { _LastName = value; }
    }

    public string Gender
    {
        get { return _Gender; }
        set { _Gender = value; }
    }

    public string LineImgURL
    {
        get { return _LineImgURL; }
        set { _LineImgURL = value; }
    }

    /// <summary>
    /// Every read replaces the stored value with a fresh Native.GetSerial result, so a value set
    /// through the setter lasts only until the next read. DoLogin and DoReconnect read it each time
    /// they start a connection.
    /// </summary>
    public string ClientID
    {
        get { 
            // always new serial
            _ClientID = Native.GetSerial();
            return _ClientID; 
        }
        set { _ClientID = value; }
    }

    public bool LoginToServerAfter
    {
        get { return _LoginToServerAfter; }
        set { _LoginToServerAfter = value; }
    }

    public bool AlreadyShowNews
    {
        get { return _AlreadyShowNews; }
        set { _AlreadyShowNews = value; }
    }

    public int RankingRequestType
    {
        get { return _RankingRequestType; }
        set { _RankingRequestType = value; }
    }

    public int MonthlyRankingLoadTime
    {
        get { return _MonthlyRankingLoadTime; }
        set { _MonthlyRankingLoadTime = value; }
    }

    public string MonthlyRankingText
    {
        get { return _MonthlyRankingText; }
        set { _MonthlyRankingText = value; }
    }

    public List<ObjectData> MonthlyRankingList
    {
        get { return _MonthlyRankingList; }
        set { _MonthlyRankingList = value; }
    }

    public int RankingReward
    {
        get { return _RankingReward; }
        set { _RankingReward = value; }
    }

    public int LifeRankingLoadTime
    {
        get { return _LifeRankingLoadTime; }
        set { _LifeRankingLoadTime = value; }
    }

    public string LifeRankingText
    {
        get { return _LifeRankingText; }
        set { _LifeRankingText = value; }
    }

    public List<ObjectData> LifeRankingList
    {
        get { return _LifeRankingList; }
        set { _LifeRankingList = value; }
    }

    public int TopChipRequestType
    {
        get { return _TopChipRequestType; }
        set { _TopChipRequestType = value; }
    }

    public int MonthlyTopChipLoadTime
    {
        get { return _MonthlyTopChipLoadTime; }
        set { _MonthlyTopChipLoadTime = value; }
    }

    public string MonthlyTopChipText
    {
        get { return _MonthlyTopChipText; }
        set { _MonthlyTopChipText = value; }
    }

    public List<ObjectData> MonthlyTopChipList
    {
        get { return _MonthlyTopChipList; }
        set { _MonthlyTopChipList = value; }
    }
    public int LifeTopChipLoadTime
    {
        get { return _LifeTopChipLoadTime; }
        set { _LifeTopChipLoadTime = value; }
    }

    public string LifeTopChipText
    {
        get { return _LifeTopChipText; }
        set { _LifeTopChipText = value; }
    }

    public List<ObjectData> LifeTopChipList
    {
        get { return _LifeTopChipList; }
        set { _LifeTopChipList = value; }
    }

    public int DragID
    {
        get { return this._DragID; }
        set { this._DragID = value; }
    }

    public int DropID
    {
        get { return this._DropID; }
        set { this._DropID = value; }
    }

    public System.Action CallbackEnterLobby
    {
        get { return _CallbackEnterLobby; }
        set { _CallbackEnterLobby = value; }
    }

    /// <summary>
    /// Has no bounds check. select must be 0–3 to match the four entries of _ServerConfig, or the
    /// array access throws IndexOutOfRangeException.
    /// </summary>
    public ZENMEZOGame.ServerConfig GetServerConfig(int select)
	{
		return _ServerConfig[select];
	}

	/// <summary>
	/// Read from PlayerPrefs when the singleton is constructed, with 3 as the default. The setter
	/// only changes this field and does not write to PlayerPrefs.
	/// </summary>
	private int _ServerSelect = PlayerPrefs.GetInt("SeverSelect", 3);
	public int ServerSelect
	{
		set
		{
            _ServerSelect = value;
		}

		get
		{
			return _ServerSelect;
		}
	}

    /// <summary>
    /// True only for index 3, the entry named release.
    /// </summary>
    public bool RelVersion
    {
        get
        {
            return _ServerSelect == 3;
        }
    }

    public ZENMEZOSoundManager GetSoundManager()
    {
        return _SoundManager;
    } // end of GetSoundManager

    public ZENMEZOAdminCommand GetAdminCMD()
    {
        return _AdminCMD;
    } // end of GetAdminCMD

    #endregion

    #region Global Functions

    public static ZENMEZOGame GetInstance()
    {
        return _Instance;
    } // end of GetInstance

    /// <summary>
    /// Copies the stored sprite into the user data, then asks the profile HUD at a fixed hierarchy
    /// path to refresh through SendMessage. When that HUD is not in the scene, only the data is
    /// updated.
    /// </summary>
    public void UpdateConsoleImage()
    {
        if(_User == null){
            return;
        }

        _User.Data.Image = _PlayerImg;
        
        GameObject profileHUD = GameObject.Find("CanvasMain/lobby/HUD/UserProfile");
        if(profileHUD != null)
        {
            profileHUD.SendMessage("UpdateImage");
        } // end if

    } // end of UpdateConsoleImage

    #endregion

    #region Base Class Members

    /// <summary>
    /// Loads the three fallback sprites, registers them with ImageManager and restores the shortcut
    /// slots and page from PlayerPrefs. Until this runs, GetPlayerImage can return null defaults.
    /// </summary>
    public void Awake()
    {
        /// STEP 1 LOADING IMAGE///
		_DefaultImageSprite = Resources.Load<UnityEngine.Sprite>("ZENMEZO/UI/Facebook/user100x100");
		_DefaultImageSpriteGC = Resources.Load<UnityEngine.Sprite>("ZENMEZO/UI/user_gc100x100");
		_DefaultImageSpriteGPGS = Resources.Load<UnityEngine.Sprite>("ZENMEZO/UI/user_gpgs100x100");
        UnityEngine.Sprite imgGC = Resources.Load<UnityEngine.Sprite>("ZENMEZO/UI/user_gc100x100");
        UnityEngine.Sprite imgGPGS = Resources.Load<UnityEngine.Sprite>("ZENMEZO/UI/user_gpgs100x100");
        ImageManager.SetupDefaultImage(_DefaultImageSprite, imgGC, imgGPGS);
        
        // The bound 20 matches the length of _ShortcutData.
        for(int i = 0; i < 20; i++)
        {
            string shortcutKey = "EmotionsShortcutSlot" + i;
            _ShortcutData[i] = PlayerPrefs.GetInt(shortcutKey, 0);
        }
        _ShortcutPage = PlayerPrefs.GetInt("EmotionsShortcutPage", 0);
    } // end of Awake

    public void Start()
	{	
        _FBManager.Start();

        ZENMEZOBoard.NewMappingSlot();
    }

    /// <summary>
    /// Pumps network events once per call, then counts item timers down by the frame time, first
    /// for inventory items and then for equipped items.
    /// </summary>
    public void Update()
    {
        GameNetwork gn = GameNetwork.GetInstance();
        gn.ProcessNetworkEvents(true);

        if(_User != null)
        {
            List<ZENMEZOUser.InventoryData> inv_data = _User.Data.Inv;
            if(inv_data != null)
            {
                for(int i = 0; i < inv_data.Count; i++)
                {
                    ZENMEZOUser.InventoryData inv = inv_data[i];
                    // Only positive durations tick, and the result is clamped at 0. For example,
                    // 0.01 left with a 0.016 s frame gives -0.006, which becomes 0. A duration
                    // already at 0 or below is left alone.
                    if(inv.Item.Duration > 0)
                    {
                        inv.Item.Duration -= Time.deltaTime;
                        if(inv.Item.Duration < 0)
                        {
                            inv.Item.Duration = 0;
                        }
                    }
                }
            }
            List<ZENMEZOItemData> eqp_data = _User.Data.Equ;
            if(eqp_data != null)
            {
                for(int i=0;i<eqp_data.Count;i++)
                {
                    ZENMEZOItemData eqp = eqp_data[i];
                    if(eqp.Duration > 0)
                    {
                        eqp.Duration -= Time.deltaTime;
                        if(eqp.Duration < 0)
                        {
                            eqp.Duration = 0;
                        }
                    }
                }
            }
        }
    } // end of Update

    /// <summary>
    /// Drops the GameNetwork remote when the application quits.
    /// </summary>
    public void OnApplicationQuit()
    {
        GameNetwork gn = GameNetwork.GetInstance();
        gn.ClearRemote();
    }

    /// <summary>
    /// Starts the connect coroutine with a reconnect count of 0, so a failed first connect goes
    /// straight to the error dialog without retrying. The coroutine runs until its first yield and
    /// then DoLogin continues, so the controllers below are registered without waiting for the
    /// connection.
    /// </summary>
    public void DoLogin(string login_type)
    {
        this.LoginType = login_type;
        ZENMEZOMain.GetInstance().StartCoroutine(ConnectToServer(this.Id, this.Pwd, this.FirstName, this.MiddleName, this.LastName, this.Gender, 0, GameNetwork.ConnectStatus.CONNECT, this.LineImgURL, this.ClientID));

        // 0 for server indices 0–2 and 1 for any other index. For example, ServerSelect 3 gives 1.
        int usesandbox = 1;
        if(_ServerSelect <= 2)
        {
            usesandbox = 0;
        }

        // For example, login type "ab" and Id "42" give "ab@42". The same string goes to every
        // controller below.
        string userId = login_type + "@" + this.Id;

        // remote iap
        RemoteIAPController remoteIAPController = RemoteIAPController.GetInstance();
        // Each controller is skipped when its GetInstance returns null.
        if(remoteIAPController != null)
        {
            remoteIAPController.SetGameUserAndServerId(userId, usesandbox);
        }

        // video ads 
        VideoAdsController vdoAdController = VideoAdsController.GetInstance();
        if(vdoAdController != null)
        {
            vdoAdController.SetGameUserAndServerId(userId, 101);
        }

        // redmeeed code
        RedeemController redeemController = RedeemController.GetInstance();
        if(redeemController != null)
        {
            redeemController.SetGameUserAndServerId(userId, usesandbox);
        }

        NotificationController notifyController = NotificationController.GetInstance();
        if (notifyController != null)
        {
            notifyController.RemoteNotifyLogin(userId);
        }
    } // end of DoLogin

    /// <summary>
    /// Shows the attempt counter, then starts a fresh ConnectToServer with RECONNECT status. On
    /// each failure, ConnectToServer calls back here with the count lowered by one.
    /// </summary>
    public void DoReconnect(int reconnect)
    {
        ZENMEZOGame.GetInstance().ShowNotify(string.Format("พยายามเชื่อมต่อกับเซิร์ฟเวอร์...[{0}]", reconnect));

        ZENMEZOMain.GetInstance().StartCoroutine(ConnectToServer(this.Id, this.Pwd, this.FirstName, this.MiddleName, this.LastName, this.Gender, reconnect, GameNetwork.ConnectStatus.RECONNECT, this.LineImgURL, this.ClientID));
    } // end of DoReconnect

    /// <summary>
    /// Drops the remote and clears the per-session flag before loading the login scene. It is the
    /// cancel path of the connect-failure dialog and one of the two callbacks that LoginToServer
    /// gives GameNetwork.
    /// </summary>
    public void SendToLogin()
    {
        GameNetwork gn = GameNetwork.GetInstance();
        gn.ClearRemote();

        ZENMEZOGame.GetInstance().ClearData();
        
        SceneManager.LoadScene("ZENMEZOLogin");
    } // end of SendToLogin

    /// <summary>
    /// Does the same teardown as SendToLogin. It then forces portrait orientation, disables the
    /// SoundManager AudioSource and destroys the PRITAZA_GameSocial object before loading TCInit.
    /// </summary>
    public void SendToOffline()
    {
        GameNetwork gn = GameNetwork.GetInstance();
        gn.ClearRemote();

        ZENMEZOGame.GetInstance().ClearData();
        
        if(UnityEngine.Screen.orientation != UnityEngine.ScreenOrientation.Portrait)
        {
            UnityEngine.Screen.orientation = UnityEngine.ScreenOrientation.Portrait;
        }

        if (GameObject.Find("SoundManager") != null)
        {
            GameObject.Find("SoundManager").GetComponent<AudioSource>().enabled = false;
        } // end if

        GameObject.Destroy(GameObject.Find("PRITAZA_GameSocial"));

        SceneManager.LoadScene("TCInit");
    }

    /// <summary>
    /// Must run through StartCoroutine on a MonoBehaviour, here ZENMEZOMain, because this class is
    /// not one.
    /// </summary>
    IEnumerator ConnectToServer(string user, string pwd, string first_name, string middle_name, string last_name, string gender, int reconnect, GameNetwork.ConnectStatus status, string lineurl, string client_id)
    {
        GameNetwork gn = GameNetwork.GetInstance();
        // Drops any previous remote before a new one is opened, so two connections are never
        // registered at once.
        gn.ClearRemote();

        ZENMEZOGame.ServerConfig config = GetServerConfig(this.ServerSelect);
        Remote remote = new Remote();
        // Waits for the connect coroutine to finish before Connected is checked.
        yield return ZENMEZOMain.GetInstance().StartCoroutine(remote.Connect(config.Host, config.Port));

        if (remote.Connected())
        {
            ZENMEZOGame.GetInstance().ShowNotify("เชื่อมต่อสำเร็จ...");

            LoginToServer(remote, user, pwd, first_name, middle_name, last_name, gender, status, lineurl, client_id);

        } // end if
        else
        {
            // Retry chain: a failing DoReconnect(3) waits one second and calls DoReconnect(2),
            // then 1, then 0. A failure at 0 reaches the else branch below.
            if (reconnect > 0)
            {
                reconnect--;
                yield return new WaitForSeconds(1.0f);
                DoReconnect(reconnect);
            }
            else
            {
                ZENMEZOSceneLogin.ClearLoginWait();
                ZENMEZOHelper.BetaToast("Connect fail");

                // On the login scene the player sees a plain OK dialog. On any other scene, OK
                // retries with three attempts and Cancel returns to the login scene.
                if (SceneManager.GetActiveScene().name.Equals("ZENMEZOLogin"))
                {
                    ZENMEZOGame.GetInstance().ShowDialog("ไม่สามารถเชื่อมต่อกับเซิร์ฟเวอร์ได้");
                }
                else
                {
                    ZENMEZOGame.GetInstance().ShowDialog("ไม่สามารถเชื่อมต่อกับเซิร์ฟเวอร์ได้\nลองใหม่?",
                                                    () => { DoReconnect(3); },
                                                    () => { SendToLogin(); },
                                                    MHOUIDialog.Type.OK_CANCEL);
                }
             }
        }
    } // end of ConnectToServer

    /// <summary>
    /// Sends the login packet on the new connection before handing it to GameNetwork. Of the two
    /// callbacks, the first returns to the login scene and the second starts a three-attempt
    /// reconnect.
    /// </summary>
    void LoginToServer(Remote remote, string user, string pwd, string first_name, string middle_name, string last_name, string gender, GameNetwork.ConnectStatus status, string lineurl, string client_id)
    {
        remote.GetPacket().SendLogin(this.LoginType, user, pwd, first_name, middle_name, last_name, this.PlatformName, gender, status, lineurl, client_id);

        GameNetwork gn = GameNetwork.GetInstance();
        gn.SetRemote(remote, () => { SendToLogin(); }
                            , () => { DoReconnect(3); });
    } // end of LoginToServer

    /// <summary>
    /// Clears the fields that DoLogin sends. PlatformName and ClientID are left as they are.
    /// </summary>
    public void ResetLoginData()
    {
        this.LoginType = string.Empty;

        this.Id = string.Empty;
        this.FirstName = string.Empty;
        this.MiddleName = string.Empty;
        this.LastName = string.Empty;
        this.Pwd = string.Empty;
        this.Gender = string.Empty;
        this.LineImgURL = string.Empty;
    } // end of ResetLoginData

    /// <summary>
    /// Every ShowDialog overload funnels into Dialog. Only the two overloads that take a type
    /// return the created object.
    /// </summary>
    public void ShowDialog(string message)
    {
        Dialog(null, message, null, null, MHOUIDialog.Type.OK);
    }

    public void ShowDialog(string message, System.Action ok_callback)
    {
        Dialog(null, message, ok_callback, null, MHOUIDialog.Type.OK);
    }

    /// <summary>
    /// Passes the same action as both the OK and the cancel callback, so whichever one the dialog
    /// invokes runs it.
    /// </summary>
    public void ShowDialogForceOK(string message, System.Action callback)
    {
        Dialog(null, message, callback, callback, MHOUIDialog.Type.OK);
    }

    public GameObject ShowDialog(string message, System.Action ok_callback, System.Action cancel_callback, MHOUIDialog.Type type)
    {
        return Dialog(null, message, ok_callback, cancel_callback, type);
    }

    public GameObject ShowDialog(string msg_head, string message, System.Action ok_callback, System.Action cancel_callback, MHOUIDialog.Type type)
    {
        return Dialog(msg_head, message, ok_callback, cancel_callback, type);
    }

    public void ShowDialogError(string message)
    {
        ZENMEZOGame.GetInstance().ShowDialog(message);
    }

    /// <summary>
    /// Builds a new CanvasDialog from the prefab on each call and marks it DontDestroyOnLoad, so it
    /// stays across scene loads such as the one in SendToLogin. It then moves the selector focus to
    /// its OK button, found by path.
    /// </summary>
    GameObject Dialog(string msg_head, string message, System.Action ok_callback, System.Action cancel_callback, MHOUIDialog.Type type)
    {
        GameObject dialog = GameObject.Instantiate(Resources.Load("ZENMEZO/Prefabs/CanvasDialog"), Vector3.zero, Quaternion.identity) as GameObject;
        dialog.name = "CanvasDialog";
        GameObject.DontDestroyOnLoad(dialog);
        
        MHOUIDialog d = dialog.GetComponent<MHOUIDialog>();
        d.SetProperty(ok_callback, cancel_callback, type);
        d.ShowDialog(msg_head, message);

        ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("CanvasDialog/Background/Btn/OK"), 0.0f, 0.0f);

        return dialog;
    } // end of Dialog

    public GameObject ShowGameDialog(string msg_name, string message, System.Action ok_callback, System.Action cancel_callback, MHOUIGameDialog.Type type, MHOUIGameDialog.Mode mode)
    {
        return GameDialog(msg_name, message, ok_callback, cancel_callback, type, mode);
    }

    /// <summary>
    /// Unlike Dialog, this object is not marked DontDestroyOnLoad, so Unity removes it on the next
    /// scene load.
    /// </summary>
    GameObject GameDialog(string msg_name, string message, System.Action ok_callback, System.Action cancel_callback, MHOUIGameDialog.Type type, MHOUIGameDialog.Mode mode)
    {
        GameObject dialog = GameObject.Instantiate(Resources.Load("ZENMEZO/Prefabs/CanvasGameDialog"), Vector3.zero, Quaternion.identity) as GameObject;
        dialog.name = "CanvasGameDialog";

        MHOUIGameDialog d = dialog.GetComponent<MHOUIGameDialog>();
        d.SetProperty(ok_callback, cancel_callback, type, mode);
        d.ShowDialog(msg_name, message);

		return dialog;
    }

    public GameObject ShowSianDialog(string msg_name, string message, System.Action ok_callback, System.Action cancel_callback, MHOUISianDialog.Type type)
    {
        return SianDialog(msg_name, message, ok_callback, cancel_callback, type);
    }

    /// <summary>
    /// Also survives no scene load. A BET dialog additionally refreshes its bet value after it is
    /// shown.
    /// </summary>
    GameObject SianDialog(string msg_name, string message, System.Action ok_callback, System.Action cancel_callback, MHOUISianDialog.Type type)
    {
        GameObject dialog = GameObject.Instantiate(Resources.Load("ZENMEZO/Prefabs/CanvasSianDialog"), Vector3.zero, Quaternion.identity) as GameObject;
        dialog.name = "CanvasSianDialog";

        MHOUISianDialog d = dialog.GetComponent<MHOUISianDialog>();
        d.SetProperty(ok_callback, cancel_callback, type);
        d.ShowDialog(msg_name, message);

        if(type == MHOUISianDialog.Type.BET)
        {
            d.UpdateBetValue();
        }

        return dialog;
    }

    /// <summary>
    /// For one specific message, any object named LoadingChangeRoom is destroyed before the notice
    /// is shown.
    /// </summary>
    public void ShowNotify(string message)
    {
        if (message.Equals("ไม่พบห้องให้เปลี่ยนค่ะ"))
        {
            if (GameObject.Find("LoadingChangeRoom") != null)
            {
                GameObject.Destroy(GameObject.Find("LoadingChangeRoom").gameObject);
            }
        }
        MHOUINotifyMsg.DoNotify(message);
    }

    /// <summary>
    /// When the player is not authenticated, this call only starts authentication and does not open
    /// the leaderboard.
    /// </summary>
    public void ShowLeaderBoard()
    {
        if(GameSocial.IsAuthenticated())
        {
            GameSocial.ShowLeaderBoard("com.selderio.thaicheckers.highscore");
        }
        else
        {
            GameSocial.Authenticate(AuthenticateCallback);
        }
    }

    private void AuthenticateCallback(bool success)
    {

    }

    /// <summary>
    /// Resets only the news flag, so the news dialog can show again after SendToLogin or
    /// SendToOffline. All other state is kept.
    /// </summary>
    public void ClearData()
    {
        _AlreadyShowNews = false;
    } // end of ClearData

    #endregion

    #region PLAY

    /// <summary>
    /// Players for seat 0 and seat 1. The turn and colour helpers below look them up by that seat
    /// index.
    /// </summary>
    private ZENMEZOGamePlayer.GamePlayerData _P1;
    private ZENMEZOGamePlayer.GamePlayerData _P2;

    /// <summary>
    /// -1 means no seat, as IsNoSeat checks. Such a viewer with _BlackViewer set to 1 is treated as
    /// the first seat.
    /// </summary>
    private int _Seat = -1;
    private int _BlackViewer = 1;
    /// <summary>
    /// Seat index whose turn it is. StartGameBoard and DoUndo set it from the board colour.
    /// </summary>
    private int _Turn = -1;
    private int _StartColor = -1;
    private int _Step = 1;
    private int _GameRoundMax = -1;

    private bool _FullBoardTheme = false;

    private bool _UndoUsed = false;
    /// <summary>
    /// Number of consecutive NextTurn calls made with hos_move set. Any other move resets it to 0.
    /// </summary>
    private int _DrawCount = 0;
    private bool _GameUndoUsed = false;
    private bool _EnemyNoHos = false;
    private bool _ChangeTurn = false;
    private List<ZENMEZOMove> _MoveHistory;

    private int _UndoFree = 0;

    private bool _MakDropOnTile;
    private bool _MakCanDrag;
    private float _MakStartDrag;
    private bool _IsFoundMatching;
    private bool _IsGameEnding;
    public int _JoinRoomAcceptStep;
    private System.Action _CallbackRequestDialog;

    public ZENMEZOGamePlayer.GamePlayerData P1
    {
        get { return _P1; }
        set { _P1 = value; }
    }

    public ZENMEZOGamePlayer.GamePlayerData P2
    {
        get { return _P2; }
        set { _P2 = value; }
    }

    public int Seat
    {
        get { return _Seat; }
        set { _Seat = value; }
    }

    public bool IsNoSeat()
    {
        return _Seat == -1;
    } // end of IsNoSeat

    public int BlackViewer
    {
        get { return _BlackViewer; }
        set { _BlackViewer = value; }
    }

    /// <summary>
    /// For example, seat -1 with BlackViewer 1 returns true, seat -1 with BlackViewer 0 returns
    /// false, and seat 1 returns false.
    /// </summary>
    public bool IsFirstSeat()
    {
        return _Seat == 0 || (_Seat == -1 && _BlackViewer == 1); // Seat 0 or Seat view Black
    } // end of IsFirstSeat

    public bool FullBoardTheme
    {
        get { return _FullBoardTheme; }
        set { _FullBoardTheme = value; }
    }

    public int Turn
    {
        get { return _Turn; }
        set { _Turn = value; }
    }

    public int StartColor
    {
        get { return _StartColor; }
        set { _StartColor = value; }
    }

    public int Step
    {
        get { return _Step; }
        set { _Step = value; }
    }

    public int GameRoundMax
    {
        get { return _GameRoundMax; }
        set { _GameRoundMax = value; }
    }

    public bool UndoUsed
    {
        get { return _UndoUsed; }
        set { _UndoUsed = value; }
    }

    public int DrawCount
    {
        get { return _DrawCount; }
        set { _DrawCount = value; }
    }

    public bool GameUndoUsed
    {
        get { return _GameUndoUsed; }
        set { _GameUndoUsed = value; }
    }

    public bool EnemyNoHos
    {
        get { return _EnemyNoHos; }
        set { _EnemyNoHos = value; }
    }

    public bool ChangeTurn
    {
        get { return _ChangeTurn; }
        set { _ChangeTurn = value; }
    }

    public int UndoFree
    {
        get { return _UndoFree; }
        set { _UndoFree = value; }
    }

    public bool MakDropOnTile
    {
        get { return _MakDropOnTile; }
        set { _MakDropOnTile = value; }
    }

    public bool MakCanDrag
    {
        get { return _MakCanDrag; }
        set { _MakCanDrag = value; }
    }

    public float MakStartDrag
    {
        get { return _MakStartDrag; }
        set { _MakStartDrag = value; }
    }

    public bool IsFoundMatching
    {
        get { return _IsFoundMatching; }
        set { _IsFoundMatching = value; }
    }

    public bool IsGameEnding
    {
        get { return _IsGameEnding; }
        set { _IsGameEnding = value; }
    }

    public int JoinRoomAcceptStep
    {
        get { return _JoinRoomAcceptStep; }
        set { _JoinRoomAcceptStep = value; }
    }

    public System.Action CallbackRequestDialog
    {
        get { return _CallbackRequestDialog; }
        set { _CallbackRequestDialog = value; }
    }

    /// <summary>
    /// Seat and turn both use 0 for P1 and 1 for P2.
    /// </summary>
    public bool IsMyTurn()
    {
        return _Seat == _Turn;
    } // end of IsMyTurn

    public bool IsBotTurn()
    {
        // Turn 0 belongs to P1 and turn 1 to P2.
        return (_P1 != null && _P1.Bot && _Turn == 0) || (_P2 != null && _P2.Bot && _Turn == 1);
    }

    public bool IsPlayWithAI()
    {
        return (_P1 != null && _P1.Bot) || (_P2 != null && _P2.Bot);
    }

    /// <summary>
    /// Returns true when either player is missing. Otherwise it checks whether the player on the
    /// viewer's side, as chosen by IsFirstSeat, has Color 1.
    /// </summary>
    public bool IsPlayerPlayBlack()
    {
        if (_P1 == null || _P2 == null)
        {
            return true;
        } // end if

        return IsFirstSeat() ? (_P1.Color == 1) : (_P2.Color == 1);
    } // end of IsPlayerPlayBlack

    /// <summary>
    /// Has no null check, so the player on the side IsFirstSeat picks must be set.
    /// </summary>
    public bool IsBot()
    {
        return IsFirstSeat() ? _P1.Bot : _P2.Bot;
    } // end of IsBot

    public List<HistoryEntry> GetHistory()
    {
        return _History;
    }

    public List<ZENMEZOMove> GetMoveHistory()
    {
        return _MoveHistory;
    }

    /// <summary>
    /// Returns the destination of the last recorded move once the step is past 1. With _Step at 1
    /// or below the list is not read, so it may still be null then.
    /// </summary>
    public int GetLastMoveStep()
    {
        return _Step > 1 && _MoveHistory.Count > 0 ? _MoveHistory[_MoveHistory.Count - 1].Dst : 0;
    }

    /// <summary>
    /// Any seat other than 0 or 1, including -1, returns null.
    /// </summary>
    public ZENMEZOGamePlayer.GamePlayerData GetPlayerBySeat(int seat)
    {
        if (seat == 0)   return _P1;
        if (seat == 1)   return _P2;

        return null;
    }

    /// <summary>
    /// Keeps the low two bits of color, so 6 &amp; 3 gives 2. The result is seat 0 when that equals
    /// P1's colour and seat 1 otherwise, so P1 must be set.
    /// </summary>
    public int GetSeatFromColor(int color)
    {
        color = color & 3;
        return _P1.Color == color ? 0 : 1;
    }

    public ZENMEZOBoard current_board
    {
        get { return _Board; }
    }

    /// <summary>
    /// Stores the caller's list itself, not a copy, so trimming it in DoUndo also changes the
    /// caller's list. It also clears the board history and the game undo flag and sets _EnemyNoHos
    /// to true.
    /// </summary>
    public void StartGameBoard(List<ZENMEZOMove> move_history, int start_color, int step)
    {
        _StartColor = start_color;
        _MoveHistory = move_history;
        _Step = step;

        _Board = ZENMEZOBoard.LoadFromHistory(move_history, start_color);
        Turn = GetSeatFromColor(_Board.GetColor());
        _History.Clear();
        _GameUndoUsed = false;
        _EnemyNoHos = true;
    } // end of StartGameBoard

    /// <summary>
    /// Drops the moves from index onward; for example, 10 moves with index 6 leave moves 0–5, and
    /// an index above Count throws. It then rebuilds the board and turn from the trimmed list, and
    /// Undo pops one history entry to restore its draw count.
    /// </summary>
    public void DoUndo(int index)
    {
        // Going back to step 1 makes GetLastMoveStep return 0 until the step advances again.
        _Step = 1;
        _MoveHistory.RemoveRange(index, _MoveHistory.Count - index);

        _Board = ZENMEZOBoard.LoadFromHistory(_MoveHistory, _StartColor);
        Turn = GetSeatFromColor(_Board.GetColor());

        Undo();
    } // end of DoUndo

    /// <summary>
    /// Pushes the current board and draw count before replacing the board, so Undo can return to
    /// them. For example, DrawCount 2 with hos_move true stores 2 and leaves 3, while a normal move
    /// stores 2 and leaves 0.
    /// </summary>
    public void NextTurn(ZENMEZOBoard new_board, bool hos_move = false)
    {
        _UndoUsed = false;
        HistoryEntry ent = new HistoryEntry();
        ent.Board = _Board;
        ent.DrawCount = _DrawCount;

        if(!hos_move)
        {
            _DrawCount = 0;
        } // end of if
        else
        {
            _DrawCount++;
        } // end of else

        _History.Add(ent);
        _Board = new_board;
    } // end of NextTurn

    // undo stuffs

    public bool CanUndo()
    {
        if (_History.Count > 0)
        {
            return true;
        }

        return false;
    } // end of CanUndo

    /// <summary>
    /// Searches back from the newest entry for the first one CheckUndo accepts, then removes that
    /// entry and everything after it. CheckUndo returns true, so the search stops at i = 1 and
    /// exactly one entry goes: with 5 entries, DrawCount takes entry 4's value and 4 entries
    /// remain. _Board is not touched here, so DoUndo rebuilds it from the move list beforehand.
    /// </summary>
    public void Undo()
    {
        if (!CanUndo())
        {
            return;
        }
        _UndoUsed = true;
        _GameUndoUsed = true;

        int idx = _History.Count;
        int cnt = idx;
        for (int i = 1; i <= idx; i++)
        {
            if (CheckUndo(_History[idx - i].Board.GetColor()))
            {
                cnt = i;
                break;
            }
        } // end for

        // idx - cnt is the index of the entry that was found.
        _DrawCount = _History[idx - cnt].DrawCount;

        _History.RemoveRange(idx - cnt, cnt);

    } // end of Undo

    private bool CheckUndo(int color)
    {
        return true;
    } // end of CheckUndo

    /// <summary>
    /// Delegates to the native plugin and is static, so it needs no instance.
    /// </summary>
    public static bool IsTv()
    {
        return Pritaza.Native.IsTv();
    }

    // IAP Stuffs
    public void OnIAPReady()
    {
        // Once IAP reports ready, the ad switches are recomputed from the purchase state.
        UpdateGameAds();
    }

    /// <summary>
    /// The three ad controllers are enabled exactly when the product at index 1 of
    /// AppConfig.IAPNonConsumableProductsID is not purchased. When the shop UI is open, its no-ads
    /// button is refreshed as well.
    /// </summary>
    public void UpdateGameAds()
    {
        RemoteIAPController ctrl = RemoteIAPController.GetInstance();
        bool purchasedRemoveAdProduct = ctrl.IsPurchased(AppConfig.IAPNonConsumableProductsID[1]);
        AdMobBannerController.Enable = !purchasedRemoveAdProduct;
        AdMobInterstitialController.Enable = !purchasedRemoveAdProduct;
        VideoAndInterstitialController.Enable = !purchasedRemoveAdProduct;

        GameObject shopGameObject = GameObject.Find("UIShop");
        if(shopGameObject != null)
        {
            MHOUIShop uiShop = shopGameObject.GetComponent<MHOUIShop>();
            uiShop.ReloadNoAdsButton();
        }
    }

    #endregion
}
