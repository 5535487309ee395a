/*
 * Shows one page of the room list for the current mode, 0 or 1, reading room data from the game
 * singleton's Rooms array. Room rows and page markers are both clones of a template that sits as
 * the first child of its parent. Because of that, a child's index is one more than the slot or
 * page it shows. Tab handlers switch the mode and rebuild everything, the paging handlers rebuild
 * only the rows, and the Add, Remove and Update calls patch a single visible row when the event's
 * mode matches.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MHOUIRoomParent : MonoBehaviour
{
    [SerializeField]
    private GameObject _RoomChild;

    [SerializeField]
    private Button _ButtonBack;

    [SerializeField]
    private Button _ButtonNext;

    [SerializeField]
    private GameObject _PageChild;

    [SerializeField]
    private Sprite[] _ListPageSprite;

    [SerializeField]
    private int _RoomPerPage;

    [SerializeField]
    private Button[] _TabList;

    private int _Page;

    /// <summary>
    /// Starts at 1 and indexes both Rooms and _TabList. Open replaces it with the stored RoomListed
    /// value unless that value is -1.
    /// </summary>
    private int _Mode = 1;

    public void Open()
    {
        if (ZENMEZOGame.GetInstance().RoomListed != -1)
        {
            _Mode = ZENMEZOGame.GetInstance().RoomListed;
        }

        if (_Mode == 0)
        {
            NormalMode();
        }
        else if (_Mode == 1)
        {
            SianMode();
        }
    }

    public void NormalMode()
    {
        // The current tab is released before tab 0 is marked, so calling this while already in
        // mode 0 simply reselects tab 0.
        _TabList[_Mode].transform.Find("selected").gameObject.SetActive(false);
        _TabList[_Mode].interactable = true;
        _TabList[0].transform.Find("selected").gameObject.SetActive(true);
        _TabList[0].interactable = false;
        _Mode = 0;
        _Page = 0;
        ZENMEZOGame.GetInstance().RoomListed = 0;
        UpdateRoomList();
    }

    public void SianMode()
    {
        _TabList[_Mode].transform.Find("selected").gameObject.SetActive(false);
        _TabList[_Mode].interactable = true;
        _TabList[1].transform.Find("selected").gameObject.SetActive(true);
        _TabList[1].interactable = false;
        _Mode = 1;
        _Page = 0;
        ZENMEZOGame.GetInstance().RoomListed = 1;
        UpdateRoomList();
    }

    public void UpdateRoomList()
    {
        // Removes both the room rows and the page markers before rebuilding them.
        Clear();
        // Unity cannot start a coroutine on an inactive object. So when the panel is inactive the
        // markers are built directly; otherwise they are built after a 0.01 second delay.
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(WaitForInitPage());
        }
        else
        {
            InitPage();
        }

        InstantiateRoomList();
    }

    public void AddRoom(int slot, ZENMEZORoom.RoomData_ room, int mode)
    {
        if (mode != _Mode)
        {
            return;
        }

        // Maps a slot to a row. With 6 rooms per page on page 1, slot 8 gives 8 - 6 + 1 = 3, the
        // third clone after the template. Results outside the parent's child count are ignored.
        int num = slot - (_Page * _RoomPerPage) + 1;
        if (num >= 0 && num < _RoomChild.transform.parent.childCount)
        {
            _RoomChild.transform.parent.GetChild(num).GetComponent<MHOUIRoomChild>().Init(slot, room, _Mode);
        }
    }

    public void RemoveRoom(int slot, int mode)
    {
        if (mode != _Mode)
        {
            return;
        }

        int num = slot - (_Page * _RoomPerPage) + 1;
        if (num >= 0 && num < _RoomChild.transform.parent.childCount)
        {
            // The row is not deleted; instead it is re-initialised from whatever Rooms now holds
            // for that slot.
            _RoomChild.transform.parent.GetChild(num).GetComponent<MHOUIRoomChild>().Init(slot, ZENMEZOGame.GetInstance().Rooms[mode][slot], _Mode);
        }
    }

    public void UpdateRoom(int slot, int status, int mode)
    {
        if (mode != _Mode)
        {
            return;
        }

        int num = slot - (_Page * _RoomPerPage) + 1;
        if (num >= 0 && num < _RoomChild.transform.parent.childCount)
        {
            _RoomChild.transform.parent.GetChild(num).GetComponent<MHOUIRoomChild>().UpdateRoomInfo(status);
        }
    }

    public void UpdateRoomSpectator(int slot, int count, int mode)
    {
        if (mode != _Mode)
        {
            return;
        }

        int num = slot - (_Page * _RoomPerPage) + 1;
        if (num >= 0 && num < _RoomChild.transform.parent.childCount)
        {
            _RoomChild.transform.parent.GetChild(num).GetComponent<MHOUIRoomChild>().UpdateRoomSpectator(count);
        }
    }

    public void UpdateRoomBoardRound(int slot, int round, int mode)
    {
        if (mode != _Mode)
        {
            return;
        }

        int num = slot - (_Page * _RoomPerPage) + 1;
        if (num >= 0 && num < _RoomChild.transform.parent.childCount)
        {
            _RoomChild.transform.parent.GetChild(num).GetComponent<MHOUIRoomChild>().UpdateRoomBoardRound(round);
        }
    }

    /// <summary>
    /// Takes no mode argument and acts only while mode 1 is on screen.
    /// </summary>
    public void UpdateRoomChipStack(int slot, int chipstack)
    {
        if (_Mode != 1)
        {
            return;
        }

        int num = slot - (_Page * _RoomPerPage) + 1;
        if (num >= 0 && num < _RoomChild.transform.parent.childCount)
        {
            _RoomChild.transform.parent.GetChild(num).GetComponent<MHOUIRoomChild>().UpdateRoomChipStack(chipstack);
        }
    }

    private IEnumerator WaitForInitPage()
    {
        yield return new WaitForSeconds(0.01F);
        InitPage();
    }

    public void InitPage()
    {
        // Rounds up: 13 rooms at 6 per page give 2 full pages plus 1, so 3 page markers.
        int num = ZENMEZOGame.GetInstance().Rooms[_Mode].Length / _RoomPerPage;
        if (ZENMEZOGame.GetInstance().Rooms[_Mode].Length % _RoomPerPage > 0)
        {
            num += 1;
        }

        // With one page or none, the arrows are hidden and no markers are created.
        if (num > 1)
        {
            _ButtonBack.gameObject.SetActive(true);
            _ButtonNext.gameObject.SetActive(true);
            for (int i = 0; i < num; i++)
            {
                GameObject obj = Instantiate(_PageChild);
                obj.name = "page";
                obj.transform.SetParent(_PageChild.transform.parent);
                obj.SetActive(true);
                obj.transform.localScale = Vector3.one;
            }

            // Highlights the current page's marker, found at _Page + 1 because the template holds
            // index 0.
            _PageChild.transform.parent.GetChild(_Page + 1).GetComponent<Image>().sprite = _ListPageSprite[1];
        }
        else
        {
            _ButtonBack.gameObject.SetActive(false);
            _ButtonNext.gameObject.SetActive(false);
        }
    }

    public void UpdatePage(int value)
    {
        int prePage = _Page;
        int num = ZENMEZOGame.GetInstance().Rooms[_Mode].Length / _RoomPerPage;
        if (ZENMEZOGame.GetInstance().Rooms[_Mode].Length % _RoomPerPage > 0)
        {
            num += 1;
        }

        // Paging wraps around. With 3 pages, going back from page 0 lands on page 2, and going
        // forward from page 2 lands on page 0.
        if (_Page + value < 0)
        {
            _Page = num - 1;
        }
        else if (_Page + value > num - 1)
        {
            _Page = 0;
        }
        else
        {
            _Page += value;
        }

        // Highlights the new marker and resets the previous one, then rebuilds the rows for the
        // new page.
        _PageChild.transform.parent.GetChild(_Page + 1).GetComponent<Image>().sprite = _ListPageSprite[1];
        _PageChild.transform.parent.GetChild(prePage + 1).GetComponent<Image>().sprite = _ListPageSprite[0];
        DestroyChildren(_RoomChild);
        InstantiateRoomList();
    }

    public void PageButton(GameObject obj)
    {
        int pre = _Page;
        // The clicked marker's page is its sibling index minus one, since the template occupies
        // index 0.
        _Page = obj.transform.GetSiblingIndex() - 1;
        if (pre != _Page)
        {
            _PageChild.transform.parent.GetChild(_Page + 1).GetComponent<Image>().sprite = _ListPageSprite[1];
            _PageChild.transform.parent.GetChild(pre + 1).GetComponent<Image>().sprite = _ListPageSprite[0];
            DestroyChildren(_RoomChild);
            InstantiateRoomList();
        }
    }

    public void QuickCreateRoomButton()
    {
        MHOUICreateRoom.Open(-1, _Mode);
    }

    public void InstantiateRoomList()
    {
        // Creates at most _RoomPerPage rows, starting at the page's first slot and stopping at the
        // end of Rooms. Each row is initialised before it is parented and shown.
        int start = _Page * _RoomPerPage;
        for (int i = start; i < start + _RoomPerPage && i < ZENMEZOGame.GetInstance().Rooms[_Mode].Length; i++)
        {
            GameObject obj = Instantiate(_RoomChild);
            obj.name = "room";
            obj.GetComponent<MHOUIRoomChild>().Init(i, ZENMEZOGame.GetInstance().Rooms[_Mode][i], _Mode);
            obj.transform.SetParent(_RoomChild.transform.parent);
            obj.SetActive(true);
            obj.transform.localScale = Vector3.one;
        }
    }

    public void DestroyChildren(GameObject obj)
    {
        // Starts at 1 so the template at index 0 is kept; only the template's siblings are
        // destroyed.
        for (int i = 1; i < obj.transform.parent.childCount; i++)
        {
            DestroyObject(obj.transform.parent.GetChild(i).gameObject);
        }
    }

    public void Clear()
    {
        DestroyChildren(_RoomChild);
        DestroyChildren(_PageChild);
    }
}
