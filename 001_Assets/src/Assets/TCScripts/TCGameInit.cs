/*
 * Sets the game up once per app run and moves on to the menu: Awake records this game as selected
 * and keeps a single copy of this object alive across scene loads, and Start prepares sound,
 * theme, undo, notifications and the skip-button timer. StartFacebookInit runs a 5-second fallback
 * timer alongside Facebook init, and whichever finishes first loads the menu. _AlreadyLoad tells
 * the Facebook callback whether the timer already did so. Skip loads the menu directly.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;
using Facebook.Unity;
using Pritaza;

/// The TC game initialize point and first run scene management.
public class TCGameInit : MonoBehaviour
{
    const int DELAY_SKIP_TIME = 7;

    /// <summary>
    /// Static, so it outlives this object; later copies see it set and destroy themselves in Awake.
    /// </summary>
    static bool _GameInited = false;

    [SerializeField]
    public Text _TxtLoading = null;

    [SerializeField]
    public GameObject _GameLogo = null;

    [SerializeField]
    public GameObject _skipButton = null;

    private bool _AlreadyLoad = false;

    private IEnumerator _WaitForLoad = null;

    // Use this for initialization
    void Awake() {
        // Runs before the duplicate check, so every copy records the selection, even one about to
        // be destroyed.
        PlayerPrefs.SetInt("GameSelected",2);
        Global.GetInstance().GameSelected = Global.ActiveGame.TC;
        if (_GameInited) {
            Destroy(this.gameObject);
            return;
        }
        DontDestroyOnLoad(this.gameObject);
        _GameInited = true;

        // The stored invite flag and TCStorage are reset only when the key already exists.
        if (TCHelper.IsFBFriendInviteTime() && PlayerPrefs.HasKey("FBFriendInviteTime")) {
            PlayerPrefs.SetInt("FBFriendInvite", 0);
            TCStorage.GetInstance().Reset();
        }

        if (_TxtLoading != null) {
            _TxtLoading.text = TCLangDB.Text("loading");
        }

        if (TCGame.IsTv()) {
            _GameLogo.SetActive(false);
        }
    }

	// Use this for initialization
	void Start () {
        // reset state
        TCGame.GetInstance().GetSoundManager().Init();

        // init coroutine helper
        WWWHelper.CoInit(this);

        // init theme
        if (PlayerPrefs.HasKey("MakTheme")) {
            // Uses the stored theme index; otherwise 0 is written so later starts find the key.
            TCGame.GetInstance().MakThemeIdx = PlayerPrefs.GetInt("MakTheme", 0);
        } else {
            TCGame.GetInstance().MakThemeIdx = 0;
            PlayerPrefs.SetInt("MakTheme", TCGame.GetInstance().MakThemeIdx);
        }

        // init ui
        TCGame.GetInstance().UndoFree = 1;

        // debug point
        if (TCGame.GetInstance().DebugMode) {
            PlayerPrefs.SetInt("Point", 999999);
        }

        if (!TCGame.IsTv()) {
            var notif = NotificationController.GetInstance();
            if(notif != null) {
                notif.RemoteNotifyLogin();
                // Each schedule has a fixed key, so later starts replace it instead of adding
                // another.
                notif.LocalNotifyScheduleAddOrReplace("miss_you_2", 172800, "เมื่อวานไม่ได้ดวนกันเลย..วันนี้..ซักเกมมะ ~");
                notif.LocalNotifyScheduleAddOrReplace("miss_you_3", 259200, "ไม่ได้ดวลกันหลายวันแล้ว..ซักเกมมะ ~");
                notif.LocalNotifyScheduleAddOrReplace("miss_you_5", 432000, "ไม่ได้ดวลกันหลายวันแล้ว..ซักเกมเถอะนะ ~");
                notif.LocalNotifyScheduleAddOrReplace("miss_you_7", 604800, "ไม่ได้ดวลกันเลยนะเพื่อน..ขอซักเกมเถอะ ~");
            }
        }
        StartCoroutine(DelayShowButton(DELAY_SKIP_TIME));
	}

    // call from MenuLoadingScene
    public void StartFacebookInit() {
        bool fbinit = true;
        int apilevel = Native.GetApiLevel();
        // Below API level 15, FB.Init is skipped and only the timer loads the menu.
        if (apilevel < 15) {
            fbinit = false;
        }

        // wait for android callback facebook when not login
        _WaitForLoad = WaitForLoad(5.0f);
        // The enumerator is kept so OnInitComplete can stop this exact coroutine.
        StartCoroutine(_WaitForLoad);

        if (fbinit) {
            if(!FB.IsInitialized) {
                // When FB is already initialized, no callback follows, so the timer does the
                // loading.
                FB.Init(OnInitComplete);
            }
        }
    }

    IEnumerator WaitForLoad(float time) {
        yield return new WaitForSeconds(time);
        LoadScene();
    }

    IEnumerator DelayShowButton(int delayTime) {
        yield return new WaitForSeconds(delayTime);
        if (_skipButton != null) {
            _skipButton.SetActive(true);
        }
        if (_TxtLoading != null) {
            _TxtLoading.gameObject.SetActive(false);
        }
    }

    private void OnInitComplete() {
        FB.ActivateApp();
        // Init finished before the timer, so the timer is stopped and the menu loads now.
        // Otherwise the menu is already up, and only the login and button state are refreshed.
        if (!_AlreadyLoad) {
            StopCoroutine(_WaitForLoad);
            LoadScene();
        } else {
            var logged = PlayerPrefs.GetInt("FacebookLogin", 0);
            if (logged == 1 && FB.IsInitialized) {
                TCGame.GetInstance().GetFBManager().CallFBLogin();
            }
            TCSceneFacebook.CheckAndUpdateButtonType();
        }
    }

    void LoadScene() {
        // Set first so a late OnInitComplete takes its other branch instead of loading again.
        _AlreadyLoad = true;
        if (TCGame.IsTv()) {
            SceneManager.LoadScene("TCMenuLandscape");
        } else {
            // Writing 2 means a late callback's check for 1 fails, so no automatic login runs on
            // this path.
            PlayerPrefs.SetInt("FacebookLogin", 2);
            SceneManager.LoadScene("TCMenu");
        }
        TCGame.GetInstance().ControlTypeValue = TCGame.ControlType.REMOTE;
    }

    // Update is called once per frame
    void Update () {
	}

    public void Skip() {
        PlayerPrefs.SetInt("FacebookLogin", 2);
        // Loads TCMenu even on TV, unlike LoadScene.
        SceneManager.LoadScene("TCMenu");
        GameSocialController.DeviceLoginServer();
    }
}
