using UnityEngine;
using UnityEngine.UI;

public class ZENMEZOShop
{
    public enum SellType
    {
        /// <summary>
        /// Values are fixed explicitly so the int form, for example ShopInfo.SellTypeInt, maps to
        /// the same currency.
        /// </summary>
        CHIP = 0,
        GOLD = 1,
        BATH = 2,
        /// <summary>
        /// Follows the last real value, so it equals the count, 3. It is not a currency.
        /// </summary>
        MAX,
    }

    /// <summary>
    /// Per-item shop entry, with one price field for each SellType currency plus availability
    /// flags.
    /// </summary>
    public class ShopData
    {
        public int ItemID;
        public int Quantity;
        public int Gold;
        public int Chip;
        public int Bath;
        public int Fake;
        public bool Lock;
        public bool Recommend;
        public bool New;
        public int Limit;
        public int LvReq;
        public int Rent;
        public ZENMEZOItemEntry ItemEntry;
    }
    /// <summary>
    /// Display-ready data for one shop slot. SellType is the currency icon, and SellTypeInt holds
    /// the matching SellType value.
    /// </summary>
    public class ShopInfo
    {
        public int ID;                          //ID
        public string Name;                     //name
        public Sprite Image;                    //img
        public Sprite SellType;                 //sell type
        public int Price;                       //price
        public string PriceStr;                 //price str
        public int Quantity;                    //수량
        public string Desc;                     //desc
        public int Tab;                         //tab
        public int Index;                       //index
        public bool IsShopGold;                 //gold상점
        public int Sale;                        //sale
        public string SaleStr;                  //sale string
        public Sprite Lock;                     //lock
        public int LvReq;                       //req lv
        public bool IsNew;                      //new
        public bool IsRecommend;                //recommend
        public bool AlreadyBuy;                 //already buy
        public string TypeString;               //type string
        public int SellTypeInt;                 //sell type int
        public ZENMEZOItemEntry En;                 //item entry
    }
    /// <summary>
    /// UI references for one slot in the shop list.
    /// </summary>
    public class ShopObject
    {
        public Text Name;                       //name object
        public Image Image;                     //img object
        public Image Lock;                      //lock
        public Image SellType;                  //sell type
        public Text Price;                      //price
        public Text Sale;                       //sale object
    }
    /// <summary>
    /// UI references for the item detail view, which adds the description and level requirement to
    /// the list slot's fields.
    /// </summary>
    public class DetailObject
    {
        public Text Name;                       //name object
        public Image SellType;                  //sell type
        public Text Price;                      //price
        public Text Sale;                       //sale object
        public Text Desc;                       //desc
        public Text LvReq;                      //req lv
    }

}
