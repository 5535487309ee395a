/*
 * Drives one stamp offer button: Init stores its slot index and product id and fills the image,
 * name and price texts, and BuyStamp acts on the click. A non-negative index starts an in-app
 * purchase of the stored product, while index -1 plays a reward video. With no signed-in store
 * user, a click only starts Facebook login.
 */
using UnityEngine;
using UnityEngine.UI;

public class TCBuyStampInit : MonoBehaviour
{
    [SerializeField] public Image _Image;
    [SerializeField] public Text _Name;
    [SerializeField] public Text _Price;

    private Button _Button;

    private string _ProductID;
    /// <summary>
    /// Stays -1 until Init runs; -1 also marks the free video slot.
    /// </summary>
    private int _Index = -1;

    public void Init(int index, string product_id, string description, string price)
    {
        _Index = index;
        _ProductID = product_id;
        _Image.sprite = StampDB.GetImage(index);
        _Name.text = description;
        _Price.text = price;
    }

    public void Init(int index, string product_id, string description, string price, bool enable)
    {
        Init(index, product_id, description, price);
        SetInteractable(enable);
    }

    public void SetInteractable(bool enable)
    {
        if (_Button == null)
            _Button = GetComponentInChildren<Button>();
        if (_Button != null)
        {
            Button m_Button = _Button.GetComponent<Button>();
            // Writes only when the state actually changes.
            if (m_Button != null && m_Button.interactable != enable)
            {
                m_Button.interactable = enable;
            }
        }
    }

    public void BuyStamp()
    {
        TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.CLICK);

        RemoteIAPController remoteIAPController = RemoteIAPController.GetInstance();
        if (remoteIAPController != null && remoteIAPController.GetUser() != null)
        {
            // Paid slot: buys only if the product id resolves and no other purchase is running, so
            // repeated taps start no second purchase.
            if (_Index >= 0)
            {
                Pritaza.ProductDetails product = remoteIAPController.GetProductDetails(_ProductID);
                if (product != null && !Global.GetInstance().IsPurchasing)
                {
                    // The flag is set before the purchase or video starts, so it is already set
                    // when the result comes back.
                    TCGame.GetInstance().BuyStamp = true;
                    remoteIAPController.PurchaseAndTracker(product.productId);
                }
            }
            else if (_Index == -1)
            {
                VideoAdsController videoAdsController = VideoAdsController.GetInstance();
                // The free slot needs a loaded video and at least one remaining view.
                if (videoAdsController != null && videoAdsController.IsReady() && videoAdsController.GetVideoDisplayCount() > 0f)
                {
                    TCGame.GetInstance().BuyStamp = true;
                    videoAdsController.ShowVideoAdsWithReward();
                }
            }
        }
        else
        {
            if (!Facebook.Unity.FB.IsInitialized || !Facebook.Unity.FB.IsLoggedIn)
                TCGame.GetInstance().GetFBManager().CallFBLogin();
        }
    }
}
