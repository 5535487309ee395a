/*
 * Runs the in-game screen of a checkers-style board game: it sizes the board and player panels
 * from the screen size, starts play, and reacts to the end of a match. Normal matches against the
 * AI or another player lead to win, lose and draw handling with sounds, achievements and counters
 * kept in PlayerPrefs. Tactic levels lead to star scoring, level unlocking, stamp rewards and
 * piece rewards. Popups go through ShowPopup and HidePopup, which pause and resume the shared game
 * clock and track how many popups are open. Several actions first show an ad through
 * VideoAndInterstitialController and then load a scene from its callback.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using Pritaza;
using UnityEngine.Advertisements;
using System;
using Facebook.Unity;

/// <summary>
/// Expected on the root UI object: Init reads this object's RectTransform size as the screen size,
/// and TCAITalk, TCPlayerPoints and TCBoardScript are looked up on this object or its fields.
/// </summary>
public class TCSceneGame : MonoBehaviour
{
    /// <summary>
    /// Popup shown when a normal match ends; its text is set to the win, lose or draw string before
    /// or after the popup opens.
    /// </summary>
    [SerializeField] public Canvas _CanvasEndgame;
    [SerializeField] public Text _EndgameText;

    /// <summary>
    /// Briefing popup shown before a tactic level starts, with the level number within its tier and
    /// the win or draw condition.
    /// </summary>
    [SerializeField] public Canvas _CanvasTacticDialog;
    [SerializeField] public Text _TacticDialogLevelText;
    [SerializeField] public Text _TacticDialogConditionText;

    /// <summary>
    /// Result panels for a tactic level; the stamp texts and image on the complete panel are
    /// switched depending on whether the level's reward was already given.
    /// </summary>
    [SerializeField] public Canvas _CanvasTacticEndComplete;
    [SerializeField] public Canvas _CanvasTacticEndIncomplete;
    [SerializeField] public Canvas _CanvasRecieveMak;
    [SerializeField] public Text _TacticEndCompleteText;
    [SerializeField] public Text _TacticEndGetStampText;
    [SerializeField] public Text _TacticEndGetStampPoint;
    [SerializeField] public Text _TacticEndAlreadyGetStampText;
    [SerializeField] public Text _TacticEndIncompleteText;
    [SerializeField] public Text _TacticMakNameText;
    [SerializeField] public Image _StampReceiveImage;
    [SerializeField] public GameObject _TacticEndCompleteBtnNext;

    [SerializeField] public GameObject _EndGameBtnHome;
    [SerializeField] public GameObject _EndGameBtnRestart;
    [SerializeField] public GameObject _EndGameBtnShare;

    /// <summary>
    /// Only the two-player end screen uses these: the one matching the winner is activated and the
    /// other hidden, and DrawGame hides both.
    /// </summary>
    [SerializeField] public GameObject _MakBlack;
    [SerializeField] public GameObject _MakWhite;
    [SerializeField] public GameObject _AITime;
    [SerializeField] public GameObject _HintTime;
    [SerializeField] public GameObject _Board;
    [SerializeField] public GameObject _Mak;
    [SerializeField] public GameObject _P1;
    [SerializeField] public GameObject _P2;
    /// <summary>
    /// The world positions of these two objects mark where each player's captured pieces go; Init
    /// passes them to the board together with a size.
    /// </summary>
    [SerializeField] public GameObject _P1Die;
    [SerializeField] public GameObject _P2Die;
    [SerializeField] public GameObject _TurnStatus;
    /// <summary>
    /// Full-screen blocker under popups; when it is active in the hierarchy, the back key will not
    /// open the settings popup.
    /// </summary>
    [SerializeField] public GameObject _BlocksInteract;
    [SerializeField] public Canvas _CanvasSettings;
    [SerializeField] public GameObject _TableTop;
    [SerializeField] public GameObject _TableBottom;
    [SerializeField] public Canvas _CanvasRateUs;
    [SerializeField] public GameObject _Banner;
    [SerializeField] public EventSystem _EventSystem;
    [SerializeField] public GameObject _UndoButton;
    [SerializeField] public GameObject _EditButton;
    /// <summary>
    /// Selection highlight used on TV; ShowPopup hides it whenever a popup opens on TV.
    /// </summary>
    [SerializeField] public GameObject _HilightTV;
    [SerializeField] public GameObject _HintSrc;
    [SerializeField] public GameObject _HintDst;
    [SerializeField] public GameObject _RenderCamera;
    [SerializeField] public RectTransform _Screen1;
    [SerializeField] public RectTransform _Screen2;
    [SerializeField] public GameObject _TutorialButton;
    [SerializeField] public GameObject _Tutorials;
    [SerializeField] public GameObject _HintButton;
    [SerializeField] public Canvas _CanvasBuyStamp;
    [SerializeField] public Canvas _CanvasAskInviteFriend;
    [SerializeField] public Canvas _CanvasEdit;
    [SerializeField] public Canvas _CanvasFriend;
    [SerializeField] public Text _TxtCountUndo;
    [SerializeField] public Text _TxtCountHint;
    [SerializeField] public GameObject _StampDisplay;
    [SerializeField] public Canvas _CanvasInternetNotStable;
    [SerializeField] public Sprite _BtnShareSprite;

    /// <summary>
    /// Animator whose "On" bool slides the piece reward panel in and out.
    /// </summary>
    [SerializeField] public Animator _AnimatorRecieveMakPanel;
    [SerializeField] public GameObject _P1Board;
    [SerializeField] public GameObject _P2Board;
    [SerializeField] public Sprite _BoardRegular;
    [SerializeField] public Sprite _P1BoardTacticMode;
    [SerializeField] public Sprite _P2BoardTacticMode;
    /// <summary>
    /// Stars on the tactic complete panel, revealed with delays by SetStar or at once by
    /// ShowAllStar.
    /// </summary>
    [SerializeField] public GameObject _Star1;
    [SerializeField] public GameObject _Star2;
    [SerializeField] public GameObject _Star3;
    [SerializeField] public GameObject _TacticStat;
    /// <summary>
    /// Live star display during a tactic level, kept in step with the turn count by
    /// UpdateTacticStat.
    /// </summary>
    [SerializeField] public GameObject _TacticStar1;
    [SerializeField] public GameObject _TacticStar2;
    [SerializeField] public GameObject _TacticStar3;
    [SerializeField] public Text _TacTicStatText;

    [SerializeField] public Text _TxtRateUs;
    [SerializeField] public Text _TxtAskInviteFriend;
    [SerializeField] public Text _TxtFBFriendChooseAll;
    [SerializeField] public Text _TxtCheckInternet;

    /// <summary>
    /// Set once the friend list has been built, so Update calls TCFBFriend.Init only one time after
    /// TCFBManager reports the friends are ready.
    /// </summary>
    private bool _IsFBFriendInit = false;
    /// <summary>
    /// Popup counter: ShowPopup and AskInviteFriend raise it, HidePopup, InviteFriendExit and the
    /// back key on the friend panel lower it. OnApplicationFocus opens settings on focus loss only
    /// while it is zero or less.
    /// </summary>
    private int _ShowPopupCount = 0;
    /// <summary>
    /// Allows one share attempt per scene load; ShareFacebook sets it before checking the
    /// connection, so an offline tap also uses up the attempt.
    /// </summary>
    private bool _IsAlreadyShareFB = false;

    protected void Awake()
    {
        // Stops the screen from dimming during play; ExitScene and the beginner branch of
        // GoToNextLevel put back the system setting when leaving.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        TCGame.GetInstance().GetSoundManager().ChangeBGMPlay();
        TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.PLAY_PHASE_START);

        // Each label may be missing in some scene layouts, so each is set only when assigned,
        // using localized text looked up by key.
        if (_TxtRateUs != null)
        {
            _TxtRateUs.text = TCLangDB.Text("5star");
        }
        if (_TxtAskInviteFriend != null)
        {
            _TxtAskInviteFriend.text = TCLangDB.Text("invite_friend3");
        }
        if (_TxtFBFriendChooseAll != null)
        {
            _TxtFBFriendChooseAll.text = TCLangDB.Text("select_all");
        }
        if (_TxtCheckInternet != null)
        {
            _TxtCheckInternet.text = TCLangDB.Text("internet_connection");
        }
    }

    protected void Start()
    {
        // Init has to come first: it sizes the board and calls the board's Init before this method
        // reads TurnCount or DoStartGame calls StartGame.
        Init();
        // A TacticMode value of 1 means a tactic level is loaded; any other value, including a
        // missing key, gives a normal match.
        if (PlayerPrefs.GetInt("TacticMode", 0) == 1)
        {
            _P1Board.GetComponent<Image>().sprite = _P1BoardTacticMode;
            _P2Board.GetComponent<Image>().sprite = _P2BoardTacticMode;
            // The briefing is not opened on top of a settings popup that is already active.
            if (!_CanvasSettings.isActiveAndEnabled)
            {
                ShowTacticDialog();
            }
            // The live turn and star counter starts from the board's turn count as it stands after
            // Init.
            UpdateTacticStat(_Board.GetComponent<TCBoardScript>().TurnCount());
        }
        else
        {
            _P1Board.GetComponent<Image>().sprite = _BoardRegular;
            _P2Board.GetComponent<Image>().sprite = _BoardRegular;
            // Normal matches start the board at once; on the tactic path the board is not started
            // here.
            DoStartGame();
        }
    }

    private void Init()
    {
        // Screen size comes from this object's RectTransform sizeDelta, so all later sizes are in
        // this canvas's units.
        float sc_width = this.transform.GetComponent<RectTransform>().sizeDelta.x;
        float sc_height = this.transform.GetComponent<RectTransform>().sizeDelta.y;

        // In this scene the board takes only part of the width: 1920 wide becomes about 834.8
        // before the cell size is worked out.
        if (SceneManager.GetActiveScene().name.Equals("TCGameLandscape2"))
        {
            sc_width /= 2.3f;
        }

        // Cells are whole units so eight of them fill the board exactly: 1080 wide gives
        // floor(1080 / 8) = 135 and a 1080 square board; the Landscape2 example above gives
        // floor(104.35) = 104.
        int pixel = Mathf.FloorToInt(sc_width / 8);
        if (SceneManager.GetActiveScene().name.Equals("TCGameLandscape"))
        {
            // In this landscape scene the height limits the board instead: 1080 high gives 135 per
            // cell.
            pixel = Mathf.FloorToInt(sc_height / 8);
        }
        // Space left above and below the board, split in two: a 1080 x 1920 screen with 135 cells
        // leaves (1920 - 1080) / 2 = 420 on each side. The portrait scene uses it for the table
        // strips and player panels.
        float height = (sc_height - (pixel * 8)) / 2;

        // The board, the piece layer and the hint markers all use the same cell size, so pieces
        // and markers line up with the grid cells.
        _Board.GetComponent<RectTransform>().sizeDelta = new Vector2(pixel * 8, pixel * 8);
        _Board.GetComponent<GridLayoutGroup>().cellSize = new Vector2(pixel, pixel);

        _Mak.GetComponent<RectTransform>().sizeDelta = new Vector2(pixel * 8, pixel * 8);

        _HintSrc.GetComponent<RectTransform>().sizeDelta = new Vector2(pixel, pixel);
        _HintDst.GetComponent<RectTransform>().sizeDelta = new Vector2(pixel, pixel);

        if (!SceneManager.GetActiveScene().name.Equals("TCGame"))
        {
            // The portrait scene leaves the highlight at its own size; the other scenes size it to
            // one cell.
            _HilightTV.GetComponent<RectTransform>().sizeDelta = new Vector2(pixel, pixel);
        }

        if (SceneManager.GetActiveScene().name.Equals("TCGame"))
        {
            _TableTop.GetComponent<RectTransform>().sizeDelta = new Vector2(0, height);
            _TableBottom.GetComponent<RectTransform>().sizeDelta = new Vector2(0, height);

            // On screens narrower than this width-to-height ratio the tutorial, hint and edit
            // buttons move to fixed spots; 1080 x 1920 gives 0.5625, which is below it.
            if (sc_width / sc_height < 0.5859375f)
            {
                _TutorialButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(-5, -110);
                _HintButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(5, 110);
                _EditButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(105, 210);
            }

            if (this.GetComponent<TCAITalk>() != null)
            {
                // The AI speech bubble's holder is two thirds of the table strip high (420 gives
                // 280); its width and x offset come from TCHelper.MaxRatio with the screen size.
                this.GetComponent<TCAITalk>()._AITalk.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(TCHelper.MaxRatio(540, 400, sc_width, sc_height), height * 2 / 3);
                this.GetComponent<TCAITalk>()._AITalk.transform.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(TCHelper.MaxRatio(100, 180, sc_width, sc_height), -5);
            }

            _P1.GetComponent<RectTransform>().sizeDelta = new Vector2(0, height);
            _P2.GetComponent<RectTransform>().sizeDelta = new Vector2(0, height);
            // The avatar is three quarters of the strip height: floor(420 * 3 / 4) = 315.
            _P1.GetComponent<TCPlayerLayout>().SetimgSize(Mathf.FloorToInt(height * 3 / 4));
            _P2.GetComponent<TCPlayerLayout>().SetimgSize(Mathf.FloorToInt(height * 3 / 4));

            _P1.GetComponent<TCPlayerLayout>().SetTextYPos(TCHelper.MaxRatio(10, 21, sc_width, sc_height));
            _P2.GetComponent<TCPlayerLayout>().SetTextYPos(TCHelper.MaxRatio(10, 21, sc_width, sc_height));
            _P1.GetComponent<TCPlayerLayout>().SetTimeYPos(TCHelper.MaxRatio(-28, -48, sc_width, sc_height));
            _P2.GetComponent<TCPlayerLayout>().SetTimeYPos(TCHelper.MaxRatio(-28, -48, sc_width, sc_height));
        }

        // Text size is set in every scene, just before Init fills each panel from TCGame's P1 and
        // P2 data.
        _P1.GetComponent<TCPlayerLayout>().SettextSize(TCHelper.MaxRatio(33, 50, sc_width, sc_height));
        _P2.GetComponent<TCPlayerLayout>().SettextSize(TCHelper.MaxRatio(33, 50, sc_width, sc_height));
        _P1.GetComponent<TCPlayerLayout>().Init(TCGame.GetInstance().P1);
        _P2.GetComponent<TCPlayerLayout>().Init(TCGame.GetInstance().P2);

        // In the portrait scene a two-player match turns P2's panel with SetRotation and shows the
        // edit button.
        if (SceneManager.GetActiveScene().name.Equals("TCGame") && TCGame.GetInstance().IsPlayWithPlayer())
        {
            _P2.GetComponent<TCPlayerLayout>().SetRotation();
            _EditButton.SetActive(true);
        }

        if (_Board.GetComponent<TCBoardScript>() != null)
        {
            // The board gets its cell size and capture areas before its own Init.
            _Board.GetComponent<TCBoardScript>().SetPixel(pixel);

            // Capture area size is half the P1 die rect in portrait, 0.44 of it in TCGameLandscape
            // and a fixed 1.8 x 0.6 in TCGameLandscape2; both players get the same size and differ
            // only by position.
            Vector2 die_size = new Vector2(_P1Die.GetComponent<RectTransform>().rect.width * 0.5f, _P1Die.GetComponent<RectTransform>().rect.height * 0.5f);
            if (SceneManager.GetActiveScene().name.Equals("TCGameLandscape"))
            {
                die_size = new Vector2(_P1Die.GetComponent<RectTransform>().rect.width * 0.44f, _P1Die.GetComponent<RectTransform>().rect.height * 0.44f);
            }
            if (SceneManager.GetActiveScene().name.Equals("TCGameLandscape2"))
            {
                die_size = new Vector2(1.8f, 0.6f);
            }

            _Board.GetComponent<TCBoardScript>().SetDieArea(_P1Die.transform.position, _P2Die.transform.position, die_size);

            _Board.GetComponent<TCBoardScript>().Init(_EventSystem);
        }

        // Clears a pause that a popup or the end of a previous match may have left set.
        TCGame.GetInstance().IsTimePaused = false;

        // The undo and hint count badges are filled here only when UndoFree is 1, the same value
        // that makes UndoButton charge points.
        if (TCGame.GetInstance().UndoFree == 1)
        {
            CountUndo();
            CountHint();
        }

        // Hints are hidden in portrait two-player matches and at expert tactic difficulty.
        if (TCGame.GetInstance().IsPlayWithPlayer())
        {
            if (SceneManager.GetActiveScene().name.Equals("TCGame"))
            {
                _HintButton.SetActive(false);
            }
        }

        if (PlayerPrefs.GetString("TacticDifficulty") == "expert")
        {
            _HintButton.SetActive(false);
        }
        // The video ads controller gets the stamp display when an instance exists.
        VideoAdsController videoAdsController = VideoAdsController.GetInstance();
        if(videoAdsController != null)
        {
            videoAdsController.SetStampDisplay(_StampDisplay);
        }
    }

    /// <summary>
    /// Starts the board when it has a TCBoardScript; Start calls this directly only for normal
    /// matches.
    /// </summary>
    public void DoStartGame()
    {
        TCBoardScript board_script = _Board.GetComponent<TCBoardScript>();
        if (board_script != null)
        {
            _Board.GetComponent<TCBoardScript>().StartGame();
        }
    }

    protected void Update()
    {
        // Handling of the back or cancel input, split into two branches by scene and control type.
        if (Global.GetInstance().IsPressedCancelButton())
        {
            // The portrait scene, and the landscape scenes when ControlTypeValue is JOY, take the
            // fuller branch; other landscape input takes the shorter branch below, which skips the
            // tactic panels in its settings check and does not handle the edit, invite or friend
            // popups.
            if (SceneManager.GetActiveScene().name.Equals("TCGame")
                || (SceneManager.GetActiveScene().name.Equals("TCGameLandscape") && TCGame.GetInstance().ControlTypeValue == TCGame.ControlType.JOY)
                || (SceneManager.GetActiveScene().name.Equals("TCGameLandscape2") && TCGame.GetInstance().ControlTypeValue == TCGame.ControlType.JOY))
            {
                // Settings works as a toggle: back closes it when open; otherwise it opens only
                // when no end or tactic panel is showing, the blocker is inactive and, in
                // landscape scenes, the board reports the game has started. The edit popup closes
                // only when neither settings branch ran.
                if (_CanvasSettings.isActiveAndEnabled)
                {
                    HidePopup(_CanvasSettings);
                }
                else if ((!_CanvasEndgame.isActiveAndEnabled && !_CanvasTacticEndComplete.isActiveAndEnabled
                    && !_CanvasTacticEndIncomplete.isActiveAndEnabled && !_CanvasTacticDialog.isActiveAndEnabled
                    && !_CanvasSettings.isActiveAndEnabled && !(_BlocksInteract.activeInHierarchy))
                    && ((!SceneManager.GetActiveScene().name.Equals("TCGameLandscape") && !SceneManager.GetActiveScene().name.Equals("TCGameLandscape2"))
                    || _Board.GetComponent<TCBoardScript>().GetGameStart()))
                {
                    ShowPopup(_CanvasSettings);
                }
                else if (_CanvasEdit.isActiveAndEnabled)
                {
                    HidePopup(_CanvasEdit);
                }

                // Any open tutorial page is closed; IndexTutorialOn returns -1 when no page has
                // its Animator "On" bool set.
                if (TCGame.GetInstance()._TutorialState > 0 && IndexTutorialOn() >= 0)
                {
                    GameObject tutorial = _Tutorials.GetComponent<TCTutorialHandler>()._Tutorials[IndexTutorialOn()];
                    _Tutorials.GetComponent<TCTutorialHandler>().ExitTutorial(tutorial);
                }

                // Back on the tactic briefing or on either tactic result panel leaves for the map
                // through ShowAdsMap, which may play an ad first.
                if (_CanvasTacticDialog != null && _CanvasTacticDialog.isActiveAndEnabled)
                {
                    ShowAdsMap(_CanvasTacticDialog);
                }
                // Back on the piece reward panel slides it out and opens the level complete panel.
                if (_CanvasRecieveMak != null && _CanvasRecieveMak.isActiveAndEnabled)
                {
                    HideReceiveMak();
                }
                if (_CanvasTacticEndComplete != null && _CanvasTacticEndComplete.isActiveAndEnabled)
                {
                    ShowAdsMap(_CanvasTacticEndComplete);
                }
                if (_CanvasTacticEndIncomplete != null && _CanvasTacticEndIncomplete.isActiveAndEnabled)
                {
                    ShowAdsMap(_CanvasTacticEndIncomplete);
                }
                // The buy-stamp popup closes through its display component on non-TV devices and
                // through ExitBuyStamp, which calls HidePopup, on TV.
                if (_CanvasBuyStamp != null && _CanvasBuyStamp.isActiveAndEnabled)
                {
                    if (!TCGame.IsTv())
                    {
                        _StampDisplay.GetComponent<TCBuyStampDisplay>().ExitBuyStampPopup();
                    }
                    else
                    {
                        ExitBuyStamp();
                    }
                }
                if (_CanvasAskInviteFriend != null && _CanvasAskInviteFriend.isActiveAndEnabled)
                {
                    HidePopup(_CanvasAskInviteFriend);
                }
                // The friend panel is driven by the "On" bool of its first child's Animator rather
                // than by ShowPopup, so closing it undoes AskInviteFriend's count and blocker by
                // hand.
                if (_CanvasFriend != null)
                {
                    if (_CanvasFriend.transform.GetChild(0).GetComponent<Animator>().GetBool("On"))
                    {
                        _CanvasFriend.transform.GetChild(0).GetComponent<Animator>().SetBool("On", false);

                        _ShowPopupCount--;
                        HideBlock();
                    }
                }
                if (_CanvasInternetNotStable != null && _CanvasInternetNotStable.isActiveAndEnabled)
                {
                    // HideInternetNotStable keeps the blocker and pause when an end or tactic
                    // panel is still showing underneath.
                    HideInternetNotStable();
                }
            }
            else
            {
                if (_CanvasSettings.isActiveAndEnabled)
                {
                    HidePopup(_CanvasSettings);
                }
                else if (!_CanvasEndgame.isActiveAndEnabled
                    && !_CanvasSettings.isActiveAndEnabled && !(_BlocksInteract.activeInHierarchy)
                    && ((!SceneManager.GetActiveScene().name.Equals("TCGameLandscape"))
                    || _Board.GetComponent<TCBoardScript>().GetGameStart()))
                {
                    ShowPopup(_CanvasSettings);
                }

                if (TCGame.GetInstance()._TutorialState > 0 && IndexTutorialOn() >= 0)
                {
                    GameObject tutorial = _Tutorials.GetComponent<TCTutorialHandler>()._Tutorials[IndexTutorialOn()];
                    _Tutorials.GetComponent<TCTutorialHandler>().ExitTutorial(tutorial);
                }

                if (_CanvasTacticDialog != null && _CanvasTacticDialog.isActiveAndEnabled)
                {
                    ShowAdsMap(_CanvasTacticDialog);
                }
                if (_CanvasRecieveMak != null && _CanvasRecieveMak.isActiveAndEnabled)
                {
                    HideReceiveMak();
                }
                if (_CanvasTacticEndComplete != null && _CanvasTacticEndComplete.isActiveAndEnabled)
                {
                    ShowAdsMap(_CanvasTacticEndComplete);
                }
                if (_CanvasTacticEndIncomplete != null && _CanvasTacticEndIncomplete.isActiveAndEnabled)
                {
                    ShowAdsMap(_CanvasTacticEndIncomplete);
                }
                if (_CanvasBuyStamp != null && _CanvasBuyStamp.isActiveAndEnabled)
                {
                    if (!TCGame.IsTv())
                    {
                        _StampDisplay.GetComponent<TCBuyStampDisplay>().ExitBuyStampPopup();
                    }
                    else
                    {
                        ExitBuyStamp();
                    }
                }
                if (_CanvasInternetNotStable != null && _CanvasInternetNotStable.isActiveAndEnabled)
                {
                    HidePopup(_CanvasInternetNotStable);
                }
            }
        }

        // Puts the tutorial button back on any frame it is inactive while the tutorial state is
        // above zero outside tactic mode.
        if (_TutorialButton != null && PlayerPrefs.GetInt("TacticMode") != 1 && TCGame.GetInstance()._TutorialState > 0 && !_TutorialButton.activeInHierarchy)
        {
            _TutorialButton.SetActive(true);
        }

        // Builds the friend list once, on the first frame after TCFBManager's static ready flag
        // turns true.
        if (TCFBManager._IsFBFriendReady && !_IsFBFriendInit)
        {
            _CanvasFriend.GetComponent<TCFBFriend>().Init();
            _IsFBFriendInit = true;
        }

        // IsUpdatePoint is a shared flag set on TCGame; this method refreshes both badges and the
        // point display once, then clears it so the refresh does not repeat every frame.
        if (TCGame.GetInstance().IsUpdatePoint)
        {
            CountUndo();
            CountHint();
            this.GetComponent<TCPlayerPoints>().SetPoint();
            TCGame.GetInstance().IsUpdatePoint = false;
        }
    }

    /// <summary>
    /// On focus loss with no popup counted as open, settings opens, which also pauses the clock. A
    /// match is then saved only if the board has not ended and the move history is not empty: AI
    /// matches outside tactic mode go to "SaveGameAI", two-player matches to "SaveGamePlayer", and
    /// tactic levels are not saved.
    /// </summary>
    protected void OnApplicationFocus(bool focusStatus)
    {
        if (!focusStatus && _ShowPopupCount <= 0)
        {
            ShowPopup(_CanvasSettings);
        }
        if (_Board.GetComponent<TCBoardScript>() != null && _Board.GetComponent<TCBoardScript>().GetEndGame())
        {
            return;
        }
        if (TCGame.GetInstance().GetHistory().Count == 0)
        {
            return;
        }
        if (!focusStatus)
        {
            if (TCGame.GetInstance().IsPlayWithAI() && PlayerPrefs.GetInt("TacticMode") != 1)
            {
                TCGame.GetInstance().SaveGame("SaveGameAI");
            }
            else if (TCGame.GetInstance().IsPlayWithPlayer())
            {
                TCGame.GetInstance().SaveGame("SaveGamePlayer");
            }
        }
    }

    /// <summary>
    /// When UndoFree is 1 and the match is against the AI, an undo costs AIDB.GetPointUndo for the
    /// stored AILevel (default 2). If CheckUsePoint allows it, UpdatePoint charges the cost and the
    /// undo goes ahead; if not, the buy-stamp popup or the internet warning may open and the undo
    /// is skipped. In all other cases the undo is free.
    /// </summary>
    public void UndoButton()
    {
        if (TCGame.GetInstance().UndoFree == 1 && !TCGame.GetInstance().IsPlayWithPlayer())
        {
            int AILevelValue = PlayerPrefs.GetInt("AILevel", 2);
            if (TCGame.GetInstance().CheckUsePoint(AIDB.GetPointUndo(AILevelValue)))
            {
                TCGame.GetInstance().UpdatePoint(AIDB.GetPointUndo(AILevelValue), true);
            }
            else
            {
                if (_CanvasBuyStamp != null)
                {
                    if (SceneManager.GetActiveScene().name.Equals("TCGame"))
                    {
                        TCGame.GetInstance().SetGameUserAndServerId();
                        TCGame.GetInstance().ButtonVideoReadyEnable(_StampDisplay);

                        RemoteIAPController remoteIAPController = RemoteIAPController.GetInstance();

                        // The buy popup opens only when the remote IAP controller is ready and its
                        // product details have loaded; otherwise the player sees the internet
                        // warning.
                        if (remoteIAPController.IsReady() && remoteIAPController.IsMakhosProductDetailsReady())
                        {
                            ShowPopup(_CanvasBuyStamp);
                            // BuyStamp is reset to false each time the buy popup opens from here.
                            TCGame.GetInstance().BuyStamp = false;
                            if (!TCGame.IsTv())
                            {
                                _StampDisplay.GetComponent<TCBuyStampDisplay>().TweenDisplayStamp();
                            }
                            else
                            {
                                _StampDisplay.GetComponent<TCBuyStampDisplayTV>().Init();
                            }
                        }
                        else
                        {
                            ShowPopup(_CanvasInternetNotStable);
                        }
                    }
                }
                return;
            }
        }
        // After the undo an analytics event is sent, labelled "Two Player" or "AI Level :"
        // followed by the level, when a tracker exists.
        _Board.GetComponent<TCBoardScript>().Undo();

        //Tracker
        String gameStatus = "Two Player";
        if (!TCGame.GetInstance().IsPlayWithPlayer())
        {
            gameStatus = "AI Level :" + PlayerPrefs.GetInt("AILevel", 2);
        }
        Tracker tracker = GATrackerController.GetTracker();
        if (tracker != null)
        {
            tracker.SendEvent("GamePlay", "Undo", gameStatus, 0);
        }
    }

    /// <summary>
    /// Unlike undo, a hint is always priced by AIDB.GetPointHint for the stored AILevel, with no
    /// UndoFree or mode check. On success the board shows the hint and an analytics event is sent
    /// in the same way as for undo.
    /// </summary>
    public void HintButton()
    {
        int AILevelValue = PlayerPrefs.GetInt("AILevel", 2);
        if (TCGame.GetInstance().CheckUsePoint(AIDB.GetPointHint(AILevelValue)))
        {
            TCGame.GetInstance().UpdatePoint(AIDB.GetPointHint(AILevelValue), true);
        }
        else
        {
            if (_CanvasBuyStamp != null && SceneManager.GetActiveScene().name.Equals("TCGame")
                || SceneManager.GetActiveScene().name.Equals("TCGameLandscape"))
            {
                TCGame.GetInstance().SetGameUserAndServerId();
                TCGame.GetInstance().ButtonVideoReadyEnable(_StampDisplay);

                RemoteIAPController remoteIAPController = RemoteIAPController.GetInstance();

                // Same readiness check as in UndoButton: the buy popup when the IAP data is ready,
                // the internet warning otherwise.
                if (remoteIAPController.IsReady() && remoteIAPController.IsMakhosProductDetailsReady())
                {
                    ShowPopup(_CanvasBuyStamp);
                    TCGame.GetInstance().BuyStamp = false;
                    if (!TCGame.IsTv())
                    {
                        _StampDisplay.GetComponent<TCBuyStampDisplay>().TweenDisplayStamp();
                    }
                    else
                    {
                        _StampDisplay.GetComponent<TCBuyStampDisplayTV>().Init();
                    }
                }
                else
                {
                    ShowPopup(_CanvasInternetNotStable);
                }
            }
            return;
        }
        _Board.GetComponent<TCBoardScript>().ShowHint();

        //Tracker
        String gameStatus = "Two Player";
        if (!TCGame.GetInstance().IsPlayWithPlayer())
        {
            gameStatus = "AI Level :" + PlayerPrefs.GetInt("AILevel", 2);
        }
        Tracker tracker = GATrackerController.GetTracker();
        if (tracker != null)
        {
            tracker.SendEvent("GamePlay", "Hint", gameStatus, 0);
        }
    }

    /// <summary>
    /// Shows how many undos the stored points can pay for, and does so only when the undo cost is
    /// negative. Integer division gives the count: 25 points at a cost of -3 gives 25 / 3 = 8. When
    /// the cost is zero or positive the badge is left as it is.
    /// </summary>
    public void CountUndo()
    {
        int AILevelValue = PlayerPrefs.GetInt("AILevel", 2);
        if (AIDB.GetPointUndo(AILevelValue) < 0)
        {
            int TotalStamp = PlayerPrefs.GetInt("Point", 0);
            int TotalRemain = TotalStamp / Mathf.Abs(AIDB.GetPointUndo(AILevelValue));
            if (_TxtCountUndo != null)
            {
                // The undo badge is shown only in AI matches; in other modes it is hidden.
                if (TotalRemain >= 0 && TCGame.GetInstance().IsPlayWithAI())
                {
                    _TxtCountUndo.transform.parent.gameObject.SetActive(true);
                    // Counts of 100 or more show as "99+": 300 points at a cost of -3 gives 100,
                    // which shows as "99+".
                    if (TotalRemain < 100)
                    {
                        _TxtCountUndo.text = TotalRemain.ToString("n0");
                    }
                    else
                    {
                        _TxtCountUndo.text = "99+";
                    }
                    if (SceneManager.GetActiveScene().name.Equals("TCGame"))
                    {
                        // The badge background is resized to the text's preferred width plus
                        // padding, with fixed padding and height for each scene.
                        _TxtCountUndo.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(_TxtCountUndo.preferredWidth + 10, 40);
                    }
                    else if (SceneManager.GetActiveScene().name.Equals("TCGameLandscape"))
                    {
                        _TxtCountUndo.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(_TxtCountUndo.preferredWidth + 21, 34);
                    }
                }
                else
                {
                    _TxtCountUndo.transform.parent.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Works like CountUndo with the hint cost, except that the hint badge is shown in every mode
    /// and not only in AI matches.
    /// </summary>
    public void CountHint()
    {
        int AILevelValue = PlayerPrefs.GetInt("AILevel", 2);
        if (AIDB.GetPointHint(AILevelValue) < 0)
        {
            int TotalStamp = PlayerPrefs.GetInt("Point", 0);
            int TotalRemain = TotalStamp / Mathf.Abs(AIDB.GetPointHint(AILevelValue));
            if (_TxtCountHint != null)
            {
                if (TotalRemain >= 0)
                {
                    _TxtCountHint.transform.parent.gameObject.SetActive(true);
                    if (TotalRemain < 100)
                    {
                        _TxtCountHint.text = TotalRemain.ToString("n0");
                    }
                    else
                    {
                        _TxtCountHint.text = "99+";
                    }
                    if (SceneManager.GetActiveScene().name.Equals("TCGame"))
                    {
                        _TxtCountHint.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(_TxtCountHint.preferredWidth + 10, 40);
                    }
                    else if (SceneManager.GetActiveScene().name.Equals("TCGameLandscape"))
                    {
                        _TxtCountHint.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(_TxtCountHint.preferredWidth + 21, 34);
                    }
                }
                else
                {
                    _TxtCountHint.transform.parent.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Handles a finished match whose winner is given by color. The save slot is cleared and the
    /// end count is raised before anything else, so the finished match is not resumed and RatePopup
    /// below already sees it. In tactic mode a color of 2 completes the level; the method always
    /// ends by pausing the clock.
    /// </summary>
    public void EndGame(int color)
    {
        ClearSaveGame();
        CountEndGame();

        if (PlayerPrefs.GetInt("TacticMode") == 1)
        {
            int currentLevel = PlayerPrefs.GetInt("TacticCurrentLevel");
            if (color == 2)
            {
                TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.PLAY_PHASE_END);
                _TacticEndCompleteText.text = TCLangDB.Text("complete_level");
                CompleteTacticLevel(currentLevel);
            }
            else
            {
                ShowPopup(_CanvasTacticEndIncomplete);
                TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.PLAY_PHASE_END_LOSE);
                _TacticEndIncompleteText.text = TCLangDB.Text("incomplete_level");
                if (this.GetComponent<TCAITalk>() != null)
                {
                    this.GetComponent<TCAITalk>().TalkHappy();
                    this.GetComponent<TCAITalk>().EmoteTacticWin();
                }
                InCompleteTacticLevel(currentLevel);
            }
        }
        else
        {
            ShowPopup(_CanvasEndgame);
            if (TCGame.GetInstance().IsPlayWithAI())
            {
                // PlayedAI is a bitmask: the bit for the current AI level is OR'ed in, so
                // replaying a level leaves it unchanged, and the achievement fires when the mask
                // equals exactly 63 (binary 111111).
                int selectedAI = TCHelper.AILevelToByte(PlayerPrefs.GetInt("AILevel", 2));
                int playedAI = PlayerPrefs.GetInt("PlayedAI", 0);
                playedAI |= selectedAI;
                PlayerPrefs.SetInt("PlayedAI", playedAI);
                if (playedAI == 63)
                {
                    GameSocial.UpdateAchievementHelper("com.selderio.thaicheckers.fightallbot", 100.0, null);
                }

                // The player loses when the winning color does not match their side: playing black
                // and color 1 wins, or not playing black and color 2 wins.
                if ((TCGame.GetInstance().IsPlayerPlayBlack() && color == 1) || (!TCGame.GetInstance().IsPlayerPlayBlack() && color == 2))
                {
                    TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.PLAY_PHASE_END_LOSE);
                    _EndgameText.text = TCLangDB.Text("lose");
                    if (this.GetComponent<TCAITalk>() != null)
                    {
                        this.GetComponent<TCAITalk>().TalkHappy();
                        this.GetComponent<TCAITalk>().EmoteWin();
                    }
                }
                else
                {
                    TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.PLAY_PHASE_END);
                    _EndgameText.text = TCLangDB.Text("win");
                    if (this.GetComponent<TCAITalk>() != null)
                    {
                        this.GetComponent<TCAITalk>().TalkSadAngry();
                        this.GetComponent<TCAITalk>().EmoteLose();
                    }
                    RatePopup();
                    // The win achievements and the WinedAI mask count only wins where no undo was
                    // used; WinedAI follows the same exact-63 rule as PlayedAI.
                    if (!TCGame.GetInstance().GameUndoUsed)
                    {
                        GameSocial.UpdateAchievementHelper("com.selderio.thaicheckers.firstwin", 100.0, null);
                        if (TCGame.GetInstance().EnemyNoHos)
                        {
                            GameSocial.UpdateAchievementHelper("com.selderio.thaicheckers.enemynohos", 100.0, null);
                        }
                        int wined = PlayerPrefs.GetInt("WinedAI", 0);
                        wined |= selectedAI;
                        PlayerPrefs.SetInt("WinedAI", wined);
                        if (wined == 63)
                        {
                            GameSocial.UpdateAchievementHelper("com.selderio.thaicheckers.winallbot", 100.0, null);
                        }
                        // Wins at AILevel 5 are counted, and progress is sent as count times 10:
                        // the fourth such win sends 40.
                        if (PlayerPrefs.GetInt("AILevel", 2) == 5)
                        {
                            int count = PlayerPrefs.GetInt("AIHard10", 0);
                            count++;
                            PlayerPrefs.SetInt("AIHard10", count);
                            GameSocial.UpdateAchievementHelper("com.selderio.thaicheckers.tenhardest", count * 10, null);
                        }
                    }
                }
            }
            else if (TCGame.GetInstance().IsPlayWithPlayer())
            {
                TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.PLAY_PHASE_END);
                // In two-player matches color 1 shows the "white_win" text with the white piece;
                // any other color shows the black text and piece.
                if (color == 1)
                {
                    _EndgameText.text = TCLangDB.Text("white_win");
                    _MakBlack.SetActive(false);
                    _MakWhite.SetActive(true);
                }
                else
                {
                    _EndgameText.text = TCLangDB.Text("black_win");
                    _MakBlack.SetActive(true);
                    _MakWhite.SetActive(false);
                }
                RatePopup();
                // Two100 counts finished two-player matches and is sent as raw progress, without
                // scaling.
                int endTwoGames = PlayerPrefs.GetInt("Two100", 0);
                endTwoGames++;
                PlayerPrefs.SetInt("Two100", endTwoGames);
                GameSocial.UpdateAchievementHelper("com.selderio.thaicheckers.twomode100", endTwoGames, null);
            }

            // Layout depends on mode: the result text sits at y 50 for AI matches and y -55 for
            // two-player ones. Home and restart move to ±131, -190 except on TV, and the share
            // button is hidden in both modes.
            if (TCGame.GetInstance().IsPlayWithAI())
            {
                _EndgameText.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 50);
                if (_EndGameBtnHome != null && !TCGame.IsTv())
                {
                    _EndGameBtnHome.GetComponent<RectTransform>().anchoredPosition = new Vector2(-131, -190);
                }
                if (_EndGameBtnRestart != null && !TCGame.IsTv())
                {
                    _EndGameBtnRestart.GetComponent<RectTransform>().anchoredPosition = new Vector2(+131, -190);
                }
                if (_EndGameBtnShare != null)
                {
                    _EndGameBtnShare.SetActive(false);
                    _EndGameBtnShare.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -215);
                }
            }
            else if (TCGame.GetInstance().IsPlayWithPlayer())
            {
                _EndgameText.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -55);

                if (_EndGameBtnHome != null && !TCGame.IsTv())
                {
                    _EndGameBtnHome.GetComponent<RectTransform>().anchoredPosition = new Vector2(-131, -190);
                }
                if (_EndGameBtnRestart != null && !TCGame.IsTv())
                {
                    _EndGameBtnRestart.GetComponent<RectTransform>().anchoredPosition = new Vector2(+131, -190);
                }
                if (_EndGameBtnShare != null)
                {
                    _EndGameBtnShare.SetActive(false);
                }
            }
        }

        TCGame.GetInstance().IsTimePaused = true;
    }

    /// <summary>
    /// Handles a drawn match with the same save and count steps as EndGame. Both winner pieces are
    /// hidden first, since the draw screen shows neither. A tactic level counts as complete only
    /// when its condition is "Draw".
    /// </summary>
    public void DrawGame()
    {
        ClearSaveGame();
        CountEndGame();

        _MakBlack.SetActive(false);
        _MakWhite.SetActive(false);
        if (PlayerPrefs.GetInt("TacticMode") == 1)
        {
            int currentLevel = PlayerPrefs.GetInt("TacticCurrentLevel");
            if (TCTacticDB.GetCondition(currentLevel) == "Draw")
            {
                TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.PLAY_PHASE_END);
                _TacticEndCompleteText.text = TCLangDB.Text("complete_level");
                CompleteTacticLevel(currentLevel);
            }
            else
            {
                ShowPopup(_CanvasTacticEndIncomplete);
                TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.PLAY_PHASE_END_LOSE);
                _TacticEndIncompleteText.text = TCLangDB.Text("incomplete_level");
                if (this.GetComponent<TCAITalk>() != null)
                {
                    this.GetComponent<TCAITalk>().TalkHappy();
                    this.GetComponent<TCAITalk>().EmoteTacticWin();
                }
                InCompleteTacticLevel(currentLevel);
            }
        }
        else
        {
            TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.PLAY_PHASE_END);
            _EndgameText.text = TCLangDB.Text("draw");
            ShowPopup(_CanvasEndgame);
            if (_EndGameBtnShare != null)
            {
                _EndGameBtnShare.SetActive(false);
            }

            // A drawn two-player match raises TwoDraw10, sent times 10 (the third draw sends 30),
            // and also raises Two100 as in EndGame.
            if (TCGame.GetInstance().IsPlayWithPlayer())
            {
                RatePopup();
                int endTwoGamesDrew = PlayerPrefs.GetInt("TwoDraw10", 0);
                endTwoGamesDrew++;
                PlayerPrefs.SetInt("TwoDraw10", endTwoGamesDrew);
                GameSocial.UpdateAchievementHelper("com.selderio.thaicheckers.twomode10draw", endTwoGamesDrew * 10, null);
                int endTwoGames = PlayerPrefs.GetInt("Two100", 0);
                endTwoGames++;
                PlayerPrefs.SetInt("Two100", endTwoGames);
                GameSocial.UpdateAchievementHelper("com.selderio.thaicheckers.twomode100", endTwoGames, null);
            }
        }
    }

    /// <summary>
    /// Scores and records a completed tactic level. The star count comes from TCGame.GetStar for
    /// the board's turn count and is stored per level. The analytics label is the level padded to
    /// three digits plus the stars, so level 7 with 2 stars gives "007_2".
    /// </summary>
    public void CompleteTacticLevel(int level)
    {
        if (this.GetComponent<TCAITalk>() != null)
        {
            this.GetComponent<TCAITalk>().TalkSadAngry();
            this.GetComponent<TCAITalk>().EmoteTacticLose();
        }

        int currentLevel = PlayerPrefs.GetInt("TacticCurrentLevel");
        int currentStar = TCGame.GetInstance().GetStar(currentLevel, _Board.GetComponent<TCBoardScript>().TurnCount());
        TCHelper.SetLevelStar(currentLevel, currentStar);

        Tracker tracker = GATrackerController.GetTracker();
        if (tracker != null)
        {
            string DifficultyMode = PlayerPrefs.GetString("TacticDifficulty");
            tracker.SendEvent("Tactic_" + DifficultyMode, "EndGame", String.Format("{0:000}_{1}", level, currentStar), 1);
        }

        // TacticCurrentLevel always moves on by one, even past a tier's last level, which
        // GoToNextLevel uses to detect the end of the tier. The per-tier resume level moves only
        // while still inside the tier: beginner up to BeginnerCount, advanced up to AdvancedCount
        // + 1000, expert up to ExpertCount + 2000.
        int nextLevel = currentLevel + 1;
        if (PlayerPrefs.GetString("TacticDifficulty") == "beginner" && nextLevel <= TCTacticDB.BeginnerCount)
        {
            PlayerPrefs.SetInt("TacticCurrentLevelInBeginner", nextLevel);
        }
        if (PlayerPrefs.GetString("TacticDifficulty") == "advanced" && nextLevel <= (TCTacticDB.AdvancedCount + 1000))
        {
            PlayerPrefs.SetInt("TacticCurrentLevelInAdvanced", nextLevel);
        }
        if (PlayerPrefs.GetString("TacticDifficulty") == "expert" && nextLevel <= (TCTacticDB.ExpertCount + 2000))
        {
            PlayerPrefs.SetInt("TacticCurrentLevelInExpert", nextLevel);
        }
        PlayerPrefs.SetInt("TacticCurrentLevel", nextLevel);

        // Stars are revealed by a coroutine after a delay while the result panel opens.
        StartCoroutine(SetStar(currentStar));

        // A status of 1 means the level is unlocked but not yet finished: it becomes 2, the next
        // level is unlocked if it is still 0 and this is not the tier's last level, and the stamp
        // reward is given. Any other status shows the already-received text with no reward.
        if (TCGame.GetInstance().GetLevelStatus(level) == 1)
        {
            TCGame.GetInstance().SetLevelStatus(level, 2);
            if (PlayerPrefs.GetString("TacticDifficulty") == "beginner" && level != TCTacticDB.BeginnerCount && TCGame.GetInstance().GetLevelStatus(level + 1) == 0)
            {
                TCGame.GetInstance().SetLevelStatus(level + 1, 1);
            }
            if (PlayerPrefs.GetString("TacticDifficulty") == "advanced" && level != (TCTacticDB.AdvancedCount + 1000) && TCGame.GetInstance().GetLevelStatus(level + 1) == 0)
            {
                TCGame.GetInstance().SetLevelStatus(level + 1, 1);
            }
            if (PlayerPrefs.GetString("TacticDifficulty") == "expert" && level != (TCTacticDB.ExpertCount + 2000) && TCGame.GetInstance().GetLevelStatus(level + 1) == 0)
            {
                TCGame.GetInstance().SetLevelStatus(level + 1, 1);
            }

            _TacticEndCompleteText.enabled = true;
            _StampReceiveImage.enabled = true;
            _TacticEndGetStampText.text = String.Format(TCLangDB.Text("receive_stamp"));
            _TacticEndGetStampPoint.text = String.Format("+" + TCTacticDB.GetStampReceive(level));
            _TacticEndAlreadyGetStampText.enabled = false;

            int stamp = PlayerPrefs.GetInt("Point");
            // The reward is added to the stored Point total.
            PlayerPrefs.SetInt("Point", stamp + TCTacticDB.GetStampReceive(level));

            // Takes a snapshot of progress for CollectedData: points, level status string, resume
            // levels, and stars for the current tier's levels below its resume level. For example,
            // advanced with resume level 1005 stores the stars of 1001 to 1004.
            TCCollectData data = new TCCollectData();
            data.stamps = PlayerPrefs.GetInt("Point");
            data.levelstatus = PlayerPrefs.GetString("TacticNewLevelStatus");
            data.currentbeginnerlevel = PlayerPrefs.GetInt("TacticCurrentLevelInBeginner");
            data.currentadvancedlevel = PlayerPrefs.GetInt("TacticCurrentLevelInAdvanced");
            data.currentexpertlevel = PlayerPrefs.GetInt("TacticCurrentLevelInExpert");
            if (PlayerPrefs.GetString("TacticDifficulty") == "beginner")
            {
                for (int i = 1; i < data.currentbeginnerlevel; i++)
                {
                    data.levelstar[i] = TCHelper.GetLevelStar(i);
                }
            }
            else if (PlayerPrefs.GetString("TacticDifficulty") == "advanced")
            {
                for (int i = 1001; i < data.currentadvancedlevel; i++)
                {
                    data.levelstar[i] = TCHelper.GetLevelStar(i);
                }
            }
            else if (PlayerPrefs.GetString("TacticDifficulty") == "expert")
            {
                for (int i = 2001; i < data.currentexpertlevel; i++)
                {
                    data.levelstar[i] = TCHelper.GetLevelStar(i);
                }
            }
            CollectedData.GetInstance().Save(data);

            // Levels are grouped into sets by their upper bound: 1-20, 21-40, 41-50, 51-1010,
            // 1011-1020 and 1021-2010. Levels above 2010 leave both values at 0.
            int currentMak = 0;
            int levelSetLast = 0;
            int countLevelsPerSet = 0;
            if (level <= 20)
            {
                levelSetLast = 20;
                countLevelsPerSet = 20;
            }
            else if (level <= 40)
            {
                levelSetLast = 40;
                countLevelsPerSet = 20;
            }
            else if (level <= 50)
            {
                levelSetLast = 50;
                countLevelsPerSet = 10;
            }
            else if (level <= 1010)
            {
                levelSetLast = 1010;
                countLevelsPerSet = 10;
            }
            else if (level <= 1020)
            {
                levelSetLast = 1020;
                countLevelsPerSet = 10;
            }
            else if (level <= 2010)
            {
                levelSetLast = 2010;
                countLevelsPerSet = 10;
            }
            int[] level_status = TCGame.GetInstance().LoadAllLevelStatus();
            // Any unfinished status in the set opens the normal complete panel and stops there.
            // Level 35 checks entries 20 to 39 of the loaded array; with both values at 0 the loop
            // does not run.
            for (int i = levelSetLast - countLevelsPerSet; i < levelSetLast; i++)
            {
                if (level_status[i] != 2)
                {
                    ShowPopup(_CanvasTacticEndComplete);
                    return;
                }
            }
            // A fully finished set grants a piece: the shared static reward index (1 to 5), the
            // MakDB id (8 to 12) and an ownership pref. The set ending at 2010, and levels with no
            // set, get the normal complete panel instead.
            if (levelSetLast == 20)
            {
                TCRecieveMak._RecieveMak = 1;
                currentMak = 8;
                PlayerPrefs.SetInt("MakOwn_baby", 1);
            }
            else if (levelSetLast == 40)
            {
                TCRecieveMak._RecieveMak = 2;
                currentMak = 9;
                PlayerPrefs.SetInt("MakOwn_boy", 1);
            }
            else if (levelSetLast == 50)
            {
                TCRecieveMak._RecieveMak = 3;
                currentMak = 10;
                PlayerPrefs.SetInt("MakOwn_girl", 1);
            }
            else if (levelSetLast == 1010)
            {
                TCRecieveMak._RecieveMak = 4;
                currentMak = 11;
                PlayerPrefs.SetInt("MakOwn_win", 1);
            }
            else if (levelSetLast == 1020)
            {
                TCRecieveMak._RecieveMak = 5;
                currentMak = 12;
                PlayerPrefs.SetInt("MakOwn_older", 1);
            }
            else
            {
                ShowPopup(_CanvasTacticEndComplete);
                return;
            }

            // The reward panel names the piece with a fixed prefix plus its MakDB name and slides
            // in; HideReceiveMak later opens the complete panel.
            _TacticMakNameText.text = "หมาก" + MakDB.GetName(currentMak);
            ShowPopup(_CanvasRecieveMak);
            _AnimatorRecieveMakPanel.GetComponent<Animator>().SetBool("On", true);
        }
        else
        {
            ShowPopup(_CanvasTacticEndComplete);

            _TacticEndCompleteText.enabled = false;
            _StampReceiveImage.enabled = false;
            _TacticEndAlreadyGetStampText.enabled = true;
            _TacticEndAlreadyGetStampText.text = TCLangDB.Text("already_receive");
        }
    }

    public void InCompleteTacticLevel(int level)
    {
        Tracker tracker = GATrackerController.GetTracker();
        if (tracker != null)
        {
            string DifficultyMode = PlayerPrefs.GetString("TacticDifficulty");
            tracker.SendEvent("Tactic_" + DifficultyMode, "EndGame", String.Format("{0:000}_{1}", level, 0), 1);
        }
    }

    /// <summary>
    /// Slides the reward panel out and opens the complete panel through ShowPopup.
    /// </summary>
    public void HideReceiveMak()
    {
        _AnimatorRecieveMakPanel.GetComponent<Animator>().SetBool("On", false);
        ShowPopup(_CanvasTacticEndComplete);
    }

    /// <summary>
    /// Stores GotoMap = 1 and then leaves the game through ExitScene.
    /// </summary>
    public void GotoMap(Canvas canvas_popup)
    {
        PlayerPrefs.SetInt("GotoMap", 1);
        ExitScene(canvas_popup);
    }

    /// <summary>
    /// Puts back the system sleep setting, marks the board as ended so no more play happens,
    /// switches to title music, closes the given popup and resets the tutorial state. Only the
    /// landscape scenes load their menu scene here; ShowAdsMenu and ShowAdsMap call LoadSceneMenu
    /// themselves after this.
    /// </summary>
    public void ExitScene(Canvas canvas_popup)
    {
        if (Screen.sleepTimeout == SleepTimeout.NeverSleep)
        {
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
        }
        _Board.GetComponent<TCBoardScript>().SetEndGame(true);
        TCGame.GetInstance().GetSoundManager().ChangeBGMTitle();
        HidePopup(canvas_popup);
        TCGame.GetInstance()._TutorialState = 0;

        if (SceneManager.GetActiveScene().name.Equals("TCGameLandscape") || SceneManager.GetActiveScene().name.Equals("TCGameLandscape2"))
        {
            SceneManager.LoadScene("TCMenuLandscape");
        }
    }

    /// <summary>
    /// Starts the next match by rebuilding the board data on TCGame and reloading the current scene
    /// variant.
    /// </summary>
    public void NewGame()
    {
        _Board.GetComponent<TCBoardScript>().SetGameStart(false);
        TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.CLICK);

        if (PlayerPrefs.GetInt("TacticMode", 0) == 1)
        {
            // In tactic mode both players are rebuilt with the same values, colors unchanged, and
            // the board is rebuilt for the stored current level.
            TCGame.GetInstance().P1 = new TCGame.PlayerData(TCGame.GetInstance().P1.Type, TCGame.GetInstance().P1.Name, TCGame.GetInstance().P1.Color, TCGame.GetInstance().P1.Image);
            TCGame.GetInstance().P2 = new TCGame.PlayerData(TCGame.GetInstance().P2.Type, TCGame.GetInstance().P2.Name, TCGame.GetInstance().P2.Color, TCGame.GetInstance().P2.Image);
            TCGame.GetInstance().NewTacticGameBoard(TCGame.GetInstance().P1, TCGame.GetInstance().P2, PlayerPrefs.GetInt("TacticCurrentLevel"));
        }
        else
        {
            if (TCGame.GetInstance().IsPlayWithAI())
            {
                // Normal matches swap both players' colors, 1 to 2 and 2 to 1, so each replay
                // switches sides: P1 with color 1 plays color 2 next.
                TCGame.GetInstance().P1 = new TCGame.PlayerData(TCGame.GetInstance().P1.Type, TCGame.GetInstance().P1.Name, TCGame.GetInstance().P1.Color == 1 ? 2 : 1, TCGame.GetInstance().P1.Image);
                TCGame.GetInstance().P2 = new TCGame.PlayerData(TCGame.GetInstance().P2.Type, TCGame.GetInstance().P2.Name, TCGame.GetInstance().P2.Color == 1 ? 2 : 1, TCGame.GetInstance().P2.Image);

            }
            else if (TCGame.GetInstance().IsPlayWithPlayer())
            {
                TCGame.GetInstance().P1 = new TCGame.PlayerData(TCGame.GetInstance().P1.Type, TCGame.GetInstance().P1.Name, TCGame.GetInstance().P1.Color == 1 ? 2 : 1, TCGame.GetInstance().P1.Image);
                TCGame.GetInstance().P2 = new TCGame.PlayerData(TCGame.GetInstance().P2.Type, TCGame.GetInstance().P2.Name, TCGame.GetInstance().P2.Color == 1 ? 2 : 1, TCGame.GetInstance().P2.Image);
            }

            TCGame.GetInstance().NewGameBoard(TCGame.GetInstance().P1, TCGame.GetInstance().P2);
        }

        TCGame.GetInstance().IsTimePaused = false;

        // Reloads the same scene variant; any scene name other than the two landscape ones reloads
        // TCGame.
        if (SceneManager.GetActiveScene().name.Equals("TCGameLandscape"))
        {
            SceneManager.LoadScene("TCGameLandscape");
        }
        else if (SceneManager.GetActiveScene().name.Equals("TCGameLandscape2"))
        {
            SceneManager.LoadScene("TCGameLandscape2");
        }
        else
        {
            SceneManager.LoadScene("TCGame");
        }
        // This runs after the LoadScene request, but Unity finishes loading only in a later frame,
        // so the new scene still sees tutorial state 3 when TutWhoPlayFirst is 0.
        if (PlayerPrefs.GetInt("TutWhoPlayFirst", 0) == 0)
        {
            TCGame.GetInstance()._TutorialState = 3;
        }
    }

    /// <summary>
    /// Opens the board editor. Mode 1 starts from an empty board, mode 2 from the current board's
    /// saved pattern, and other values leave the edit data as it is. The edit data is set after the
    /// LoadScene call but before the new scene loads in a later frame.
    /// </summary>
    public void LoadSceneEditMode(int mode)
    {
        SceneManager.LoadScene("TCEditMode");
        if (mode == 1)
        {
            TCDataEditBoard.GetInstance().ClearBoard();
        }
        else if (mode == 2)
        {
            TCDataEditBoard.GetInstance().BoardEditPattern = TCGame.GetInstance().current_board.Save();

        }
    }

    /// <summary>
    /// Stops the board, plays a click, then shows the stars and moves on through a coroutine.
    /// </summary>
    public void TacticEndNextLevel()
    {
        _Board.GetComponent<TCBoardScript>().SetGameStart(false);
        TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.CLICK);
        StartCoroutine(ShowAllStar());
    }

    private IEnumerator ShowAllStar()
    {
        // CompleteTacticLevel has already moved the stored level on, so the stars are worked out
        // for current - 1, the level just played.
        int current = PlayerPrefs.GetInt("TacticCurrentLevel");
        int star = TCGame.GetInstance().GetStar(current - 1, _Board.GetComponent<TCBoardScript>().TurnCount());
        _Star1.SetActive(true);
        if (star >= 2)
        {
            _Star2.SetActive(true);
        }
        if (star == 3)
        {
            _Star3.SetActive(true);
        }
        // The stars stay visible for 0.75 seconds before the next level loads.
        yield return new WaitForSeconds(0.75f);
        GoToNextLevel(current);
    }

    /// <summary>
    /// Moves to the given level within the current tier; any difficulty other than beginner or
    /// advanced is treated as expert. Past the tier's last level the end scene for the device type
    /// loads instead.
    /// </summary>
    private void GoToNextLevel(int current)
    {
        if (PlayerPrefs.GetString("TacticDifficulty") == "beginner")
        {
            if (current > TCTacticDB.BeginnerCount)
            {
                _Board.GetComponent<TCBoardScript>().SetEndGame(true);
                TCGame.GetInstance().GetSoundManager().ChangeBGMTitle();
                if (Screen.sleepTimeout == SleepTimeout.NeverSleep)
                {
                    Screen.sleepTimeout = SleepTimeout.SystemSetting;
                }
                if (!TCGame.IsTv())
                {
                    SceneManager.LoadScene("TCGameEnd");
                }
                else
                {
                    SceneManager.LoadScene("TCGameEndLandscape");
                }
            }
            else
            {
                // The player takes color 1 with the default avatar, and the AI comes from
                // TCTacticDB for this level. Its name shows the level number within the tier, so
                // advanced level 1007 shows 7.
                int aiIndex = TCTacticDB.GetAI(current);
                TCGame.GetInstance().SelectedAIData = AIDB.GetAI(aiIndex);
                TCGame.PlayerData P1 = new TCGame.PlayerData(TCGame.PlayerType.PLAYER, TCGameText.TXT_PLAYER, 1, Resources.Load<Sprite>("TC/_ui/_player/user1"));
                TCGame.PlayerData P2 = new TCGame.PlayerData(TCGame.PlayerType.AI, TCLangDB.Text("tactic_mode") + current, 2, Resources.Load<Sprite>(AIDB.GetImageProfile(aiIndex)));
                TCGame.GetInstance().NewTacticGameBoard(P1, P2, current);
                TCGame.GetInstance().IsTimePaused = false;
                if (TCGame.IsTv())
                {
                    SceneManager.LoadScene("TCGameLandscape");
                }
                else
                {
                    SceneManager.LoadScene("TCGame");
                }
                // The first time a level past 50 in beginner is played, it is marked played and
                // ReducePoint is called with the tier number; advanced uses 20 and tier 2, expert
                // uses 10 and tier 3.
                if (current > 50 && TCHelper.GetPlayed(current) == 0)
                {
                    TCHelper.SetPlayed(current);
                    TCNewStageNotification.GetInstance().ReducePoint(1);
                }
            }
        }
        else if (PlayerPrefs.GetString("TacticDifficulty") == "advanced")
        {
            if (current > (TCTacticDB.AdvancedCount + 1000))
            {
                _Board.GetComponent<TCBoardScript>().SetEndGame(true);
                TCGame.GetInstance().GetSoundManager().ChangeBGMTitle();
                if (!TCGame.IsTv())
                {
                    SceneManager.LoadScene("TCGameEnd");
                }
                else
                {
                    SceneManager.LoadScene("TCGameEndLandscape");
                }
            }
            else
            {
                int aiIndex = TCTacticDB.GetAI(current);
                TCGame.GetInstance().SelectedAIData = AIDB.GetAI(aiIndex);
                TCGame.PlayerData P1 = new TCGame.PlayerData(TCGame.PlayerType.PLAYER, TCGameText.TXT_PLAYER, 1, Resources.Load<Sprite>("TC/_ui/_player/user1"));
                TCGame.PlayerData P2 = new TCGame.PlayerData(TCGame.PlayerType.AI, TCLangDB.Text("tactic_mode") + (current - 1000), 2, Resources.Load<Sprite>(AIDB.GetImageProfile(aiIndex)));
                TCGame.GetInstance().NewTacticGameBoard(P1, P2, current);
                TCGame.GetInstance().IsTimePaused = false;
                if (TCGame.IsTv())
                {
                    SceneManager.LoadScene("TCGameLandscape");
                }
                else
                {
                    SceneManager.LoadScene("TCGame");
                }
                if ((current - 1000) > 20 && TCHelper.GetPlayed(current) == 0)
                {
                    TCHelper.SetPlayed(current);
                    TCNewStageNotification.GetInstance().ReducePoint(2);
                }
            }
        }
        else
        {
            if (current > (TCTacticDB.ExpertCount + 2000))
            {
                _Board.GetComponent<TCBoardScript>().SetEndGame(true);
                TCGame.GetInstance().GetSoundManager().ChangeBGMTitle();
                if (!TCGame.IsTv())
                {
                    SceneManager.LoadScene("TCGameEnd");
                }
                else
                {
                    SceneManager.LoadScene("TCGameEndLandscape");
                }
            }
            else
            {
                int aiIndex = TCTacticDB.GetAI(current);
                TCGame.GetInstance().SelectedAIData = AIDB.GetAI(aiIndex);
                TCGame.PlayerData P1 = new TCGame.PlayerData(TCGame.PlayerType.PLAYER, TCGameText.TXT_PLAYER, 1, Resources.Load<Sprite>("TC/_ui/_player/user1"));
                TCGame.PlayerData P2 = new TCGame.PlayerData(TCGame.PlayerType.AI, TCLangDB.Text("tactic_mode") + (current - 2000), 2, Resources.Load<Sprite>(AIDB.GetImageProfile(aiIndex)));
                TCGame.GetInstance().NewTacticGameBoard(P1, P2, current);
                TCGame.GetInstance().IsTimePaused = false;
                if (TCGame.IsTv())
                {
                    SceneManager.LoadScene("TCGameLandscape");
                }
                else
                {
                    SceneManager.LoadScene("TCGame");
                }
                if ((current - 2000) > 10 && TCHelper.GetPlayed(current) == 0)
                {
                    TCHelper.SetPlayed(current);
                    TCNewStageNotification.GetInstance().ReducePoint(3);
                }
            }
        }
    }

    /// <summary>
    /// Fills in the briefing: the level number within its tier (2003 shows 3 at expert), and the
    /// win text when the level's condition is "Win", otherwise the draw text.
    /// </summary>
    public void ShowTacticDialog()
    {
        if (PlayerPrefs.GetString("TacticDifficulty") == "beginner")
        {
            _TacticDialogLevelText.text = String.Format(TCLangDB.Text("level"), PlayerPrefs.GetInt("TacticCurrentLevel"));
        }
        else if (PlayerPrefs.GetString("TacticDifficulty") == "advanced")
        {
            _TacticDialogLevelText.text = String.Format(TCLangDB.Text("level"), PlayerPrefs.GetInt("TacticCurrentLevel") - 1000);
        }
        else
        {
            _TacticDialogLevelText.text = String.Format(TCLangDB.Text("level"), PlayerPrefs.GetInt("TacticCurrentLevel") - 2000);
        }
        if (TCTacticDB.GetCondition(PlayerPrefs.GetInt("TacticCurrentLevel")) == "Win")
        {
            _TacticDialogConditionText.text = TCLangDB.Text("tactic_win");
        }
        else
        {
            _TacticDialogConditionText.text = TCLangDB.Text("tactic_draw");
        }

        if (this.GetComponent<TCAITalk>() != null)
        {
            this.GetComponent<TCAITalk>().EmoteTacticDialog();
        }
        ShowPopup(_CanvasTacticDialog);
    }

    /// <summary>
    /// Shows the tutorial pages and sets the tutorial button's Animator "On" bool.
    /// </summary>
    public void TutorialManage()
    {
        _Tutorials.GetComponent<TCTutorialHandler>().ShowTutorial();
        _TutorialButton.GetComponent<Animator>().SetBool("On", true);
    }

    /// <summary>
    /// Returns the index of the first tutorial child whose Animator "On" bool is true, or -1 if
    /// there is no tutorial object or no page is on. Update uses this index to pick the page from
    /// TCTutorialHandler._Tutorials.
    /// </summary>
    private int IndexTutorialOn()
    {
        int index = -1;
        if (_Tutorials != null)
        {
            for (int i = 0; i < _Tutorials.transform.childCount; i++)
            {
                if (_Tutorials.transform.GetChild(i).gameObject.GetComponent<Animator>().GetBool("On"))
                {
                    index = i;
                    break;
                }
            }
        }
        return index;
    }

    /// <summary>
    /// Opens a popup over the blocker, pauses the clock, hides the TV highlight and counts the
    /// popup. Only the settings popup in the portrait scene shows the banner ad, and only when ads
    /// are not hidden in storage.
    /// </summary>
    public void ShowPopup(Canvas canvas_popup)
    {
        TCHelper.ShowPopup(canvas_popup, _BlocksInteract);
        TCGame.GetInstance().IsTimePaused = true;
        if (TCGame.IsTv())
        {
            _HilightTV.SetActive(false);
        }
        _ShowPopupCount++;
        if (canvas_popup == _CanvasSettings)
        {
            if (SceneManager.GetActiveScene().name.Equals("TCGame") && !TCStorage.GetInstance().GetHideAds())
            {
                AdMobBannerController bannerController = AdMobBannerController.GetInstance();
                if (bannerController != null)
                {
                    bannerController.Show = true;
                }
            }
        }
    }

    /// <summary>
    /// Closes a popup, clears the UI selection so focus does not stay on a hidden button, resumes
    /// the clock and lowers the count. The banner is hidden whichever popup closes.
    /// </summary>
    public void HidePopup(Canvas canvas_popup)
    {
        TCHelper.ClearSelected();
        TCHelper.HidePopup(canvas_popup, _BlocksInteract);
        TCGame.GetInstance().IsTimePaused = false;
        _ShowPopupCount--;
        AdMobBannerController bannerController = AdMobBannerController.GetInstance();
        if (bannerController != null)
        {
            bannerController.Show = false;
        }
    }

    /// <summary>
    /// AI matches clear "SaveGameAI"; every other mode clears "SaveGamePlayer".
    /// </summary>
    private void ClearSaveGame()
    {
        if (TCGame.GetInstance().IsPlayWithAI())
        {
            TCGame.GetInstance().ClearSaveGame("SaveGameAI");
        }
        else
        {
            TCGame.GetInstance().ClearSaveGame("SaveGamePlayer");
        }
    }

    /// <summary>
    /// Only matches in the portrait scene raise EndGames, which RatePopup reads.
    /// </summary>
    private void CountEndGame()
    {
        if (SceneManager.GetActiveScene().name.Equals("TCGame"))
        {
            int endGames = PlayerPrefs.GetInt("EndGames");
            PlayerPrefs.SetInt("EndGames", endGames + 1);
        }
    }

    /// <summary>
    /// Asks for a rating in the portrait scene once EndGames reaches 3, unless RateUs has been set
    /// to 0 (it defaults to 1). It calls TCHelper.ShowPopup directly, so the popup count and the
    /// clock are not changed.
    /// </summary>
    private void RatePopup()
    {
        if (SceneManager.GetActiveScene().name.Equals("TCGame"))
        {
            int endGames = PlayerPrefs.GetInt("EndGames");
            bool showRate = !Convert.ToBoolean(PlayerPrefs.GetInt("RateUs", 1) == 0);
            if (endGames >= 3 && showRate)
            {
                TCHelper.ShowPopup(_CanvasRateUs, _BlocksInteract);
            }
        }
    }

    /// <summary>
    /// Resets EndGames so the request comes back only after three more finished matches.
    /// </summary>
    public void RateLater()
    {
        TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.CLICK);
        PlayerPrefs.SetInt("EndGames", 0);
        _CanvasRateUs.gameObject.SetActive(false);
    }

    /// <summary>
    /// Turns the rating request off for good and calls TCHelper.SendEmail.
    /// </summary>
    public void DoNotRate()
    {
        TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.CLICK);
        PlayerPrefs.SetInt("RateUs", 0);
        _CanvasRateUs.gameObject.SetActive(false);
        TCHelper.SendEmail();
    }

    /// <summary>
    /// Opens the rating through TCHelper and turns the request off.
    /// </summary>
    public void RateUs()
    {
        TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.CLICK);
        TCHelper.RateUs();
        PlayerPrefs.SetInt("RateUs", 0);
        _CanvasRateUs.gameObject.SetActive(false);
    }

    public void StartLoadImage(String url)
    {
        // The string form of StartCoroutine passes one argument, which is why LoadImage takes
        // System.Object.
        StartCoroutine("LoadImage", url);
    }

    private IEnumerator LoadImage(System.Object url)
    {
        // Waits until the download finishes, then wraps the whole texture in a sprite with a
        // centered pivot and gives it to P1.
        WWW www = new WWW((string)url);
        yield return www;
        TCGame.GetInstance().P1ImgGS = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
        TCGame.GetInstance().UpdateP1Data();
    }

    /// <summary>
    /// Asks the board to show the selectable source pieces again.
    /// </summary>
    public void CancelButton()
    {
        _Board.GetComponent<TCBoardScript>().ShowSelectionSource();
    }

    public void TutorialButtonSelect()
    {
        _TutorialButton.GetComponent<Animator>().SetBool("On", true);
    }

    public void TutorialButtonDeselect()
    {
        _TutorialButton.GetComponent<Animator>().SetBool("On", false);
    }

    /// <summary>
    /// Only one share is attempted per scene; after the first tap the button shows a different
    /// sprite whether the login started or the internet warning opened.
    /// </summary>
    public void ShareFacebook(Button button)
    {
        if (_IsAlreadyShareFB)
        {
            return;
        }
        _IsAlreadyShareFB = true;
        if (TCHelper.IsInternetConnect())
        {
            TCGame.GetInstance().GetFBManager().CallLoginForShare();
        }
        else
        {
            ShowPopup(_CanvasInternetNotStable);
        }
        button.image.sprite = TCLangDB.Image("btn_share_d1");
    }

    public void ExitBuyStamp()
    {
        HidePopup(_CanvasBuyStamp);
    }

    /// <summary>
    /// Offline, the invite popup is swapped for the internet warning. With no Facebook login, a
    /// login starts. With the friend list ready and TCHelper allowing an invite now, the friend
    /// panel opens through its Animator and is counted and blocked by hand. In other cases the tap
    /// does nothing.
    /// </summary>
    public void AskInviteFriend()
    {
        if (!TCHelper.IsInternetConnect())
        {
            HidePopup(_CanvasAskInviteFriend);
            ShowPopup(_CanvasInternetNotStable);
        }
        else if (!FB.IsInitialized || !FB.IsLoggedIn)
        {
            TCGame.GetInstance().GetFBManager().CallFBLogin();
        }
        else if (TCFBManager._IsFBFriendReady)
        {
            if (TCHelper.IsFBFriendInviteTime())
            {
                HidePopup(_CanvasAskInviteFriend);
                _CanvasFriend.transform.GetChild(0).GetComponent<Animator>().SetBool("On", true);
                _ShowPopupCount++;
                _CanvasFriend.GetComponent<TCFBFriend>().ResetAndUpdate();
                ShowBlock();
            }
        }
    }

    /// <summary>
    /// Closes the friend panel and undoes the manual count and blocker from AskInviteFriend.
    /// </summary>
    public void InviteFriendExit()
    {
        _CanvasFriend.transform.GetChild(0).GetComponent<Animator>().SetBool("On", false);
        _ShowPopupCount--;
        HideBlock();
    }

    /// <summary>
    /// Blocker and pause without a popup or popup count; HideBlock is its counterpart.
    /// </summary>
    public void ShowBlock()
    {
        TCHelper.ShowBlock(_BlocksInteract);
        TCGame.GetInstance().IsTimePaused = true;
    }

    public void HideBlock()
    {
        TCHelper.HideBlock(_BlocksInteract);
        TCGame.GetInstance().IsTimePaused = false;
    }

    public void HideInternetNotStable()
    {
        // When an end or tactic panel is still open underneath, only the warning is turned off, so
        // the blocker, pause and popup count stay as the panel below needs them.
        if (_CanvasEndgame.isActiveAndEnabled || _CanvasTacticDialog.isActiveAndEnabled || _CanvasTacticEndComplete.isActiveAndEnabled || _CanvasTacticEndIncomplete.isActiveAndEnabled)
        {
            _CanvasInternetNotStable.gameObject.SetActive(false);
        }
        else
        {
            HidePopup(_CanvasInternetNotStable);
        }
    }

    /// <summary>
    /// Reveals the earned stars one by one: the first after 2 seconds, then one every 0.5 seconds,
    /// so 3 stars finish 3 seconds in.
    /// </summary>
    private IEnumerator SetStar(int star)
    {
        yield return new WaitForSeconds(2);
        _Star1.SetActive(true);
        if (star >= 2)
        {
            yield return new WaitForSeconds(0.5f);
            _Star2.SetActive(true);
        }
        if (star == 3)
        {
            yield return new WaitForSeconds(0.5f);
            _Star3.SetActive(true);
        }
    }

    /// <summary>
    /// The ad controller plays a video or interstitial and then runs the callback, which here
    /// leaves the game and loads the menu.
    /// </summary>
    public void ShowAdsMenu(Canvas canvas)
    {
        VideoAndInterstitialController videoAndInterstitialController = VideoAndInterstitialController.GetInstance();
        videoAndInterstitialController.ShowVideoAdsOrInterstitialAds(new Action(() =>
        {
            ExitScene(canvas);
            TCGame.GetInstance().LoadSceneMenu();
        }));
    }

    /// <summary>
    /// After the ad, closes the popup and starts a fresh match in the same scene variant.
    /// </summary>
    public void ShowAdsSurrender(Canvas canvas)
    {
        VideoAndInterstitialController videoAndInterstitialController = VideoAndInterstitialController.GetInstance();
        videoAndInterstitialController.ShowVideoAdsOrInterstitialAds(new Action(() =>
        {
            ExitScene(canvas);
            NewGame();
        }));
    }

    /// <summary>
    /// After the ad, sets the map flag, leaves the game and loads the menu.
    /// </summary>
    public void ShowAdsMap(Canvas canvas)
    {
        VideoAndInterstitialController videoAndInterstitialController = VideoAndInterstitialController.GetInstance();
        videoAndInterstitialController.ShowVideoAdsOrInterstitialAds(new Action(() =>
        {
            GotoMap(canvas);
            TCGame.GetInstance().LoadSceneMenu();
        }));
    }

    /// <summary>
    /// After the ad, starts a fresh match.
    /// </summary>
    public void ShowAdsReplay()
    {
        VideoAndInterstitialController videoAndInterstitialController = VideoAndInterstitialController.GetInstance();
        videoAndInterstitialController.ShowVideoAdsOrInterstitialAds(new Action(() =>
        {
            NewGame();
        }));
    }

    /// <summary>
    /// CompleteTacticLevel has already moved the stored level on, so stepping back one replays the
    /// finished level: 14 becomes 13. A stored 1 would give 0, which is raised to 1.
    /// </summary>
    public void ShowAdsReplayTacticEndComplete()
    {
        VideoAndInterstitialController videoAndInterstitialController = VideoAndInterstitialController.GetInstance();
        videoAndInterstitialController.ShowVideoAdsOrInterstitialAds(new Action(() =>
        {
            int current = PlayerPrefs.GetInt("TacticCurrentLevel");
            int previous = current - 1;
            if (previous <= 0)
            {
                previous = 1;
            }
            PlayerPrefs.SetInt("TacticCurrentLevel", previous);
            NewGame();
        }));
    }

    /// <summary>
    /// After the ad, shows the stars and loads the next tactic level.
    /// </summary>
    public void ShowAdsTacticNext()
    {
        VideoAndInterstitialController videoAndInterstitialController = VideoAndInterstitialController.GetInstance();
        videoAndInterstitialController.ShowVideoAdsOrInterstitialAds(new Action(() =>
        {
            TacticEndNextLevel();
        }));
    }

    /// <summary>
    /// Shows the turn count against the next star limit from TurnStar. With limits 5 and 8: 4 turns
    /// shows "4 / 5" and three stars, 7 shows "7 / 8" and two, 9 shows "9 / ∞" and one.
    /// </summary>
    public void UpdateTacticStat(int count)
    {
        _TacticStat.SetActive(true);
        TCTacticEntry tactic = TCTacticDB.GetTactic(PlayerPrefs.GetInt("TacticCurrentLevel", 1));
        if (count <= tactic.TurnStar[0])
        {
            _TacTicStatText.text = count + " / " + tactic.TurnStar[0];
            _TacticStar1.SetActive(true);
            _TacticStar2.SetActive(true);
            _TacticStar3.SetActive(true);
        }
        else if (count <= tactic.TurnStar[1])
        {
            _TacTicStatText.text = count + " / " + tactic.TurnStar[1];
            _TacticStar1.SetActive(true);
            _TacticStar2.SetActive(true);
            _TacticStar3.SetActive(false);
        }
        else
        {
            _TacTicStatText.text = count + " / ∞";
            _TacticStar1.SetActive(true);
            _TacticStar2.SetActive(false);
            _TacticStar3.SetActive(false);
        }
    }
}
