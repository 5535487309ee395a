/*
 * Builds and runs a shop panel whose four tabs each fill one scroll list with product entries
 * cloned from a template object. Open finds or creates the panel, and PostOpen selects the tab
 * without building the list. A coroutine then waits half a second and calls UpdateShop. UpdateShop
 * clears the old entries, adds new ones from the IAP controller or the game's shop data, resizes
 * the list's content and moves the selector to a button. A Facebook invite countdown, set by
 * UpdateFreeEnergyTime, ticks down in Update.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Facebook.Unity;

public class MHOUIShop : MonoBehaviour
{
    public enum ShopMode
    {
        MODE_NONE = -1,
        MODE_CHIP,
        MODE_GOLD,
        MODE_ENERGY,
        MODE_MAK
    }
    [SerializeField]
    private ShopMode _Mode = ShopMode.MODE_NONE;
    [SerializeField]
    private Text _UserChip;
    [SerializeField]
    private Text _UserGold;
    [SerializeField]
    private GameObject _ProductPrefab;
    [SerializeField]
    private GameObject _FreeChipPrefab;
    [SerializeField]
    private Text _FreeChipText;
    [SerializeField]
    private GameObject _FBInvitePrefab;
    [SerializeField]
    private Text _FBInviteTime;
    [SerializeField]
    private GameObject _WaitText;
    /// <summary>
    /// Indexed by the integer value of ShopMode, so element 0 is the chip tab and element 3 is the
    /// MAK tab.
    /// </summary>
    [SerializeField]
    private Toggle[] _ToggleModes;
    [SerializeField]
    private GameObject _Block;
    /// <summary>
    /// Minimum height of the scroll content, equal to two rows of _ProductY.
    /// </summary>
    private float _DefaultContentSize = 592f;
    /// <summary>
    /// Height of one row of three products, used by ResetScroll.
    /// </summary>
    private float _ProductY = 296f;
    /// <summary>
    /// Set while PostOpen calls SetShopMode, so the list is not built twice: the delayed coroutine
    /// builds it instead.
    /// </summary>
    private bool _NoUpdate;
    private float _FBInviteCountDown;
    private GameObject _ObjectNoAds;

    protected void Update()
    {
        // Runs only while a countdown is pending, and the button is enabled again on the frame the
        // value crosses zero.
        if (_FBInviteCountDown > 0)
        {
            _FBInviteCountDown -= Time.deltaTime;
            _FBInviteTime.text = ZENMEZOHelper.TimeText(_FBInviteCountDown, 1);
            if (_FBInviteCountDown <= 0)
            {
                _FBInvitePrefab.transform.Find("Button").GetComponent<Button>().interactable = true;
            }
        }
    }

    /// <summary>
    /// Reuses a panel already named "UIShop" in the scene, or loads the prefab and gives it that
    /// name so later Find calls match it.
    /// </summary>
    public static void Open(int mode)
    {
        string name = "UIShop";
        GameObject obj = GameObject.Find(name);
        if (obj == null)
        {
            obj = Instantiate(Resources.Load("ZENMEZO/Prefabs/CanvasShop")) as GameObject;
            obj.name = name;
        }
        obj.GetComponent<MHOUIShop>().PostOpen(mode);
    }

    /// <summary>
    /// The template is hidden first, so only its active clones show in the list.
    /// </summary>
    private void PostOpen(int mode)
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.BOARD_SWAP);
        _ProductPrefab.SetActive(false);
        gameObject.SetActive(true);
        ZENMEZOHelper.ShowBlock(_Block);
        _NoUpdate = true;
        SetShopMode(mode);
        _NoUpdate = false;
        _WaitText.SetActive(true);
        StartCoroutine(WaitForUpdateShop());
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so _Mode can still be read afterwards to move
    /// the selector back to the lobby item that matches the tab.
    /// </summary>
    public void Close()
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK_BACK);

        ZENMEZOHelper.HideBlock(_Block);
        Destroy(gameObject);

        switch (_Mode)
        {
            case ShopMode.MODE_CHIP:
                ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("CanvasMain/lobby/HUD/Chip"), 0, 0);
                break;
            case ShopMode.MODE_GOLD:
                ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("CanvasMain/lobby/HUD/Gold"), 0, 0);
                break;
            case ShopMode.MODE_ENERGY:
                ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("CanvasMain/lobby/HUD/Energy"), 0, 0);
                break;
            case ShopMode.MODE_MAK:
                ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("CanvasMain/lobby/BtnUI/BtnPlay"), 0, 0);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The list is built only after a half-second delay, with the wait text shown until then.
    /// </summary>
    private IEnumerator WaitForUpdateShop()
    {
        yield return new WaitForSeconds(0.5f);
        _WaitText.SetActive(false);
        UpdateShop();
    }

    /// <summary>
    /// Every tab follows the same steps: add clones of the template under its parent, count the
    /// rows of three, size the content with ResetScroll, then send an analytics event.
    /// </summary>
    private void UpdateShop()
    {
        _FreeChipPrefab.SetActive(false);
        _FBInvitePrefab.SetActive(false);
        // Destroy old object
        for (int i = 3; i < _ProductPrefab.transform.parent.childCount; ++i)
            DestroyObject(_ProductPrefab.transform.parent.GetChild(i).gameObject);

        switch (_Mode)
        {
            case ShopMode.MODE_GOLD:
                RemoteIAPController _iap_controller = RemoteIAPController.GetInstance();
                // With no controller an empty array is used, and the gold tab then shows no IAP
                // entries.
                Pritaza.ProductDetails[] details = _iap_controller != null ? _iap_controller.GetAllProductDetails() : new Pritaza.ProductDetails[0];

                int row_offset = 0;
                if (_iap_controller != null && _iap_controller.IsReady())
                {
                    // An unpurchased no-ads product is placed at sibling index 3, just after the
                    // kept children, and counts as one extra entry in row_offset.
                    if (!_iap_controller.IsPurchased(AppConfig.IAPNonConsumableProductsID[1]))
                    {
                        GameObject go = Instantiate(_ProductPrefab);
                        go.name = "product";
                        go.GetComponent<MHOUIProduct>().InitIAP(
                            _iap_controller.GetProductDetails(AppConfig.IAPNonConsumableProductsID[1]));
                        go.transform.SetParent(_ProductPrefab.transform.parent);
                        go.SetActive(true);
                        go.transform.localScale = Vector3.one;
                        go.GetComponent<RectTransform>().SetSiblingIndex(3);
                        _ObjectNoAds = go;
                        row_offset = 1;
                    }

                    // The first four product details are skipped, so only entries from index 4
                    // onward are listed.
                    for (int index = 4; index < details.Length; ++index)
                    {
                        GameObject go = Instantiate(_ProductPrefab);
                        go.name = "product";
                        go.GetComponent<MHOUIProduct>().InitIAP(details[index]);
                        go.transform.SetParent(_ProductPrefab.transform.parent);
                        go.SetActive(true);
                        go.transform.localScale = Vector3.one;
                    }
                }

                GameObject content = _ProductPrefab.transform.parent.gameObject;
                int row = 0;

                // For example, 10 details with no-ads shown gives 10 - 4 + 1 = 7 entries, so row =
                // 6 / 3 + 1 = 3 and the content height is 888.
                int length = details.Length - 4 + row_offset;
                if (length > 0)
                    row = ((length - 1) / 3) + 1;

                ResetScroll(row, content);

                // GameObject.Find returns the first active entry named "product", so the selector
                // lands on a product button, or on a tab button when the list is empty.
                GameObject btnChip = GameObject.Find("UIShop/Background/Rect/Content/product/Button");
                if (btnChip != null)
                    ZENMEZOSetSelector.GetInstance().SetSelectTo(btnChip, -291, 36);
                else
                    ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("UIShop/Background/Modes/BtnEnergy"), 0, 0);

                GATrackerController.SendEvent("OpenShop", "Stamp", string.Empty, 0);
                break;
            case ShopMode.MODE_CHIP:
                ZENMEZOShop.ShopData[][] data = ZENMEZOGame.GetInstance().GetShopData();
                for (int index = 0; index < data[(int)ShopMode.MODE_CHIP].Length; ++index)
                {
                    GameObject go = Instantiate(_ProductPrefab);
                    go.name = "product";
                    go.GetComponent<MHOUIProduct>().InitItem(data[(int)ShopMode.MODE_CHIP][index], (int)ShopMode.MODE_CHIP, index);
                    go.transform.SetParent(_ProductPrefab.transform.parent);
                    go.SetActive(true);
                    go.transform.localScale = Vector3.one;
                }

                content = _ProductPrefab.transform.parent.gameObject;
                row = 0;

                // This tab uses length / 3 + 1: 6 items give 3 rows, 0 items give 0 rows, and
                // ResetScroll then uses the 592 minimum.
                length = data[(int)ShopMode.MODE_CHIP].Length;
                if (length > 0)
                    row = (length / 3) + 1;

                ResetScroll(row, content);

                btnChip = GameObject.Find("UIShop/Background/Rect/Content/product/Button");
                if (btnChip != null)
                    ZENMEZOSetSelector.GetInstance().SetSelectTo(btnChip, -291, 36);
                else
                    ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("UIShop/Background/Modes/BtnEnergy"), 0, 0);

                GATrackerController.SendEvent("OpenShop", "Coin", string.Empty, 0);
                break;
            case ShopMode.MODE_ENERGY:
                // The free-chip video entry is shown on this tab and counts as one entry in the
                // row total.
                int extra_row = 0;
                _FreeChipPrefab.SetActive(true);
                ++extra_row;

                VideoAdsController _VideoController = VideoAdsController.GetInstance();
                if (_VideoController != null)
                    UpdateVdoCount();
                // The video button is enabled only when the controller is ready and has views
                // left, as UpdateVdoIcon checks.
                if (_VideoController != null && _VideoController.IsReady())
                {
                    UpdateVdoIcon();
                }
                else
                {
                    _FreeChipPrefab.transform.Find("Button").GetComponent<Button>().interactable = false;
                }

                data = ZENMEZOGame.GetInstance().GetShopData();
                for (int index = 0; index < data[1].Length; ++index)
                {
                    GameObject go = Instantiate(_ProductPrefab);
                    go.name = "product";
                    go.GetComponent<MHOUIProduct>().InitItem(data[1][index], 1, index);
                    go.transform.SetParent(_ProductPrefab.transform.parent);
                    go.SetActive(true);
                    go.transform.localScale = Vector3.one;
                }

                content = _ProductPrefab.transform.parent.gameObject;
                row = 0;

                // For example, 5 items plus the video entry gives 6, so row = 5 / 3 + 1 = 2, which
                // is exactly the 592 minimum.
                length = data[1].Length + extra_row;
                if (length > 0)
                    row = ((length - 1) / 3) + 1;

                ResetScroll(row, content);

                GameObject btnEnergy = GameObject.Find("UIShop/Background/Rect/Content/product/Button");
                if (btnEnergy != null)
                    ZENMEZOSetSelector.GetInstance().SetSelectTo(btnEnergy, -291, 36);
                else
                    ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("UIShop/Background/Modes/BtnSilver"), 0, 0);

                GATrackerController.SendEvent("OpenShop", "Marble", string.Empty, 0);
                break;
            case ShopMode.MODE_MAK:
                data = ZENMEZOGame.GetInstance().GetShopData();
                for (int index = 0; index < data[2].Length; ++index)
                {
                    GameObject go = Instantiate(_ProductPrefab);
                    go.name = "product";
                    go.GetComponent<MHOUIProduct>().InitItem(data[2][index], 2, index);
                    go.transform.SetParent(_ProductPrefab.transform.parent);
                    go.SetActive(true);
                    go.transform.localScale = Vector3.one;
                }

                content = _ProductPrefab.transform.parent.gameObject;
                row = 0;

                // For example, 7 items give length 6, and since 5 > 0, row = 5 / 3 + 1 = 2.
                length = data[2].Length - 1;
                if (length - 1 > 0)
                    row = ((length - 1) / 3) + 1;

                ResetScroll(row, content);

                GATrackerController.SendEvent("OpenShop", "Misc", string.Empty, 0);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Selecting the current tab again returns at once, with no sound and no rebuild.
    /// </summary>
    public void SetShopMode(int mode)
    {
        if (mode == (int)_Mode)
            return;

        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);

        // The previous tab's toggle becomes clickable again, and the new tab's toggle is locked so
        // it cannot be pressed twice.
        if (_Mode != ShopMode.MODE_NONE)
            _ToggleModes[(int)_Mode].interactable = true;

        _ToggleModes[mode].isOn = true;
        _ToggleModes[mode].interactable = false;

        _Mode = (MHOUIShop.ShopMode)mode;
        // Mirrors the chosen tab into the static _mode, so code without a reference to the panel
        // can read it.
        _mode = mode;

        if (!_NoUpdate)
            UpdateShop();
    }

    public static int _mode;

    /// <summary>
    /// Forwards to the lobby or game scene's own handler, found on CanvasMain. Any other scene does
    /// nothing.
    /// </summary>
    public void WatchVideoButton()
    {
        if (SceneManager.GetActiveScene().name.Equals("ZENMEZOLobby"))
        {
            GameObject.Find("CanvasMain").GetComponent<ZENMEZOSceneLobby>().WatchVideoButton();
        }
        else if (SceneManager.GetActiveScene().name.Equals("ZENMEZOGame"))
        {
            GameObject.Find("CanvasMain").GetComponent<ZENMEZOSceneGame>().WatchVideoButton();
        }
    }

    /// <summary>
    /// Shows the controller's current and maximum counts as "current/max" followed by a fixed
    /// suffix word.
    /// </summary>
    public void UpdateVdoCount()
    {
        int current = VideoAdsController.GetInstance().GetVideoDisplayCurrent();
        int max = VideoAdsController.GetInstance().GetVideoDisplayMax();
        _FreeChipText.text = current + "/" + max + " รอบ";
    }

    public void UpdateVdoIcon()
    {
        // A count of zero or less disables the free-chip video button.
        int count = VideoAdsController.GetInstance().GetVideoDisplayCount();
        if (count <= 0)
        {
            _FreeChipPrefab.transform.Find("Button").GetComponent<Button>().interactable = false;
        }
        else
        {
            _FreeChipPrefab.transform.Find("Button").GetComponent<Button>().interactable = true;
        }
    }

    private void ResetScroll(int row, GameObject content)
    {
        // For example, 3 rows give 888, while 1 row gives 296, which is raised to 592.
        float height = _ProductY * row;
        if (height < _DefaultContentSize)
        {
            height = _DefaultContentSize;
        }
        content.GetComponent<RectTransform>().sizeDelta = new Vector2(content.GetComponent<RectTransform>().sizeDelta.x, height);
        // Setting y to 0 scrolls the list back to the top after a rebuild.
        content.GetComponent<RectTransform>().anchoredPosition = new Vector2(content.GetComponent<RectTransform>().anchoredPosition.x, 0);
    }

    /// <summary>
    /// A negative fb_t leaves the invite countdown and button unchanged. Zero enables the button,
    /// and a positive value locks it until Update has counted down to zero.
    /// </summary>
    public void UpdateFreeEnergyTime(int share_t, int fb_t)
    {
        if (fb_t >= 0)
        {
            _FBInviteCountDown = fb_t;
            _FBInviteTime.text = ZENMEZOHelper.TimeText(fb_t, 1);
            if (fb_t > 0)
            {
                _FBInvitePrefab.transform.Find("Button").GetComponent<Button>().interactable = false;
            }
            else
            {
                _FBInvitePrefab.transform.Find("Button").GetComponent<Button>().interactable = true;
            }
        }
    }

    static FacebookDelegate<IAppInviteResult> afl;
    
	public void InviteFriendButton()
	{
		ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);
		// The callback sends the invite packet to the server only when the dialog was not
		// cancelled and no error came back.
		FB.Mobile.AppInvite(new Uri("https://fb.me/APP_LINK_ID"), new Uri("https://cdn.studio.example/website/makhos/facebook/invite/1.0.0/invite-01.jpg"), (result) =>
        {
            if (!result.Cancelled && string.IsNullOrEmpty(result.Error))
            {
                Remote _remote = GameNetwork.GetInstance().GetRemote<Remote>();
                if (_remote != null)
                    _remote.GetPacket().SendFBInvite();
            }
        });
	    // This analytics event is sent as soon as the dialog is requested, whatever its result.
	    GATrackerController.SendEvent("MainMenu","InviteFriend",string.Empty,0);
	}

    /// <summary>
    /// Rebuilds only the no-ads entry, for example after a purchase, without clearing the rest of
    /// the list.
    /// </summary>
    public void ReloadNoAdsButton()
    {
        RemoteIAPController _iap_controller = RemoteIAPController.GetInstance();
        if(_ObjectNoAds != null)
        {
            // DestroyImmediate removes the old entry right away, so the new clone takes sibling
            // index 3 without the old one still holding a place.
            DestroyImmediate(_ObjectNoAds);
        }

        if (_iap_controller.IsReady() && !_iap_controller.IsPurchased(AppConfig.IAPNonConsumableProductsID[1]))
        {
            GameObject go = Instantiate(_ProductPrefab);
            go.name = "product";
            go.GetComponent<MHOUIProduct>().InitIAP(
                _iap_controller.GetProductDetails(AppConfig.IAPNonConsumableProductsID[1]));
            go.transform.SetParent(_ProductPrefab.transform.parent);
            go.SetActive(true);
            go.transform.localScale = Vector3.one;
            go.GetComponent<RectTransform>().SetSiblingIndex(3);
            _ObjectNoAds = go;
        }
    }
}
