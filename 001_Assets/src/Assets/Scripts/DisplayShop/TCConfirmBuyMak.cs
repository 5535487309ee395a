/*
 * Init fills the skin name and the price, formatted with digit grouping, for one skin index.
 * BuyMak closes the popup, then charges points and records that the skin is owned.
 */
using UnityEngine;
using UnityEngine.UI;

/* Popup to buy a checker skin with stamps */
public class TCConfirmBuyMak : MonoBehaviour
{
    [SerializeField] public TCSceneMenu _SceneMenu;
    [SerializeField] public Text _Name;
    [SerializeField] public Text _Price;

    private int _MakIndex;

    public void Init(int makIndex)
    {
        _MakIndex = makIndex;
        _Name.text = TCLangDB.Text(MakDB.GetName(makIndex));
        _Price.text = MakDB.GetPrice(makIndex).ToString("n0");
    }

    // confirm button
    public void BuyMak()
    {
        // The popup is hidden before any check, so every exit path leaves it closed.
        _SceneMenu.HideBuyMakPopup(GetComponent<Canvas>());
        // Only skins of type NORMAL are bought here; any other type just closes the popup.
        if (MakDB.GetType(_MakIndex) != MakType.NORMAL) {
            return;
        }
        int price = MakDB.GetPrice(_MakIndex);
        // When points fall short, the shortage popup is shown and nothing is charged.
        if (TCGame.GetInstance().GetPoint() < price) {
            _SceneMenu.ShowStampNotEnoughPopup();
            return;
        }
        TCGame.GetInstance().UpdatePoint(-price, false);
        // Ownership is stored as PlayerPrefs key "MakOwn" plus the skin's Alias, set to 1; the
        // display is then refreshed for this skin and for all others.
        PlayerPrefs.SetInt("MakOwn" + MakDB.GetMak(_MakIndex).Alias, 1);
        TCPurchaseCheckerDisplay.GetInstance().GetMak(_MakIndex).ChangeTheme();
        TCPurchaseCheckerDisplay.GetInstance().CheckAllMakStatus();
    }
}
