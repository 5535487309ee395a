/*
 * Drives the lobby screen: it fills the player's chip, gold, energy and ladder labels, handles
 * button presses and the Escape key, and opens or closes the lobby's popup canvases. Most popups
 * are loaded from Resources prefabs on first use and then kept in fields, so their fields stay
 * null until then. Room list, free chip, Sian lobby and closing flows run in two phases: the first
 * call sets an Animator "out" flag and queues the method name with Pending, and a later call, made
 * while that flag is already true, shows or hides the canvas. _ButtonEnable is the shared lock: a
 * guarded button clears it while a flow is in progress, and matching callbacks set it again.
 * Network replies arrive through public methods (room, Sian lobby, ranking, player info,
 * matching), which forward to the child UI components only when the relevant canvas exists or is
 * active.
 */
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

public class ZENMEZOSceneLobby : MonoBehaviour {
  [SerializeField] GameObject _Block;
  [SerializeField] GameObject _BgSceneLobby;

  [SerializeField] Canvas _CanvasFreeChip;
  [SerializeField] Canvas _CanvasRoom;
  [SerializeField] GameObject _UIRanking;

  [SerializeField] Text _UserLadderName, _UserDisplayName;
  [SerializeField] Text _UserChip;
  [SerializeField] Text _UserGold;
  [SerializeField] Text _UserEnergy;
  [SerializeField] Text _EnergyTime;
  [SerializeField] Button _ButtonEnergy;
  [SerializeField] Text _PlayerCount;
  [SerializeField] Text _SianCount;
  [SerializeField] Animator _AnimLobby;

  [SerializeField] Button _IconVideo;
  [SerializeField] Text _TxtVideo;

  [SerializeField] Button _IconVideo2;
  [SerializeField] Text _TxtVideo2;

  [SerializeField] GameObject _QuestNewIcon;

  [SerializeField] Text _TxtShare, _TxtFBInvite;
  float
  _TimeShare,
  _TimeFBInvite;
  /// <summary>
  /// _ButtonEnable starts false, so every guarded button ignores input until it is set true through
  /// ButtonEnable or one of the matching callbacks. _canPressButton only controls whether Start
  /// moves the selector focus.
  /// </summary>
  bool
  _ButtonEnable = false,
  _LobbyReady = false,
  _canPressButton;

  /// <summary>
  /// Lazily created popups: each stays null until its open method instantiates the prefab, which is
  /// why most uses check for null before touching gameObject.
  /// </summary>
  Canvas
  _CanvasSianMode,
  _CanvasProfile,
  _CanvasTutorial,
  _CanvasOthers,
  _CanvasSettings,
  _CanvasPlayerInfo;

  public bool ButtonEnable{get{return _ButtonEnable;} set{_ButtonEnable = value;}}
  public bool LobbyReady{get{return _LobbyReady;} set{_LobbyReady = value;}}
  public bool canPressButton{get{return _canPressButton;} set{_canPressButton = value;}}
  public GameObject Block{get{return _Block;}}
  public GameObject BgSceneLobby{get{ return _BgSceneLobby;}}
  
  /// <summary>
  /// Order matters here: tutorial state is decided first, because it controls whether the news
  /// notice and wifi animation run. Labels are then filled from the current user, seat and viewer
  /// values are reset, and pending lobby work is flushed near the end.
  /// </summary>
  protected void Start() {
    ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.WELCOME);
    if(ZENMEZOStorage.GetInstance().HightQuanlity){
      ZENMEZOHelper.OnOffBackground(ZENMEZOStorage.GetInstance().HightQuanlity);
    }
    ZENMEZOHelper.ClearCanvasCount();
    bool is_tutorial = false;
    // A negative StarterAnswer means the starter question was never answered, so the newbie
    // question canvas is created; otherwise the StarterQuest flag alone decides whether the
    // session still counts as tutorial.
    is_tutorial = ZENMEZOGame.GetInstance().GetUser().Data.StarterAnswer < 0;
    if (is_tutorial) {
      ShowNewbieQuestion();
    }
    if (!is_tutorial) {
      is_tutorial = ZENMEZOGame.GetInstance().GetUser().Data.StarterQuest;
    }
    UpdateUserChip();
    UpdateUserGold();
    UpdateUserEnergy();
    UpdateUserLadderName();
    ShowNewIcon();

    ZENMEZOGame.GetInstance().Seat = -1;
    ZENMEZOGame.GetInstance().BlackViewer = 1;

    Remote remote = GameNetwork.GetInstance().GetRemote<Remote>();
    if (remote != null) {
      //重整ranking table 為隨機質月挑戰或月全明星
      int ret = ZENMEZORandom.NextInt(0, 100);
      if (ret < 50) _UIRanking.GetComponent<MHOUIRanking>().SelectMode(0);
      else _UIRanking.GetComponent<MHOUIRanking>().SelectMode(1);
    }

    // A RoomListed value other than -1 reopens the room list on entry; RoomListButton lets this
    // call through even while buttons are locked.
    if (ZENMEZOGame.GetInstance().RoomListed != -1) {
      RoomListButton();
    }

    // The lobby Animator is switched on only when no CanvasGameShow object is present in the
    // scene.
    GameObject go = GameObject.Find("CanvasGameShow");
    if (go == null) {
      transform.Find("lobby").GetComponent<Animator>().enabled = true;
    }

    // "n0" formats with group separators and no decimals, e.g. 12345 becomes "12,345" under a
    // culture that uses commas.
    _PlayerCount.text = "เล่นอยู่ " + ZENMEZOGame.GetInstance().CCU.ToString("n0") + " คน";
    _SianCount.text = "เล่นอยู่ " + ZENMEZOGame.GetInstance().SianCount.ToString("n0") + " คน";

    if (!is_tutorial) {
      MHOUIWifi.TryShowAnim();
      TryShowNews();
    }

    // Without an initialized and logged-in Facebook session, the invite and share buttons are made
    // non-interactable and their countdown texts are hidden; Update and UpdateFreeEnergyTime can
    // turn them back on later.
    if (!FB.IsInitialized || !FB.IsLoggedIn) {
      _CanvasFreeChip.transform.Find("Background/BtnInvite").GetComponent<Button>().interactable = false;
      GameObject.Find("CanvasMain/lobby/BUI/BtnInviteFriend").GetComponent<Button>().interactable = false;
      _CanvasFreeChip.transform.Find("Background/BtnShare").GetComponent<Button>().interactable = false;
      _TxtShare.gameObject.SetActive(false);
      _TxtFBInvite.gameObject.SetActive(false);
    }


    // The coroutine waits one second before reading the video ad counts.
    StartCoroutine(UpdateVideoIcon());

    // Pending work stored under "ZENMEZOLobby" receives the current Remote; afterwards the key is
    // checked, and a custom exception is recorded if entries remain.
    Pending.Call("ZENMEZOLobby", GameNetwork.GetInstance().GetRemote<Remote>());
    GameObject go2 = GameObject.Find("CanvasNewbieQuestion");
    // _canPressButton is true only after ShowNewbieQuestion or a repeat TryShowNews, so focus goes
    // to the first newbie choice when that canvas exists, otherwise to the Play button.
    if (canPressButton) {
      if(go2 == null)
        ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("CanvasMain/lobby/BtnUI/BtnPlay"), 0f, 0f);
      else
        ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("CanvasNewbieQuestion/Background/Choice/c1"), 0f, 0f);
    }
    if(Pending.HasKey("ZENMEZOLobby")){
      Fabric.Crashlytics.Crashlytics.RecordCustomException("ZENMEZOLobby not empty", "ZENMEZOLobby not empty", "");
    }
  }
  /// <summary>
  /// Static so it can be called without a reference; it finds the lobby through the CanvasMain
  /// object and does nothing when either lookup fails. The notice is shown once per game instance:
  /// the first call locks _canPressButton and sets AlreadyShowNews, and any later call unlocks it.
  /// </summary>
  public static void TryShowNews() {
    GameObject canvas = GameObject.Find("CanvasMain");
    if (canvas == null) return;

    ZENMEZOSceneLobby sceneLobby = canvas.GetComponent<ZENMEZOSceneLobby>();
    if (sceneLobby == null) return;
    if (!ZENMEZOGame.GetInstance().AlreadyShowNews) {
      sceneLobby._canPressButton = false;
      ZENMEZOGame.GetInstance().AlreadyShowNews = true;
      sceneLobby.NoticeCheckVersion();
    } else sceneLobby._canPressButton = true;

  }
  /// <summary>
  /// Gives other objects one second before refreshing the video counter text and the icon state.
  /// </summary>
  IEnumerator UpdateVideoIcon() {
    yield return new WaitForSeconds(1f);
    CountWatchVideo();
    VideoChangeIconOnOff();
  }
  void NoticeCheckVersion() {
    Pritaza.NoticeManager.Setup("https://cdn.studio.example/zenmezo/notice_tc");
    Pritaza.NoticeManager.Show();
  }

  /// <summary>
  /// Per-frame countdowns: the energy timer, the share cooldown and the Facebook invite cooldown.
  /// Each counts down by Time.deltaTime only while positive, so a value of 0 or less leaves it
  /// idle.
  /// </summary>
  protected void Update() {
    if (ZENMEZOGame.GetInstance().GetUser() != null) {
      if (ZENMEZOGame.GetInstance().GetUser().Data.EnergyTime > 0) {
        ZENMEZOGame.GetInstance().GetUser().Data.EnergyTime -= Time.deltaTime;
        _EnergyTime.text = ZENMEZOHelper.TimeText(ZENMEZOGame.GetInstance().GetUser().Data.EnergyTime, 0);
      }
    }
    if (_TimeShare > 0) {
      _TimeShare -= Time.deltaTime;
      _TxtShare.text = ZENMEZOHelper.TimeText(_TimeShare, 1);

      // This runs only on the frame the share timer crosses zero, e.g. 0.01 minus a 0.016 frame
      // time; it re-enables the button and hides the timer text once, and after that the outer
      // check is false.
      if (_TimeShare <= 0) {
        _CanvasFreeChip.transform.Find("Background/BtnShare").GetComponent<Button>().interactable = true;
        _TxtShare.gameObject.SetActive(false);
      }
    }
    if (_TimeFBInvite > 0) {
      _TimeFBInvite -= Time.deltaTime;
      _TxtFBInvite.text = ZENMEZOHelper.TimeText(_TimeFBInvite, 1);

      if (_TimeFBInvite <= 0) {
        _CanvasFreeChip.transform.Find("Background/BtnInvite").GetComponent<Button>().interactable = true;
        _TxtFBInvite.gameObject.SetActive(false);
      }
    }

    // detect esc button
    if(Input.GetKeyDown(KeyCode.Escape)) {
      // These lookups run only on the frame Escape is pressed; each is null when that UI is not in
      // the scene.
      GameObject go_show = GameObject.Find("CanvasGameShow");
      GameObject go_shop = GameObject.Find("UIShop");
      GameObject go_dialog = GameObject.Find("CanvasDialog");
      GameObject go_matching = GameObject.Find("UIMatching");
      GameObject go_newb = GameObject.Find("CanvasNewbieQuestion");
      GameObject gcreate_room = GameObject.Find("UICreateRoom");
      GameObject gjoin_room = GameObject.Find("UIJoinRoom");
      GameObject ginvent = GameObject.Find("UIInventory");
      GameObject gquest = GameObject.Find("UIQuest");
      GameObject go_sian_bet = GameObject.Find("CanvasSianBet");
      GameObject go_moregame = GameObject.Find("CanvasMoreGame");

      // With settings open, Escape closes them only when no overlay (dialog, more games, Sian bet,
      // matching, newbie, create or join room, inventory, quest) exists.
      if (_CanvasSettings != null && _CanvasSettings.gameObject.activeSelf) {
        if(go_dialog == null
            && go_moregame == null
            && go_sian_bet == null
            && go_matching == null
            && go_newb == null
            && gcreate_room == null
            && ginvent == null
            && gquest == null
            && gjoin_room == null)
          CloseSettingsButton();
      } else {
        // Settings open only when every canvas and overlay checked below is absent or inactive;
        // SettingsButton still needs _ButtonEnable.
        if (!_CanvasFreeChip.gameObject.activeSelf) {
          if (_CanvasProfile == null || !_CanvasProfile.gameObject.activeSelf) {
            if (!_CanvasRoom.gameObject.activeSelf) {
              if (go_show == null) {
                if (go_shop == null) {
                  if (go_dialog == null) {
                    if (go_sian_bet == null) {
                      if (go_moregame == null) {
                        if (go_matching == null) {
                          if (go_newb == null) {
                            if (gcreate_room == null) {
                              if (ginvent == null) {
                                if (gquest == null) {
                                  if (gjoin_room == null) {
                                    if (_CanvasOthers == null || !_CanvasOthers.gameObject.activeSelf) {
                                      if (_CanvasSianMode == null || !_CanvasSianMode.gameObject.activeSelf) {
                                        if (_CanvasPlayerInfo == null || !_CanvasPlayerInfo.gameObject.activeSelf) {
                                          SettingsButton();
                                        }
                                      }
                                    }

                                  }
                                }
                              }
                            }
                          }
                        }
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }
      //closes
      if(go_newb != null) return;

      // Each base canvas below closes only when no overlay exists, so with a dialog open only the
      // dialog closes. Join room, create room, inventory, quest, Sian bet, more games and dialog
      // close whenever present, so one press can close several of them.
      if (_CanvasFreeChip.gameObject.activeSelf) {
        if(go_dialog == null
            && go_moregame == null
            && go_sian_bet == null
            && go_matching == null
            && go_newb == null
            && gcreate_room == null
            && gjoin_room == null
            && ginvent == null
            && gquest == null)
          CloseFreeChipButton();
      }
      if (_CanvasProfile != null && _CanvasProfile.gameObject.activeSelf) {
        if(go_dialog == null
            && go_moregame == null
            && go_sian_bet == null
            && go_matching == null
            && go_newb == null
            && gcreate_room == null
            && gjoin_room == null
            && ginvent == null
            && gquest == null) {
          ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK_BACK);
          // The profile is hidden directly, without the animated two-phase close used for the room
          // list and free chip canvases.
          ZENMEZOHelper.HidePopup(_CanvasProfile, _Block);
          ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("CanvasMain/lobby/HUD/UserProfile"), 0f, 0f);
        }
      }
      if (gjoin_room != null) {
        gjoin_room.GetComponent<MHOUIJoinRoom>().Close();
      }
      if (gcreate_room != null) {
        gcreate_room.GetComponent<MHOUICreateRoom>().Close();
      }
      if (_CanvasRoom.gameObject.activeSelf) {
        if(go_dialog == null
            && go_moregame == null
            && go_sian_bet == null
            && go_matching == null
            && go_newb == null
            && gcreate_room == null
            && gjoin_room == null
            && ginvent == null
            && gquest == null)
          CloseRoomListButton();
      }
      if (_CanvasSianMode != null && _CanvasSianMode.gameObject.activeSelf) {
        if(go_dialog == null
            && go_moregame == null
            && go_sian_bet == null
            && go_matching == null
            && go_newb == null
            && gcreate_room == null
            && gjoin_room == null
            && ginvent == null
            && gquest == null)
          CloseSianModeButton();
      }
      if (_CanvasPlayerInfo != null && _CanvasPlayerInfo.gameObject.activeSelf) {
        if(go_dialog == null
            && go_moregame == null
            && go_sian_bet == null
            && go_matching == null
            && go_newb == null
            && gcreate_room == null
            && gjoin_room == null
            && ginvent == null
            && gquest == null)
          ClosePlayerInfo();
      }
      // Cancelling matching goes through the matching UI's CancelButton rather than Close.
      if (go_matching != null) {
        if(go_dialog == null
            && go_moregame == null
            && go_sian_bet == null
            && go_newb == null
            && gcreate_room == null
            && gjoin_room == null
            && ginvent == null
            && gquest == null)
          go_matching.GetComponent<MHOUIMatching>().CancelButton();
      }
      if (go_shop != null) {
        if(go_dialog == null
            && go_moregame == null
            && go_sian_bet == null
            && go_newb == null
            && gcreate_room == null
            && gjoin_room == null
            && go_matching == null
            && go_newb == null
            && ginvent == null
            && gquest == null)
          go_shop.GetComponent<MHOUIShop>().Close();
      }
      if (_CanvasOthers != null && _CanvasOthers.gameObject.activeSelf) {
        if(go_dialog == null
            && go_moregame == null
            && go_sian_bet == null
            && go_matching == null
            && go_newb == null
            && gcreate_room == null
            && gjoin_room == null
            && ginvent == null
            && gquest == null) {
          ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK_BACK);
          ZENMEZOHelper.HidePopup(_CanvasOthers, _Block);
        }
      }
      if (ginvent != null) {
        ginvent.GetComponent<MHOUIInventory>().Close();
      }
      if (gquest != null) {
        gquest.GetComponent<MHOUIQuest>().Close();
      }
      if (go_sian_bet != null) {
        go_sian_bet.GetComponent<MHOUISianBet>().CloseButton();
      }
      if (go_moregame != null) {
        go_moregame.GetComponent<MHOUIMoreGame>().CloseButton();
      }
      if (go_dialog != null) {
        go_dialog.GetComponent<MHOUIDialog>().CloseButton();
      }
    }
  }

  // button event
  public void StartMatchingButton() {
    if (!_ButtonEnable)
      return;
    ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);
    if (ZENMEZOGame.GetInstance().GetUser().Data.Energy <= 0) {
      ZENMEZOGame.GetInstance().ShowDialog("ลูกแก้วสายฟ้ามีไม่เพียงพอ!"
                                       , "คุณต้องการจะซื้อหรือรับฟรี?", null, null,MHOUIDialog.Type.NOT_ENOUGH_ENERGY);
      return;
    }
    // Without a Remote, nothing is sent and no matching UI appears.
    Remote remote = GameNetwork.GetInstance().GetRemote<Remote>();
    if (remote != null) {
      _ButtonEnable = false;
      remote.GetPacket().SendUserStartMatchingLadder();

      string name = "UIMatching";
      // Any existing UIMatching object is reused; otherwise one is created from the prefab and
      // renamed so later GameObject.Find calls locate it.
      GameObject go = GameObject.Find(name);
      if (go == null) {
        go = Instantiate(Resources.Load("ZENMEZO/Prefabs/CanvasMatching")) as GameObject;
        go.name = name;
      }
      go.GetComponent<MHOUIMatching>().OpenMatchingCanvas(0);
      ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("UIMatching/Background/BtnCancel"), 0f, 0f);
      GATrackerController.SendEvent("QuickJoin", "JoinRoom", "", 0);
    }
  }

  /// <summary>
  /// Settings and Others are mutually exclusive: opening one closes the other. The settings canvas
  /// is created once and only shown again when it is inactive, so calling this while it is visible
  /// just plays the click sound.
  /// </summary>
  public void SettingsButton() {
    if (!_ButtonEnable)
      return;
    ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);
    if (_CanvasOthers != null && _CanvasOthers.gameObject.activeSelf) {
      CloseOthersButton();
    }
    if (_CanvasSettings == null) {
      GameObject go = Instantiate(Resources.Load("ZENMEZO/Prefabs/CanvasSettingsLobby")
                                  , Vector3.zero, Quaternion.identity) as GameObject;
      go.name = "CanvasSettings";
      _CanvasSettings = go.GetComponent<Canvas>();
      ZENMEZOHelper.ShowPopup(_CanvasSettings, _Block);
      ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("CanvasSettings/Background/BtnClose"), 0f, 0f);
    } else {
      if (!_CanvasSettings.gameObject.activeSelf) {
        ZENMEZOHelper.ShowPopup(_CanvasSettings, _Block);

        ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("CanvasSettings/Background/BtnClose"), 0f, 0f);
      }
    }
  }

  /// <summary>
  /// Focus returns to BtnSettings. Unlike CloseOthersButton, this close is blocked while buttons
  /// are locked.
  /// </summary>
  public void CloseSettingsButton() {
    if (!_ButtonEnable)
      return;
    ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK_BACK);
    ZENMEZOHelper.HidePopup(_CanvasSettings, _Block);
    ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("BtnSettings"), 0f, 0f);
  }

  public void OthersButton() {
    if (!_ButtonEnable)
      return;
    ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);
    if (_CanvasSettings != null && _CanvasSettings.gameObject.activeSelf) {
      CloseSettingsButton();
    }
    // Creation and re-show both focus ButtonRateUs, which the code looks up by name alone.
    if (_CanvasOthers == null) {
      GameObject go = Instantiate(Resources.Load("ZENMEZO/Prefabs/CanvasOthers")
                                  , Vector3.zero, Quaternion.identity) as GameObject;
      go.name = "CanvasOthers";
      _CanvasOthers = go.GetComponent<Canvas>();
      ZENMEZOHelper.ShowPopup(_CanvasOthers, _Block);
      ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("ButtonRateUs"), 0f, 0f);
    } else {
      if (!_CanvasOthers.gameObject.activeSelf) {
        ZENMEZOHelper.ShowPopup(_CanvasOthers, _Block);
        ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("ButtonRateUs"), 0f, 0f);
      }
    }
  }
  public void CloseOthersButton() {
    ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK_BACK);
    ZENMEZOHelper.HidePopup(_CanvasOthers, _Block);
    ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("BtnSettings"), 0f, 0f);
  }

  /// <summary>
  /// This toggles the ranking panel. When the panel is hidden, a random mode is selected but the
  /// panel itself is not activated here; OpenRankingInfo activates it when data arrives. When the
  /// panel is visible, it closes.
  /// </summary>
  public void RequestRankingButton() {
    if (!_ButtonEnable)
      return;
    if (!_UIRanking.activeSelf) {
      ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);
      Remote remote = GameNetwork.GetInstance().GetRemote<Remote>();
      if (remote != null) {
        //重整ranking table 為隨機質月挑戰或月全明星
        int ret = ZENMEZORandom.NextInt(0, 100);
        if (ret < 50) _UIRanking.GetComponent<MHOUIRanking>().SelectMode(0);
        else _UIRanking.GetComponent<MHOUIRanking>().SelectMode(1);
      }
      GATrackerController.SendEvent("RankingInfo", "Open", "", 0);

    } else {
      CloseRankingInfo();
    }
  }

  /// <summary>
  /// The reply is cached in the game object by request type. A ranking request (RankingRequestType
  /// not -1) takes precedence over a top-chip request. Type 0 caches the monthly list with the
  /// current hour, type 1 caches the lifetime list with the current month, and other values cache
  /// nothing. The panel is then initialised in either case.
  /// </summary>
  public void OpenRankingInfo(List<ZENMEZOGame.ObjectData> objs, string text, int reward_id) {
    if (ZENMEZOGame.GetInstance().RankingRequestType != -1) {
      if (ZENMEZOGame.GetInstance().RankingRequestType == 0) {
        ZENMEZOGame.GetInstance().MonthlyRankingLoadTime = DateTime.Now.Hour;
        ZENMEZOGame.GetInstance().MonthlyRankingList = objs;
        ZENMEZOGame.GetInstance().MonthlyRankingText = text;
        ZENMEZOGame.GetInstance().RankingReward = reward_id;
      } else if (ZENMEZOGame.GetInstance().RankingRequestType == 1) {
        ZENMEZOGame.GetInstance().LifeRankingLoadTime = DateTime.Now.Month;
        ZENMEZOGame.GetInstance().LifeRankingList = objs;
        ZENMEZOGame.GetInstance().LifeRankingText = text;
        ZENMEZOGame.GetInstance().RankingReward = reward_id;
      }
    } else if (ZENMEZOGame.GetInstance().TopChipRequestType != -1) {
      if (ZENMEZOGame.GetInstance().TopChipRequestType == 0) {
        ZENMEZOGame.GetInstance().MonthlyTopChipLoadTime = DateTime.Now.Hour;
        ZENMEZOGame.GetInstance().MonthlyTopChipList = objs;
        ZENMEZOGame.GetInstance().MonthlyTopChipText = text;
      } else if (ZENMEZOGame.GetInstance().TopChipRequestType == 1) {
        ZENMEZOGame.GetInstance().LifeTopChipLoadTime = DateTime.Now.Month;
        ZENMEZOGame.GetInstance().LifeTopChipList = objs;
        ZENMEZOGame.GetInstance().LifeTopChipText = text;
      }
    }

    // The swap sound plays and the panel is activated only on first display; if the panel is
    // already visible it is just re-initialised with the new data.
    if (!_UIRanking.activeSelf) {
      _UIRanking.GetComponent<MHOUIRanking>().Init(objs, text, reward_id);
      ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.BOARD_SWAP);
      _UIRanking.SetActive(true);
    } else {
      _UIRanking.GetComponent<MHOUIRanking>().Init(objs, text, reward_id);
    }
  }

  /// <summary>
  /// The panel is cleared before it is deactivated, so the next OpenRankingInfo starts from an
  /// empty list.
  /// </summary>
  public void CloseRankingInfo() {
    ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK_BACK);
    _UIRanking.GetComponent<MHOUIRanking>().Clear();
    _UIRanking.SetActive(false);
  }


  // user info UI
  public void OpenInventoryButton() {
    if (!_ButtonEnable)
      return;
    MHOUIInventory.Open();
  }

  public void OpenQuestButton() {
    if (!_ButtonEnable)
      return;
    MHOUIQuest.Open();
  }

  /// <summary>
  /// Shop tabs are chosen by index: 0 for chips, 1 for gold, 2 for energy.
  /// </summary>
  public void ShopEnergy() {
    if (!_ButtonEnable)
      return;
    MHOUIShop.Open(2);
  }
  public void ShopGold() {
    if (!_ButtonEnable)
      return;
    MHOUIShop.Open(1);
  }
  public void ShopChip() {
    if (!_ButtonEnable)
      return;
    MHOUIShop.Open(0);
  }

  public void BackToLoginButton() {
    ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK_BACK);
    ZENMEZOGame.GetInstance().GetSoundManager().ChangeBGMPlay(ZENMEZOSoundManager.SoundType.BGM_TITLE);
    // The title music is switched before the login level loads, possibly after an interstitial.
    AdMobInterstitialController.CheckAndShowAndLoadLevel("ZENMEZOLogin");
  }

  //表示 update
  public void UpdateUserDisplayName() {
    _UserDisplayName.text = ZENMEZOHelper.GetDisplayName(ZENMEZOGame.GetInstance().GetUser().Data);
  }

  public void UpdateUserLadderName() {
    _UserLadderName.text = ZENMEZOGame.GetInstance().GetUser().Data.MonthlyLadderName;
  }

  public void UpdateUserChip() {
    if (null == ZENMEZOGame.GetInstance().GetUser()) return;
    int chip = ZENMEZOGame.GetInstance().GetUser().Data.Chip;
    // Values of 100,000,000 and above go through ChipText, and smaller values are shown with
    // separators, e.g. 99999999 shows as "99,999,999".
    _UserChip.text = chip >= 100000000 ? ZENMEZOHelper.ChipText(chip) : chip.ToString("n0");

    // sian mode chip update
    GameObject go = GameObject.Find("CanvasSianBet");
    if (go != null) {
      go.GetComponent<MHOUISianBet>().UpdateUserChip();
    }
  }

  public void UpdateUserGold() {
    if (null == ZENMEZOGame.GetInstance().GetUser()) return;
    int gold = ZENMEZOGame.GetInstance().GetUser().Data.Gold;
    _UserGold.text = gold >= 100000000 ? ZENMEZOHelper.ChipText(gold) : gold.ToString("n0");
  }

  /// <summary>
  /// Unlike the chip and gold updates, this reads the user without a null check, so a user must
  /// exist.
  /// </summary>
  public void UpdateUserEnergy() {
    int energy = ZENMEZOGame.GetInstance().GetUser().Data.Energy;
    int emax = ZENMEZOGame.GetInstance().GetUser().Data.EnergyMax;
    float etime = ZENMEZOGame.GetInstance().GetUser().Data.EnergyTime;
    _EnergyTime.text = ZENMEZOHelper.TimeText(etime, 0);
    _UserEnergy.text = energy + "/" + emax;
    // The energy button Animator runs only at full energy or above, e.g. 5/5 animates and 4/5 does
    // not.
    if (energy >= emax) {
      _ButtonEnergy.GetComponent<Animator>().enabled = true;
    } else {
      _ButtonEnergy.GetComponent<Animator>().enabled = false;
    }
  }

  /// <summary>
  /// The own profile refreshes from stored data whenever it exists; the other-player panel receives
  /// the history list only while it is visible.
  /// </summary>
  public void UpdateUserHistory(List<ZENMEZOUser.UserHistoryInfo> history_info) {
    if (_CanvasProfile != null) {
      _CanvasProfile.GetComponent<MHOUIUserProfile>().UpdateUserHistory();
    }
    if (_CanvasPlayerInfo != null && _CanvasPlayerInfo.gameObject.activeSelf) {
      _CanvasPlayerInfo.GetComponent<MHOUIPlayerInfo>().UpdateUserHistory(history_info);
    }
  }

  // room
  public void RoomListButton() {
    if (!_ButtonEnable && ZENMEZOGame.GetInstance().RoomListed == -1)
      return;
    bool closing = transform.GetChild(0).GetComponent<Animator>().GetBool("out");
    if (!closing) {
      _ButtonEnable = false;
      // The click sound plays only for a user press, not for the automatic reopen from Start.
      if (ZENMEZOGame.GetInstance().RoomListed == -1)
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);
      Pending.Add("Anim", "RoomListButton");
      transform.GetChild(0).GetComponent<Animator>().SetBool("out", true);

      // Restarting the "lobby" state makes the out transition play from its beginning.
      transform.GetChild(0).GetComponent<Animator>().Play("lobby");
    } else {
      ZENMEZOHelper.ShowPopup(_CanvasRoom, _Block);
      _CanvasRoom.GetComponent<MHOUIRoomParent>().Open();
      GATrackerController.SendEvent("ChooseRoom", "Join", "", 0);
    }
  }

  /// <summary>
  /// The selector focus is set even when the room canvas is inactive.
  /// </summary>
  public void UpdateRoomList() {
    if (_CanvasRoom.isActiveAndEnabled)
      _CanvasRoom.GetComponent<MHOUIRoomParent>().UpdateRoomList();
    ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("ListRoom/room"), -314f, 109f);
  }

  /// <summary>
  /// Mirrors RoomListButton, but uses the room canvas's own first child Animator. The second phase
  /// hides and clears the list, resets RoomListed to -1 so Start will not reopen it, and sets the
  /// lobby Animator "out" back to false.
  /// </summary>
  public void CloseRoomListButton() {
    if (!_ButtonEnable)
      return;
    bool closing = _CanvasRoom.transform.GetChild(0).GetComponent<Animator>().GetBool("out");
    if (!closing) {
      _ButtonEnable = false;
      ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK_BACK);
      Pending.Add("Anim", "CloseRoomListButton");
      _CanvasRoom.transform.GetChild(0).GetComponent<Animator>().SetBool("out", true);
      ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("CanvasMain/lobby/BtnUI/BtnBasicRoom"), 0f, 0f);
    } else {
      ZENMEZOHelper.HidePopup(_CanvasRoom, _Block);
      _CanvasRoom.GetComponent<MHOUIRoomParent>().Clear();
      ZENMEZOGame.GetInstance().RoomListed = -1;
      transform.GetChild(0).GetComponent<Animator>().SetBool("out", false);
      ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("CanvasMain/lobby/BtnUI/BtnBasicRoom"), 0f, 0f);
      GATrackerController.SendEvent("ChooseRoom", "Close", "", 0);
    }
  }

  /// <summary>
  /// The room list calls below forward only while the room canvas is active and enabled; updates
  /// that arrive while it is closed are dropped.
  /// </summary>
  public void AddRoom(int slot, ZENMEZORoom.RoomData_ room, int mode) {
    if (_CanvasRoom.isActiveAndEnabled) {
      _CanvasRoom.GetComponent<MHOUIRoomParent>().AddRoom(slot, room, mode);
    }
  }

  public void RemoveRoom(int slot, int mode) {
    if (_CanvasRoom.isActiveAndEnabled) {
      _CanvasRoom.GetComponent<MHOUIRoomParent>().RemoveRoom(slot, mode);
    }
  }

  public void UpdateRoom(int slot, int status, int mode){
    if(_CanvasRoom.isActiveAndEnabled) {
      _CanvasRoom.GetComponent<MHOUIRoomParent>().UpdateRoom(slot, status, mode);
    }
  }

  public void UpdateRoomSpectator(int slot, int count, int mode){
    if(_CanvasRoom.isActiveAndEnabled) {
      _CanvasRoom.GetComponent<MHOUIRoomParent>().UpdateRoomSpectator(slot, count, mode);
    }
  }

  public void UpdateRoomBoardRound(int slot, int round, int mode) {
    if (_CanvasRoom.isActiveAndEnabled) {
      _CanvasRoom.GetComponent<MHOUIRoomParent>().UpdateRoomBoardRound(slot, round, mode);
    }
  }

  public void UpdateRoomChipStack(int slot, int chipstack) {
    if (_CanvasRoom.isActiveAndEnabled) {
      _CanvasRoom.GetComponent<MHOUIRoomParent>().UpdateRoomChipStack(slot, chipstack);
    }
  }

  // sian mode
  public void SianModeButton() {
    if (!_ButtonEnable)
      return;
    if (_CanvasRoom.isActiveAndEnabled) {
      // close room list first, then open sian lobby
      Pending.Add("ZENMEZOLobbyReverse", "SianModeButton");
      CloseRoomListButton();
    } else {

      GameObject go = Instantiate(Resources.Load("ZENMEZO/Prefabs/CanvasSianBet")
                                  , Vector3.zero, Quaternion.identity) as GameObject;
      go.name = "CanvasSianBet";
      go.GetComponent<MHOUISianBet>().Open();
      ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("CanvasSianBet/Background/Bet/OK"), 0f, 0f);
    }
  }

  /// <summary>
  /// Two-phase like RoomListButton. The first call creates the Sian lobby canvas if needed, fills
  /// it with the four collections, and queues this method with those same arguments under "Anim";
  /// the second call shows it.
  /// </summary>
  public void OpenSianModeCanvas(
    Dictionary<int, ZENMEZOGame.ObjectData> objs, List<int> objs_index,
    Dictionary<int, ZENMEZORoom.SianRoomData> rooms, List<int> rooms_index) {
    bool closing = transform.GetChild(0).GetComponent<Animator>().GetBool("out");
    if (!closing) {
      if (_CanvasSianMode == null) {
        GameObject go = Instantiate(Resources.Load("ZENMEZO/Prefabs/CanvasSianLobby")
                                    , Vector3.zero, Quaternion.identity) as GameObject;
        go.name = "CanvasSianLobby";
        _CanvasSianMode = go.GetComponent<Canvas>();
      }
      _CanvasSianMode.GetComponent<MHOUISianModeParent>().Open(objs, objs_index, rooms, rooms_index);
      ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);

      Pending.Add("Anim", "OpenSianModeCanvas", objs, objs_index, rooms, rooms_index);
      transform.GetChild(0).GetComponent<Animator>().SetBool("out", true);
    } else {
      ZENMEZOHelper.ShowPopup(_CanvasSianMode, _Block);
      GATrackerController.SendEvent("SianMode", "Join", "", 0);

    }
  }

  public void AddSianLobbyUser(ZENMEZOGame.ObjectData user) {
    if (_CanvasSianMode != null) {
      _CanvasSianMode.GetComponent<MHOUISianModeParent>().AddPlayer(user);
    }
  }

  /// <summary>
  /// The lobby is not closed here; a leave request is sent and the close happens in
  /// RemoveSianLobbyUser. Without a Remote, buttons stay unlocked and nothing happens.
  /// </summary>
  public void CloseSianModeButton() {
    if (!_ButtonEnable)
      return;

    //server remove owner actually then send message to close room
    Remote remote = GameNetwork.GetInstance().GetRemote<Remote>();
    if (remote != null) {
      _ButtonEnable = false;
      remote.GetPacket().SendRequestLeaveSianLobby();
    }
  }

  /// <summary>
  /// Removal of the local user closes the Sian lobby in two phases against the Sian canvas's first
  /// child Animator, and the second phase restores the main lobby Animator. Removal of any other
  /// user only drops that player from the list.
  /// </summary>
  public void RemoveSianLobbyUser(int user_id) {
    if (_CanvasSianMode == null)
      return;
    //close
    if (ZENMEZOGame.GetInstance().GetUser().Data.UserID == user_id) {
      bool closing = _CanvasSianMode.transform.GetChild(0).GetComponent<Animator>().GetBool("out");
      if (!closing) {
        _CanvasSianMode.GetComponent<MHOUISianModeParent>().RemovePlayer(user_id);
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK_BACK);
        Pending.Add("Anim", "RemoveSianLobbyUser", user_id);
        _CanvasSianMode.transform.GetChild(0).GetComponent<Animator>().SetBool("out", true);
        ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("CanvasMain/lobby/BtnUI/BtnMasterRoom"), 0f, 0f);
      } else {
        ZENMEZOHelper.HidePopup(_CanvasSianMode, _Block);
        _CanvasSianMode.GetComponent<MHOUISianModeParent>().Clear();
        transform.GetChild(0).GetComponent<Animator>().SetBool("out", false);
        ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("CanvasMain/lobby/BtnUI/BtnMasterRoom"), 0f, 0f);
        GATrackerController.SendEvent("SianMode", "Close", "", 0);
      }

    } else {//remove if other user
      _CanvasSianMode.GetComponent<MHOUISianModeParent>().RemovePlayer(user_id);
    }
  }

  /// <summary>
  /// asker is true when the local user sent the challenge, which disables that player's button;
  /// otherwise an incoming challenge with its bet amount is shown.
  /// </summary>
  public void AskChallengeSian(bool asker, int user_id, int bet_chip) {
    if (_CanvasSianMode == null)
      return;
    if (asker) {
      _CanvasSianMode.GetComponent<MHOUISianModeParent>().UpdatePlayerButton(user_id, false);
    } else {
      _CanvasSianMode.GetComponent<MHOUISianModeParent>().AskForChallenge(user_id, bet_chip);
    }
  }

  public void RejectChallengeSian(int user_id, int reason) {
    if (_CanvasSianMode != null) {
      _CanvasSianMode.GetComponent<MHOUISianModeParent>().DoChallengeReject(user_id, reason);
    }
  }

  public void AddSianLobbyRoom(ZENMEZORoom.SianRoomData room) {
    if (_CanvasSianMode != null) {
      _CanvasSianMode.GetComponent<MHOUISianModeParent>().AddRoom(room);
    }
  }

  public void RemoveSianLobbyRoom(int owner_id) {
    if (_CanvasSianMode != null) {
      _CanvasSianMode.GetComponent<MHOUISianModeParent>().RemoveRoom(owner_id);
    }
  }

  // free chip
  public void FreeChipButton() {
    if (!_ButtonEnable)
      return;
    if (_CanvasRoom.isActiveAndEnabled) {
      // close room list first, then open free chip canvas
      Pending.Add("ZENMEZOLobbyReverse", "FreeChipButton");
      CloseRoomListButton();
    } else {

      bool closing = transform.GetChild(0).GetComponent<Animator>().GetBool("out");
      if (!closing) {
        _ButtonEnable = false;
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);
        Pending.Add("Anim", "FreeChipButton");
        transform.GetChild(0).GetComponent<Animator>().SetBool("out", true);
        transform.GetChild(0).GetComponent<Animator>().Play("lobby");
      } else {
        ZENMEZOHelper.ShowPopup(_CanvasFreeChip, _Block);
        // The free chip canvas's own "out" flag is cleared so that CloseFreeChipButton starts with
        // its first phase.
        _CanvasFreeChip.transform.GetChild(0).GetComponent<Animator>().SetBool("out", false);

        // An open shop is closed so the two panels do not overlap.
        GameObject go_shop = GameObject.Find("UIShop");
        if (go_shop != null) {
          go_shop.GetComponent<MHOUIShop>().Close();
        }
        ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("BtnVideo"), 0f, 0f);

        // Count Watch Video event
        CountWatchVideo();
        VideoChangeIconOnOff();

        // Cooldowns for share and invite are requested from the server only for a logged-in
        // Facebook session; the reply goes to UpdateFreeEnergyTime.
        if (FB.IsInitialized && FB.IsLoggedIn) {
          Remote remote = GameNetwork.GetInstance().GetRemote<Remote>();
          if (remote != null) {
            remote.GetPacket().SendUserRequestFreeEnergyTime();
          }
        }
        GATrackerController.SendEvent("MainMenu", "FreeChip", "", 0);
      }
    }
  }

  /// <summary>
  /// The server sends values in seconds, and a negative value leaves that timer untouched. Zero
  /// enables the button and hides its text. A positive value disables the button and starts the
  /// countdown, e.g. 300 re-enables it through Update after about 300 seconds.
  /// </summary>
  public void UpdateFreeEnergyTime(int share_t, int fb_t) {
    if (share_t >= 0) {
      _TimeShare = share_t;
      _TxtShare.text = ZENMEZOHelper.TimeText(share_t, 1);

      if (share_t > 0) {
        _CanvasFreeChip.transform.Find("Background/BtnShare").GetComponent<Button>().interactable = false;
        _TxtShare.gameObject.SetActive(true);
      } else {
        _CanvasFreeChip.transform.Find("Background/BtnShare").GetComponent<Button>().interactable = true;
        _TxtShare.gameObject.SetActive(false);
      }
    }

    if (fb_t >= 0) {
      _TimeFBInvite = fb_t;
      _TxtFBInvite.text = ZENMEZOHelper.TimeText(fb_t, 1);

      if (fb_t > 0) {
        _CanvasFreeChip.transform.Find("Background/BtnInvite").GetComponent<Button>().interactable = false;
        _TxtFBInvite.gameObject.SetActive(true);
      } else {
        _CanvasFreeChip.transform.Find("Background/BtnInvite").GetComponent<Button>().interactable = true;
        _TxtFBInvite.gameObject.SetActive(false);
      }
    }
  }

  /// <summary>
  /// Two-phase close on the free chip canvas's first child Animator. The second phase hides the
  /// popup and sets the lobby "out" flag back to false.
  /// </summary>
  public void CloseFreeChipButton() {
    if (!_ButtonEnable)
      return;
    bool closing = _CanvasFreeChip.transform.GetChild(0).GetComponent<Animator>().GetBool("out");
    if (!closing) {
      _ButtonEnable = false;
      ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK_BACK);
      Pending.Add("Anim", "CloseFreeChipButton");
      _CanvasFreeChip.transform.GetChild(0).GetComponent<Animator>().SetBool("out", true);
    } else {
      ZENMEZOHelper.HidePopup(_CanvasFreeChip, _Block);
      transform.GetChild(0).GetComponent<Animator>().SetBool("out", false);
      ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("CanvasMain/lobby/BtnUI/BtnFreeChip"), 0f, 0f);
    }
  }

  /// <summary>
  /// The icons turn on only when the ad controller exists, reports ready and still has a display
  /// count above zero; every other case turns them off.
  /// </summary>
  public void VideoChangeIconOnOff() {
    VideoAdsController vad = VideoAdsController.GetInstance();

    if (vad != null && vad.IsReady()) {
      if (VideoAdsController.GetInstance().GetVideoDisplayCount() > 0) {
        VideoChangeIconOn();
      } else {
        VideoChangeIconOff();
      }
    } else {
      VideoChangeIconOff();
    }
  }

  /// <summary>
  /// Both video buttons become interactable, and the free chip badge parts, the lobby aura and the
  /// wing objects are shown at full opacity.
  /// </summary>
  void VideoChangeIconOn() {
    _IconVideo.interactable = true;
    _IconVideo2.interactable = true; // Change Video Icon Color
    _CanvasFreeChip.transform.Find("Background/BtnVideo/free/energy").gameObject.SetActive(true);
    _CanvasFreeChip.transform.Find("Background/BtnVideo/free/free_energy").gameObject.SetActive(true);
    _CanvasFreeChip.transform.Find("Background/BtnVideo/free/light").gameObject.SetActive(true);

    transform.Find("lobby/HUD/BtnWatchVideo/aura").gameObject.SetActive(true); //lobby aura
    GameObject.Find("CanvasMain/lobby/HUD/BtnWatchVideo/icon").GetComponent<Image>().color = new Color (1, 1, 1, 1); //lobby icon bg
    transform.Find("lobby/HUD/BtnWatchVideo/wing").gameObject.SetActive(true); //lobby icon atk
    transform.Find("lobby/HUD/BtnWatchVideo/wing2").gameObject.SetActive(true); //lobby icon atk
    transform.Find("lobby/HUD/BtnWatchVideo/wing3").gameObject.SetActive(true); //lobby icon atk
    transform.Find("lobby/HUD/BtnWatchVideo/wing4").gameObject.SetActive(true); //lobby icon atk
    transform.Find("lobby/HUD/BtnWatchVideo/wing5").gameObject.SetActive(true); //lobby icon atk
    transform.Find("lobby/HUD/BtnWatchVideo/wing6").gameObject.SetActive(true); //lobby icon atk
    transform.Find("lobby/HUD/BtnWatchVideo/wing7").gameObject.SetActive(true); //lobby icon atk
    GameObject.Find("CanvasMain/lobby/HUD/BtnWatchVideo/TxtVideoCount").GetComponent<Text>().color = new Color (1, 1, 1, 1); //lobby text
  }

  /// <summary>
  /// Same objects as VideoChangeIconOn, set the other way: buttons disabled, decorations hidden,
  /// and icon and text faded to half alpha.
  /// </summary>
  void VideoChangeIconOff() {
    _IconVideo.interactable = false;
    _IconVideo2.interactable = false; // Change Video Icon Color
    _CanvasFreeChip.transform.Find("Background/BtnVideo/free/energy").gameObject.SetActive(false);
    _CanvasFreeChip.transform.Find("Background/BtnVideo/free/free_energy").gameObject.SetActive(false);
    _CanvasFreeChip.transform.Find("Background/BtnVideo/free/light").gameObject.SetActive(false);

    transform.Find("lobby/HUD/BtnWatchVideo/aura").gameObject.SetActive(false); //lobby aura
    GameObject.Find("CanvasMain/lobby/HUD/BtnWatchVideo/icon").GetComponent<Image>().color = new Color (1, 1, 1, 0.5f); //lobby icon bg
    transform.Find("lobby/HUD/BtnWatchVideo/wing").gameObject.SetActive(false); //lobby icon atk
    transform.Find("lobby/HUD/BtnWatchVideo/wing2").gameObject.SetActive(false); //lobby icon atk
    transform.Find("lobby/HUD/BtnWatchVideo/wing3").gameObject.SetActive(false); //lobby icon atk
    transform.Find("lobby/HUD/BtnWatchVideo/wing4").gameObject.SetActive(false); //lobby icon atk
    transform.Find("lobby/HUD/BtnWatchVideo/wing5").gameObject.SetActive(false); //lobby icon atk
    transform.Find("lobby/HUD/BtnWatchVideo/wing6").gameObject.SetActive(false); //lobby icon atk
    transform.Find("lobby/HUD/BtnWatchVideo/wing7").gameObject.SetActive(false); //lobby icon atk
    GameObject.Find("CanvasMain/lobby/HUD/BtnWatchVideo/TxtVideoCount").GetComponent<Text>().color = new Color (1, 1, 1, 0.5f); //lobby text
  }

  /// <summary>
  /// Both labels show the same "current/max" pair, e.g. 2 of 5 gives "2/5".
  /// </summary>
  public void CountWatchVideo() {
    long vcount = VideoAdsController.GetInstance().GetVideoDisplayCurrent();
    long vbase = VideoAdsController.GetInstance().GetVideoDisplayMax();

    _TxtVideo.text = vcount + "/" + vbase;
    _TxtVideo2.text = vcount + "/" + vbase;
  }

  // profile
  public void ProfileButton() {
    if (!_ButtonEnable)
      return;

    ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);

    if(_CanvasProfile == null) {
      GameObject go = Instantiate(Resources.Load("ZENMEZO/Prefabs/CanvasProfile")
                                  , Vector3.zero, Quaternion.identity) as GameObject;
      go.name = "CanvasProfile";
      _CanvasProfile = go.GetComponent<Canvas>();

      ZENMEZOHelper.ShowPopup(_CanvasProfile, _Block);

      Remote remote = GameNetwork.GetInstance().GetRemote<Remote>();
      if (remote != null) {
        remote.GetPacket().SendUserUpdateQuest(2);
      }
      if(GameObject.Find("BtnChangeName").GetComponent<Button>().interactable)
        ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("BtnChangeName"), 0f, 0f);
      else
        ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("CanvasProfile/Background/BtnClose"), 0f, 0f);
    } else {
      if(!_CanvasProfile.gameObject.activeSelf) {
        ZENMEZOHelper.ShowPopup(_CanvasProfile, _Block);

        Remote remote = GameNetwork.GetInstance().GetRemote<Remote>();
        if (remote != null) {
          remote.GetPacket().SendUserUpdateQuest(2);
        }
        if(GameObject.Find("BtnChangeName").GetComponent<Button>().interactable)
          ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("BtnChangeName"), 0f, 0f);
        else
          ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("CanvasProfile/Background/BtnClose"), 0f, 0f);
      }
    }
    GATrackerController.SendEvent("Profile", "Open", "", 0);
  }

  /// <summary>
  /// Focus returns to the UserProfile object found by name anywhere in the scene.
  /// </summary>
  public void CloseProfile() {
    ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK_BACK);
    ZENMEZOHelper.HidePopup(_CanvasProfile, _Block);
    ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("UserProfile"), 0f, 0f);
    GATrackerController.SendEvent("Profile", "Close", "", 0);
  }
  /// <summary>
  /// This works only when a Remote exists. It sends the info request, then shows the player info
  /// popup with its data cleared until OpenPlayerInfo receives the reply.
  /// </summary>
  public void RequestPlayerInfo(int user_id){
    ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);
    Remote remote = GameNetwork.GetInstance().GetRemote<Remote>();
    if (remote != null) {
      remote.GetPacket().SendUserInfo(user_id);
      if(_CanvasPlayerInfo == null) {
        GameObject go = Instantiate(Resources.Load("ZENMEZO/Prefabs/CanvasPlayerInfo")
                                    , Vector3.zero, Quaternion.identity) as GameObject;
        go.name = "CanvasPlayerInfo";
        go.GetComponent<MHOUIPlayerInfo>().clearData();
        _CanvasPlayerInfo = go.GetComponent<Canvas>();

        ZENMEZOHelper.ShowPopup(_CanvasPlayerInfo, _Block);
        ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("CanvasPlayerInfo/Background/BtnClose"), 0f, 0f);
      } else {
        _CanvasPlayerInfo.GetComponent<MHOUIPlayerInfo>().clearData();
        ZENMEZOHelper.ShowPopup(_CanvasPlayerInfo, _Block);
        ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("CanvasPlayerInfo/Background/BtnClose"), 0f, 0f);
      }
    }
  }
  /// <summary>
  /// Handles the server reply. When the canvas is missing it is created and shown with the data;
  /// when it exists, the data is set in place without calling ShowPopup.
  /// </summary>
  public void OpenPlayerInfo(ZENMEZOUser.UserEntry ud, List<ZENMEZOUser.UserHistoryInfo> history_info){
    if(_CanvasPlayerInfo == null) {
      GameObject go = Instantiate(Resources.Load("ZENMEZO/Prefabs/CanvasPlayerInfo")
                                  , Vector3.zero, Quaternion.identity) as GameObject;
      go.name = "CanvasPlayerInfo";
      go.GetComponent<MHOUIPlayerInfo>().SetData(ud, history_info);
      _CanvasPlayerInfo = go.GetComponent<Canvas>();

      ZENMEZOHelper.ShowPopup(_CanvasPlayerInfo, _Block);
      ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("CanvasPlayerInfo/Background/BtnClose"), 0f, 0f);
    } else {
      _CanvasPlayerInfo.GetComponent<MHOUIPlayerInfo>().SetData(ud, history_info);
      ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("CanvasPlayerInfo/Background/BtnClose"), 0f, 0f);
    }
  }
  /// <summary>
  /// _CanvasPlayerInfo must already exist. History is cleaned before hiding, and the sound can be
  /// skipped by passing false.
  /// </summary>
  public void ClosePlayerInfo(bool sound = true){
    if (sound) {
      ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK_BACK);
    }
    _CanvasPlayerInfo.GetComponent<MHOUIPlayerInfo>().CleanHistory();
    ZENMEZOHelper.HidePopup(_CanvasPlayerInfo, _Block);
  }

  //others
  public void CloseCanvas(){
    if (_CanvasSettings != null && _CanvasSettings.isActiveAndEnabled) {
      CloseSettingsButton();
      return;
    }
    if(_CanvasOthers != null && _CanvasOthers.isActiveAndEnabled) {
      CloseOthersButton();
      return;
    }
    if (_CanvasFreeChip.isActiveAndEnabled) {
      CloseFreeChipButton();
      return;
    }
    if (_CanvasSianMode != null && _CanvasSianMode.isActiveAndEnabled) {
      CloseSianModeButton();
      return;
    }
    if (_CanvasProfile != null && _CanvasProfile.isActiveAndEnabled) {
      CloseProfile();
      return;
    }
    if (_CanvasPlayerInfo != null && _CanvasPlayerInfo.isActiveAndEnabled) {
      ClosePlayerInfo();
      return;
    }
    if (_CanvasRoom.gameObject.activeSelf) {
      CloseRoomListButton();
      return;
    }
  }

  public void ShareGameButton() {
    ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);
    // Sharing goes through the Facebook manager's login-for-share flow with the game share type.
    ZENMEZOGame.GetInstance().GetFBManager().CallLoginForShare(MHOFBManager.ShareType.GAME, null);
    GATrackerController.SendEvent("EnergyFree", "ShareLink", "", 0);
  }

  /// <summary>
  /// This only unlocks buttons, so other lobby buttons work while matching is shown.
  /// </summary>
  public void OpenMatchingCanvas(float time) {
    _ButtonEnable = true;
  }
  public void CloseMatchingCanvas() {
    _ButtonEnable = true;
    GameObject go = GameObject.Find("UIMatching");
    if (go != null) {
      ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK_BACK);
      go.GetComponent<MHOUIMatching>().Close();
    }
  }
  /// <summary>
  /// The found flag is set on the game object even when no matching UI exists to show it.
  /// </summary>
  public void FoundMatchingCanvas() {
    ZENMEZOGame.GetInstance().IsFoundMatching = true;
    GameObject go = GameObject.Find("UIMatching");
    if (go != null) {
      go.GetComponent<MHOUIMatching>().FoundMatching();
    }
  }

  /// <summary>
  /// The chain runs as follows: the forced-OK notice, then the bot offer dialog, and on OK a
  /// request to play with a bot.
  /// </summary>
  public void NotFoundMatching() {
    ZENMEZOGame.GetInstance().ShowDialogForceOK("ไม่พบคู่ต่อสู้",
                                            ()=>{
      AskForBot();
    });
  }
  public void AskForBot(){
    ZENMEZOGame.GetInstance().ShowDialog("มีครูฝึกสอนมาชวนเล่น",
                                     "ท่านจะไม่เสียลูกแก้วสายฟ้า\nและไม่ได้รับรางวัลเมื่อชนะ\nต้องการเล่นมั้ยคะ?",
                                     ()=>{
      AcceptPlayWithBot();
    }, null, MHOUIDialog.Type.OK_CANCEL);
  }
  public void AcceptPlayWithBot(){
    Remote remote = GameNetwork.GetInstance().GetRemote<Remote>();
    if(remote != null){
      remote.GetPacket().SendPlayerPlayWithBot();
    }
  }
  /// <summary>
  /// Gives up matching: shows a notice, closes the matching UI if it is active, and unlocks
  /// buttons.
  /// </summary>
  public void CantMatching() {
    ZENMEZOGame.GetInstance().ShowNotify("ไม่สามารถค้นหาได้");
    GameObject go = GameObject.Find("UIMatching");
    if (go != null && go.activeInHierarchy) {
      go.GetComponent<MHOUIMatching>().Close();
    }
    _ButtonEnable = true;
  }
  public void PlayOfflineButton() {
    ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);
    AdMobInterstitialController.CheckAndShowAndLoadLevel("TCInit");
  }
  /// <summary>
  /// A new more-games canvas is instantiated on every call.
  /// </summary>
  public void MoreGameButton() {
    ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);
    GameObject go = Instantiate(Resources.Load("ZENMEZO/Prefabs/CanvasMoreGame")
                                , Vector3.zero, Quaternion.identity) as GameObject;
    go.name = "CanvasMoreGame";
    MHOUIMoreGame moregame = go.GetComponent<MHOUIMoreGame>();
    moregame.Open();
  }
  public void InviteFriendButton() {
    if (!_ButtonEnable)
      return;
    ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);
    // The server is told about the invite only when the dialog result was neither cancelled nor
    // carried an error. The analytics event is sent right away, before the result arrives.
    FB.Mobile.AppInvite(
      new Uri("https://fb.me/YOUR_APP_LINK_ID"),
      new Uri("https://cdn.studio.example/website/makhos/facebook/invite/1.0.0/invite-01.jpg"),
      delegate (IAppInviteResult result) {
        if (!result.Cancelled && string.IsNullOrEmpty(result.Error))
        {
          Remote remote = GameNetwork.GetInstance().GetRemote<Remote>();
          if (remote != null)
          {
            remote.GetPacket().SendFBInvite();
          }
        }
      });
    GATrackerController.SendEvent("MainMenu", "InviteFriend", "", 0);
  }

  public void WatchVideoButton() {
    if (!_ButtonEnable)
      return;
    // An ad already in progress blocks repeat presses.
    if (ZENMEZOGame.GetInstance().IsPlayingVdoAds) {
      return;
    }

    VideoAdsController vad = VideoAdsController.GetInstance();
    if (vad != null) {
      GATrackerController.SendEvent("VideoAds", "OnVideoClicked", "", 0);
      if (vad.IsReady() && vad.GetVideoDisplayCount() > 0) {
        ZENMEZOSoundManager sm = ZENMEZOGame.GetInstance().GetSoundManager();
        sm.playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);

        // The playing flag is set before the ad starts, so a quick second press returns early.
        ZENMEZOGame.GetInstance().IsPlayingVdoAds = true;
        vad.ShowVideoAds();
      }
    }
    // This event is recorded whether or not an ad was shown.
    GATrackerController.SendEvent("EnergyFree", "VideoAds", "", 0);
  }
  public void GetRewardButton() {
    if (!_ButtonEnable)
      return;

    ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);
    // The free chip popup is hidden directly, skipping its two-phase close, so its "out" flag and
    // the lobby Animator are left as they are.
    ZENMEZOHelper.HidePopup(_CanvasFreeChip, _Block);
  }
  public void CloseRedeem() {
    ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK_BACK);
  }

  public void BackToLobbyButton() {
    ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);
    ZENMEZOHelper.HidePopup(_CanvasRoom, _Block);
  }

  public void FriendButton() {
    if (!_ButtonEnable)
      return;
    ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);
    MHOUIFriend.Open();
    GATrackerController.SendEvent("MainMenu", "Friend", "", 0);
  }

  public void SwipeUp() {
  }
  /// <summary>
  /// The tutorial canvas is created once, and its Play button is wired to StartMatchingButton, so
  /// the _ButtonEnable and energy checks still apply.
  /// </summary>
  public void OpenTutorial() {
    if(_CanvasTutorial == null) {
      GameObject go = Instantiate(Resources.Load("ZENMEZO/Prefabs/CanvasTutorial")
                                  , Vector3.zero, Quaternion.identity) as GameObject;
      go.name = "CanvasTutorial";
      go.SetActive(true);
      go.transform.Find("lobby/BtnUI/BtnPlay").GetComponent<Button>().onClick.AddListener(()=> {
        StartMatchingButton();
      });
      _CanvasTutorial = go.GetComponent<Canvas>();

    }
    ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("CanvasTutorial/lobby/BtnUI/BtnPlay"), 0f, 0f);
  }
  /// <summary>
  /// After Destroy, Unity's overloaded null check treats the field as null, so the next
  /// OpenTutorial creates a fresh canvas.
  /// </summary>
  public void CloseTutorial() {
    if (_CanvasTutorial != null) Destroy(_CanvasTutorial.gameObject);
  }
  /// <summary>
  /// A new canvas is created on every call, and _canPressButton is set so Start focuses its first
  /// choice.
  /// </summary>
  public void ShowNewbieQuestion() {
    GameObject go = Instantiate(Resources.Load("ZENMEZO/Prefabs/CanvasNewbieQuestion")
                                , Vector3.zero, Quaternion.identity) as GameObject;

    go.name = "CanvasNewbieQuestion";
    _canPressButton = true;
    MHOUINewbieQuestion newbq = go.GetComponent<MHOUINewbieQuestion>();
    newbq.Open();
  }
  /// <summary>
  /// Both markers depend only on whether the PlayerPrefs keys exist, not on their values; the
  /// version marker is only ever switched on here.
  /// </summary>
  public void ShowNewIcon(){
    if (PlayerPrefs.HasKey("new_version")) {
      GameObject.Find("Version").transform.Find("New").gameObject.SetActive(true);
    }

    _QuestNewIcon.SetActive(PlayerPrefs.HasKey("new_quest"));
  }
  /// <summary>
  /// Hands this lobby to Pending.Call for the "Anim" key, where the two-phase methods queue their
  /// second step; a custom exception is recorded if the key still has entries afterwards.
  /// </summary>
  public void PlayLobbyAnim() {
    Pending.Call("Anim", this);
    if(Pending.HasKey("Anim")){
      Fabric.Crashlytics.Crashlytics.RecordCustomException("Anim not empty", "Anim not empty", "");
    }
  }
  /// <summary>
  /// Same pattern for "ZENMEZOLobbyReverse", where SianModeButton and FreeChipButton queue
  /// themselves after asking the room list to close.
  /// </summary>
  public void PlayLobbyReady() {
    Pending.Call("ZENMEZOLobbyReverse", this);
    if(Pending.HasKey("ZENMEZOLobbyReverse")){
      Fabric.Crashlytics.Crashlytics.RecordCustomException("ZENMEZOLobbyReverse not empty", "ZENMEZOLobbyReverse not empty", "");
    }
  }
}
