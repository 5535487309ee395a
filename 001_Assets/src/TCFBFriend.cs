/*
 * Drives a Facebook friend-invite panel. It copies the friend list from the Facebook manager into
 * the rows under _ScrollRect, tracks how many entries are selected, sends invites for the selected
 * IDs and shows a capped invite progress bar. Init has to run before FriendInvite, since Init
 * creates the list that FriendInvite clears. The selection and invite methods read _Data, so
 * UpdateData must have loaded it first. Each successful invite batch adds to _InviteCount and
 * refreshes the rows and progress without resetting that count.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;

public class TCFBFriend : MonoBehaviour {

    [SerializeField]
    public GameObject _Friend;
    [SerializeField]
    public GameObject _ScrollRect;
    [SerializeField]
    public Toggle _ChooseAllFreinds;
    [SerializeField]
    public Text _TxtFriendsCount;
    [SerializeField]
    public Slider _ProgressBar;
    [SerializeField]
    public Text _TxtProgress;
    [SerializeField]
    public Image _ImgProgress;
    [SerializeField]
    public Sprite _SpriteProgressMin;
    [SerializeField]
    public Sprite _SpriteProgressMax;

    /// <summary>
    /// Friend entries from the Facebook manager; their _Selected flags are the selection state that
    /// counting and inviting read.
    /// </summary>
    private List<TCFBManager.FacebookData> _Data;
    private int _ChooseFriendsCount;
    private List<string> _SaveInvitedFriends;
    /// <summary>
    /// Number of invites that succeeded since the last ResetAndUpdate; only that method sets it
    /// back to zero.
    /// </summary>
    private int _InviteCount;

    private void UpdateData()
    {
        _Data = TCGame.GetInstance().GetFBManager().GetFacebookDataEx();
        if (_Data != null)
        {
            // Every row child gets set up: row i shows entry i, and rows past the end of the list
            // get null, e.g. 10 rows with 7 friends gives null to rows 7 to 9.
            for (int i = 0; i < _ScrollRect.transform.childCount; i++)
            {
                if (i < _Data.Count)
                {
                    _ScrollRect.transform.GetChild(i).GetComponent<TCFriendData>().Setup(i, _Data[i]);
                }
                else
                {
                    _ScrollRect.transform.GetChild(i).GetComponent<TCFriendData>().Setup(i, null);
                }
            }
            CountChooseFriends();
        }
    }

    public void ResetAndUpdate()
    {
        _InviteCount = 0;
        // The request is asynchronous; its callback reloads the rows once the invite data arrives,
        // while the UpdateData call below fills them right away from what the manager already
        // holds.
        TCGame.GetInstance().GetFBManager().GetInviteFriend().Request(delegate(Dictionary<string, TCInviteFriend.Data> v) {
            UpdateData();
        });
        UpdateData();
        _ChooseAllFreinds.isOn = true;
        FBFriendProgressBar();
    }

    public void Init()
    {
        _SaveInvitedFriends = new List<string>();
        ResetAndUpdate();
    }

    private void ResetFBData()
    {
        UpdateData();
        _ChooseAllFreinds.isOn = true;
        FBFriendProgressBar();
    }

    public void FriendInvite()
    {
        _SaveInvitedFriends.Clear();
        CallSendInviteEx();
        Pritaza.Tracker tracker = GATrackerController.GetTracker();
        if (tracker != null)
        {
            tracker.SendEvent("Social", "FriendInvite", string.Empty, 0);
        }
    }

    private void CallSendInviteEx()
    {
        List<string> chooseList = new List<string>();
        for (int i = 0; i < _Data.Count; i++)
        {
            if (_Data[i]._Selected)
            {
                chooseList.Add(_Data[i]._ID);
            }
        }
        TCGame.GetInstance().GetFBManager().GetInviteFriend().Invite(chooseList, delegate (List<string> success) {
            // For each completed batch, the number of successful IDs is added to the progress
            // count and awarded as points, then ResetFBData reloads the rows and reselects all
            // without zeroing _InviteCount.
            _InviteCount += success.Count;
            TCGame.GetInstance().UpdatePoint(success.Count, true);
            ResetFBData();
        });
    }

    public void ChooseAllFBFriends()
    {
        TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.CLICK_MINOR);
        for (int i = 0; i < _ScrollRect.transform.childCount; i++)
        {
            // Only active rows are toggled; the loop below then sets every data entry, so entries
            // that have no row shown change too.
            if (_ScrollRect.transform.GetChild(i).GetComponent<Toggle>().gameObject.activeSelf)
            {
                _ScrollRect.transform.GetChild(i).GetComponent<Toggle>().isOn = _ChooseAllFreinds.isOn;
            }
        }
        for (int i = 0; i < _Data.Count; i++)
        {
            _Data[i]._Selected = _ChooseAllFreinds.isOn;
        }
        CountChooseFriends();
    }

    public void CountChooseFriends()
    {
        int count = 0;
        for (int i = 0; i < _Data.Count; i++)
        {
            if (_Data[i]._Selected == true)
            {
                count++;
            }
        }
        SetChooseFriendsCount(count);
    }

    public int GetChooseFriendsCount()
    {
        return _ChooseFriendsCount;
    }

    public void SetChooseFriendsCount(int value)
    {
        _ChooseFriendsCount = value;
        // Shows the selected count followed by the localized "person" text formatted with the
        // total, e.g. 3 selected of 12 gives "3" plus that text filled with 12.
        _TxtFriendsCount.text = _ChooseFriendsCount + string.Format(TCLangDB.Text("person"), _Data.Count);
    }

    private void FBFriendProgressBar()
    {
        int count = _InviteCount;
        // Clamped at 150, so 200 invites shows 150/150 and a full bar; 90 gives 0.6 and the max
        // sprite, while 75 gives exactly 0.5 and still the min sprite.
        if (count > 150)
        {
            count = 150;
        }
        float progress = (float)count / 150;
        _TxtProgress.text = count.ToString() + "/" + string.Format(TCLangDB.Text("stamp"), 150);
        _ProgressBar.value = progress;
        if(progress <= 0.5f)
        {
            _ImgProgress.sprite = _SpriteProgressMin;
        }
        else
        {
            _ImgProgress.sprite = _SpriteProgressMax;
        }
    }

    protected void OnEnable()
    {
        // Redraws the bar from the stored count each time the panel is enabled.
        FBFriendProgressBar();
    }
}
