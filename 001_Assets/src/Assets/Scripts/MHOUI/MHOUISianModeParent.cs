/*
 * Manages two paged lists in one panel, one of rooms and one of players, plus the challenge
 * dialogs tied to the player list. Each list keeps a dictionary keyed by owner or user id and a
 * parallel id list that fixes display order. Only the current page's rows exist, as clones of a
 * hidden template row. Page dots are clones of another template, placed after it under the same
 * parent, so item or dot n sits at sibling index n+1. Open fills both lists; AddRoom, RemoveRoom,
 * AddPlayer and RemovePlayer then patch rows and dots in place instead of rebuilding.
 */
using Facebook.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MHOUISianModeParent : MonoBehaviour
{
    /// <summary>
    /// Index 0 is drawn on inactive page dots and index 1 on the current page's dot, so at least
    /// two sprites are needed.
    /// </summary>
    [SerializeField]
    private Sprite[] _ListPageSprite;
    /// <summary>
    /// Hidden template row; the visible room rows follow it under the same parent, and every child
    /// index in this class adds one to skip it.
    /// </summary>
    [SerializeField]
    private GameObject _SianRoomChild;
    [SerializeField]
    private Button _ButtonBackRoom;
    [SerializeField]
    private Button _ButtonNextRoom;
    [SerializeField]
    private GameObject _RoomPageChild;
    /// <summary>
    /// Rows per room page and the divisor in every page calculation, so it must be positive.
    /// </summary>
    [SerializeField]
    private int _RoomPerPage;
    /// <summary>
    /// Zero-based current room page.
    /// </summary>
    private int _RoomPage = 0;

    [SerializeField]
    private GameObject _SianUserChild;
    [SerializeField]
    private Button _ButtonBackUser;
    [SerializeField]
    private Button _ButtonNextUser;
    [SerializeField]
    private GameObject _UserPageChild;
    [SerializeField]
    private int _UserPerPage;
    /// <summary>
    /// Zero-based current player page; InitUserPage starts it on the last page, not the first.
    /// </summary>
    private int _UserPage = 0;

    /// <summary>
    /// Room data by owner id; _RoomsIndex holds the same ids in display order, and position i
    /// appears on page i / _RoomPerPage.
    /// </summary>
    private Dictionary<int, ZENMEZORoom.SianRoomData> _Rooms = new Dictionary<int, ZENMEZORoom.SianRoomData>();
    private List<int> _RoomsIndex = new List<int>();
    /// <summary>
    /// Player data by user id, ordered by _UsersIndex the same way.
    /// </summary>
    private Dictionary<int, ZENMEZOGame.ObjectData> _Users = new Dictionary<int, ZENMEZOGame.ObjectData>();
    private List<int> _UsersIndex = new List<int>();

    public void Open(Dictionary<int, ZENMEZOGame.ObjectData> objs, List<int> objs_index, Dictionary<int, ZENMEZORoom.SianRoomData> rooms, List<int> rooms_index)
    {
        // Clear runs before the new references are stored, so it empties whatever the previous
        // call supplied. The passed collections are kept by reference, not copied, so later adds
        // and removes change the caller's objects too.
        Clear();

        _Users = objs;
        _UsersIndex = objs_index;
        InitUserPage();
        InstantiateUserList();

        _Rooms = rooms;
        _RoomsIndex = rooms_index;
        InitRoomPage();
        InstantiateRoomList();
    }

    public void AddRoom(ZENMEZORoom.SianRoomData room)
    {
        // Page count for the current total, except that an empty list counts as one page so the
        // first room lands on page 0. With 5 per page: 0 rooms gives 1, 5 gives 1, 6 gives 2.
        int max_page = _Rooms.Count / _RoomPerPage;
        if (_Rooms.Count % _RoomPerPage > 0 || _Rooms.Count == 0)
        {
            max_page++;
        }

        // The current page is the last one and still has a free slot, so the new row is appended
        // directly.
        if (_RoomPage == (max_page - 1) && ((_Rooms.Count % _RoomPerPage) > 0 || _Rooms.Count == 0))
        {
            GameObject newrow = UnityEngine.Object.Instantiate(_SianRoomChild);
            newrow.name = "room";
            newrow.GetComponent<MHOUISianRoomChild>().Init(room);
            newrow.transform.SetParent(_SianRoomChild.transform.parent);
            newrow.SetActive(true);
            newrow.transform.localScale = Vector3.one;
        }
        else if ((_Rooms.Count % _RoomPerPage) == 0 && _Rooms.Count != 0)
        {
            AddRoomPage(max_page);
        }

        // Dictionary.Add throws on a duplicate owner_id, and by then the row or page above has
        // already been created.
        _Rooms.Add(room.owner_id, room);
        _RoomsIndex.Add(room.owner_id);
    }

    public void RemoveRoom(int owner_id)
    {
        // Slot of the room within its page plus one for the template, and the page it lies on.
        // With 5 per page and the room at position 7: child 3 on page 1.
        int child_index = (_RoomsIndex.IndexOf(owner_id) % _RoomPerPage) + 1;
        int check_page = _RoomsIndex.IndexOf(owner_id) / _RoomPerPage;
        if (check_page == _RoomPage)
        {
            // The lower bound stops the template at index 0 from being destroyed. DestroyImmediate
            // removes the row from the hierarchy at once, so the replacement below is appended
            // after the rows that remain.
            if (child_index >= 1 && child_index < _SianRoomChild.transform.parent.childCount)
            {
                UnityEngine.Object.DestroyImmediate(_SianRoomChild.transform.parent.GetChild(child_index).gameObject);
            }

            // First position of the next page: 7 + (5 - 2) = 10. That room moves up onto this page
            // once the removed one is gone, so its row is appended to keep the page full.
            int index_next = _RoomsIndex.IndexOf(owner_id) + (_RoomPerPage - (_RoomsIndex.IndexOf(owner_id) % _RoomPerPage));
            if (index_next < _RoomsIndex.Count)
            {
                GameObject newrow = UnityEngine.Object.Instantiate(_SianRoomChild);
                newrow.name = "room";
                newrow.GetComponent<MHOUISianRoomChild>().Init(_Rooms[_RoomsIndex[index_next]]);
                newrow.transform.SetParent(_SianRoomChild.transform.parent);
                newrow.SetActive(true);
                newrow.transform.localScale = Vector3.one;
            }
        }

        // Page count and last-page size come from the total before removal.
        int max_page = _Rooms.Count / _RoomPerPage;
        int mod = _Rooms.Count % _RoomPerPage;
        if (mod > 0)
        {
            max_page++;
        }

        _Rooms.Remove(owner_id);
        _RoomsIndex.Remove(owner_id);

        // A removal on an earlier page shifts every row on the current page back by one, so the
        // page is rebuilt.
        if (check_page < _RoomPage)
        {
            DestroyChildren(_SianRoomChild);
            InstantiateRoomList();
        }

        // The last page held a single room and is now empty. With 5 per page and 11 rooms,
        // max_page is 3 and mod is 1; after removal only 2 pages remain.
        if (mod % _RoomPerPage == 1)
        {
            // Step back off the emptied page while its dot still exists, because UpdateRoomPage
            // resets the old page's dot sprite.
            if (_RoomPage == (max_page - 1) && _RoomPage != 0)
            {
                UpdateRoomPage(-1);
            }

            DestroyLastRoomPage(max_page);
        }
    }

    /// <summary>
    /// Clones one row per room from index _RoomPage * _RoomPerPage to the end of the page or of the
    /// list. Rows are appended after existing children, so old rows must be cleared first.
    /// </summary>
    public void InstantiateRoomList()
    {
        int i = _RoomPage * _RoomPerPage;
        for (; i < (_RoomPage * _RoomPerPage + _RoomPerPage) &&
            i < _Rooms.Count; i++)
        {
            GameObject newrow = UnityEngine.Object.Instantiate(_SianRoomChild);
            newrow.name = "room";
            newrow.GetComponent<MHOUISianRoomChild>().Init(_Rooms[_RoomsIndex[i]]);
            newrow.transform.SetParent(_SianRoomChild.transform.parent);
            newrow.SetActive(true);
            newrow.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Resets to page 0. With one page or none the arrows stay hidden and no dots are made;
    /// otherwise one dot per page is cloned and the first is highlighted.
    /// </summary>
    public void InitRoomPage()
    {
        int max_page = _Rooms.Count / _RoomPerPage;
        if (_Rooms.Count % _RoomPerPage > 0)
        {
            max_page++;
        }

        _RoomPage = 0;
        if (max_page <= 1)
        {
            _ButtonBackRoom.gameObject.SetActive(false);
            _ButtonNextRoom.gameObject.SetActive(false);
        }
        else
        {
            _ButtonBackRoom.gameObject.SetActive(true);
            _ButtonNextRoom.gameObject.SetActive(true);
            for (int i = 0; i < max_page; i++)
            {
                GameObject newpage = UnityEngine.Object.Instantiate(_RoomPageChild);
                newpage.name = "page";
                newpage.transform.SetParent(_RoomPageChild.transform.parent);
                newpage.SetActive(true);
                newpage.transform.localScale = Vector3.one;
            }
            _RoomPageChild.transform.parent.GetChild(_RoomPage + 1).GetComponent<Image>().sprite = _ListPageSprite[1];
        }
    }

    /// <summary>
    /// Called when the list grows past a full page; max_page is the count before growth. At 1 no
    /// dots exist yet, so the arrows are shown and a highlighted dot for page 0 is made before the
    /// new page's dot.
    /// </summary>
    private void AddRoomPage(int max_page)
    {
        if (max_page == 1)
        {
            _ButtonBackRoom.gameObject.SetActive(true);
            _ButtonNextRoom.gameObject.SetActive(true);
            GameObject newpage_0 = UnityEngine.Object.Instantiate(_RoomPageChild);
            newpage_0.name = "page";
            newpage_0.transform.SetParent(_RoomPageChild.transform.parent);
            newpage_0.SetActive(true);
            newpage_0.transform.localScale = Vector3.one;
            _RoomPageChild.transform.parent.GetChild(1).GetComponent<Image>().sprite = _ListPageSprite[1];
        }

        GameObject newpage = UnityEngine.Object.Instantiate(_RoomPageChild);
        newpage.name = "page";
        newpage.transform.SetParent(_RoomPageChild.transform.parent);
        newpage.SetActive(true);
        newpage.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// max_page is the count before shrinking. Going from 2 pages to 1 hides the arrows and removes
    /// every dot, as InitRoomPage would; with more pages only the last dot goes.
    /// </summary>
    private void DestroyLastRoomPage(int max_page)
    {
        if (max_page == 2)
        {
            _ButtonBackRoom.gameObject.SetActive(false);
            _ButtonNextRoom.gameObject.SetActive(false);

            DestroyChildren(_RoomPageChild);
        }
        else if (max_page > 2)
        {
            UnityEngine.Object.DestroyObject(_RoomPageChild.transform.parent.GetChild(_RoomPageChild.transform.parent.childCount - 1).gameObject);
        }
    }

    /// <summary>
    /// Moves by value pages with wrap-around: with 3 pages, -1 from page 0 gives page 2, and +1
    /// from page 2 gives page 0. The page count uses the current total.
    /// </summary>
    public void UpdateRoomPage(int value)
    {
        int s_page = _RoomPage;
        int max_page = _Rooms.Count / _RoomPerPage;
        if (_Rooms.Count % _RoomPerPage > 0)
        {
            max_page++;
        }

        if (_RoomPage + value < 0)
        {
            _RoomPage = max_page - 1;
        }
        else if (_RoomPage + value > (max_page - 1))
        {
            _RoomPage = 0;
        }
        else
        {
            _RoomPage += value;
        }

        _RoomPageChild.transform.parent.GetChild(_RoomPage + 1).GetComponent<Image>().sprite = _ListPageSprite[1];
        _RoomPageChild.transform.parent.GetChild(s_page + 1).GetComponent<Image>().sprite = _ListPageSprite[0];

        // Rows of the old page are cleared before the new page's rows are cloned.
        DestroyChildren(_SianRoomChild);
        InstantiateRoomList();
    }

    public void RoomPageButton(GameObject obj)
    {
        int s_page = _RoomPage;
        // The clicked dot's sibling index minus one for the template gives the page; nothing is
        // redrawn when it is already the shown page.
        _RoomPage = obj.transform.GetSiblingIndex() - 1;

        if (s_page != _RoomPage)
        {
            _RoomPageChild.transform.parent.GetChild(_RoomPage + 1).GetComponent<Image>().sprite = _ListPageSprite[1];
            _RoomPageChild.transform.parent.GetChild(s_page + 1).GetComponent<Image>().sprite = _ListPageSprite[0];

            DestroyChildren(_SianRoomChild);
            InstantiateRoomList();
        }
    }

    /// <summary>
    /// Same page logic as AddRoom, except an empty list is not counted as a page: with no players
    /// max_page is 0 and the else branch runs.
    /// </summary>
    public void AddPlayer(ZENMEZOGame.ObjectData obj)
    {
        int max_page = _Users.Count / _UserPerPage;
        if (_Users.Count % _UserPerPage > 0)
        {
            max_page++;
        }

        if (_UserPage == (max_page - 1) && (_Users.Count % _UserPerPage) > 0)
        {
            GameObject newrow = UnityEngine.Object.Instantiate(_SianUserChild);
            newrow.name = "player";
            newrow.GetComponent<MHOUISianPlayerChild>().Init(obj);
            newrow.transform.SetParent(_SianUserChild.transform.parent);
            newrow.SetActive(true);
            newrow.transform.localScale = Vector3.one;
        }
        else if ((_Users.Count % _UserPerPage) == 0)
        {
            AddUserPage(max_page);
        }

        _Users.Add(obj.UserID, obj);
        _UsersIndex.Add(obj.UserID);
    }

    /// <summary>
    /// Updates the challenge button on a shown player row. The local user and players missing from
    /// the list or on another page are ignored, since they have no row.
    /// </summary>
    public void UpdatePlayerButton(int user_id, bool value)
    {
        if (ZENMEZOGame.GetInstance().GetUser().Data.UserID != user_id)
        {
            int user_index = _UsersIndex.IndexOf(user_id);
            if (user_index >= 0 && user_index / _UserPerPage == _UserPage)
            {
                _SianUserChild.transform.parent.GetChild((user_index % _UserPerPage) + 1).GetComponent<MHOUISianPlayerChild>().UpdateChallengeButton(value);
            }
        }
    }

    /// <summary>
    /// Mirrors RemoveRoom for players and skips the local user. Unlike RemoveRoom, stepping back
    /// from an emptied last page is not limited to pages after page 0.
    /// </summary>
    public void RemovePlayer(int user_id)
    {
        if (ZENMEZOGame.GetInstance().GetUser().Data.UserID != user_id)
        {
            int child_index = (_UsersIndex.IndexOf(user_id) % _UserPerPage) + 1;
            int check_page = _UsersIndex.IndexOf(user_id) / _UserPerPage;
            if (check_page == _UserPage)
            {
                if (child_index >= 1 && child_index < _SianUserChild.transform.parent.childCount)
                {
                    UnityEngine.Object.DestroyImmediate(_SianUserChild.transform.parent.GetChild(child_index).gameObject);
                }

                int index_next = _UsersIndex.IndexOf(user_id) + (_UserPerPage - (_UsersIndex.IndexOf(user_id) % _UserPerPage));
                if (index_next < _UsersIndex.Count)
                {
                    GameObject newrow = UnityEngine.Object.Instantiate(_SianUserChild);
                    newrow.name = "player";
                    newrow.GetComponent<MHOUISianPlayerChild>().Init(_Users[_UsersIndex[index_next]]);
                    newrow.transform.SetParent(_SianUserChild.transform.parent);
                    newrow.SetActive(true);
                    newrow.transform.localScale = Vector3.one;
                }
            }

            int max_page = _Users.Count / _UserPerPage;
            int mod = _Users.Count % _UserPerPage;
            if (mod > 0)
            {
                max_page++;
            }

            _Users.Remove(user_id);
            _UsersIndex.Remove(user_id);

            if (check_page < _UserPage)
            {
                DestroyChildren(_SianUserChild);
                InstantiateUserList();
            }

            if (mod % _UserPerPage == 1)
            {
                if (_UserPage == (max_page - 1))
                {
                    UpdateUserPage(-1);
                }

                DestroyLastUserPage(max_page);
            }
        }
    }

    public void InstantiateUserList()
    {
        int i = _UserPage * _UserPerPage;
        for (; i < (_UserPage * _UserPerPage + _UserPerPage) &&
            i < _Users.Count; i++)
        {
            GameObject newrow = UnityEngine.Object.Instantiate(_SianUserChild);
            newrow.name = "player";
            newrow.GetComponent<MHOUISianPlayerChild>().Init(_Users[_UsersIndex[i]]);
            newrow.transform.SetParent(_SianUserChild.transform.parent);
            newrow.SetActive(true);
            newrow.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Like InitRoomPage except the current page becomes the last one, max_page - 1. With 12
    /// players and 5 per page the list opens on page 2.
    /// </summary>
    public void InitUserPage()
    {
        int max_page = _Users.Count / _UserPerPage;
        if (_Users.Count % _UserPerPage > 0)
        {
            max_page++;
        }

        _UserPage = max_page - 1;
        if (max_page <= 1)
        {
            _ButtonBackUser.gameObject.SetActive(false);
            _ButtonNextUser.gameObject.SetActive(false);
        }
        else
        {
            _ButtonBackUser.gameObject.SetActive(true);
            _ButtonNextUser.gameObject.SetActive(true);
            for (int i = 0; i < max_page; i++)
            {
                GameObject newpage = UnityEngine.Object.Instantiate(_UserPageChild);
                newpage.name = "page";
                newpage.transform.SetParent(_UserPageChild.transform.parent);
                newpage.SetActive(true);
                newpage.transform.localScale = Vector3.one;
            }
            _UserPageChild.transform.parent.GetChild(_UserPage + 1).GetComponent<Image>().sprite = _ListPageSprite[1];
        }
    }

    private void AddUserPage(int max_page)
    {
        if (max_page == 1)
        {
            _ButtonBackUser.gameObject.SetActive(true);
            _ButtonNextUser.gameObject.SetActive(true);
            GameObject newpage_0 = UnityEngine.Object.Instantiate(_UserPageChild);
            newpage_0.name = "page";
            newpage_0.transform.SetParent(_UserPageChild.transform.parent);
            newpage_0.SetActive(true);
            newpage_0.transform.localScale = Vector3.one;
            _UserPageChild.transform.parent.GetChild(1).GetComponent<Image>().sprite = _ListPageSprite[1];
        }

        GameObject newpage = UnityEngine.Object.Instantiate(_UserPageChild);
        newpage.name = "page";
        newpage.transform.SetParent(_UserPageChild.transform.parent);
        newpage.SetActive(true);
        newpage.transform.localScale = Vector3.one;
    }

    private void DestroyLastUserPage(int max_page)
    {
        if (max_page == 2)
        {
            _ButtonBackUser.gameObject.SetActive(false);
            _ButtonNextUser.gameObject.SetActive(false);

            DestroyChildren(_UserPageChild);
        }
        else if (max_page > 2)
        {
            UnityEngine.Object.DestroyObject(_UserPageChild.transform.parent.GetChild(_UserPageChild.transform.parent.childCount - 1).gameObject);
        }
    }

    public void UpdateUserPage(int value)
    {
        int s_page = _UserPage;
        int max_page = _Users.Count / _UserPerPage;
        if (_Users.Count % _UserPerPage > 0)
        {
            max_page++;
        }

        if (_UserPage + value < 0)
        {
            _UserPage = max_page - 1;
        }
        else if (_UserPage + value > (max_page - 1))
        {
            _UserPage = 0;
        }
        else
        {
            _UserPage += value;
        }

        _UserPageChild.transform.parent.GetChild(_UserPage + 1).GetComponent<Image>().sprite = _ListPageSprite[1];
        _UserPageChild.transform.parent.GetChild(s_page + 1).GetComponent<Image>().sprite = _ListPageSprite[0];

        DestroyChildren(_SianUserChild);
        InstantiateUserList();
    }

    public void UserPageButton(GameObject obj)
    {
        int s_page = _UserPage;
        _UserPage = obj.transform.GetSiblingIndex() - 1;

        if (s_page != _UserPage)
        {
            _UserPageChild.transform.parent.GetChild(_UserPage + 1).GetComponent<Image>().sprite = _ListPageSprite[1];
            _UserPageChild.transform.parent.GetChild(s_page + 1).GetComponent<Image>().sprite = _ListPageSprite[0];

            DestroyChildren(_SianUserChild);
            InstantiateUserList();
        }
    }

    /// <summary>
    /// Shows an incoming challenge from another player, with the bet wrapped in a yellow rich-text
    /// color tag. Indexing _Users throws KeyNotFoundException if the challenger is not in the list.
    /// </summary>
    public void AskForChallenge(int user_id, int bet_chip)
    {
        if (ZENMEZOGame.GetInstance().GetUser().Data.UserID != user_id)
        {
            ZENMEZOGame.ObjectData obj = _Users[user_id];

            ZENMEZOGame.GetInstance().ShowSianDialog(
                ZENMEZOHelper.GetDisplayName(obj) + "\n" + obj.LadderName,
                    "ได้ส่งสารท้าดวลหมากฮอสกับคุณ" +
                    "\nเดิมพันที่ <color=yellow>" + bet_chip + "</color> เหรียญ" +
                    "\nคุณจะรับคำท้าหรือไม่?",
                () =>
                {
                    // Accepting sends result 1 and declining sends 0, both through
                    // DoChallengeAccept.
                    DoChallengeAccept(1, user_id);
                },
                () =>
                {
                    DoChallengeAccept(0, user_id);
                },
                MHOUISianDialog.Type.OK);
        }
    }

    public void DoChallengeAccept(int result, int user_id)
    {
        // Result 0 plays the back sound, and any other value plays the normal click.
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip((result == 0 ? ZENMEZOSoundManager.SoundType.CLICK_BACK : ZENMEZOSoundManager.SoundType.CLICK));

        Remote remote = GameNetwork.GetInstance().GetRemote<Remote>();
        // With no Remote available the answer is dropped without being sent.
        if (remote != null)
        {
            remote.GetPacket().SendAcceptChallengeSian(result, user_id);
        }
    }
    
    /// <summary>
    /// Reason codes 1 to 4 each pick a dialog, and only code 1 names the player; other codes show
    /// nothing. The player lookup runs first, so an unknown user_id throws before the button is
    /// re-enabled.
    /// </summary>
    public void DoChallengeReject(int user_id, int reason)
    {
        if (ZENMEZOGame.GetInstance().GetUser().Data.UserID != user_id)
        {
            ZENMEZOGame.ObjectData obj = _Users[user_id];
            // Re-enables that player's challenge button if their row is on the current page.
            UpdatePlayerButton(user_id, true);

            switch (reason)
            {
                case 1:
                    ZENMEZOGame.GetInstance().ShowSianDialog(ZENMEZOHelper.GetDisplayName(obj) + "\n" + obj.LadderName, "ปฏิเสธคำท้าดวลของคุณ", null, null, MHOUISianDialog.Type.OK);
                    break;
                case 2:
                    ZENMEZOGame.GetInstance().ShowSianDialog("ท้าเซียนดวลหมาก!!", "มีผู้เล่นไม่สามารถสร้างห้องได้ กรุณารอซักครู่ค่ะ", null, null, MHOUISianDialog.Type.OK);
                    break;
                case 3:
                    ZENMEZOGame.GetInstance().ShowSianDialog("ท้าเซียนดวลหมาก!!", "มีผู้เล่นที่มีเหรียญเงินไม่พอ กรุณาตรวจสอบค่ะ", null, null, MHOUISianDialog.Type.OK);
                    break;
                case 4:
                    ZENMEZOGame.GetInstance().ShowSianDialog("ท้าเซียนดวลหมาก!!", "มีผู้เล่นที่ยังไม่พร้อมเล่น กรุณาลองใหม่อีกครั้งค่ะ", null, null, MHOUISianDialog.Type.OK);
                    break;
            }
        }
    }

    public void HelpButton()
    {
        // The DETAILS dialog type is shown with an empty title and body.
        ZENMEZOGame.GetInstance().ShowSianDialog(string.Empty, string.Empty, null, null, MHOUISianDialog.Type.DETAILS);
    }

    /// <summary>
    /// Destroys every sibling after index 0, keeping the template passed as obj. This destroy is
    /// deferred until after the current frame's update, so the children still count toward
    /// childCount until then.
    /// </summary>
    public void DestroyChildren(GameObject obj)
    {
        for (int i = 1; i < obj.transform.parent.childCount; i++)
        {
            UnityEngine.Object.DestroyObject(obj.transform.parent.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Page counters and arrow buttons are not reset here; InitRoomPage and InitUserPage set those.
    /// </summary>
    public void Clear()
    {
        DestroyChildren(_SianRoomChild);
        DestroyChildren(_RoomPageChild);
        DestroyChildren(_SianUserChild);
        DestroyChildren(_UserPageChild);

        _Users.Clear();
        _UsersIndex.Clear();
        _Rooms.Clear();
        _RoomsIndex.Clear();
    }

    public void CloseButton()
    {
        // Acts only in the lobby scene, where closing is handed to the ZENMEZOSceneLobby component
        // on CanvasMain.
        if (SceneManager.GetActiveScene().name.Equals("ZENMEZOLobby"))
        {
            GameObject.Find("CanvasMain").GetComponent<ZENMEZOSceneLobby>().CloseSianModeButton();
        }
    }
}
