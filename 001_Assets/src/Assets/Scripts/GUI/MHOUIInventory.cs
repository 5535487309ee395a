/*
 * Shows a paged shop-and-inventory list with two tabs, reusing one named canvas across opens.
 * Choosing a tab resets to page 0 and calls SetItemList to fill the fixed pool of row objects
 * under _InvParent from one shop group. It then rebuilds the page indicator row by cloning
 * _PageChild. Each row gets a type that tells MHOUIInventoryChild whether the item is unowned, in
 * the inventory or equipped. _Page, _Tab and _ItemCount are shared state, and SetItemList must run
 * before InitPage or UpdatePage because both derive the page count from _ItemCount.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MHOUIInventory : MonoBehaviour
{
    /// <summary>
    /// Tab buttons at index 0 and 1; the selected tab shows its "selected" child and is made
    /// non-interactable so it can't be pressed again.
    /// </summary>
    [SerializeField]
    private Button[] _TabList;
    [SerializeField]
    private GameObject _InvParent;
    /// <summary>
    /// Template page indicator kept at sibling index 0; clones are appended after it, so page p
    /// sits at sibling index p + 1.
    /// </summary>
    [SerializeField]
    private GameObject _PageChild;
    [SerializeField]
    private Button _ButtonBack;
    [SerializeField]
    private Button _ButtonNext;
    /// <summary>
    /// Rows per page; must be positive because the page count divides by it, and _InvParent needs
    /// at least this many children.
    /// </summary>
    [SerializeField]
    private int _RoomPerPage;
    /// <summary>
    /// [0] marks an unselected page indicator, [1] the current page.
    /// </summary>
    [SerializeField]
    private Sprite[] _ListPageSprite;
    [SerializeField]
    private GameObject _Block;
    [SerializeField]
    private Text _SaleDate;

    private int _Page;
    private int _Tab;
    /// <summary>
    /// Entry count of the shown tab's shop group, set by SetMakList or SetTableList.
    /// </summary>
    private int _ItemCount;

    /// <summary>
    /// Reuses the object named UIInventory if one exists; otherwise instantiates the prefab and
    /// gives it that name, so the next Open finds it instead of making a second copy.
    /// </summary>
    public static void Open()
    {
        string uiName = "UIInventory";
        var ui = GameObject.Find(uiName);
        if (ui == null)
        {
            ui = Instantiate(Resources.Load("ZENMEZO/Prefabs/CanvasInventory")) as GameObject;
            ui.name = uiName;
        }
        ui.GetComponent<MHOUIInventory>().PostOpen();
    }

    /// <summary>
    /// The list is rebuilt on the first tab before the canvas is activated and the blocking overlay
    /// shown.
    /// </summary>
    private void PostOpen()
    {
        UserMak();
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.BOARD_SWAP);
        gameObject.SetActive(true);
        ZENMEZOHelper.ShowBlock(_Block);
    }

    /// <summary>
    /// Switches to the first tab; the old tab's button is unmarked first, so when already on tab 0
    /// the same button ends up marked again.
    /// </summary>
    public void UserMak()
    {
        _TabList[_Tab].transform.Find("selected").gameObject.SetActive(false);
        _TabList[_Tab].interactable = true;
        _TabList[0].transform.Find("selected").gameObject.SetActive(true);
        _TabList[0].interactable = false;
        _Tab = 0;
        _Page = 0;
        // Must run before InitPage, which reads the _ItemCount set here.
        SetItemList();
        DestroyChildren(_PageChild);
        // A coroutine can only start on an active object, so an inactive canvas builds indicators
        // at once; otherwise the short delay lets the Destroy calls above, which Unity defers to
        // the end of the frame, take effect before new indicators are indexed.
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(WaitForInitPage());
        }
        else
        {
            InitPage();
        }
    }

    /// <summary>
    /// Fills the rows for tab 0 from shop group 2, the same group number PressButton sends with a
    /// purchase from this tab.
    /// </summary>
    private void SetMakList()
    {
        if (!string.IsNullOrEmpty(ZENMEZOGame.GetInstance().ShopSaleDate))
        {
            _SaleDate.gameObject.SetActive(true);
            _SaleDate.text = "<color=yellow>ลดจัดหนัก!!</color> วันนี้ - " + ZENMEZOGame.GetInstance().ShopSaleDate;
        }
        else
        {
            _SaleDate.gameObject.SetActive(false);
        }

        var shop = ZENMEZOGame.GetInstance().GetShopData();
        _ItemCount = shop[2].Length;

        // Maps item ID to its inventory index; a duplicate ID in the inventory makes Add throw.
        var owner = new Dictionary<int, int>();
        List<ZENMEZOUser.InventoryData> inventory = ZENMEZOGame.GetInstance().GetUser().Data.Inv;
        for (int i = 0; i < inventory.Count; i++)
        {
            owner.Add(inventory[i].Item.ItemID, i);
        }

        // Rows map to absolute entries: with _RoomPerPage 4 and _Page 1, entries 4 to 7 go to rows
        // 0 to 3, and if the group has 6 entries rows 2 and 3 are hidden.
        int start = _Page * _RoomPerPage;
        int index = 0;
        bool hasNotEquip = true;
        for (int i = start; i < start + _RoomPerPage; i++)
        {
            var child = _InvParent.transform.GetChild(index).gameObject;
            if (i < shop[2].Length)
            {
                int type = 0;
                // Once one entry matches an equipped item, the equipment scan is skipped for the
                // rest of this page.
                if (hasNotEquip)
                {
                    List<ZENMEZOItemData> equipment = ZENMEZOGame.GetInstance().GetUser().Data.Equ;
                    for (int e = 0; e < equipment.Count; e++)
                    {
                        if (equipment[e].ItemID == shop[2][i].ItemID)
                        {
                            hasNotEquip = false;
                            type = 2;
                            break;
                        }
                    }
                }

                // Type 0 means not owned, 1 owned in the inventory, 2 equipped on this tab.
                if (type == 0 && owner.ContainsKey(shop[2][i].ItemID))
                {
                    type = 1;
                }

                // Only type 1 passes an inventory slot, others pass -1; the absolute index i is
                // kept for buying.
                child.GetComponent<MHOUIInventoryChild>().SetData(shop[2][i], type == 1 ? owner[shop[2][i].ItemID] : -1, type, i, _Tab);
                child.SetActive(true);
            }
            else
            {
                child.SetActive(false);
            }
            index++;
        }
    }

    public void UserTable()
    {
        _TabList[_Tab].transform.Find("selected").gameObject.SetActive(false);
        _TabList[_Tab].interactable = true;
        _TabList[1].transform.Find("selected").gameObject.SetActive(true);
        _TabList[1].interactable = false;
        _Tab = 1;
        _Page = 0;
        SetItemList();
        DestroyChildren(_PageChild);
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(WaitForInitPage());
        }
        else
        {
            InitPage();
        }
    }

    /// <summary>
    /// Mirrors SetMakList for tab 1, reading shop group 4 and marking an equipped entry with type 3
    /// instead of 2.
    /// </summary>
    private void SetTableList()
    {
        if (!string.IsNullOrEmpty(ZENMEZOGame.GetInstance().ShopSaleDate))
        {
            _SaleDate.gameObject.SetActive(true);
            _SaleDate.text = "<color=yellow>ลดจัดหนัก!!</color> วันนี้ - " + ZENMEZOGame.GetInstance().ShopSaleDate;
        }
        else
        {
            _SaleDate.gameObject.SetActive(false);
        }

        var shop = ZENMEZOGame.GetInstance().GetShopData();
        _ItemCount = shop[4].Length;

        var owner = new Dictionary<int, int>();
        List<ZENMEZOUser.InventoryData> inventory = ZENMEZOGame.GetInstance().GetUser().Data.Inv;
        for (int i = 0; i < inventory.Count; i++)
        {
            owner.Add(inventory[i].Item.ItemID, i);
        }

        int start = _Page * _RoomPerPage;
        int index = 0;
        bool hasNotEquip = true;
        for (int i = start; i < start + _RoomPerPage; i++)
        {
            var child = _InvParent.transform.GetChild(index).gameObject;
            if (i < shop[4].Length)
            {
                int type = 0;
                if (hasNotEquip)
                {
                    List<ZENMEZOItemData> equipment = ZENMEZOGame.GetInstance().GetUser().Data.Equ;
                    for (int e = 0; e < equipment.Count; e++)
                    {
                        if (equipment[e].ItemID == shop[4][i].ItemID)
                        {
                            hasNotEquip = false;
                            type = 3;
                            break;
                        }
                    }
                }

                if (type == 0 && owner.ContainsKey(shop[4][i].ItemID))
                {
                    type = 1;
                }

                child.GetComponent<MHOUIInventoryChild>().SetData(shop[4][i], type == 1 ? owner[shop[4][i].ItemID] : -1, type, i, _Tab);
                child.SetActive(true);
            }
            else
            {
                child.SetActive(false);
            }
            index++;
        }
    }

    /// <summary>
    /// Any _Tab value other than 0 fills the second tab.
    /// </summary>
    public void SetItemList()
    {
        if (_Tab == 0)
        {
            SetMakList();
        }
        else
        {
            SetTableList();
        }
    }

    private System.Collections.IEnumerator WaitForInitPage()
    {
        yield return new WaitForSeconds(0.01f);
        InitPage();
    }

    /// <summary>
    /// Page count is the ceiling of _ItemCount / _RoomPerPage: 10 items at 4 per page give 2 full
    /// pages plus 1, so 3. With one page or none the arrows are hidden and no indicators are built.
    /// </summary>
    private void InitPage()
    {
        int countPage = _ItemCount / _RoomPerPage;
        if (_ItemCount % _RoomPerPage > 0)
        {
            countPage++;
        }

        if (countPage <= 1)
        {
            _ButtonBack.gameObject.SetActive(false);
            _ButtonNext.gameObject.SetActive(false);
        }
        else
        {
            _ButtonBack.gameObject.SetActive(true);
            _ButtonNext.gameObject.SetActive(true);
            for (int i = 0; i < countPage; i++)
            {
                GameObject child = Instantiate(_PageChild);
                child.name = "page";
                child.transform.SetParent(_PageChild.transform.parent);
                child.SetActive(true);
                child.transform.localScale = Vector3.one;
            }
            _PageChild.transform.parent.GetChild(_Page + 1).GetComponent<Image>().sprite = _ListPageSprite[1];
        }
    }

    /// <summary>
    /// Moves by value pages with wrap-around: with 3 pages, going back from page 0 lands on page 2
    /// and going forward from page 2 lands on page 0.
    /// </summary>
    public void UpdatePage(int value)
    {
        int oldIndex = _Page;
        int countPage = _ItemCount / _RoomPerPage;
        if (_ItemCount % _RoomPerPage > 0)
        {
            countPage++;
        }

        if (_Page + value < 0)
        {
            _Page = countPage - 1;
        }
        else if (_Page + value > countPage - 1)
        {
            _Page = 0;
        }
        else
        {
            _Page += value;
        }

        // The new page's indicator is highlighted and the old one reset before the rows are
        // refilled.
        _PageChild.transform.parent.GetChild(_Page + 1).GetComponent<Image>().sprite = _ListPageSprite[1];
        _PageChild.transform.parent.GetChild(oldIndex + 1).GetComponent<Image>().sprite = _ListPageSprite[0];
        SetItemList();
    }

    /// <summary>
    /// Takes the page from the pressed indicator's sibling index minus one for the template;
    /// pressing the current page changes nothing.
    /// </summary>
    public void PageButton(GameObject obj)
    {
        int oldIndex = _Page;
        _Page = obj.transform.GetSiblingIndex() - 1;
        if (oldIndex != _Page)
        {
            int countPage = _ItemCount / _RoomPerPage;
            if (_ItemCount % _RoomPerPage > 0)
            {
                countPage++;
            }

            _PageChild.transform.parent.GetChild(_Page + 1).GetComponent<Image>().sprite = _ListPageSprite[1];
            _PageChild.transform.parent.GetChild(oldIndex + 1).GetComponent<Image>().sprite = _ListPageSprite[0];
            SetItemList();
        }
    }

    /// <summary>
    /// Starts at 1 so the first sibling, the template, survives.
    /// </summary>
    private void DestroyChildren(GameObject obj)
    {
        for (int j = 1; j < obj.transform.parent.childCount; j++)
        {
            DestroyObject(obj.transform.parent.GetChild(j).gameObject);
        }
    }

    /// <summary>
    /// Destroys the canvas, so the next Open instantiates it again.
    /// </summary>
    public void Close()
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK_BACK);
        ZENMEZOHelper.HideBlock(_Block);
        Destroy(gameObject);
    }
}
