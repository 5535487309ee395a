/*
 * Fills the shop's stamp buttons and wires controller navigation between them. Slot 0 is always
 * the free video-reward offer, enabled only when a video is ready; each later slot i shows the IAP
 * product at index i-1. SetNavigation reads the interactable state set by InitStamps, so Init must
 * run them in that order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TCBuyStampDisplayTV : MonoBehaviour
{
    /// <summary>
    /// Slot order matters: slot 0 is the free offer, and slot i maps to product i-1, so the product
    /// list needs at least Count-1 entries.
    /// </summary>
    [SerializeField] private List<GameObject> BuyStamps;
    [SerializeField] private Button back;

    public void Init()
    {
        InitStamps();
        SetNavigation();
    }

    private void InitStamps()
    {
        bool mEN = GetSystemLanguageEN();
        RemoteIAPController remoteIAPController = RemoteIAPController.GetInstance();
        Pritaza.ProductDetails[] allProductDetail = remoteIAPController.GetAllProductDetails();
        for (int i = 0; i < BuyStamps.Count; i++)
        {
            if (i == 0)
            {
                // Index -1 marks the free slot, so TCBuyStampInit.BuyStamp shows a reward video
                // instead of buying.
                BuyStamps[i].GetComponent<TCBuyStampInit>().Init(-1, string.Empty, mEN ? "10 Stamps" : "10 แสตมป์", mEN ? "Free" : "ฟรี");
                BuyStamps[i].GetComponent<Button>().interactable = TCGame.GetInstance().VideoDisplayReady();
                continue;
            }
            BuyStamps[i].GetComponent<TCBuyStampInit>().Init(i - 1, allProductDetail[i - 1].productId, allProductDetail[i - 1].description, allProductDetail[i - 1].price);
        }
    }

    bool GetSystemLanguageEN()
    {
        if (Pritaza.Native.GetSystemLanguage().Equals("en"))
            return true;

        return false;
    }

    void SetNavigation()
    {
        Navigation top_nav = new Navigation();
        Navigation bot_nav = new Navigation();
        // Both branches need at least three slots. With the free slot enabled, pressing up from
        // slot 1 reaches slot 0 and down from back wraps to slot 0; otherwise up from slot 1 skips
        // to back and down from back goes to slot 1.
        if (BuyStamps[0].GetComponent<Button>().interactable)
        {
            top_nav.mode = Navigation.Mode.Explicit;
            top_nav.selectOnUp = BuyStamps[0].GetComponent<Button>();
            top_nav.selectOnDown = BuyStamps[2].GetComponent<Button>();

            bot_nav.mode = Navigation.Mode.Explicit;
            bot_nav.selectOnUp = BuyStamps[BuyStamps.Count - 1].GetComponent<Button>();
            bot_nav.selectOnDown = BuyStamps[0].GetComponent<Button>();
        }
        else
        {
            top_nav.mode = Navigation.Mode.Explicit;
            top_nav.selectOnUp = back;
            top_nav.selectOnDown = BuyStamps[2].GetComponent<Button>();

            bot_nav.mode = Navigation.Mode.Explicit;
            bot_nav.selectOnUp = BuyStamps[BuyStamps.Count - 1].GetComponent<Button>();
            bot_nav.selectOnDown = BuyStamps[1].GetComponent<Button>();
        }

        BuyStamps[1].GetComponent<Button>().navigation = top_nav;
        back.navigation = bot_nav;
    }
}
