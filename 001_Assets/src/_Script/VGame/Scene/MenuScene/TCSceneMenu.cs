/*
 * Runs the board game's main menu in its portrait scene ("TCMenu") and its landscape TV scene
 * ("TCMenuLandscape"). Awake fills the localized labels and chooses between the first-visit intro
 * and a quick return. Update maps the cancel button onto whichever popup is open and, in the
 * landscape scene, waits for a Button0 press from each joystick before starting a two-player game.
 * Button handlers build TCGame.PlayerData pairs, give them to TCGame and load a game scene chosen
 * through IsAndroidTV. Popups open and close through ShowPopup/HidePopup with the shared _Block
 * overlay. The _Swap flags on TCSwapBoards/TCSwapBoardsESC components are cleared while a popup is
 * open and set again when it closes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.IO;
using UnityEngine.EventSystems;

public class TCSceneMenu : MonoBehaviour
{
    [SerializeField]
    public GameObject _MainMenu;
    [SerializeField]
    public GameObject _Block;
    [SerializeField]
    public Canvas _CanvasContinue;
    [SerializeField]
    public GameObject _BTNAI;
    [SerializeField]
    public GameObject _BTNTWO;
    [SerializeField]
    public Canvas _CanvasRateUs;
    [SerializeField]
    public GameObject _MoreSettings;
    [SerializeField]
    public GameObject _BtnPlay;
    [SerializeField]
    public GameObject _TwoControl;
    [SerializeField]
    public GameObject _BtnTactic;
    [SerializeField]
    public GameObject _BtnOnline;
    [SerializeField]
    public Canvas _CanvasTutorial;
    /// <summary>
    /// Written only by SetMakTheme; ChangeMakTheme takes the applied theme from the "MakTheme"
    /// PlayerPrefs key instead.
    /// </summary>
    [SerializeField]
    public int _MakTheme;
    [SerializeField]
    public TCCapsTheme _Menu;
    [SerializeField]
    public TCCapsTheme _AiOption1;
    [SerializeField]
    public TCCapsTheme _AiOption2;
    [SerializeField]
    public TCThemeSetting _ThemeSetting;
    [SerializeField]
    public EventSystem _EventSystem;
    [SerializeField]
    public Text _Joy1Text;
    [SerializeField]
    public Text _Joy2Text;
    [SerializeField]
    public Toggle _Joy1Toggle;
    [SerializeField]
    public Toggle _Joy2Toggle;
    [SerializeField]
    public Canvas _CanvasConfirmBuyMak;
    [SerializeField]
    public Canvas _CanvasStampNotEnough;
    [SerializeField]
    public Canvas _CanvasFriendInLevel;
    [SerializeField]
    public GameObject _BuyChecker;
    [SerializeField]
    public Canvas _CanvasBuyStamp;
    [SerializeField]
    public Canvas _CanvasFriend;
    [SerializeField]
    public Canvas _CanvasAskInviteFriend;
    [SerializeField]
    public Canvas _CanvasLanguage;
    [SerializeField]
    public GameObject _StampDisplay;
    [SerializeField]
    public Canvas _CanvasInternetNotStable;
    [SerializeField]
    public GameObject _BuyPlus;
    [SerializeField]
    private Button _SettingsButtonBack;
    [SerializeField]
    private Button _SettingsButtonMore;
    [SerializeField]
    private Toggle _NumberToggle;
    [SerializeField]
    public GameObject _ButtonBuyInStampNotEnough;
    [SerializeField]
    public GameObject _IconFreeStampZENMEZO;
    [SerializeField]
    public Button _BtnBuyStamp;
    [SerializeField]
    public Text _TxtExit;
    [SerializeField]
    public Text _TxtContinue;
    [SerializeField]
    public Text _TxtRateUs;
    [SerializeField]
    public Text _TxtConfirmTrade;
    [SerializeField]
    public Text _TxtComfirmBuyStamp;
    [SerializeField]
    public Text _TxtFBFriendChooseAll;
    [SerializeField]
    public Text _TxtAskInviteFriend;
    [SerializeField]
    public Text _TxtBuyStampFinished;
    [SerializeField]
    public Text _TxtOneJoy;
    [SerializeField]
    public Text _TxtCheckInternet;
    [SerializeField]
    private GameObject _ButtonSelectMode;
    [SerializeField]
    private GameObject _ButtonRateUs;
    /// <summary>
    /// Gates the cancel button's return to mode selection in Update; the continue popup, the
    /// GotoMap swap and the language popup clear it while they are showing.
    /// </summary>
    [SerializeField]
    public bool _CanExit = true;
    /// <summary>
    /// Picks the save slot: true means ContinueCancel and LoadGame use "SaveGameAI", false means
    /// "SaveGamePlayer".
    /// </summary>
    private bool _IsAIMode = true;

    /// <summary>
    /// Kept in a field so NoticeSetup can unload it after the notice asset has been handled.
    /// </summary>
    private Pritaza.IBundleLoader _NoticeLoader;
    /// <summary>
    /// Tells LoadTV whether the two-player TV game resumes "SaveGamePlayer" (true, set by LoadGame)
    /// or starts fresh (false, set by FriendPlay).
    /// </summary>
    private bool _Load = false;
    /// <summary>
    /// Each ready flag is set once by its joystick's Button0 press in Update and is reset by
    /// ShowControllerSetting and CloseTvTwoPlayer.
    /// </summary>
    private bool _Joy1Ready = false;
    private bool _Joy2Ready = false;
    /// <summary>
    /// Update reads joystick presses only after JoyDetect sets this, 0.1 seconds after the
    /// controller screen opens; CloseTvTwoPlayer clears it.
    /// </summary>
    private bool _JoyDetectKey = false;
    private int _BuyMakIndex;
    /// <summary>
    /// Makes TCFBFriend.Init run once, on the first portrait frame where TCFBManager reports the
    /// friends as ready.
    /// </summary>
    private bool _IsFBFriendInit = false;
    /// <summary>
    /// Records that OnShowUILanguage cleared _CanExit itself, so SetHideUILanguage gives it back
    /// only in that case and leaves an already false _CanExit false.
    /// </summary>
    private bool _CanExitMod = false;
    /// <summary>
    /// Static, so it outlives scene reloads: only the first menu load in a run plays the intro, the
    /// welcome sound and the notice check.
    /// </summary>
    private static bool _IsShowNews = false;

    /// <summary>
    /// Read by ShowStampNotEnoughPopup on TV: false points the popup back at the unlock-level page,
    /// true at the BuyChecker page.
    /// </summary>
    public static bool BuyChecker = false;


    protected void Awake()
    {
       // On the first load the intro animation trigger, the welcome sound and the notice check
       // run. Later loads, such as returning from a game, show the menu at once.
       if(!_IsShowNews)
       {
            _IsShowNews = true;
            GetComponentInChildren<Animator>().SetTrigger("PlayOnStart");

            TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.WELCOME);

            NoticeCheckVersion();
       }
       else
       {
            // Skips the intro: the animator goes straight to On and the canvas group takes input
            // and raycasts, then WaitAnimation sets the focus.
            GetComponentInChildren<Animator>().SetBool("On", true);
            GetComponentInChildren<CanvasGroup>().interactable = true; 
            GetComponentInChildren<CanvasGroup>().blocksRaycasts = true;

            TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.WELCOME_BACK);
            StartCoroutine(WaitAnimation());
       }

       // Applies the saved piece theme to the three previews before the menu is seen.
       ChangeMakTheme();

       // Each label is filled only when its reference is assigned, so the component also works in
       // a scene that lacks some of these texts.
       if(_TxtExit != null) {
           _TxtExit.text = TCLangDB.Text("exit1");
       }

       if(_TxtContinue != null) {
           _TxtContinue.text = TCLangDB.Text("continue1");
       }
            
       if(_TxtRateUs != null) {
           _TxtRateUs.text = TCLangDB.Text("5star");
       }

       if(_TxtConfirmTrade != null) {
           _TxtConfirmTrade.text = TCLangDB.Text("makBuyConfirm");
       }

       if(_TxtComfirmBuyStamp != null) {
           _TxtComfirmBuyStamp.text = TCLangDB.Text("StampNotEnoughBuy");
       }

       if(_TxtFBFriendChooseAll != null) {
           _TxtFBFriendChooseAll.text = TCLangDB.Text("select_all");
       }

       if(_TxtAskInviteFriend != null) {
           _TxtAskInviteFriend.text = TCLangDB.Text("invite_friend3");
       }

       if(_TxtBuyStampFinished != null) {
           _TxtBuyStampFinished.text = TCLangDB.Text("buyStampFinished");
       }

       if(_Joy1Text != null) {
           _Joy1Text.text = TCLangDB.Text("joyPlay1");
       }

       if(_Joy2Text != null) {
           _Joy2Text.text = TCLangDB.Text("joyPlay2");
       }

       if(_TxtOneJoy != null) {
           _TxtOneJoy.text = TCLangDB.Text("joyPlay3");
       }

       if(_TxtCheckInternet != null) {
           _TxtCheckInternet.text = TCLangDB.Text("internet_connection");
       }

       // Once OnlinePlay has recorded the external app launch, the free-stamp icon stays hidden on
       // every later load.
       if(PlayerPrefs.GetInt("ZENMEZO_DOWNLOADED", 0) == 1)
       {
           _IconFreeStampZENMEZO.SetActive(false);
       }

       // The buy-stamp button starts non-interactable, and the mode-select and rate-us buttons
       // start hidden.
       _BtnBuyStamp.interactable = false;
       _ButtonSelectMode.SetActive(false);
       _ButtonRateUs.SetActive(false);

       // While "FirstInitializedNewVersion" is 0, old data is backed up. A Facebook user has the
       // score reset first, and the backup and score update run in the reset callback, so they
       // follow the reset. When the flag is non-zero, a logged-in user only gets a score update.
       if(PlayerPrefs.GetInt("FirstInitializedNewVersion", 0) == 0)
       {
            if(Facebook.Unity.FB.IsLoggedIn)
            {
                TCScore.GetInstance().ResetScore(() => {
                    CollectedData.GetInstance().BackupOldData();
                    
                    TCScore.GetInstance().Updatescore();
                    
                });
            }
            else
            {
                CollectedData.GetInstance().BackupOldData();
            }
       }
       else if(Facebook.Unity.FB.IsLoggedIn)
       {
           TCScore.GetInstance().Updatescore();
       }
   }

    IEnumerator WaitAnimation()
    {
        // Skipped when GotoMap is 1; Awake runs before Start clears the flag, and Start then swaps
        // to the map board instead of the main buttons.
        if(PlayerPrefs.GetInt("GotoMap", 0) != 1)
		{
            // After 0.65 seconds the tactic button gets the focus, and on TV it also gets the
            // cursor.
            yield return new WaitForSeconds(0.65f);

            TCHelper.SetFirstSelected(_BtnTactic);

            if(TCGame.IsTv())
            {
                _BtnTactic.GetComponent<TCCursorHandler>().SetCursor();
            }
		}
    }

    protected void Start()
    {
        // Loads the game-social profile picture only when the user is not logged in to Facebook,
        // is authenticated, has no picture cached in P1ImgGS and has a non-empty image URL.
        if(!Facebook.Unity.FB.IsLoggedIn && Pritaza.GameSocial.IsAuthenticated() && TCGame.GetInstance().P1ImgGS == null && Pritaza.GameSocial.user != null && !string.IsNullOrEmpty(Pritaza.GameSocial.user.image_url))
        {
            TCGame.GetInstance().LoadUserImage(Pritaza.GameSocial.user.image_url);
        }

        VideoAdsController videoAdControl = VideoAdsController.GetInstance();

        // The stamp display is handed over only when a video ad controller exists.
        if(videoAdControl != null)
        {
            videoAdControl.SetStampDisplay(this._StampDisplay);
        }

        // Only the portrait scene schedules WaitForUserReady.
        if (SceneManager.GetActiveScene().name.Equals("TCMenu"))
        {
            StartCoroutine(WaitForUserReady());
        }

        // GotoMap is a one-shot request: it is cleared at once so the next load shows the main
        // menu. The main menu then swaps to its next board, and cancel-exit is blocked.
        if(PlayerPrefs.GetInt("GotoMap", 0) == 1)
		{
			PlayerPrefs.SetInt("GotoMap", 0);
			_MainMenu.GetComponent<TCSwapBoards>()._Swap = true;
           	_MainMenu.GetComponent<TCSwapBoards>().Swap();
			_CanExit = false;
		}
    }

    IEnumerator WaitForUserReady()
    {
        // Waits 10 seconds before setting the game user and server id.
        yield return new WaitForSeconds(10);
        TCGame.GetInstance().SetGameUserAndServerId();
    }

    protected void Update()
    {
		// Each cancel check below is separate and runs every frame, so one press acts on every
		// condition that holds in that frame. Leaving for mode selection needs the main menu
		// animator's On state and _CanExit.
		if(Global.GetInstance().IsPressedCancelButton() && _MainMenu.GetComponent<Animator>().GetBool("On") && _CanExit)
        {
            BackToModeSelection();
        }

        // Closing the rate-us or tutorial popup turns More Settings' ESC swap back on through
        // CanSwap, 0.3 seconds later.
        if(Global.GetInstance().IsPressedCancelButton() && _CanvasRateUs.isActiveAndEnabled)
        {
            TCHelper.ClearSelected();
            HidePopup(_CanvasRateUs);
            StartCoroutine(CanSwap(_MoreSettings));
        }

        if(Global.GetInstance().IsPressedCancelButton() && _CanvasTutorial.isActiveAndEnabled)
        {
            TCHelper.ClearSelected();
            HidePopup(_CanvasTutorial);
            StartCoroutine(CanSwap(_MoreSettings));
        }

        // The continue popup gives cancel-exit back at once, with no delayed swap.
        if(Global.GetInstance().IsPressedCancelButton() && _CanvasContinue.isActiveAndEnabled)
        {
            TCHelper.ClearSelected();
            HidePopup(_CanvasContinue);
            _CanExit = true;
        }

        // Null checks let scenes leave out any of these optional canvases.
        if(_CanvasConfirmBuyMak != null && Global.GetInstance().IsPressedCancelButton() && _CanvasConfirmBuyMak.isActiveAndEnabled)
        {
            TCHelper.ClearSelected();
            HidePopup(_CanvasConfirmBuyMak);
            StartCoroutine(CanSwap(_BuyChecker));
        }

        if(_CanvasLanguage != null && Global.GetInstance().IsPressedCancelButton() && _CanvasLanguage.isActiveAndEnabled)
        {
            // Hides the language popup, then broadcasts BCOnRestore 0.3 seconds later to undo the
            // BCOnIgnore sent by OnShowUILanguage.
            SetHideUILanguage(_CanvasLanguage);
                                
            StartCoroutine(TCHelper.Dothing(0.3f, () => {
                TCHelper.BroadcastAll("BCOnRestore");
            }));
        }

        if(_CanvasStampNotEnough != null && Global.GetInstance().IsPressedCancelButton() && _CanvasStampNotEnough.isActiveAndEnabled)
        {
            TCHelper.ClearSelected();
            HidePopup(_CanvasStampNotEnough);
            StartCoroutine(CanSwap(_BuyChecker));
        }

        if(_CanvasBuyStamp != null && Global.GetInstance().IsPressedCancelButton() && _CanvasBuyStamp.isActiveAndEnabled)
        {
            TCHelper.ClearSelected();
            
            // Off TV the buy-stamp popup closes through TCBuyStampDisplay's own exit; on TV the
            // canvas is hidden directly. Both paths then turn BuyChecker's ESC swap back on with
            // no delay.
            if(!TCGame.IsTv())
            {
                _StampDisplay.GetComponent<TCBuyStampDisplay>().ExitBuyStampPopup();
            }
            else
            {
                ExitBuyStamp();
            }

            _BuyChecker.GetComponent<TCSwapBoardsESC>()._Swap = true;
        }

        if(_CanvasAskInviteFriend != null && Global.GetInstance().IsPressedCancelButton() && _CanvasAskInviteFriend.isActiveAndEnabled)
        {
            // Shares HideBuyMakPopup, which plays the back sound and turns BuyChecker's swap back
            // on.
            HideBuyMakPopup(_CanvasAskInviteFriend);
        }

        // The friend list counts as open by its first child's animator "On" bool, not by whether
        // the canvas is active, matching how InviteFriendPopup opens it.
        if(_CanvasFriend != null && Global.GetInstance().IsPressedCancelButton() && _CanvasFriend.transform.GetChild(0).GetComponent<Animator>().GetBool("On"))
        {
            InviteFriendExit();
        }

        if(_CanvasFriendInLevel != null && Global.GetInstance().IsPressedCancelButton() && _CanvasFriendInLevel.isActiveAndEnabled)
        {
            SetHideFriendInLevel();

            // The level page is looked up by name each time, since the component holds no
            // reference to it.
            StartCoroutine(CanSwap(GameObject.Find("TacticSelectLevel")));
        }

        if(_CanvasInternetNotStable != null && Global.GetInstance().IsPressedCancelButton() && _CanvasInternetNotStable.isActiveAndEnabled)
        {
            HidePopup(_CanvasInternetNotStable);

            StartCoroutine(CanSwap(_BuyChecker));
        }

        // In the landscape scene the two toggles mirror the ready flags every frame.
        if(SceneManager.GetActiveScene().name.Equals("TCMenuLandscape"))
        {
            _Joy1Toggle.isOn = _Joy1Ready;
            _Joy2Toggle.isOn = _Joy2Ready;

            // Presses count only while the "TwoControl" object is selected and detection is armed.
            // For example, joystick 1 then joystick 2 pressing Button0 sets both flags, and
            // LoadTVTwoPlayer(true) starts the game.
            if(_EventSystem.currentSelectedGameObject != null && 
				_EventSystem.currentSelectedGameObject.name.Equals("TwoControl") && 
				_JoyDetectKey)
			{
                if(!_Joy1Ready && Input.GetKeyDown(KeyCode.Joystick1Button0))
                {
                    _Joy1Ready = true;
                }

                if(!_Joy2Ready && Input.GetKeyDown(KeyCode.Joystick2Button0))
                {
                    _Joy2Ready = true;
                }

                if(_Joy1Ready && _Joy2Ready)
                {
                    LoadTVTwoPlayer(true);
                }
            }

            // The label is swapped only while it still shows the "play" text, so each ready change
            // rewrites it once.
            if(_Joy1Ready && _Joy1Text.text.Equals(TCLangDB.Text("joyPlay1")))
            {
                _Joy1Text.text = TCLangDB.Text("joyReady1");
            }

            if(_Joy2Ready && _Joy2Text.text.Equals(TCLangDB.Text("joyPlay2")))
            {
                _Joy2Text.text = TCLangDB.Text("joyReady2");
            }
        }
        else
        {
            // In the portrait scene the friend list is set up once, as soon as the Facebook friend
            // data is ready.
            if(TCFBManager._IsFBFriendReady && !_IsFBFriendInit)
            {
                _CanvasFriend.GetComponent<TCFBFriend>().Init();
                _IsFBFriendInit = true;
            }
        }
    }

    public void ShowOrHideBuyPlus()
    {
        // Does nothing when _BuyPlus is unassigned; otherwise the button shows only when the
        // remote IAP controller exists and reports ready.
        if(this._BuyPlus != null)
        {
            RemoteIAPController remoteIAPController = RemoteIAPController.GetInstance();

            if(remoteIAPController != null && remoteIAPController.IsReady())
            {
                this._BuyPlus.SetActive(true);
            }
            else
            {
                this._BuyPlus.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Sets up a two-human game with sides 1 and 2. In the TV scene the controller setup opens with
    /// _Load false for a new game; otherwise "TCGame" loads at once.
    /// </summary>
    private void FriendPlay()
    {
        TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.CLICK);

        TCGame.PlayerData P1 = new TCGame.PlayerData(TCGame.PlayerType.PLAYER, TCLangDB.Text("player") + " 1", 1, Resources.Load<Sprite>("TC/_ui/_player/user1"));
        TCGame.PlayerData P2 = new TCGame.PlayerData(TCGame.PlayerType.PLAYER, TCLangDB.Text("player") + " 2", 2, Resources.Load<Sprite>("TC/_ui/_player/user2"));
        TCGame.GetInstance().NewGameBoard(P1, P2);
        
        if(IsAndroidTV())
        {
            _Load = false;
            ShowControllerSetting();
        }
        else
        {
            SceneManager.LoadScene("TCGame");
        }
    }

    public void OnlinePlay()
    {
        TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.CLICK);

        // When the companion app is installed it is launched. The first launch only sets the
        // download flag, hides the free-stamp icon and grants 30 points through UpdatePoint. The
        // analytics event label records whether the app was installed.
        if(Pritaza.Native.IsAppInstalled("com.selderio.makhosonline"))
        {
            Pritaza.Native.Launch("com.selderio.makhosonline");
            
            if(PlayerPrefs.GetInt("ZENMEZO_DOWNLOADED", 0) == 0)
            {
                PlayerPrefs.SetInt("ZENMEZO_DOWNLOADED", 1);

                _IconFreeStampZENMEZO.SetActive(false);

                TCGame.GetInstance().UpdatePoint(30, true);
            }

            Pritaza.Tracker tracker = GATrackerController.GetTracker();

            if(tracker != null)
            {
                tracker.SendEvent("ButtonOnline", "Installed", string.Empty, 0);
            }
        }
        else
        {
            // Without the app, the install link opens and a "NotInstall" event is sent when a
            // tracker exists.
            Application.OpenURL("https://go.onelink.me/ONELINK_ID?pid=Ingame_TC&c=20170503_install");

            Pritaza.Tracker tracker = GATrackerController.GetTracker();

            if(tracker != null)
            {
                tracker.SendEvent("ButtonOnline", "NotInstall", string.Empty, 0);
            }
        }
    }

    public void TacticPlay()
    {
        ChangeMakTheme();

        // Marks the coming game as tactic mode before any level data is read.
        PlayerPrefs.SetInt("TacticMode", 1);

        // TacticCurrentLevel is an absolute level number; each difficulty has its own base
        // (beginner 0, advanced 1000, expert 2000), and levelUnlock minus the base gives the level
        // within that difficulty.
        int levelUnlock = PlayerPrefs.GetInt("TacticCurrentLevel", 1);

        int startLevel = 0;
        GameObject selectedDifficulty = null;

        TCNewStageNotification optionMode = GameObject.Find("Options_mode").GetComponent<TCNewStageNotification>();

        if(PlayerPrefs.GetString("TacticDifficulty") == "beginner") {
            startLevel = 0;
            selectedDifficulty = GameObject.Find("MapScrollRect/Beginner");

            if(optionMode != null) {
                // Beginner: past level 50, the first play of a level marks it as played and calls
                // ReducePoint(1), so a replay costs nothing more.
                if(levelUnlock > 50) {
                    if(TCHelper.GetPlayed(levelUnlock) == 0) {
                        TCHelper.SetPlayed(levelUnlock);

                        optionMode.GetComponent<TCNewStageNotification>().ReducePoint(1);
                    }   
                }
            }
        } else if(PlayerPrefs.GetString("TacticDifficulty") == "advanced") {
            startLevel = 1000;
            selectedDifficulty = GameObject.Find("MapScrollRect/Advanced");

            if(optionMode != null) {
                // Advanced counts from base 1000. For example, levelUnlock 1025 gives 25, which is
                // over 20, so an unplayed level is marked and ReducePoint(2) runs.
                if(levelUnlock - startLevel > 20) {
                    if(TCHelper.GetPlayed(levelUnlock) == 0) {
                        TCHelper.SetPlayed(levelUnlock);
                        
                        optionMode.GetComponent<TCNewStageNotification>().ReducePoint(2);
                    }
                }
            }
        } else if(PlayerPrefs.GetString("TacticDifficulty") == "expert") {
            startLevel = 2000;
            selectedDifficulty = GameObject.Find("MapScrollRect/Expert");

            if(optionMode != null) {
                // Expert counts from base 2000 with a threshold of 10, and calls ReducePoint(3).
                if(levelUnlock - startLevel > 10) {
                    if(TCHelper.GetPlayed(levelUnlock) == 0) {
                        TCHelper.SetPlayed(levelUnlock);

                        optionMode.GetComponent<TCNewStageNotification>().ReducePoint(3);
                    }
                }
            }
        }

        // When the level status is 0, no game starts. On TV the level is saved as
        // TacticUnlockLevel and the difficulty's map board is swapped in, with _Swap held true
        // only around the Swap call.
        if(TCGame.GetInstance().GetLevelStatus(levelUnlock) == 0)
        {
            if(TCGame.IsTv())
            {
                PlayerPrefs.SetInt("TacticUnlockLevel", levelUnlock);
                TCGame.GetInstance().SelectingTacticLevel = false;

                selectedDifficulty.GetComponent<TCSwapBoards>()._Swap = true;
                selectedDifficulty.GetComponent<TCSwapBoards>().Swap();
                selectedDifficulty.GetComponent<TCSwapBoards>()._Swap = false;
            }
        }
        else
        {
            // The level's AI is stored in "AILevel" and set as SelectedAIData before the board is
            // built.
            int aiLevel = TCTacticDB.GetAI(levelUnlock);
            PlayerPrefs.SetInt("AILevel", aiLevel);

            TCGame.GetInstance().SelectedAIData = AIDB.GetAI(aiLevel);

            TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.CLICK);

            TCGame.PlayerData player1 = new TCGame.PlayerData(TCGame.PlayerType.PLAYER, TCLangDB.Text("player"), 1, Resources.Load<Sprite>("TC/_ui/_player/user1"));
            // The AI label is the localized tactic-mode text plus the level within its difficulty.
            // For example, advanced level 1025 is shown as 25.
            TCGame.PlayerData player2 = new TCGame.PlayerData(TCGame.PlayerType.AI, TCLangDB.Text("tactic_mode") + (levelUnlock - startLevel), 2, Resources.Load<Sprite>(AIDB.GetImageProfile(aiLevel)));

            TCGame.GetInstance().NewTacticGameBoard(player1, player2, levelUnlock);
            
            // The TV scene uses the landscape game scene and clears _Load.
            if(IsAndroidTV())
            {
                _Load = false;
                SceneManager.LoadScene("TCGameLandscape");
            }
            else
            {
                SceneManager.LoadScene("TCGame");
            }
        }
    }

    public void StartGame()
    {
        PlayerPrefs.SetInt("TacticMode", 0);

        // "Checker" chooses the sides. With 0 the human takes side 1 and the AI side 2; any other
        // value swaps them. "AILevel" defaults to 2.
        int checkMode = PlayerPrefs.GetInt("Checker", 0);
        int aiLevel = PlayerPrefs.GetInt("AILevel", 2);

        TCGame.GetInstance().SelectedAIData = AIDB.GetAI(aiLevel);

        TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.CLICK);

        TCGame.PlayerData player1 = new TCGame.PlayerData(TCGame.PlayerType.PLAYER, TCLangDB.Text("player"), (checkMode == 0 ? 1:2), Resources.Load<Sprite>("TC/_ui/_player/user1"));
        TCGame.PlayerData player2 = new TCGame.PlayerData(TCGame.PlayerType.AI, TCLangDB.Text(AIDB.GetName(aiLevel)), (checkMode == 0 ? 2:1),Resources.Load<Sprite>(AIDB.GetImageProfile(aiLevel)));

        TCGame.GetInstance().NewGameBoard(player1, player2);
        
        if(IsAndroidTV())
        {
            SceneManager.LoadScene("TCGameLandscape");
        }
        else
        {
            SceneManager.LoadScene("TCGame");
        }
    }

    public void ShowPopup(Canvas canvasPopup)
    {
        TCHelper.ShowPopup(canvasPopup, _Block);
    }

    public void HidePopup(Canvas canvasPopup)
    {
        TCHelper.HidePopup(canvasPopup, _Block);
    }

    public void BackToModeSelection()
    {
        // Clears the game choice in both PlayerPrefs and Global, and sets portrait orientation
        // before the selection scene loads.
        PlayerPrefs.SetInt("GameSelected", 0);
        Global.GetInstance().GameSelected = Global.ActiveGame.NONE;

        if(Screen.orientation != ScreenOrientation.Portrait)
        {
            Screen.orientation = ScreenOrientation.Portrait;
        }

        SceneManager.LoadScene("TCGameSelect");
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    public void ContinueAI()
	{
        PlayerPrefs.SetInt("TacticMode", 0);

        // Without a "SaveGameAI" key nothing happens here. With one, the AI button's swap is
        // turned off, the continue popup asks whether to resume, and cancel-exit stays blocked
        // until the popup closes.
        if(PlayerPrefs.HasKey("SaveGameAI"))
		{
			_BTNAI.GetComponent<TCSwapBoards>()._Swap = false;

			_IsAIMode = true;
			ShowPopup(_CanvasContinue);
			_CanExit = false;
		}
	}

	public void ContinuePlayer()
	{
        PlayerPrefs.SetInt("TacticMode", 0);
        
        // Without a "SaveGamePlayer" key a new two-player game starts at once through FriendPlay.
        if(PlayerPrefs.HasKey("SaveGamePlayer"))
		{
            if(SceneManager.GetActiveScene().name.Equals("TCMenuLandscape"))
            {
                _BTNTWO.GetComponent<TCSwapBoards>()._Swap = false;
            }

			_IsAIMode = false;
			ShowPopup(_CanvasContinue);
			_CanExit = false;
		}
		else
		{
            FriendPlay();
		}
	}

	public void ContinueCancel()
	{
		// Cancel deletes the save in the active slot and goes on to a new game. In AI mode the AI
		// board swaps in and the play button gets the focus. In two-player mode the landscape
		// scene shows the controller board; the portrait scene starts FriendPlay.
		if(_IsAIMode)
		{
			TCGame.GetInstance().ClearSaveGame("SaveGameAI");
			HidePopup(_CanvasContinue);
			_BTNAI.GetComponent<TCSwapBoards>()._Swap = true;
			_BTNAI.GetComponent<TCSwapBoards>().Swap();

            TCHelper.SetFirstSelected(this._BtnPlay);
		}
		else
		{
			TCGame.GetInstance().ClearSaveGame("SaveGamePlayer");
			HidePopup(_CanvasContinue);

            if(SceneManager.GetActiveScene().name.Equals("TCMenuLandscape"))
            {
                _BTNTWO.GetComponent<TCSwapBoards>()._Swap = true;
                _BTNTWO.GetComponent<TCSwapBoards>().Swap();

                TCHelper.SetFirstSelected(_TwoControl);
            }
            else
            {
                FriendPlay();
            }
        }
	}

    public void LoadGame()
    {
        // On TV an AI save resumes in "TCGameLandscape". A two-player save sets _Load and goes
        // through controller setup, and LoadTV resumes it in "TCGameLandscape2" once both
        // joysticks are ready.
        if(IsAndroidTV())
        {
            _CanvasContinue.GetComponent<TCPopupSelected>().SetChangeScene(true);

            if(_IsAIMode)
            {
                TCGame.GetInstance().LoadGame("SaveGameAI", "TCGameLandscape");
            }
            else
            {
                _Load = true;
                ShowControllerSetting();
            }
        }
        else
        {
            if(_IsAIMode)
            {
                TCGame.GetInstance().LoadGame("SaveGameAI", "TCGame");
            }
            else
            {
                TCGame.GetInstance().LoadGame("SaveGamePlayer", "TCGame");
            }
        }
    }

    public void StartLoadImage(string url)
    {
        StartCoroutine("LoadImage", url);
    }

    IEnumerator LoadImage(string url)
    {
        WWW wwwImg = new WWW(url);
        yield return wwwImg;
     
        // Only a finished download with no error sets P1ImgGS, as a sprite of the whole texture
        // with a centred pivot, and refreshes player 1's data; a failure leaves both unchanged.
        if (wwwImg.isDone && string.IsNullOrEmpty(wwwImg.error))
        {
            TCGame.GetInstance().P1ImgGS = Sprite.Create(wwwImg.texture, new Rect(0, 0, wwwImg.texture.width, wwwImg.texture.height), new Vector2(0.5f, 0.5f));
            TCGame.GetInstance().UpdateP1Data();
        }
    }

	public void RateUs()
	{
		TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.CLICK);

        TCHelper.RateUs();
		
		TCHelper.ClearSelected();
		HidePopup(_CanvasRateUs);
	}

	public void ShowMoreSettingsPopup(Canvas canvas)
	{
		TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.CLICK);
		// More Settings' ESC swap stays off while its popup is open; HideMoreSettingsPopup and
		// SendEmail turn it back on.
		_MoreSettings.GetComponent<TCSwapBoardsESC>()._Swap = false;
		ShowPopup(canvas);
	}

	public void MoreSettingsRateUs()
	{
		ShowMoreSettingsPopup(_CanvasRateUs);
	}

	public void HideMoreSettingsPopup(Canvas canvas)
	{
		TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.CLICK_BACK);

		TCHelper.ClearSelected();
		HidePopup(canvas);
		_MoreSettings.GetComponent<TCSwapBoardsESC>()._Swap = true;
	}

	public void SendEmail()
    {
		TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.CLICK);
		
		TCHelper.ClearSelected();
		// The rate-us popup closes and More Settings' swap comes back before the email is started.
		HidePopup(_CanvasRateUs);
		_MoreSettings.GetComponent<TCSwapBoardsESC>()._Swap = true;
		TCHelper.SendEmail();
    }

	IEnumerator CanSwap(GameObject page)
	{
	    // Waits 0.3 seconds before turning on the page's ESC swap; the page must carry a
	    // TCSwapBoardsESC.
	    yield return new WaitForSeconds(0.3f);
		page.GetComponent<TCSwapBoardsESC>()._Swap = true;
	}

	public bool IsAndroidTV()
	{
        // Every scene other than "TCMenu", including "TCMenuLandscape", counts as TV here.
        if (SceneManager.GetActiveScene().name.Equals("TCMenu"))
		{
			return false;
		}

		return true;
	}

    private void NoticeCheckVersion()
    {     
        // The notice address ends with the localized "version" text, so each language gets its own
        // notice.
        Pritaza.NoticeManager.Setup("https://cdn.boardgames.example/thaicheckers/notice_tc_" + TCLangDB.Text("version"));
        Pritaza.NoticeManager.Show();
    }

    void ShowNotice(string version)
    {
        TCBundle bundle = new TCBundle();
        // Loads the bundle from the news folder for that version; OnBundleInitFinish receives the
        // result.
        bundle.Init(OnBundleInitFinish, "https://cdn.boardgames.example/thaicheckers/news/" + version + "/");
    }

    private void OnBundleInitFinish(TCBundle bundle)
    {
        // The portrait scene loads the "notice" prefab and other scenes "notice_tv".
        bool tv = (SceneManager.GetActiveScene().name.Equals("TCMenu")) ? false : true;

        System.Action<TCBundle, GameObject> OnLoadFinish = (bd, obj) => {
            if(obj != null)
            {
    			// The scene is checked again when the load finishes, so a notice that arrives
    			// after the player has left the menu is not instantiated. On TV the clone's panel
    			// button gets the focus.
    			if (SceneManager.GetActiveScene().name.Equals("TCMenu") || SceneManager.GetActiveScene().name.Equals("TCMenuLandscape"))
                {
                    Instantiate(obj);

                    if(tv)
                    {
                        TCHelper.SetFirstSelected(GameObject.Find("notice_tv(Clone)/Panel/Button").gameObject);
                    }
                }
            }
        };

        if(!tv)
        {
            bundle.LoadObject<GameObject>("news", "notice", null, OnLoadFinish);
        }
        else
        {
            bundle.LoadObject<GameObject>("news", "notice_tv", null, OnLoadFinish);
        }
    }

    /// <summary>
    /// Bundle setup progress is ignored. The notice asset is loaded only when the loader reports
    /// ready, instantiated under the same scene check, and the loader is unloaded afterwards.
    /// </summary>
    private IEnumerator NoticeSetup(string version, bool tv) {
        string notice_name = null;

        if(!tv)
        {
            _NoticeLoader = new Pritaza.RemoteBundleLoader("https://cdn.boardgames.example/thaicheckers/news/" + version);
            notice_name = "notice.prefab";
        }
        else
        {
            _NoticeLoader = new Pritaza.RemoteBundleLoader("https://cdn.boardgames.example/thaicheckers/news/" + version);
            notice_name = "notice_tv.prefab";
        }
        yield return _NoticeLoader.Setup((progress, current_step, total_step, name) => {
        }, null);

        if (_NoticeLoader.IsReady())
		{
            yield return _NoticeLoader.LoadMainAsset("notice", notice_name, typeof(Object), (asset) => {
                if(asset != null)
                {
                    if (SceneManager.GetActiveScene().name.Equals("TCMenu") || SceneManager.GetActiveScene().name.Equals("TCMenuLandscape"))
                    {
                        Instantiate(asset);

                        if(tv)
                        {
                            TCHelper.SetFirstSelected(GameObject.Find("notice_tv(Clone)/Panel/Button").gameObject);
                        }
                    }
                }
            });

            _NoticeLoader.Unload(false);
        }
    }

    public void SetMakTheme(int theme)
    {
        this._MakTheme = theme;
    }

    public void ChangeMakTheme()
    {
       // The theme index from PlayerPrefs, 0 when missing, is put on TCGame before the three
       // previews refresh.
       TCGame.GetInstance().MakThemeIdx = PlayerPrefs.GetInt("MakTheme", 0);
       _Menu.ChangeMak();
       _AiOption1.ChangeMak();
       _AiOption2.ChangeMak();
    }

    public void ShowControllerSetting()
    {
        // Replaces the continue popup with the two-player control board, focuses it, resets both
        // labels, flags and toggles, and arms joystick detection after 0.1 seconds.
        HidePopup(_CanvasContinue);

        _BTNTWO.GetComponent<TCSwapBoards>()._Swap = true;
        _BTNTWO.GetComponent<TCSwapBoards>().Swap();
        
        TCHelper.SetFirstSelected(_TwoControl);

        _Joy1Text.text = TCLangDB.Text("joyPlay1");
        _Joy2Text.text = TCLangDB.Text("joyPlay2");

        _Joy1Ready = false;
        _Joy2Ready = false;

        _Joy1Toggle.isOn = _Joy1Ready;
        _Joy2Toggle.isOn = _Joy2Ready;

        StartCoroutine(JoyDetect());
    }

    public void LoadTVTwoPlayer(bool two_joy)
    {
        // Records whether two controllers are used before the scene loads.
        TCGame.GetInstance().UseTwoControl = two_joy;
        StartCoroutine(LoadTV());
    }

    IEnumerator LoadTV()
    {   
        // After 0.1 seconds a fresh two-human board is built; _Load then picks between resuming
        // "SaveGamePlayer" and a new "TCGameLandscape2" game.
        yield return new WaitForSeconds(0.1f);
        TCGame.PlayerData P1 = new TCGame.PlayerData(TCGame.PlayerType.PLAYER, TCLangDB.Text("player") + " 1", 1, Resources.Load<Sprite>("TC/_ui/_player/user1"));
        TCGame.PlayerData P2 = new TCGame.PlayerData(TCGame.PlayerType.PLAYER, TCLangDB.Text("player") + " 2", 2, Resources.Load<Sprite>("TC/_ui/_player/user2"));
        TCGame.GetInstance().NewGameBoard(P1, P2);
        if(_Load)
        {
            TCGame.GetInstance().LoadGame("SaveGamePlayer","TCGameLandscape2");
        }
        else
        {
            SceneManager.LoadScene("TCGameLandscape2");
        }
    }

    public void CloseTvTwoPlayer()
    {
        // Leaves controller setup with the labels, flags and toggles reset and detection disarmed,
        // so a later ShowControllerSetting starts clean.
        HidePopup(_CanvasContinue);
        _Joy1Text.text = TCLangDB.Text("joyPlay1");
        _Joy2Text.text = TCLangDB.Text("joyPlay2");

        _Joy1Ready = false;
        _Joy2Ready = false;
        _Joy1Toggle.isOn = _Joy1Ready;
        _Joy2Toggle.isOn = _Joy2Ready;
        _JoyDetectKey = false;
    }

    IEnumerator JoyDetect()
    {
        yield return new WaitForSeconds(0.1f);
        _JoyDetectKey = true;
    }

    public void ConfirmBuyMak(int index)
    {
        // Keeps the index for GetBuyMakIndex, sets up the confirm popup with it and turns
        // BuyChecker's swap off while the popup is open.
        this._BuyMakIndex = index;

        _CanvasConfirmBuyMak.GetComponent<TCConfirmBuyMak>().Init(index);

        _BuyChecker.GetComponent<TCSwapBoardsESC>()._Swap = false;

        ShowPopup(_CanvasConfirmBuyMak);
    }

    public int GetBuyMakIndex()
    {
        return this._BuyMakIndex;
    }

    public void HideBuyMakPopup(Canvas canvas)
    {
        TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.CLICK_BACK);

        TCHelper.ClearSelected();
        HidePopup(canvas);
        _BuyChecker.GetComponent<TCSwapBoardsESC>()._Swap = true;
    }

    public void ShowBuyStampPopup()
    {

    }

    /// <summary>
    /// On TV the popup is told which page it belongs to and which scroll view to disable. The
    /// unlock-level page also has its unlock button point at the popup's buy button.
    /// </summary>
    public void ShowStampNotEnoughPopup()
    {
        ShowPopup(_CanvasStampNotEnough);

        if(TCGame.IsTv())
        {
            TCPopupSelected popupSelector = _CanvasStampNotEnough.GetComponent<TCPopupSelected>();

            if(!BuyChecker)
            {
                popupSelector._Main = GameObject.Find("UnlockLevel");
                popupSelector._SelectedDisable = GameObject.Find("TacticSelectLevel/LevelOption/MapScrollRect");
                GameObject.Find("UnlockLevel/ButtonUnlock").GetComponent<TCSwapBoards>()._Selected = _ButtonBuyInStampNotEnough;
            }
            else
            {
                popupSelector._Main = GameObject.Find("BuyChecker");
                popupSelector._SelectedDisable = GameObject.Find("BuyChecker/ScrollRect");
            }
        }
    }

    public void HideStampNotEnoughPopup()
    {
        TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.CLICK_BACK);

        HidePopup(_CanvasStampNotEnough);
    }

    public void ShowFriendInLevelPopup()
    {
        ShowPopup(_CanvasFriendInLevel);
        
        // The level page's ESC swap stays off while this popup is open.
        GameObject.Find("TacticSelectLevel").GetComponent<TCSwapBoardsESC>()._Swap = false;
    }
    
    public void HideFriendInLevel()
    {
        // Closing here turns the level page's swap on at once; the cancel path in Update waits 0.3
        // seconds through CanSwap.
        SetHideFriendInLevel();
        
        GameObject.Find("TacticSelectLevel").GetComponent<TCSwapBoardsESC>()._Swap = true;
    }
    
    private void SetHideFriendInLevel()
    {
        TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.CLICK_BACK);

        HidePopup(_CanvasFriendInLevel);
    }

    public void InviteFriendPopup()
    {
        TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.CLICK_BACK);

        // Without internet the ask popup is swapped for the connection warning. When Facebook is
        // not initialized or not logged in, a login starts and the popup stays. The friend list
        // opens only when friends are ready and TCHelper allows an invite now; otherwise nothing
        // changes.
        if(!TCHelper.IsInternetConnect())
        {
            HidePopup(_CanvasAskInviteFriend);
            ShowPopup(_CanvasInternetNotStable);
        }
        else if(!Facebook.Unity.FB.IsInitialized || !Facebook.Unity.FB.IsLoggedIn)
        {
            TCGame.GetInstance().GetFBManager().CallFBLogin();
        }
        else if(TCFBManager._IsFBFriendReady && TCHelper.IsFBFriendInviteTime())
        {
            HidePopup(_CanvasAskInviteFriend);
            _CanvasFriend.transform.GetChild(0).GetComponent<Animator>().SetBool("On", true);
            _CanvasFriend.GetComponent<TCFBFriend>().ResetAndUpdate();
            
            TCHelper.ShowBlock(_Block);
        }
    }

    public void InviteFriendExit()
    {
        // Closes the friend list by its animator, hides the block and turns BuyChecker's swap back
        // on.
        _CanvasFriend.transform.GetChild(0).GetComponent<Animator>().SetBool("On", false);
        TCHelper.HideBlock(_Block);
        _BuyChecker.GetComponent<TCSwapBoardsESC>()._Swap = true;
    }

    public void ExitBuyStamp()
    {
        HidePopup(_CanvasBuyStamp);
    }

    public void OnShowUILanguage(Canvas canvas)
    {
        // Blocks cancel-exit while the language popup is open, and remembers through _CanExitMod
        // that it did so.
        if(this._CanExit)
        {
            this._CanExit = false;
            this._CanExitMod = true;
        }

        TCHelper.ShowPopup(canvas, _Block);
        // BCOnIgnore goes to every object; hiding the popup sends BCOnRestore to undo it.
        TCHelper.BroadcastAll("BCOnIgnore");
    }

    public void OnHideUILanguage(Canvas canvas)
    {
        SetHideUILanguage(canvas);
        TCHelper.BroadcastAll("BCOnRestore");
    }

    public void ChangeLang(string lang)
    {
        TCLangDB.ChangeLang(lang);
    }

    private void SetHideUILanguage(Canvas canvas)
    {
        if(this._CanExitMod)
        {
            this._CanExit = true;
            this._CanExitMod = false;
        }

        TCHelper.HidePopup(canvas, _Block);
    }

    public void HitLogo()
    {
        TCGame.GetInstance().HitLogo();
    }
}
