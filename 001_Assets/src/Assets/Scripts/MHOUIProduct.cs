/*
 * Drives one shop tile in one of two modes: InitIAP binds a store product and InitItem binds an
 * in-game item priced in gold or chips. Both first call ResetInfo to hide the icons and clear the
 * stored product, tab and index. Purchase then branches on which mode ran. A stored product goes
 * to the IAP controller when it is ready and no purchase is in progress; otherwise a confirmation
 * dialog sends the stored tab and index to the server.
 */
using UnityEngine;
using UnityEngine.UI;

public class MHOUIProduct : MonoBehaviour
{
	[SerializeField] private Text _Title;
	[SerializeField] private Image _Image;
	[SerializeField] private GameObject _Price;
	[SerializeField] private GameObject _IconChipTitle;
	[SerializeField] private GameObject _IconEnergyTitle;
	[SerializeField] private GameObject _IconGoldTitle;
	[SerializeField] private GameObject _IconChip;
	[SerializeField] private GameObject _IconGold;
	[SerializeField] private GameObject _HotSale;
	[SerializeField] private Text _FakePercent;
	[SerializeField] private Sprite[] _SpriteProduct;


	/// <summary>
	/// Non-null only after InitIAP, and Purchase uses that to choose between store and in-game
	/// buying.
	/// </summary>
	private Pritaza.ProductDetails _Data;

	/// <summary>
	/// Both are -1 after ResetInfo and are set by InitItem to what the server request sends.
	/// </summary>
	private int _Tab;
	private int _Index;

	public void InitIAP(Pritaza.ProductDetails data) {
		if (data == null) {
			return;
		}

		ResetInfo ();

		// Two specific product ids show the energy title icon, and every other product shows the
		// gold title icon.
		if (data.productId.Equals ("com.selderio.makhosonline.gold_a1") || data.productId.Equals("com.selderio.thaicheckers_zenmezo.gold_a1")) {
			if (_IconEnergyTitle != null) {
				_IconEnergyTitle.SetActive (true);
			}
		} else {
			if (_IconGoldTitle != null) {
				_IconGoldTitle.SetActive (true);
			}
		}

		if (_Title != null) {
			_Title.text = data.description;
		}

		if (_Price != null) {
			_Price.GetComponent<Text>().text = data.price;
			// Store prices are centred across a width of 194. Item prices in InitItem sit at x 21
			// with width 125 next to the currency icon.
			_Price.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, _Price.GetComponent<RectTransform>().anchoredPosition.y);
			_Price.GetComponent<RectTransform>().sizeDelta = new Vector2(194f, _Price.GetComponent<RectTransform>().sizeDelta.y);
			_Price.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
		}

		if (_Image != null) {
			// The purchase table maps the product id to an index into _SpriteProduct.
			_Image.sprite = _SpriteProduct[ZENMEZOPurchaseDB.GetImage(data.productId)];
		}

		_Data = data;
	}

	public void InitItem(ZENMEZOShop.ShopData data , int tab ,int index) {

		ResetInfo ();

		if (tab == 0)
		{
			_IconChipTitle.SetActive(true);
		}
		else if (tab == 1)
		{
			_IconEnergyTitle.SetActive(true);
		}
		
		_Title.text = ZENMEZOItemsDB.GetName(data.ItemID);
        // Quantity above one and rent above zero extend the item name. With quantity 3 and rent 7
        // the title becomes the name followed by "3 ชิ้น (7 วัน)".
        if (data.Quantity > 1)
        {
            _Title.text = ZENMEZOItemsDB.GetName(data.ItemID) + " "+data.Quantity.ToString("n0")+" ชิ้น";
        }

        if (data.Rent > 0)
        {
            _Title.text = _Title.text + " (" + data.Rent + " วัน)";
        }

        
		// Gold is checked first, so an item with both gold and chip prices shows only the gold
		// price.
		if (data.Gold > 0)
		{
			_IconGold.SetActive(true);
			_Price.GetComponent<Text>().text = data.Gold.ToString("n0");
            _Price.GetComponent<RectTransform>().anchoredPosition = new Vector2(21f, _Price.GetComponent<RectTransform>().anchoredPosition.y);
            _Price.GetComponent<RectTransform>().sizeDelta = new Vector2(125f, _Price.GetComponent<RectTransform>().sizeDelta.y);
        }
		else if (data.Chip > 0)
		{
			_IconChip.SetActive(true);
			_Price.GetComponent<Text>().text = data.Chip.ToString("n0");
            _Price.GetComponent<RectTransform>().anchoredPosition = new Vector2(21f, _Price.GetComponent<RectTransform>().anchoredPosition.y);
            _Price.GetComponent<RectTransform>().sizeDelta = new Vector2(125f, _Price.GetComponent<RectTransform>().sizeDelta.y);
        }

		// The bonus banner shows only on tab 1 when Fake is above zero.
		if (tab == 1 && data.Fake > 0) {
			_HotSale.SetActive(true);
			_FakePercent.text = "โบนัสพิเศษ : "+ data.Fake + " ลูก";
		}

		_Image.sprite = ZENMEZOItemsDB.GetIcon(data.ItemID);
		// Sizes the image to the icon sprite's own pixel size.
		_Image.SetNativeSize();

		_Tab = tab;
		_Index = index;
	}

	#region Events
	public void Purchase()
	{
		ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);

		if (_Data != null) 
		{
			RemoteIAPController IAPController = RemoteIAPController.GetInstance();
			if( IAPController != null && IAPController.IsReady() ) {
				if (!Global.GetInstance ().IsPurchasing){
					IAPController.PurchaseAndTracker(_Data.productId); 
				}
			}

		}
		else
		{			
			Remote r = GameNetwork.GetInstance().GetRemote<Remote>();
			if( r != null )
			{
				// On cancel the shop is reopened in its current mode.
				ZENMEZOGame.GetInstance().ShowDialog(string.Format("นายท่านต้องการซื้อ {0} ใช่มั้ยคะ?", _Title.text), () =>{
                    r.GetPacket().SendUserBuyItem(_Tab, _Index);
                } 
                , () =>{
                    MHOUIShop.Open(MHOUIShop._mode);
                } 
                , MHOUIDialog.Type.OK_CANCEL);
			}
		}
	}
	#endregion

	/// <summary>
	/// Clears the product, sets tab and index to -1 and hides all title and currency icons; these
	/// five icon references are used without null checks.
	/// </summary>
	private void ResetInfo()
	{
		_Data = null;

		_Tab = -1;
		_Index = -1;

		_IconChipTitle.SetActive(false);
		_IconGoldTitle.SetActive(false);
		_IconEnergyTitle.SetActive(false);

		_IconChip.SetActive(false);
		_IconGold.SetActive(false);
	}
}
