/*
 * Shows a move history as rows across three column containers (a number, a color 1 or 5 entry and
 * a color 2 or 6 entry) by cloning the template children _NumChild, _BlackChild and _WhiteChild
 * into their own parents. InitHistory and UndoHistory clear the columns and replay a HistoryCode
 * list through UpdateHistory. UpdateHistory fills _ObjectDisplay with one cell per shown entry, so
 * HighlightHistory can tint the cell for a history index. Each change schedules a delayed resize
 * of _Content and a scrollbar jump, whose direction depends on ZENMEZOMatchReplay. The replay
 * methods forward to ZENMEZOMatchReplay and keep the Play and Pause buttons in step with it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using checker;

public class MHOUIHistory : MonoBehaviour
{
    [SerializeField]
    private GameObject _NumChild;
    [SerializeField]
    private GameObject _BlackChild;
    [SerializeField]
    private GameObject _WhiteChild;
    [SerializeField]
    private GameObject _Content;
    [SerializeField]
    private GameObject _Highlight;
	[SerializeField]
	private Scrollbar _Scrollbar;

    /// <summary>
    /// True right after a color 1 or 5 entry opened a row whose right cell is still empty, so a
    /// following color 2 or 6 entry fills that row instead of opening a new one.
    /// </summary>
    private bool _MarkBlackFirst = false;

    /// <summary>
    /// Cell currently tinted and carrying a highlight child; null when nothing is highlighted.
    /// </summary>
    private GameObject _CurrentDisplay;
    /// <summary>
    /// Lower bound for the content height, so a short history still gets this height.
    /// </summary>
    private float _DefaultContentSize = 359.6f;
    /// <summary>
    /// One cell per history entry with color 1, 2, 5 or 6, in history order, so a history index
    /// maps straight to its cell.
    /// </summary>
    private List<GameObject> _ObjectDisplay = new List<GameObject>();
    /// <summary>
    /// Untinted text of _CurrentDisplay, restored when the highlight moves.
    /// </summary>
    private string _BackupDisplay = string.Empty;
    public void InitHistory(List<ZENMEZOBoard.HistoryCode> history)
    {
        CleanHistory();
        for (int i = 0;i< history.Count;i++)
        {
            UpdateHistory(history[i] , i);
        }
    }

    public void UndoHistory(ZENMEZOBoard current_board)
    {
        CleanHistory();
        List<ZENMEZOBoard.HistoryCode> new_history =  current_board.GetHistoryCode();
        for (int i = 0; i < new_history.Count; i++)
        {
            UpdateHistory(new_history[i], i);
        }
    }

    /// <summary>
    /// Any index outside _ObjectDisplay, such as -1, only removes the old highlight.
    /// </summary>
    public void HighlightHistory(int current_index)
    {
        if (_CurrentDisplay != null)
        {
            Transform backup_highlight = _CurrentDisplay.transform.Find("highlight");
            if (backup_highlight != null)
            {
                // Removed at once rather than deferred, so the next Find on this cell won't see a
                // stale highlight.
                DestroyImmediate(backup_highlight.gameObject);
            }
            Text backup_text = _CurrentDisplay.GetComponent<Text>();
            // Undoes the colour tag added below.
            backup_text.text = _BackupDisplay;
        }
        if (current_index < 0 || current_index >= _ObjectDisplay.Count)
        {
            return;
        }
        _CurrentDisplay = _ObjectDisplay[current_index];
        GameObject high = GameObject.Instantiate(_Highlight);
        high.name = "highlight";
        high.transform.SetParent(_CurrentDisplay.transform , false);
        high.SetActive(true);
        Text textDisplay = _CurrentDisplay.GetComponent<Text>();
        _BackupDisplay = textDisplay.text;
        // Wraps the text in a rich-text colour tag; the plain text is kept in _BackupDisplay
        // first.
        textDisplay.text = string.Format("<color=#FFFF00FF>{0}</color>" , textDisplay.text);
    }

    public void UpdateHistory(ZENMEZOBoard.HistoryCode code, int index)
    {
        if(code.color == 1 || code.color == 5)
        {
            GameObject num_child = GameObject.Instantiate(_NumChild);
            num_child.name = "numchild";
            // Two history entries share a row number: index 0 and 1 give "1.", index 2 gives "2.",
            // index 4 gives "3.".
            num_child.GetComponent<Text>().text = (index/2 + 1) + ".";
            num_child.transform.SetParent(_NumChild.transform.parent);
            num_child.SetActive(true);
            num_child.transform.localScale = Vector3.one;
            num_child.transform.SetAsLastSibling();
            GameObject black_child = GameObject.Instantiate(_BlackChild);
            black_child.name = "blackchild";
            black_child.GetComponent<Text>().text = code.GetCodeText();
            black_child.transform.SetParent(_BlackChild.transform.parent);
            black_child.SetActive(true);
            black_child.transform.localScale = Vector3.one;
            black_child.transform.SetAsLastSibling();
            _ObjectDisplay.Add(black_child);
            GameObject white_child = GameObject.Instantiate(_WhiteChild);
            white_child.name = "whitechild";
            white_child.GetComponent<Text>().text = string.Empty;
            white_child.transform.SetParent(_WhiteChild.transform.parent);
            white_child.SetActive(true);
            white_child.transform.localScale = Vector3.one;
            white_child.transform.SetAsLastSibling();
            // Another color 1 or 5 entry before any 2 or 6 opens a new row, leaving this row's
            // right cell empty.
            _MarkBlackFirst = true;
        }
        else if(code.color == 2 || code.color == 6)
        {
            if (!_MarkBlackFirst)
            {
                GameObject num_child = GameObject.Instantiate(_NumChild);
                num_child.name = "numchild";
                // Read before the new cell is parented; CleanHistory keeps two children, so an
                // empty column (childCount 2) gives "1.", and three rows give "4.".
                num_child.GetComponent<Text>().text = (_NumChild.transform.parent.childCount - 1) + ".";
                num_child.transform.SetParent(_NumChild.transform.parent);
                num_child.SetActive(true);
                num_child.transform.localScale = Vector3.one;
                num_child.transform.SetAsLastSibling();
                GameObject black_child = GameObject.Instantiate(_BlackChild);
                black_child.name = "blackchild";
                black_child.GetComponent<Text>().text = string.Empty;
                black_child.transform.SetParent(_BlackChild.transform.parent);
                black_child.SetActive(true);
                black_child.transform.localScale = Vector3.one;
                black_child.transform.SetAsLastSibling();
                GameObject white_child = GameObject.Instantiate(_WhiteChild);
                white_child.name = "whitechild";
                white_child.GetComponent<Text>().text = code.GetCodeText();
                white_child.transform.SetParent(_WhiteChild.transform.parent);
                white_child.SetActive(true);
                white_child.transform.localScale = Vector3.one;
                white_child.transform.SetAsLastSibling();
                _ObjectDisplay.Add(white_child);
            }
            else
            {
                // Fills the empty right cell of the row opened by the previous entry. The index
                // comes from the number column, which relies on all three columns gaining one
                // child per row and so keeping equal child counts.
                GameObject black_child = _WhiteChild.transform.parent.GetChild(_NumChild.transform.parent.childCount - 1).gameObject;
                black_child.GetComponent<Text>().text = code.GetCodeText();
                _ObjectDisplay.Add(black_child);
            }
            _MarkBlackFirst = false;
        }
        // Starting a coroutine on an inactive object fails in Unity, so the resize is skipped
        // here; InitReplayMode resizes directly instead.
        if (this.gameObject.activeInHierarchy)
        {
            StartCoroutine(WaitForUpdateContentSize());
        }
    }

    public void CleanHistory()
    {
        // Children 0 and 1 of each column stay. Unity destroys objects at the end of the frame, so
        // indices don't shift while the loop runs.
        for (int i = 2;i< _NumChild.transform.parent.childCount;i++)
        {
            GameObject.DestroyObject(_NumChild.transform.parent.GetChild(i).gameObject);
        }
        for (int i = 2; i < _BlackChild.transform.parent.childCount; i++)
        {
            GameObject.DestroyObject(_BlackChild.transform.parent.GetChild(i).gameObject);
        }
        for (int i = 2; i < _WhiteChild.transform.parent.childCount; i++)
        {
            GameObject.DestroyObject(_WhiteChild.transform.parent.GetChild(i).gameObject);
        }
        if (this.gameObject.activeInHierarchy)
        {
            StartCoroutine(WaitForUpdateContentSize());
        }
        // Scrolls the content back to the top edge.
        _Content.GetComponent<RectTransform>().anchoredPosition = new Vector2(_Content.GetComponent<RectTransform>().anchoredPosition.x, 0f);
        _ObjectDisplay.Clear();
        _CurrentDisplay = null;
        _BackupDisplay = string.Empty;
        _MarkBlackFirst = false;
    }

    private IEnumerator WaitForUpdateContentSize()
    {
        // By the time the delay ends, destroyed and newly added children are settled, so
        // childCount is current.
        yield return new WaitForSeconds(0.5f);
        UpdateContentSize();
    }

    public void UpdateContentSize()
    {
        Transform child_area = _NumChild.transform.parent;
        // One row per child after the first; with cellSize.y 40 and 12 children the height is 11 ×
        // 40 = 440, while 5 children give 160, raised to 359.6 below.
        float height = ((child_area.childCount - 1) * (child_area.GetComponent<GridLayoutGroup>().cellSize.y));
        if (height < _DefaultContentSize)
        {
            height = _DefaultContentSize;
        }
        _Content.GetComponent<RectTransform>().sizeDelta = new Vector2(_Content.GetComponent<RectTransform>().sizeDelta.x, height);

        if (!ZENMEZOMatchReplay.IsWorking())
        {
            // Setting the other value first makes the final assignment a real change, so the
            // scrollbar's listeners fire even if it already held that value.
            _Scrollbar.value = 1;
            _Scrollbar.value = 0;
        }
        else
        {
            // While replay is working the bar ends at 1 instead of 0.
            _Scrollbar.value = 0;
            _Scrollbar.value = 1;
        }
    }

    private Transform GetBtnReplay()
    {
        return this.transform.Find("Background/BtnReplay");
    }

    public void InitReplayMode()
    {
        // Runs before activation because the coroutine resize is skipped while the object is
        // inactive.
        UpdateContentSize();
        this.gameObject.SetActive(true);

        Transform btn = this.transform.Find("Background/Btn");
        if (btn != null)
        {
            btn.gameObject.SetActive(false);
        }

        Transform btnRep = this.GetBtnReplay();
        if (btnRep != null)
        {
            btnRep.gameObject.SetActive(true);
        }
        UpdatePlayPauseButton();
    }

    public void DoReplayPlay()
    {
        // The callback refreshes the buttons when the replay reports back; the call after it
        // refreshes them at once.
        ZENMEZOMatchReplay.Play(()=>{
            UpdatePlayPauseButton();
        });
        UpdatePlayPauseButton();
    }

    public void DoReplayPause()
    {
        ZENMEZOMatchReplay.Pause();
        UpdatePlayPauseButton();
    }

    public void DoReplayNext()
    {
        ZENMEZOMatchReplay.Next();
    }

    public void DoReplayPrevoius()
    {
        ZENMEZOMatchReplay.Previous();
    }

    /// <summary>
    /// Returns silently if BtnReplay, Play or Pause is missing. Otherwise it shows Play while
    /// replay is stopped and Pause while it plays.
    /// </summary>
    private void UpdatePlayPauseButton()
    {
        Transform btnRep = this.GetBtnReplay();
        if (btnRep == null)
        {
            return;
        }
        Transform play = btnRep.Find("Play");
        if (play == null)
        {
            return;
        }
        Transform pause = btnRep.Find("Pause");
        if (pause == null)
        {
            return;
        }

        bool isPlay = ZENMEZOMatchReplay.IsPlay();
        play.gameObject.SetActive(!isPlay);
        pause.gameObject.SetActive(isPlay);
    }

    public void CloseButton()
    {
		ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip (ZENMEZOSoundManager.SoundType.CLICK_BACK);
        // Only hides the panel; the history cells are kept.
        this.gameObject.SetActive(false);
    }
}
