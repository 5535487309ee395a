/*
 * Renders one inventory or shop row and acts on its button. SetData picks the background, name,
 * price or remaining-time text and button label from the type the list computed (0 unowned, 1 in
 * inventory, 2 or 3 equipped), and stores slot, index and tab for later. Update counts the
 * remaining time down each frame, and PressButton either uses the owned item or confirms and sends
 * a purchase.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MHOUIInventoryChild : MonoBehaviour
{
    [SerializeField]
    private Text _Name;
    [SerializeField]
    private Image _Image;
    [SerializeField]
    private Text _Desc;
    [SerializeField]
    private Button _Button;
    [SerializeField]
    private Text _Fake;
    [SerializeField]
    private GameObject _SaleSign;

    [SerializeField]
    private GameObject _Check;

    [SerializeField]
    private Sprite[] _ButtonSprite;
    /// <summary>
    /// [0] is the normal background, [1] the equipped one.
    /// </summary>
    [SerializeField]
    private Sprite[] _ListBGSprite;
    [SerializeField]
    private Sprite[] _ListIconSprite;

    private int _Type;
    private int _Slot = -1;
    private int _Index = -1;
    private int _Tab = -1;
    private string _FullName;
    /// <summary>
    /// Remaining seconds shown in _Desc; -1 when nothing counts down.
    /// </summary>
    private double _Duration = -1;

    public void SetData(ZENMEZOShop.ShopData data, int slot, int type, int index, int tab)
    {
        // Equipped rows show the check mark and hide the button entirely.
        if (type == 2 || type == 3)
        {
            gameObject.GetComponent<Image>().sprite = _ListBGSprite[1];
            _Check.SetActive(true);
            _Button.gameObject.SetActive(false);
        }
        else
        {
            gameObject.GetComponent<Image>().sprite = _ListBGSprite[0];
            _Check.SetActive(false);
            _Button.gameObject.SetActive(true);
        }

        // Only unowned items get the rent length appended to the name.
        if (type == 0)
        {
            _FullName = ZENMEZOItemsDB.GetName(data.ItemID) + ZENMEZOHelper.GetRentTime(data.Rent);
        }
        else
        {
            _FullName = ZENMEZOItemsDB.GetName(data.ItemID);
        }
        // Leading characters are cut per tab, 4 on tab 0 and 6 on tab 1; a shorter name throws,
        // and any other tab leaves the previous text.
        if (tab == 0)
        {
            _Name.text = _FullName.Substring(4);
        }
        else if (tab == 1)
        {
            _Name.text = _FullName.Substring(6);
        }

        _Tab = tab;
        _Image.sprite = ZENMEZOItemsDB.GetIcon(data.ItemID);
        // Sprite [1] marks buy rows, [0] select rows.
        _Button.GetComponent<Image>().sprite = _ButtonSprite[type == 0 ? 1 : 0];
        _Button.transform.Find("Text").GetComponent<Text>().text = (type == 0 ? "ซื้อ" : "เลือก");

        _Duration = -1;
        // Owned or equipped rows show remaining time instead of a price.
        if (slot != -1 || type == 2 || type == 3)
        {
            // These two IDs get fixed text and keep _Duration at -1, so Update never counts them
            // down.
            if (data.ItemID == 1001)
            {
                _Desc.text = "หมากเริ่มต้น";
            }
            else if (data.ItemID == 1101)
            {
                _Desc.text = "กระดานเริ่มต้น";
            }
            else
            {
                // An equipped entry reads its time from Equ index 0 for type 2 and index 1 for
                // type 3.
                if (type == 2)
                {
                    _Duration = ZENMEZOGame.GetInstance().GetUser().Data.Equ[0].Duration;
                }
                else if (type == 3)
                {
                    _Duration = ZENMEZOGame.GetInstance().GetUser().Data.Equ[1].Duration;
                }
                else
                {
                    _Duration = ZENMEZOGame.GetInstance().GetUser().Data.Inv[slot].Item.Duration;
                }
                _Desc.text = "เหลือ : " + ZENMEZOHelper.TimeLeft((float)_Duration);
            }

            _Desc.gameObject.SetActive(true);
            _Desc.transform.Find("Icon").gameObject.SetActive(false);
            _SaleSign.SetActive(false);
            _Fake.gameObject.SetActive(false);
        }
        else
        {
            // A positive chip price wins over gold, and the icon follows the same choice.
            _Desc.text = (data.Chip > 0 ? ZENMEZOHelper.ChipText(data.Chip) : ZENMEZOHelper.ChipText(data.Gold));
            _Desc.transform.Find("Icon").gameObject.SetActive(true);
            _Desc.transform.Find("Icon").GetComponent<Image>().sprite = _ListIconSprite[data.Chip > 0 ? 0 : 1];
            // A positive Fake value shows the sale sign and that value as the normal price.
            if (data.Fake > 0)
            {
                _SaleSign.SetActive(true);
                _Fake.text = "ปกติ " + ZENMEZOHelper.ChipText(data.Fake);
                _Fake.gameObject.SetActive(true);
            }
            else
            {
                _SaleSign.SetActive(false);
                _Fake.gameObject.SetActive(false);
            }
        }

        // Locked unowned items can't be bought; this replaces the price text set above.
        if (type == 0 && data.Lock)
        {
            _Button.interactable = false;
            _Desc.text = "ยังไม่เปิดขายสินค้า";
            _Desc.transform.Find("Icon").gameObject.SetActive(false);
        }
        else
        {
            _Button.interactable = true;
        }

        _Slot = slot;
        _Type = type;
        _Index = index;
    }

    protected void Update()
    {
        // Counts down by frame time: 3600 after a 0.5 s frame shows 3599.5; it stops once the
        // value reaches 0 or below.
        if (_Duration > 0)
        {
            _Duration -= Time.deltaTime;
            _Desc.text = "เหลือ : " + ZENMEZOHelper.TimeLeft((float)_Duration);
        }
    }

    public void PressButton()
    {
        // Type 1 uses the item at its inventory slot; every other type asks for confirmation and
        // buys, though equipped rows have no visible button.
        if (_Type == 1)
        {
            var remote = GameNetwork.GetInstance().GetRemote<Remote>();
            if (remote != null)
            {
                remote.GetPacket().SendItemUse(_Slot, 0);
            }
        }
        else
        {
            var remote = GameNetwork.GetInstance().GetRemote<Remote>();
            // _Tab stays -1 until SetData has run.
            if (remote != null && _Tab != -1)
            {
                ZENMEZOGame.GetInstance().ShowDialog(
                    string.Format("นายท่านต้องการซื้อ {0} ใช่มั้ยคะ?", _FullName),
                    () =>
                        {
                            // Sends group 2 for tab 0 and 4 otherwise, matching the groups the
                            // list reads, with the absolute entry index.
                            remote.GetPacket().SendUserBuyItem((_Tab == 0 ? 2 : 4), _Index);
                        },
                    null,
                    MHOUIDialog.Type.OK_CANCEL);
            }
        }
    }
}
