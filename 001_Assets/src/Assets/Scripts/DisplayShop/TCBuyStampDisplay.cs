/*
 * Builds and animates the stamp shop popup. Awake sizes its own RectTransform to fit the rows,
 * then spawns a free video row and one row per listed product from RemoteIAPController; every
 * enable re-creates a single no-ads row. Rows come from _Prefab, are kept in _Stamps (read by
 * TCBuyStampsSelect through the static instance) and are set up through TCBuyStampInit. Showing
 * and hiding are iTween moves between a fixed hidden height and _DisplayArea, with scrolling
 * enabled only after the entrance tween ends; after the exit tween, control goes back to the menu
 * or game scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TCBuyStampDisplay : MonoBehaviour
{
    [SerializeField] public GameObject _Prefab;
    [SerializeField] public GameObject _DisplayArea;
    [SerializeField] public ScrollRect _ScrollRect;

    [SerializeField] public GameObject _Main;

    [SerializeField] public GameObject _ExitButton;
    [SerializeField] public GameObject _RestoreButton;

    [SerializeField] public List<GameObject> _Stamps;

    /// <summary>
    /// World-space y where the popup sits when hidden, and where each entrance tween starts.
    /// </summary>
    readonly private float _StartWorlsPos = 1500f;
    TCBuyStampInit _IAPVideoItem;
    bool _IsInit = false;

    private GameObject _ObjectNoAds;

    /// <summary>
    /// Set in Awake; if several instances awaken, the last one wins.
    /// </summary>
    private static TCBuyStampDisplay _Instance;
    public static TCBuyStampDisplay GetInstance()
    {
        return _Instance;
    }

    protected void Awake()
    {
        _Instance = GetComponent<TCBuyStampDisplay>();
        RemoteIAPController remoteIAPController = RemoteIAPController.GetInstance();
        
        // Row count: products minus the five that InstantiateBuyStamp skips, plus the free video
        // row. With 8 products this gives 4 rows, so a 100-unit prefab with 10 spacing yields
        // 4*100 + 3*10 = 430.
        int max = remoteIAPController.GetAllProductDetails().Length - 5 + 1;

        GetComponent<RectTransform>().sizeDelta = new Vector2(
            GetComponent<RectTransform>().sizeDelta.x,
            (max * _Prefab.GetComponent<RectTransform>().sizeDelta.y) + (max - 1) * GetComponent<VerticalLayoutGroup>().spacing
        );

        // Unity runs Awake before OnEnable, so these rows exist before ReloadNoAdsButton inserts
        // its row.
        InstantiateBuyStamp();
    }

    bool GetSystemLanguageEN()
    {
        if (Pritaza.Native.GetSystemLanguage().Equals("en"))
            return true;

        return false;
    }

    public void VideoReady(bool ready)
    {
        if (_IAPVideoItem != null)
            _IAPVideoItem.SetInteractable(ready);
    }

    void InstantiateBuyStamp()
    {
        bool mEN = GetSystemLanguageEN();

        // The free row uses index -1 and starts disabled if TCGame reports no video ready; English
        // labels are used only when the system language is exactly "en".
        _IAPVideoItem = InstantiateObj(-1, string.Empty, mEN ? "10 Stamps" : "10 แสตมป์", mEN ? "Free" : "ฟรี", TCGame.GetInstance().VideoDisplayReady());

        RemoteIAPController remoteIAPController = RemoteIAPController.GetInstance();
        if (remoteIAPController != null && remoteIAPController.IsReady())
        {
            Pritaza.ProductDetails[] allProductDetail = remoteIAPController.GetAllProductDetails();
            // The last five products are left out; each row's index is its product's position.
            for (int i = 0; i < allProductDetail.Length - 5; i++)
            {
                InstantiateObj(i, allProductDetail[i].productId, allProductDetail[i].description, allProductDetail[i].price);
            }
        }
    }

    /// <summary>
    /// Resets scale to 1 after reparenting, records the row in _Stamps and initialises it;
    /// interactable is set only when false, so otherwise the prefab's own state stands.
    /// </summary>
    TCBuyStampInit InstantiateObj(int i, string product_id, string description, string price, bool interactable = true)
    {
        GameObject buyStamp = Instantiate(_Prefab);
        buyStamp.transform.SetParent(this.gameObject.transform);
        buyStamp.transform.localScale = new Vector3(1, 1, 1);
        _Stamps.Add(buyStamp);
        // On TV the rows share this object's ToggleGroup, so only one row is on at a time.
        if (TCGame.IsTv())
            buyStamp.GetComponent<Toggle>().group = GetComponent<ToggleGroup>();

        TCBuyStampInit tCBuyStampInit = buyStamp.GetComponent<TCBuyStampInit>();
        tCBuyStampInit.Init(i, product_id, description, price);
        if (!interactable)
            tCBuyStampInit.SetInteractable(interactable);

        return tCBuyStampInit;
    }

    /// <summary>
    /// The first call waits 0.5 seconds in DelayTime before tweening; later calls tween at once.
    /// </summary>
    public void TweenDisplayStamp()
    {
        if (!_IsInit)
        {
            StartCoroutine(DelayTime());
            _IsInit = true;
        }
        else
        {
            TweenStamp();
        }
    }

    void EnableScrollRact()
    {
        _ScrollRect.GetComponent<ScrollRect>().enabled = true;
    }

    public void ExitBuyStampPopup()
    {
        _ScrollRect.GetComponent<ScrollRect>().enabled = false;
        // iTween finds oncomplete callbacks by method name, so renaming HideBuyStampPopup or
        // EnableScrollRact breaks them; the zero-time move jumps straight to the hidden height.
        iTween.MoveTo(this.gameObject, iTween.Hash("y", _StartWorlsPos, "time", 0f, "delay", 0f, "easetype", "easeOutBack", "oncomplete", "HideBuyStampPopup", "oncompletetarget", this.gameObject));
    }

    private void HideBuyStampPopup()
    {
        // Only these four scene names are handled; in any other scene nothing is notified.
        if (SceneManager.GetActiveScene().name.Equals("TCMenu") || SceneManager.GetActiveScene().name.Equals("TCMenuLandscape"))
        {
            _Main.GetComponent<TCSceneMenu>().ExitBuyStamp();
        }
        else if (SceneManager.GetActiveScene().name.Equals("TCGame") || SceneManager.GetActiveScene().name.Equals("TCGameLandscape"))
        {
            _Main.GetComponent<TCSceneGame>().ExitBuyStamp();
        }
    }

    IEnumerator DelayTime()
    {
        yield return new WaitForSeconds(0.5f);
        TweenStamp();
    }

    void TweenStamp()
    {
        // Snapping to the hidden height first makes every entrance start from the same place; it
        // then eases to the display area's y over 1.5 seconds after a 0.3 second delay.
        this.transform.position = new Vector3(this.transform.position.x, _StartWorlsPos, this.transform.position.z);
        float posY = _DisplayArea.transform.position.y;
        iTween.MoveTo(this.gameObject, iTween.Hash("y", posY, "time", 1.5f, "delay", 0.3f, "easetype", "easeOutBack", "oncomplete", "EnableScrollRact", "oncompletetarget", this.gameObject));
    }

    public void Restore()
    {
        TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.CLICK);

        RemoteIAPController remoteIAPController = RemoteIAPController.GetInstance();
        // The click sound plays either way; restore runs only with a controller and a user.
        if (remoteIAPController != null && remoteIAPController.GetUser() != null)
        {
            remoteIAPController.Restore();
        }
    }

    public void ReloadNoAdsButton()
    {
        bool showNoAdsButton = false;

        RemoteIAPController remoteIAPController = RemoteIAPController.GetInstance();

        float buttonMoveX = 0;
        // With the flag set, the exit button moves 130 left and the restore button 130 right;
        // otherwise both stay at x 0 and restore is hidden.
        if (showNoAdsButton)
            buttonMoveX = 130;

        RectTransform rectTransformExitButton = _ExitButton.GetComponent<RectTransform>();
        rectTransformExitButton.anchoredPosition = new Vector2(-buttonMoveX, rectTransformExitButton.anchoredPosition.y);

        RectTransform rectTransformRestoreButton = _RestoreButton.GetComponent<RectTransform>();
        rectTransformRestoreButton.anchoredPosition = new Vector2(buttonMoveX, rectTransformRestoreButton.anchoredPosition.y);
        
        _RestoreButton.gameObject.SetActive(showNoAdsButton);

        // Destroying the previous no-ads row keeps repeated enables from stacking copies.
        if (_ObjectNoAds != null)
            DestroyImmediate(_ObjectNoAds);

        // A row is added only when the store is ready and the first non-consumable product is not
        // yet purchased.
        if (remoteIAPController != null && remoteIAPController.IsReady() && !remoteIAPController.IsPurchased(AppConfig.IAPNonConsumableProductsID[0]))
        {
            Pritaza.ProductDetails product = remoteIAPController.GetProductDetails(AppConfig.IAPNonConsumableProductsID[0]);
            TCBuyStampInit mTCBuyStampInit = InstantiateObj(999, product.productId, product.description, product.price);

            RectTransform mRectTransform = mTCBuyStampInit.GetComponent<RectTransform>();
            // Sibling index 1 places it right after the free video row in the layout.
            mRectTransform.SetSiblingIndex(1);

            _ObjectNoAds = mTCBuyStampInit.gameObject;
        }
    }

    protected void OnEnable()
    {
        ReloadNoAdsButton();
    }
}
