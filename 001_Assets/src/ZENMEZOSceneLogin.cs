/*
 * Drives the login screen: Start reads the saved LoginType and user name from PlayerPrefs to set
 * the play and logout buttons, and PlayButton routes to guest, Facebook or LINE login by that same
 * saved type. Each login path sets _LoginWait, shows the waiting canvas and disables the play
 * button before handing off to the game singleton or a social controller. ClearLoginWait is the
 * static entry that undoes those three steps, and LogoutButton undoes them along with the saved
 * login. The settings, others and first-play popups are cloned from prefabs on first use and all
 * share the _Block overlay. Escape closes whichever popup is open, checking settings, then others,
 * then first-play, and leaves for the game select scene when none is open.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Pritaza;

public class ZENMEZOSceneLogin : MonoBehaviour 
{
    /// <summary>
    /// Shared overlay passed with the popup canvas to every ShowPopup and HidePopup call in this
    /// class.
    /// </summary>
    [SerializeField]
    private GameObject _Block;
    public GameObject Block { get { return _Block; } }
    [SerializeField]
    private GameObject _BgSceneLogin;
    public GameObject BgSceneLogin { get { return _BgSceneLogin; } }
    /// <summary>
    /// Prefabs cloned on first use into _CanvasFirstPlay, _CanvasOthers and _CanvasSettings; the
    /// null checks on those canvas fields keep each from being cloned twice.
    /// </summary>
    [SerializeField]
    private GameObject _FirstPlay;
    [SerializeField]
    private GameObject _Others;
    [SerializeField]
    private GameObject _Settings;

    [SerializeField]
    private Button _BtnPlay;
    /// <summary>
    /// Runtime canvases that stay null until a button or EnableFirstPlay creates them, so the
    /// Escape and CloseCanvas dispatch check for null before reading activeSelf.
    /// </summary>
    private Canvas _CanvasFirstPlay;
    private Canvas _CanvasSettings;
    private Canvas _CanvasOthers;

    [SerializeField]
    private Sprite _ImgFBContinue;
    [SerializeField]
    private Sprite _ImgFBPlay;
    [SerializeField]
    private Sprite _ImgLinePlay;
    [SerializeField]
    private Sprite _ImgIOSPlay;
    [SerializeField]
    private Sprite _ImgAOSPlay;
    [SerializeField]
    private Sprite _ImgDefaultPlay;

    [SerializeField]
    private Button _BtnLogout;
    [SerializeField]
    private Button _BtnFanPage;
    [SerializeField]
    private Sprite _ImgLogoutEnable;
    [SerializeField]
    private Sprite _ImgLogoutDisable;

    /// <summary>
    /// Set by each login method before handing off and cleared by ClearLoginWait or LogoutButton;
    /// while it is true, FBLogin, LineLogin and GuestLogin return at once, so repeated taps start
    /// only one attempt.
    /// </summary>
    private bool _LoginWait;

    [SerializeField]
    GameObject _ButtonSocialRecord;

    [SerializeField]
    Sprite _BtnLeaderBoardAndroid;

    [SerializeField]
    Sprite _BtnLeaderBoardIOS;

    [SerializeField]
    GameObject _BlockSocialRecord;

    [SerializeField]
    GameObject _SocialRecordBG;

    [SerializeField]
    GameObject _ButtonLeaderBoard;

    [SerializeField]
    GameObject _ButtonArchievement;

    [SerializeField]
    private Canvas _CanvasWaiting;

    [SerializeField]
    private GameObject _ButtonOffline;

    /// <summary>
    /// Static, so callers need no reference to this component. It finds the instance through the
    /// object named CanvasMain and does nothing if that object or the component is missing.
    /// </summary>
    public static void ClearLoginWait()
    {
        GameObject canvas = GameObject.Find("CanvasMain");
        if (canvas != null)
        {
            ZENMEZOSceneLogin login = canvas.GetComponent<ZENMEZOSceneLogin>();
            if (login != null)
            {
                login._LoginWait = false;
                login._BtnPlay.interactable = true;
                login._CanvasWaiting.gameObject.SetActive(false);
            }
        }
    }
	// Use this for initialization
	void Start ()
    {
        if (ZENMEZOStorage.GetInstance().HightQuanlity)
        {
            ZENMEZOHelper.OnOffBackground(ZENMEZOStorage.GetInstance().HightQuanlity);
        }
        if (!ZENMEZOGame.GetInstance().GetSoundManager().IsInit)
        {
            ZENMEZOGame.GetInstance().GetSoundManager().Init();
        }

        // Called with true here and in each login method, and with false at the end of Start,
        // where its result decides whether the selector coroutine runs.
        ZENMEZOHelper.CheckInternetConnect(true);
        ZENMEZOHelper.ClearCanvasCount();

        ZENMEZOGame.GetInstance().GetAdminCMD().Do();
        MHOUIWifi.showAnim = true;
        ZENMEZOGame.GetInstance().RoomListed = -1;

        GameObject buttonSocial = _ButtonSocialRecord;
        buttonSocial.GetComponent<Image>().sprite = _BtnLeaderBoardAndroid;

        // A saved LoginType means an earlier login, so logout is enabled and the play sprite
        // follows the provider: 0 guest, 1 Facebook, 2 LINE, the same mapping PlayButton uses. Any
        // other value keeps the sprite set in the scene.
        if (PlayerPrefs.HasKey("LoginType"))
        {
            _BtnLogout.enabled = true;
            _BtnLogout.image.sprite = _ImgLogoutEnable;
            int loginType = PlayerPrefs.GetInt("LoginType", 0);
            if (loginType == 0)
            {
                _BtnPlay.image.sprite = _ImgAOSPlay;
            }
            else if (loginType == 1)
            {
                _BtnPlay.image.sprite = _ImgFBPlay;
            }
            else if (loginType == 2)
            {
                _BtnPlay.image.sprite = _ImgLinePlay;
            }
            string loggedInUserName = PlayerPrefs.GetString("LoggedInUserName", string.Empty);
            if (false == string.IsNullOrEmpty(loggedInUserName))
            {
                // The cached avatar for the saved name, or the game's default image if none is
                // cached, is scaled to 90 by 90 and drawn at offset (37, 19) onto the provider
                // sprite chosen just above. This has to run after that choice, because it reads
                // the button's current sprite texture.
                Texture2D texCacheImage = TCCacheImage.Get(loggedInUserName);
                if (texCacheImage == null)
                {
                    texCacheImage = ZENMEZOGame.GetInstance().GetDefaultImageSprite().texture;
                }
                Texture2D texResizeImage = ImageManager.Resize(texCacheImage, 90, 90);
                _BtnPlay.image.sprite = ImageManager.CombineSprite(_BtnPlay.image.sprite.texture, texResizeImage, new Rect(37.0f, 19.0f, texResizeImage.width, texResizeImage.height));
            }
        }
        else
        {
            // PlayButton's no-login branch shows _CanvasFirstPlay without creating it, so the
            // canvas must exist by then; Start and LogoutButton both create it.
            EnableFirstPlay();
            _BtnLogout.enabled = false;
            _BtnPlay.image.sprite = _ImgDefaultPlay;
        }

        // Version alert
        if (PlayerPrefs.HasKey("new_version"))
        {
            GameObject.Find("Version").transform.Find("New").gameObject.SetActive(true);
        }

        // The selector coroutine starts only when the final connectivity check succeeds.
        if (ZENMEZOHelper.CheckInternetConnect(false))
            StartCoroutine(WaitAnimation());
    }

    private IEnumerator WaitAnimation()
    {
        // Moves the selector to BtnPlay after a 0.35 second wait in scaled time.
        yield return new WaitForSeconds(0.35f);
        ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("BtnPlay"), 0.0f, 0.0f);
    }
	
	// Update is called once per frame
	void Update () 
    {
        // Closes the open popup in the order settings, others, first-play, and only when none is
        // open leaves for the game select scene.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (_CanvasSettings != null && _CanvasSettings.gameObject.activeSelf)
            {
                this.CloseSettingsButton();
            }
            else if (_CanvasOthers != null && _CanvasOthers.gameObject.activeSelf)
            {
                this.CloseOthersButton();
            }
            else if (_CanvasFirstPlay != null && _CanvasFirstPlay.gameObject.activeSelf)
            {
                this.CloseCanvasFirstPlay();
            }
            else
            {
                this.SelectGameButton();
            }
        }
    }

    public void PlayButton()
    {
        // With no saved login, the first-play popup is shown and focus goes to its fb button;
        // otherwise the saved type chooses the login method directly.
        if (!PlayerPrefs.HasKey("LoginType"))
        {
            ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);
            ZENMEZOHelper.ShowPopup(_CanvasFirstPlay, _Block);
            ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("fb"), 0.0f, 0.0f);
        }
        else
        {
            int loginType = PlayerPrefs.GetInt("LoginType", 0);
            if (loginType == 0)
            {
                GuestLogin();
            }
            else if (loginType == 1)
            {
                FBLogin();
            }
            else if (loginType == 2)
            {
                LineLogin();
            }
        }
    }

    public void FBLogin()
    {
        if (_LoginWait)
        {
            return;
        }

        if (!ZENMEZOHelper.CheckInternetConnect(true))
        {
            return;
        }

        // Facebook is refused below API level 14 and on TV devices with a dialog. Both checks come
        // before _LoginWait is set, so a refusal leaves the play button usable.
        if (Pritaza.Native.GetApiLevel() < 14)
        {
            ZENMEZOGame.GetInstance().ShowDialog("ระบบปฏิบัติการของท่านไม่สามารถใช้งานเฟสบุ๊คได้\nแต่ท่านสามารถเข้าเล่นด้วย \"บัญชีอุปกรณ์\" ได้");
            return;
        }

        if (ZENMEZOGame.IsTv())
        {
            ZENMEZOGame.GetInstance().ShowDialog("ระบบปฏิบัติการของท่านไม่สามารถใช้งานเฟสบุ๊คได้\nแต่ท่านสามารถเข้าเล่นด้วย \"บัญชีอุปกรณ์\" ได้");
            return;
        }

        _LoginWait = true;
        _CanvasWaiting.gameObject.SetActive(true);
        _BtnPlay.interactable = false;
        {
            ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);
            ZENMEZOGame.GetInstance().LoginToServerAfter = true;
            ZENMEZOGame.GetInstance().GetFBManager().CallFBLogin();
        }
    }

    public void LineLogin()
    {
        if (_LoginWait)
        {
            return;
        }

        if (!ZENMEZOHelper.CheckInternetConnect(true))
        {
            return;
        }

        if (ZENMEZOGame.IsTv())
        {
            ZENMEZOGame.GetInstance().ShowDialog("ระบบปฏิบัติการของท่านไม่สามารถใช้งานไลน์ได้\nแต่ท่านสามารถเข้าเล่นด้วย \"บัญชีอุปกรณ์\" ได้");
            return;
        }

        _LoginWait = true;
        _CanvasWaiting.gameObject.SetActive(true);
        _BtnPlay.interactable = false;

        {
            ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);
            ZENMEZOGame.GetInstance().LoginToServerAfter = true;
            LineLoginController lineLoginController = LineLoginController.GetInstance();
            // If the LINE controller is already ready, its user id, access token, display name and
            // picture URL are copied into the game singleton and DoLogin runs with "ln". Otherwise
            // Login starts the LINE flow, and this method returns with _LoginWait still set.
            if (lineLoginController.IsReady())
            {
                ZENMEZOGame.GetInstance().Id = lineLoginController.GetUserId();
                ZENMEZOGame.GetInstance().Pwd = lineLoginController.GetAccessToken();
                ZENMEZOGame.GetInstance().FirstName = lineLoginController.GetDisplayName();
                ZENMEZOGame.GetInstance().LineImgURL = lineLoginController.GetPictureUrl();
                // playerImage first takes the value that RequestImage returns, and the callback
                // replaces it with a sprite made from the downloaded texture. A null response or a
                // null texture leaves the first value in place.
                ZENMEZOGame.GetInstance().playerImage = ImageManager.RequestImage(ZENMEZOGame.GetInstance().Id, "www", ZENMEZOGame.GetInstance().LineImgURL, (WWW www, object[] args) =>
                {
                    if (www != null && www.texture != null)
                    {
                        ZENMEZOGame.GetInstance().playerImage = ImageManager.GetSprite(www.texture);
                    }
                }, WWWLoader.Flag.IMMEDIATELY);
                ZENMEZOGame.GetInstance().DoLogin("ln");
            }
            else
            {
                lineLoginController.Login();
            }
        }
    }

    public void GuestLogin()
    {
        if (_LoginWait)
        {
            return;
        }

        if (!ZENMEZOHelper.CheckInternetConnect(true))
        {
            return;
        }

        _LoginWait = true;
        _CanvasWaiting.gameObject.SetActive(true);
        _BtnPlay.interactable = false;

        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);
        // Unlike the Facebook and LINE paths, the guest path does not set LoginToServerAfter
        // before handing off.
        GameSocialController.GuestLoginWithPermission();
    }

    /// <summary>
    /// Signs out of Facebook and LINE only where a session exists, then clears the game's login
    /// data and both saved keys. It then returns the UI to the no-login state Start builds, which
    /// also ends any pending login wait.
    /// </summary>
    public void LogoutButton()
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);
        if (Facebook.Unity.FB.IsLoggedIn)
        {
            ZENMEZOGame.GetInstance().GetFBManager().Clear();
            Facebook.Unity.FB.LogOut();
        }
        if (LINE.IsLogin())
        {
            LineLoginController.GetInstance().Logout();
        }
        ZENMEZOGame.GetInstance().ResetLoginData();
        PlayerPrefs.DeleteKey("LoginType");
        PlayerPrefs.DeleteKey("LoggedInUserName");
        
        _BtnPlay.image.sprite = _ImgDefaultPlay;
        _BtnLogout.enabled = false;
        _BtnLogout.image.sprite = _ImgLogoutDisable;
        _LoginWait = false;
        _CanvasWaiting.gameObject.SetActive(false);
        _BtnPlay.interactable = true;
        
        EnableFirstPlay();

        // The notification controller may be absent, so the logout notice is sent only when an
        // instance exists.
        NotificationController notificationController = NotificationController.GetInstance();
        if (notificationController != null)
        {
            notificationController.RemoteNotifyLogout();
        }

        ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("BtnPlay"), 0.0f, 0.0f);
    }

    public void SettingsButton()
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);

        // The settings and others popups exclude each other: opening one first closes the other if
        // it is showing.
        if (_CanvasOthers != null && _CanvasOthers.gameObject.activeSelf)
        {
            this.CloseOthersButton();
        }

        if (_CanvasSettings == null)
        {
            GameObject UICanvasSettings = Instantiate(_Settings) as GameObject;
            _CanvasSettings = UICanvasSettings.GetComponent<Canvas>();
            UICanvasSettings.name = "CanvasSettings";
        }

        ZENMEZOHelper.ShowPopup(_CanvasSettings, _Block);
        // If the others canvas is still missing, it is built one second after settings opens.
        StartCoroutine(EnableCanvasOthers());
        // This path finds the clone only because it was renamed to CanvasSettings when it was
        // created.
        ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("CanvasSettings/Background/BtnClose"), 0.0f, 0.0f);
    }

    public void CloseSettingsButton()
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK_BACK);
        ZENMEZOHelper.HidePopup(_CanvasSettings, _Block);
        ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("BtnSettings"), 0.0f, 0.0f);
    }

    public void OthersButton()
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);

        if (_CanvasSettings != null && _CanvasSettings.gameObject.activeSelf)
        {
            this.CloseSettingsButton();
        }

        if (_CanvasOthers == null)
        {
            GameObject UICanvasOthers = Instantiate(_Others) as GameObject;
            _CanvasOthers = UICanvasOthers.GetComponent<Canvas>();
            UICanvasOthers.name = "CanvasOthers";
        }

        // Shown only when hidden. Unlike SettingsButton, this does not move the selector.
        if (!_CanvasOthers.gameObject.activeSelf)
        {
            ZENMEZOHelper.ShowPopup(_CanvasOthers, _Block);
        }
    }

    public void CloseOthersButton()
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK_BACK);
        ZENMEZOHelper.HidePopup(_CanvasOthers, _Block);
        // Focus returns to BtnSettings, the same target used when settings closes.
        ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("BtnSettings"), 0.0f, 0.0f);
    }

    private void CloseCanvasFirstPlay()
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK_BACK);
        ZENMEZOHelper.HidePopup(_CanvasFirstPlay, _Block);
        ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("BtnPlay"), 0.0f, 0.0f);
    }

    public void FanpageButton()
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);
        Application.OpenURL("https://social.example/fanpage");
    }

    /// <summary>
    /// Builds a support email body with device model, OS, CPU, RAM and graphics memory in MB, and
    /// the bundle version. An ID line is added only when a login is saved and the game's Id and
    /// LoginType are both non-empty. For example, a LoginType of ln and an Id of 42 gives "ID
    /// :ln@42" followed by two newlines. Because the second format string lacks that placeholder,
    /// its argument indices are one lower.
    /// </summary>
    public void ReportButton()
    {
		string modelName = SystemInfo.deviceModel;
		string cpuName = SystemInfo.processorType;
		string osName = SystemInfo.operatingSystem;
		int ramSize = SystemInfo.systemMemorySize;
		int ramGrap = SystemInfo.graphicsMemorySize;
        string bar = "______________________";
        
		ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);
		bool hasLoginType = PlayerPrefs.HasKey("LoginType");
		if (hasLoginType && !string.IsNullOrEmpty(ZENMEZOGame.GetInstance().Id) && !string.IsNullOrEmpty(ZENMEZOGame.GetInstance().LoginType))
		{
            string idString = "ID :" + ZENMEZOGame.GetInstance().LoginType + "@" + ZENMEZOGame.GetInstance().Id + "\n\n";
			OpenUrl.SendEmail("support@studio.example", "แจ้งปัญหาหมากฮอสออนไลน์ขั้นเทพ",
			                  string.Format("\r{0}\n{1}\n\n {2}รุ่น : {3}\n\nระบบปฏิบัติการ : \n{4}\n\nซีพียูเครื่อง : {5}\n\nแรมของเครื่อง : {6}MB\n\nแรมกราฟิกเครื่อง : {7}MB\n\nเวอร์ชั่นเกม : {8}\n", "ปัญหาที่พบ (กรุณาแนบรูปด้วย) ดังนี้", bar, idString, modelName, osName, cpuName, ramSize, ramGrap, AppConfig.BundleVersion));
		}
        else
        {
			OpenUrl.SendEmail("support@studio.example", "แจ้งปัญหาหมากฮอสออนไลน์ขั้นเทพ",
			                  string.Format("\r{0}\n{1}\n\n รุ่น : {2}\n\nระบบปฏิบัติการ : \n{3}\n\nซีพียูเครื่อง : {4}\n\nแรมของเครื่อง : {5}MB\n\nแรมกราฟิกเครื่อง : {6}MB\n\nเวอร์ชั่นเกม : {7}\n", "ปัญหาที่พบ (กรุณาแนบรูปด้วย) ดังนี้", bar, modelName, osName, cpuName, ramSize, ramGrap, AppConfig.BundleVersion));
        }
    }

    public void ExitGameButton()
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK_BACK);
        if (_CanvasSettings != null && _CanvasSettings.gameObject.activeSelf)
        {
            this.CloseSettingsButton();
        }
        // Settings are closed first, and the app quits after a 0.1 second delay in a coroutine.
        StartCoroutine(ApplicationQuit());
    }

    private IEnumerator ApplicationQuit()
    {
        yield return new WaitForSeconds(0.1f);
        Application.Quit();
    }

    /// <summary>
    /// Uses the same order as Escape, but when no popup is open it does nothing and stays in the
    /// scene.
    /// </summary>
    public void CloseCanvas()
    {
        if (_CanvasSettings != null && _CanvasSettings.gameObject.activeSelf)
        {
            this.CloseSettingsButton();
        }
        else if (_CanvasOthers != null && _CanvasOthers.gameObject.activeSelf)
        {
            this.CloseOthersButton();
        }
        else if (_CanvasFirstPlay != null && _CanvasFirstPlay.gameObject.activeSelf)
        {
            this.CloseCanvasFirstPlay();
        }
    }

    /// <summary>
    /// Only creates and names the first-play canvas; showing it is left to PlayButton.
    /// </summary>
    private void EnableFirstPlay()
    {
        if (_CanvasFirstPlay == null)
        {
            GameObject UICanvasFirstPlay = Instantiate(_FirstPlay) as GameObject;
            _CanvasFirstPlay = UICanvasFirstPlay.GetComponent<Canvas>();
            UICanvasFirstPlay.name = "CanvasFirstPlay";
        }
    }

    /// <summary>
    /// The null check is repeated after the one second wait because OthersButton may have created
    /// the canvas in the meantime, and without it a second copy would be cloned.
    /// </summary>
    private IEnumerator EnableCanvasOthers()
    {
        if (_CanvasOthers == null)
        {
            yield return new WaitForSeconds(1f);
            if (_CanvasOthers != null)
            {
                yield break;
            }
            GameObject UICanvasOthers = Instantiate(_Others) as GameObject;
            _CanvasOthers = UICanvasOthers.GetComponent<Canvas>();
            UICanvasOthers.name = "CanvasOthers";
        }
    }

    /// <summary>
    /// Toggles the social record panel and its blocker together, and the panel's activeInHierarchy
    /// decides which way.
    /// </summary>
    public void OpenCanvasLeader()
    {
        if (_SocialRecordBG.activeInHierarchy)
        {
            this.CloseCanvasLeader();
        }
        else
        {
            ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);
            _SocialRecordBG.SetActive(true);
            _BlockSocialRecord.SetActive(true);
        }
    }

    public void CloseCanvasLeader()
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK_BACK);

        _SocialRecordBG.SetActive(false);
        _BlockSocialRecord.SetActive(false);
    }

    public void ShowLeaderButton()
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);
        // Before opening the service UI this sets USING_GPGS to 1, which OnApplicationFocus later
        // reads. An unauthenticated tap only starts authentication and shows nothing.
        if (GameSocial.IsAuthenticated())
        {
            PlayerPrefs.SetInt("USING_GPGS", 1);

            ZENMEZOGame.GetInstance().ShowLeaderBoard();
        }
        else
        {
            GameSocialController.CallGSAuthenticate();
        }
    }

    public void ShowAchievement()
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);
        if (GameSocial.IsAuthenticated())
        {
            PlayerPrefs.SetInt("USING_GPGS", 1);
            Pritaza.GameSocial.ShowAchievements();
        }
        else
        {
            GameSocialController.CallGSAuthenticate();
        }
    }

    void OnApplicationFocus(bool focusStatus)
    {
        // Runs the check only after a leaderboard or achievements screen was opened. The flag goes
        // back to 0 right after the coroutine starts, so later focus gains do not repeat the
        // check.
        if (focusStatus)
        {
            if (PlayerPrefs.GetInt("USING_GPGS") == 1)
            {
                StartCoroutine(CheckGameSocialAuthenticated());

                PlayerPrefs.SetInt("USING_GPGS", 0);
            }
        }
    }

    private IEnumerator CheckGameSocialAuthenticated()
    {
        // After two seconds, if authentication has been lost, NoGPGS is saved as 1; apart from
        // that the outcome only produces a toast.
        yield return new WaitForSeconds(2.0f);
        if (GameSocial.IsAuthenticated())
        {
            ZENMEZOHelper.BetaToast("archieve gpgs true");
        }
        else
        {
            ZENMEZOHelper.BetaToast("archieve gpgs false");
            PlayerPrefs.SetInt("NoGPGS", 1);
        }
    }

    /// <summary>
    /// Records that no game is selected in both PlayerPrefs and the Global singleton, and forces
    /// portrait orientation before TCGameSelect loads.
    /// </summary>
    public void SelectGameButton()
    {
        PlayerPrefs.SetInt("GameSelected", (int)Global.ActiveGame.NONE);
        Global.GetInstance().GameSelected = Global.ActiveGame.NONE;
        if (Screen.orientation != ScreenOrientation.Portrait)
        {
            Screen.orientation = ScreenOrientation.Portrait;
        }
        SceneManager.LoadScene("TCGameSelect");
    }
}
