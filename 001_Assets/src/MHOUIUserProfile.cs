/*
 * Drives the profile screen's three tabs (history, stats and opponent stats), fills the stats
 * labels, and appends match-history rows as the user's HistoryInfo grows. _AlreadyLoadIndex is the
 * shared state: it records how many HistoryInfo entries are already turned into rows.
 * HistoryButton requests the first page only while it is 0, and LoadMoreReplay only once it is
 * non-zero. Row building happens in UpdateUserHistory, which expects new HistoryInfo entries to be
 * in place when it is called. It clones a template row into the template's own parent and then
 * resizes the scroll content.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MHOUIUserProfile : MonoBehaviour {
    [SerializeField] private GameObject _UIHistory;
    [SerializeField] private GameObject _UIStats;
    [SerializeField] private GameObject _UIOppoStats;

    [SerializeField] private Button _HistoryButton;
    [SerializeField] private GameObject _HistoryImage;
    [SerializeField] private Button _StatsButton;
    [SerializeField] private GameObject _StatsImage;
    [SerializeField] private Button _OppoStatsButton;
    [SerializeField] private GameObject _OppoStatsImage;

    [SerializeField] private Text _LadderName;
    [SerializeField] private Text _MonthlyLadderName;

    [SerializeField] private Text _GameWin;
    [SerializeField] private Text _GameDraw;
    [SerializeField] private Text _GameLose;
    [SerializeField] private Text _GameLeave;

    [SerializeField] private GameObject _HistoryChild;

    [SerializeField] private GameObject _Content;
    [SerializeField] private GameObject _Waiting;

    /// <summary>
    /// Alternating row backgrounds: index 0 for even HistoryInfo entries, 1 for odd ones.
    /// </summary>
    [SerializeField] private Sprite[] _ListRecordSprite;

    /// <summary>
    /// Count of HistoryInfo entries already rendered. It is 0 until the first UpdateUserHistory and
    /// then equals HistoryInfo.Count.
    /// </summary>
    private int _AlreadyLoadIndex = 0;
    /// <summary>
    /// Minimum content height. The history list never shrinks below this, even when there are few
    /// rows.
    /// </summary>
    private float _DefaultContentSize = 261;

    protected void Start() {
        UpdateUserInfo();
    }

    public void UpdateUserInfo() {
        if (_LadderName != null) {
            _LadderName.text = ZENMEZOGame.GetInstance().GetUser().Data.LadderName;
        }
        if (_MonthlyLadderName != null) {
            _MonthlyLadderName.text = ZENMEZOGame.GetInstance().GetUser().Data.MonthlyLadderName;
        }
        if (_GameWin != null) {
            _GameWin.text = ZENMEZOGame.GetInstance().GetUser().Data.GameWin.ToString("n0");
        }
        if (_GameDraw != null) {
            _GameDraw.text = ZENMEZOGame.GetInstance().GetUser().Data.GameDraw.ToString("n0");
        }
        if (_GameLose != null) {
            _GameLose.text = ZENMEZOGame.GetInstance().GetUser().Data.GameLose.ToString("n0");
        }
        if (_GameLeave != null) {
            _GameLeave.text = ZENMEZOGame.GetInstance().GetUser().Data.GameLeave.ToString("n0");
        }
    }

    /// <summary>
    /// Hides the loading indicator first, so it clears even when the user or HistoryInfo is null.
    /// </summary>
    public void UpdateUserHistory() {
        _Waiting.SetActive(false);
        var user = ZENMEZOGame.GetInstance().GetUser();
        if (user != null) {
            if (user.HistoryInfo != null) {
                // Starts at _AlreadyLoadIndex, so a repeat call appends only entries added since
                // the last call and never duplicates rows.
                for (int i = _AlreadyLoadIndex; i < user.HistoryInfo.Count; i++) {
                    // The sprite is set on the template before cloning, so every row cloned for
                    // entry i shares one background. Entries 0, 1 and 2 get sprites 0, 1 and 0.
                    if (i % 2 == 0) {
                        _HistoryChild.GetComponent<Image>().sprite = _ListRecordSprite[0];
                    } else {
                        _HistoryChild.GetComponent<Image>().sprite = _ListRecordSprite[1];
                    }
                    // One HistoryInfo entry can produce several rows, one per element of its data
                    // array, each sharing the entry's match_info.
                    for (int j = 0; j < user.HistoryInfo[i].data.Length; j++) {
                        var ui = Instantiate(_HistoryChild);
                        ui.name = "history";
                        ui.GetComponent<MHOUIHistoryChild>().Init(user.HistoryInfo[i].match_info, user.HistoryInfo[i].data[j], ZENMEZOGame.GetInstance().GetUser().Data.UserID);
                        // The clone is reparented under the template's parent. Scale is then reset
                        // to one because SetParent keeps world transform by default, which can
                        // change local scale.
                        ui.transform.SetParent(_HistoryChild.transform.parent);
                        ui.SetActive(true);
                        ui.transform.localScale = Vector3.one;
                        // Moves the row to the end of the parent's child list so rows appear in
                        // load order.
                        ui.transform.SetAsLastSibling();
                    }
                }
                // Set after the loop to the full count, which marks all entries as rendered.
                _AlreadyLoadIndex = user.HistoryInfo.Count;
                UpdateContentSize();
            }
        }
    }

    public void UpdateLadderName() {
        _LadderName.text = ZENMEZOGame.GetInstance().GetUser().Data.LadderName;
        _MonthlyLadderName.text = ZENMEZOGame.GetInstance().GetUser().Data.MonthlyLadderName;
    }

    /// <summary>
    /// The reset request is sent only from the confirmation dialog's callback. Nothing happens if
    /// no Remote is available.
    /// </summary>
    public void ResetStatsButton() {
        Remote rm = GameNetwork.GetInstance().GetRemote<Remote>();
        if (rm != null) {
            ZENMEZOGame.GetInstance().ShowDialog("รีเซ็ตสถิติการเล่น", "ต้องใช้แสตมป์ 40 ดวง\nท่านต้องการรีเซ็ตใช่หรือไม่?", delegate {
                rm.GetPacket().SendUserResetStatus();
            }, null, MHOUIDialog.Type.OK_CANCEL);
        }
    }

    /// <summary>
    /// Selects the history tab: its highlight shows, its button is disabled, and the other two tabs
    /// are unhighlighted and clickable.
    /// </summary>
    public void HistoryButton() {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);

        _HistoryImage.SetActive(true);
        _HistoryButton.interactable = false;
        _StatsImage.SetActive(false);
        _StatsButton.interactable = true;
        _OppoStatsImage.SetActive(false);
        _OppoStatsButton.interactable = true;

        _UIHistory.SetActive(true);
        _UIStats.SetActive(false);
        _UIOppoStats.SetActive(false);

        // Only the first opening requests page 0 and shows the waiting indicator. Later openings
        // reuse the rows already built.
        if (_AlreadyLoadIndex == 0) {
            Remote rm = GameNetwork.GetInstance().GetRemote<Remote>();
            if (rm != null) {
                rm.GetPacket().SendRequestHistoryInfo(0);
            }
            _Waiting.SetActive(true);
        }
        GATrackerController.SendEvent("History", "Open", string.Empty, 0);
    }

    public void StatsButton() {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);

        _HistoryImage.SetActive(false);
        _HistoryButton.interactable = true;
        _StatsImage.SetActive(true);
        _StatsButton.interactable = false;
        _OppoStatsImage.SetActive(false);
        _OppoStatsButton.interactable = true;

        _UIHistory.SetActive(false);
        _UIStats.SetActive(true);
        _UIOppoStats.SetActive(false);
    }

    public void OppoStatsButton() {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);

        _HistoryImage.SetActive(false);
        _HistoryButton.interactable = true;
        _StatsImage.SetActive(false);
        _StatsButton.interactable = true;
        _OppoStatsImage.SetActive(true);
        _OppoStatsButton.interactable = false;

        _UIHistory.SetActive(false);
        _UIStats.SetActive(false);
        _UIOppoStats.SetActive(true);
        GATrackerController.SendEvent("OppoStats", "Open", string.Empty, 0);
    }

    /// <summary>
    /// Puts the panel back on the history tab and reports a History Open event.
    /// </summary>
    public void ResetState() {
        _HistoryImage.SetActive(true);
        _HistoryButton.interactable = false;
        _StatsImage.SetActive(false);
        _StatsButton.interactable = true;

        _UIHistory.SetActive(true);
        _UIStats.SetActive(false);
        GATrackerController.SendEvent("History", "Open", string.Empty, 0);
    }

    private void UpdateContentSize() {
        Transform t = _HistoryChild.transform.parent;
        // Subtracts one child for the template row, which lives under the same parent. For
        // example, 10 children with cellSize.y 60 gives 9 × 60 = 540, while 3 children give 120,
        // raised to 261.
        float ch = (t.childCount - 1) * t.GetComponent<GridLayoutGroup>().cellSize.y;
        if (ch < _DefaultContentSize) {
            ch = _DefaultContentSize;
        }
        // Changes only the height and keeps the content's current width.
        _Content.GetComponent<RectTransform>().sizeDelta = new Vector2(_Content.GetComponent<RectTransform>().sizeDelta.x, ch);
    }

    /// <summary>
    /// Does nothing until the first page has loaded. The request for page 1 and the waiting
    /// indicator run only from the confirmation callback, whose text states a coin cost.
    /// </summary>
    public void LoadMoreReplay() {
        if (_AlreadyLoadIndex != 0) {
            Remote rm = GameNetwork.GetInstance().GetRemote<Remote>();
            if (rm != null) {
                ZENMEZOGame.GetInstance().ShowDialog("โหลดบันทึกการเล่นเพิ่ม", "คุณต้องเสีย 1,500 เหรียญเงินเพื่อโหลด\nท่านต้องการโหลดมั้ยคะ?", delegate {
                    rm.GetPacket().SendRequestHistoryInfo(1);
                    _Waiting.SetActive(true);
                }, null, MHOUIDialog.Type.OK_CANCEL);
            }
        }
    }

    /// <summary>
    /// Closes only in the lobby scene, through the lobby scene's CloseProfile. In any other scene
    /// the button does nothing.
    /// </summary>
    public void CloseButton() {
        if (SceneManager.GetActiveScene().name.Equals("ZENMEZOLobby")) {
            GameObject.Find("CanvasMain").GetComponent<ZENMEZOSceneLobby>().CloseProfile();
        }
    }
}
