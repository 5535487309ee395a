/*
 * Builds the level-select map for one difficulty at runtime and keeps its level buttons' sprites
 * in step with saved progress. Awake seeds the PlayerPrefs keys and the saved level-status array.
 * It then creates one map panel for every five levels, collects each panel's Level buttons into
 * _Button, and lays the panels side by side 500 units apart in the scroll content. Start gives
 * each button a level ID from the difficulty's base (1, 1001 or 2001), restyles the texts, and
 * restores the saved selection through SetSelectedLevel, which calls OnSelect. The button list and
 * IDs follow the GameObject's name, while OnSelect picks its base from the "TacticDifficulty"
 * string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TCMapSetup : MonoBehaviour
{
    /// <summary>
    /// Awake appends every Button found on each panel's Level1 to Level5 children, in panel order,
    /// after any entries assigned in the Inspector. Start maps index i to level ID base + i, and
    /// OnSelect indexes the list by level minus base.
    /// </summary>
    [SerializeField] public List<Button> _Button;
    [SerializeField] public Text _RewardText;
    [SerializeField] public TCScrollRectSnapMap _ScrollRectSnap;
    [SerializeField] public RectTransform _ScrollRect;
    /// <summary>
    /// Panel prefabs alternate in Awake: panels 0, 2, 4… use mapRectOdd and panels 1, 3, 5… use
    /// mapRectEven.
    /// </summary>
    [SerializeField] public RectTransform mapRectEven;
    [SerializeField] public RectTransform mapRectOdd;
    /// <summary>
    /// Holds the instantiated panels in creation order; its count sets the scroll width and the
    /// number of snap screens.
    /// </summary>
    [SerializeField] public List<RectTransform> _MapRect;

    private Image mapImage;
    private RectTransform tacticMap;
    /// <summary>
    /// Starts at 0 and is raised once in Awake to 500 per panel.
    /// </summary>
    private float _Width;

    /// <summary>
    /// These are unselected/selected sprite pairs for the level states returned by GetLevelStatus:
    /// 0 is locked, 1 is unlocked, and any other value is complete.
    /// </summary>
    [SerializeField] public Sprite _Lock;
    [SerializeField] public Sprite _LockSelect;
    [SerializeField] public Sprite _Unlock;
    [SerializeField] public Sprite _UnlockSelect;
    [SerializeField] public Sprite _Complete;
    [SerializeField] public Sprite _CompleteSelect;

    [SerializeField] public TCFriendInLevel _FriendInLevelScript;
    [SerializeField] public Font _Font;

    private int _AmountOfMap;

    private List<int> buttonSequence;
    private static TCMapSetup _Instance;
    /// <summary>
    /// This is static, so when several TCMapSetup objects exist it holds the count from whichever
    /// Start ran last.
    /// </summary>
    private static int _ButtonCount = 0;

    public static int ButtonCount { get { return _ButtonCount; } }

    /// <summary>
    /// Returns the instance whose Awake ran most recently, or null before any Awake.
    /// </summary>
    public static TCMapSetup GetInstance()
    {
        return _Instance;
    }
    protected void Awake()
    {
        _Instance = GetComponent<TCMapSetup>();
        // PlayerPrefs.GetInt returns 0 for a missing key, so 0 is treated as unset and seeded with
        // the difficulty's first level ID.
        if (PlayerPrefs.GetInt("TacticCurrentLevelInBeginner") == 0)
        {
            PlayerPrefs.SetInt("TacticCurrentLevelInBeginner", 1);
        }
        if (PlayerPrefs.GetInt("TacticCurrentLevelInAdvanced") == 0)
        {
            PlayerPrefs.SetInt("TacticCurrentLevelInAdvanced", 1001);
        }
        if (PlayerPrefs.GetInt("TacticCurrentLevelInExpert") == 0)
        {
            PlayerPrefs.SetInt("TacticCurrentLevelInExpert", 2001);
        }

        // This uses HasKey rather than a zero test, so a stored 0 is kept.
        if (!PlayerPrefs.HasKey("TacticCurrentLevel"))
        {
            PlayerPrefs.SetInt("TacticCurrentLevel", 1);
        }

        bool _isDebug = TCGame.GetInstance().DebugMode;
        int[] status = TCGame.GetInstance().LoadAllLevelStatus();

        // In debug mode, every zero entry from index 1 up to, but not including, the last expert
        // ID is raised to 1. Outside debug mode the loop changes nothing.
        for (int i = 1; i < TCTacticDB._DBExpert.Last().ID; ++i)
        {
            if (_isDebug && status[i] == 0)
            {
                status[i] = 1;
            }
        }
        // Entries 0, 1000 and 2000 are forced to at least 1, so the first entry of each difficulty
        // block is never 0. These line up with the base IDs 1, 1001 and 2001 used elsewhere.
        if (status[0] == 0)
        {
            status[0] = 1;
        }
        if (status[1000] == 0)
        {
            status[1000] = 1;
        }
        if (status[2000] == 0)
        {
            status[2000] = 1;
        }
        // The adjusted array is saved before any button reads a status.
        TCGame.GetInstance().SaveStatus(status);

        // Counts down the levels that actually exist. Once it reaches 0, every remaining button on
        // the last panel is disabled, greyed out and has its number hidden.
        int _OtherCount = 0;
        // Any name other than "Beginner" or "Advanced" falls through to the expert counts.
        if (gameObject.name == "Beginner")
        {
            _OtherCount = TCTacticDB.BeginnerCount;
            // This is ceiling division by five levels per panel. Example: 23 levels gives 23 / 5 =
            // 4 with remainder 3, so 5 panels and 25 slots, and with one Button per slot the last
            // 2 are disabled.
            _AmountOfMap = TCTacticDB.BeginnerCount / 5;
            if (TCTacticDB.BeginnerCount % 5 > 0)
            {
                _AmountOfMap = _AmountOfMap + 1;
            }
        }
        else if (gameObject.name == "Advanced")
        {
            _OtherCount = TCTacticDB.AdvancedCount;
            _AmountOfMap = TCTacticDB.AdvancedCount / 5;
            if (TCTacticDB.AdvancedCount % 5 > 0)
            {
                _AmountOfMap = _AmountOfMap + 1;
            }
        }
        else
        {
            _OtherCount = TCTacticDB.ExpertCount;
            _AmountOfMap = TCTacticDB.ExpertCount / 5;
            if (TCTacticDB.ExpertCount % 5 > 0)
            {
                _AmountOfMap = _AmountOfMap + 1;
            }
        }

        for (int i = 0; i < _AmountOfMap; i++)
        {
            if (i % 2 == 0)
                tacticMap = ((RectTransform)Instantiate(mapRectOdd, Vector3.zero, Quaternion.identity)) as RectTransform;
            else
                tacticMap = ((RectTransform)Instantiate(mapRectEven, Vector3.zero, Quaternion.identity)) as RectTransform;

            // SetParent keeps the world transform, so the scale and the local y/z are reset
            // immediately afterwards.
            tacticMap.transform.SetParent(transform);
            tacticMap.transform.localScale = new Vector3(1, 1, 1);
            tacticMap.localPosition = new Vector3(tacticMap.localPosition.x, 0, 0);
            tacticMap.name = "Group" + i;

            _MapRect.Add(tacticMap);

            // The panel background is looked up by difficulty name and 1-based panel number.
            tacticMap.GetComponent<Image>().sprite = TCTacticDB.Image(gameObject.name, (i + 1));

            for (int j = 0; j < 5; j++)
            {
                // Each panel prefab needs children named Level1 to Level5; Find returns null when
                // one is missing.
                Button[] buttonLevel = tacticMap.Find("Level" + (j + 1)).GetComponents<Button>();

                foreach (Button inButtonLevel in buttonLevel)
                {

                    _Button.Add(inButtonLevel);

                    if (_OtherCount == 0)
                    {
                        inButtonLevel.enabled = false;
                        inButtonLevel.image.color = new Color(0.5f, 0.5f, 0.5f);

                        inButtonLevel.GetComponentInChildren<Text>().enabled = false;

                    }
                    else
                    {
                        _OtherCount--;
                    }
                }
            }
        }

        // Width is the number of panels times 500. Example: 5 panels give 2500, and the panels are
        // placed at x = -1250, -750, -250, 250 and 750.
        _Width += _MapRect.Count * 500;
        _ScrollRect.sizeDelta = new Vector2(_Width, _ScrollRect.sizeDelta.y);
        float _Start = -(_Width / 2);
        for (int i = 0; i < _MapRect.Count; i++)
        {
            Vector2 _Temp = _MapRect[i].GetComponent<RectTransform>().anchoredPosition;
            _Temp = new Vector2(_Start, _Temp.y);
            _MapRect[i].GetComponent<RectTransform>().anchoredPosition = _Temp;
            _Start = _Start + 500;
        }
    }

    protected void Start()
    {
        // Awake has already filled _Button, so the count is final here.
        _ButtonCount = _Button.Count;
        int startLevelID = 0;
        for (int i = 0; i < _Button.Count; ++i)
        {
            TCSelectLevel l = _Button[i].GetComponent<TCSelectLevel>();
            if (gameObject.name == "Beginner")
            {
                startLevelID = 1;
            }
            else if (gameObject.name == "Advanced")
            {
                startLevelID = 1001;
            }
            else
            {
                startLevelID = 2001;
            }

            // Example: on the Advanced map, button index 7 gets ID 1008 and the label "8".
            l._LevelID = i + startLevelID;

            // Buttons are renamed Level1 to LevelN across all panels. Awake's per-panel Find by
            // "Level1".."Level5" must therefore run before this.
            _Button[i].name = "Level" + (i + 1).ToString();
            _Button[i].GetComponentInChildren<Text>().text = (i + 1).ToString();
            _Button[i].GetComponentInChildren<Text>().color = Color.black;
        }

        // The custom font and outline are applied only when not running on TV.
        if (!TCGame.IsTv())
        {
            SetStyleText();
        }

        // An empty default means no difficulty has been chosen yet, so nothing is highlighted.
        if (PlayerPrefs.GetString("TacticDifficulty", string.Empty) != string.Empty)
        {
            SetSelectedLevel();
        }
    }

    /// <summary>
    /// Rebuilds the shared snap list in TCGame with one entry per panel at a normalized position of
    /// i / count. Example: 5 panels give 0, 0.2, 0.4, 0.6 and 0.8.
    /// </summary>
    public void AddMapSnapPoint()
    {
        if (TCGame.GetInstance().MapSnapPoint != null)
        {
            TCGame.GetInstance().MapSnapPoint.Clear();
        }
        _ScrollRectSnap._Screens = _MapRect.Count;
        float _Value = 1f / _ScrollRectSnap._Screens;

        for (int i = 0; i < _MapRect.Count; i++)
        {
            TCGame.MapSnapData _NewData = new TCGame.MapSnapData(i, i * _Value);
            TCGame.GetInstance().MapSnapPoint.Add(_NewData);
        }
    }

    /// <summary>
    /// Reads the stored current level for the chosen difficulty, raises it to the base ID if it is
    /// below, and hands it to OnSelect. Any string other than "beginner" or "advanced" is treated
    /// as expert.
    /// </summary>
    public void SetSelectedLevel()
    {
        int startLevel;
        if (PlayerPrefs.GetString("TacticDifficulty") == "beginner")
        {
            startLevel = PlayerPrefs.GetInt("TacticCurrentLevelInBeginner");
            if (startLevel < 1)
            {
                startLevel = 1;
                OnSelect(startLevel);
            }
            else
            {
                OnSelect(startLevel);
            }
        }
        else if (PlayerPrefs.GetString("TacticDifficulty") == "advanced")
        {
            startLevel = PlayerPrefs.GetInt("TacticCurrentLevelInAdvanced");
            if (startLevel < 1001)
            {
                startLevel = 1001;
                OnSelect(startLevel);
            }
            else
            {
                OnSelect(startLevel);
            }
        }
        else
        {
            startLevel = PlayerPrefs.GetInt("TacticCurrentLevelInExpert");
            if (startLevel < 2001)
            {
                startLevel = 2001;
                OnSelect(startLevel);
            }
            else
            {
                OnSelect(startLevel);
            }
        }
    }

    /// <summary>
    /// Works in two passes. The first repaints buttons with their unselected state sprite; the
    /// second, if level falls inside this map's button range, stores it as current and paints its
    /// button with the selected sprite and the stamp reward. Returns early without repainting when
    /// the stored current level lies beyond the buttons. Example: with 25 buttons on the Advanced
    /// map, a stored 1030 gives 1030 - 1001 = 29, which is at least 25, so the method returns.
    /// </summary>
    public void OnSelect(int level)
    {
        int startLevel;
        if (PlayerPrefs.GetString("TacticDifficulty") == "beginner")
        {
            startLevel = 1;
            int _CurrentLevel = PlayerPrefs.GetInt("TacticCurrentLevelInBeginner");
            if (_CurrentLevel - startLevel >= _Button.Count)
            {
                return;
            }
            for (int i = 0; i < _Button.Count; ++i)
            {
                TCSelectLevel l = _Button[i].GetComponent<TCSelectLevel>();
                if ((i + 100) != PlayerPrefs.GetInt("TacticCurrentLevelInBeginner", 1))
                {
                    // A locked state hides the number; the other branches leave the text's enabled
                    // state as it is.
                    if (TCGame.GetInstance().GetLevelStatus(l._LevelID) == 0)
                    {
                        _Button[i].GetComponent<Image>().sprite = _Lock;
                        _Button[i].GetComponentInChildren<Text>().enabled = false;
                    }
                    else if (TCGame.GetInstance().GetLevelStatus(l._LevelID) == 1)
                    {
                        _Button[i].GetComponent<Image>().sprite = _Unlock;
                    }
                    else
                    {
                        _Button[i].GetComponent<Image>().sprite = _Complete;
                    }
                }
            }
        }
        else if (PlayerPrefs.GetString("TacticDifficulty") == "advanced")
        {
            startLevel = 1001;
            int _CurrentLevel = PlayerPrefs.GetInt("TacticCurrentLevelInAdvanced");
            if (_CurrentLevel - startLevel >= _Button.Count)
            {
                return;
            }
            for (int i = 0; i < _Button.Count; ++i)
            {
                TCSelectLevel l = _Button[i].GetComponent<TCSelectLevel>();
                if ((i + 1) != PlayerPrefs.GetInt("TacticCurrentLevelInAdvanced", 1))
                {
                    if (TCGame.GetInstance().GetLevelStatus(l._LevelID) == 0)
                    {
                        _Button[i].GetComponent<Image>().sprite = _Lock;
                        _Button[i].GetComponentInChildren<Text>().enabled = false;
                    }
                    else if (TCGame.GetInstance().GetLevelStatus(l._LevelID) == 1)
                    {
                        _Button[i].GetComponent<Image>().sprite = _Unlock;
                    }
                    else
                    {
                        _Button[i].GetComponent<Image>().sprite = _Complete;
                    }
                }
            }
        }
        else
        {
            startLevel = 2001;
            int _CurrentLevel = PlayerPrefs.GetInt("TacticCurrentLevelInExpert");
            if (_CurrentLevel - startLevel >= _Button.Count)
            {
                return;
            }
            for (int i = 0; i < _Button.Count; ++i)
            {
                TCSelectLevel l = _Button[i].GetComponent<TCSelectLevel>();
                if ((i + 1) != PlayerPrefs.GetInt("TacticCurrentLevelInExpert", 1))
                {
                    if (TCGame.GetInstance().GetLevelStatus(l._LevelID) == 0)
                    {
                        _Button[i].GetComponent<Image>().sprite = _Lock;
                        _Button[i].GetComponentInChildren<Text>().enabled = false;
                    }
                    else if (TCGame.GetInstance().GetLevelStatus(l._LevelID) == 1)
                    {
                        _Button[i].GetComponent<Image>().sprite = _Unlock;
                    }
                    else
                    {
                        _Button[i].GetComponent<Image>().sprite = _Complete;
                    }
                }
            }
        }

        // Example: on the Beginner map with 25 buttons, level 0 gives -1 and level 26 gives 25, so
        // both return after the repaint pass.
        if (level - startLevel < 0 || level - startLevel >= _Button.Count)
        {
            return;
        }
        // Each per-difficulty key is written only on an exact match. A string that fell into the
        // expert branch above without being "expert" updates only TacticCurrentLevel.
        if (PlayerPrefs.GetString("TacticDifficulty") == "beginner")
        {
            PlayerPrefs.SetInt("TacticCurrentLevelInBeginner", level);
        }
        if (PlayerPrefs.GetString("TacticDifficulty") == "advanced")
        {
            PlayerPrefs.SetInt("TacticCurrentLevelInAdvanced", level);
        }
        if (PlayerPrefs.GetString("TacticDifficulty") == "expert")
        {
            PlayerPrefs.SetInt("TacticCurrentLevelInExpert", level);
        }

        PlayerPrefs.SetInt("TacticCurrentLevel", level);
        if (TCGame.GetInstance().GetLevelStatus(level) == 0)
        {//lock
            _Button[level - startLevel].GetComponent<Image>().sprite = _LockSelect;
            // This reads back the value just stored, which equals level.
            int _Level = PlayerPrefs.GetInt("TacticCurrentLevel");
            _RewardText.text = "+" + TCTacticDB.GetStampReceive(_Level);

        }
        else if (TCGame.GetInstance().GetLevelStatus(level) == 1)
        {//unlock
            _Button[level - startLevel].GetComponent<Image>().sprite = _UnlockSelect;
            _RewardText.text = "+" + TCTacticDB.GetStampReceive(level);
        }
        else
        {// complete
            _Button[level - startLevel].GetComponent<Image>().sprite = _CompleteSelect;
            _RewardText.text = "+" + TCTacticDB.GetStampReceive(level);
        }
    }

    /// <summary>
    /// Every button must carry TCSelectLevel, as Start also assumes.
    /// </summary>
    public void SetFriendInMap()
    {
        for (int i = 0; i < _Button.Count; ++i)
        {
            TCSelectLevel l = _Button[i].GetComponent<TCSelectLevel>();
            l.MapCall();
        }
    }

    public void FriendButton(int id)
    {
        // Passes this object's name, which is also the difficulty name used above, along with the
        // level id.
        _FriendInLevelScript.CallPopup(id, transform.name);
    }

    /// <summary>
    /// Styles only the texts on active child objects. Each call adds another Outline component, so
    /// repeated calls stack outlines.
    /// </summary>
    public void SetStyleText()
    {
        Text[] MapText = transform.GetComponentsInChildren<Text>();

        foreach (Text text in MapText)
        {
            Color _OutlineColor = new Color();
            ColorUtility.TryParseHtmlString("#723A3AFF", out _OutlineColor);

            text.font = _Font;
            text.fontSize = 34;
            text.GetComponent<RectTransform>().localPosition = new Vector3(0, -5, 0);
            text.gameObject.AddComponent<Outline>().effectColor = _OutlineColor;
        }
    }
}
