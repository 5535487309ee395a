/*
 * Drives the chat panel's emotion picker: each tab maps through _ItemIDEmotionList to an item ID,
 * and selecting a tab searches the user's inventory for that item. If it is owned, the emotion
 * buttons are rebuilt as clones of a template, and each clone either sends its emotion over the
 * network or, while IsAddingShortcut is set, assigns it to the game scene's pending shortcut slot.
 * If it is not owned, the tab's shop offer is shown with faded, non-clickable previews and a buy
 * button. UpdateEmotionList repeats the same choice when the selected tab's inventory entry
 * changes, and Update counts down the remaining time shown in _DurationTime.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MHOUIChat : MonoBehaviour
{
  [SerializeField]
  private GameObject _EmotionChild;
  [SerializeField]
  private GameObject _StickerTemp;
  [SerializeField]
  private Text _DurationTime;
  [SerializeField]
  private Button[] _TabList;
  [SerializeField]
  private Sprite[] _TempList;
  /// <summary>
  /// Item ID per tab, read by tab index. It runs parallel to _TabList and _TempList, so all three
  /// need matching lengths.
  /// </summary>
  [SerializeField]
  private int[] _ItemIDEmotionList;
  /// <summary>
  /// Price icons: index 0 is used when the offer has a Chip price, and index 1 is used otherwise.
  /// </summary>
  [SerializeField]
  private Sprite[] _IconList;
  /// <summary>
  /// Read only when emotion buttons are built, so changing it takes effect on the next rebuild, not
  /// on buttons already shown.
  /// </summary>
  private bool _IsAddingShortcut;
  /// <summary>
  /// Index of the selected tab, or -1 before any tab has been chosen; UpdateEmotionList does
  /// nothing while it is -1.
  /// </summary>
  private int _EmotionTab = -1;
  /// <summary>
  /// Remaining time in seconds for the owned item; any value at or below zero stops the countdown
  /// in Update.
  /// </summary>
  private double _Duration = -1;

  public bool IsAddingShortcut
  {
    get
    {
      return this._IsAddingShortcut;
    }
    set
    {
      this._IsAddingShortcut = value;
    }
  }

  protected void Update()
  {
    // Skipping non-positive values keeps the item with ID 401 (set to -1) and finished countdowns
    // from being redrawn every frame.
    if (this._Duration <= 0.0)
      return;
    // Example: with 120 s left and a 0.02 s frame, the next label is built from 119.98 s.
    this._Duration -= (double) Time.deltaTime;
    this._DurationTime.text = "เหลือเวลา : " + ZENMEZOHelper.TimeLeft((float) this._Duration);
  }

  public void SelectTab(int tab)
  {
    // Re-selecting the current tab is ignored, so it plays no click sound and does no rebuild;
    // ForceSelectTab skips this check.
    if (this._EmotionTab == tab)
      return;
    ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);
    int id = -1;
    List<ZENMEZOUser.InventoryData> inventoryDataList = ZENMEZOGame.GetInstance().GetUser().Data.Inv;
    // Only the first inventory entry whose item ID matches the tab's ID is used; id stays -1 if
    // none matches.
    for (int index = 0; index < inventoryDataList.Count; ++index)
    {
      if (this._ItemIDEmotionList[tab] == inventoryDataList[index].Item.ItemID)
      {
        id = inventoryDataList[index].Item.ItemID;
        // Item 401 gets a fixed label and no countdown, and its Duration is not read.
        if (id == 401)
        {
          this._Duration = -1.0;
          this._DurationTime.text = "ระยะเวลาไม่จำกัด";
        }
        else
        {
          this._Duration = inventoryDataList[index].Item.Duration;
          this._DurationTime.text = "เหลือเวลา : " + ZENMEZOHelper.TimeLeft((float) this._Duration);
        }
        break;
      }
    }
    // Old emotion clones go before the new set is built, in either branch, so the lists never
    // stack.
    this.ClearEmotionList();
    if (id != -1)
    {
      // Owned branch: the shop offer is hidden and the real, clickable emotions are listed.
      this._StickerTemp.SetActive(false);
      this.InstantiateEmotionList(id, false);
      this._DurationTime.gameObject.SetActive(true);
    }
    else
    {
      this._DurationTime.gameObject.SetActive(false);
      // Not owned: the offer comes from shop category 3 at the same index as the tab, so shop
      // entries must line up with the tabs.
      ZENMEZOShop.ShopData shopData = ZENMEZOGame.GetInstance().GetShopData()[3][tab];
      if (shopData != null)
      {
        this._StickerTemp.SetActive(true);
        this._StickerTemp.transform.Find("Temp").GetComponent<Image>().sprite = this._TempList[tab];
        this._StickerTemp.transform.Find("Temp/Text").GetComponent<Text>().text = ZENMEZOItemsDB.GetName(shopData.ItemID) + ZENMEZOHelper.GetRentTime(shopData.Rent);
        this._StickerTemp.transform.Find("Temp/BtnBuy/icon").GetComponent<Image>().sprite = this._IconList[shopData.Chip > 0 ? 0 : 1];
        this._StickerTemp.transform.Find("Temp/BtnBuy/icon").GetComponent<Image>().SetNativeSize();
        // The price shows Chip when it is positive and falls back to Gold otherwise, matching the
        // icon chosen just above.
        this._StickerTemp.transform.Find("Temp/BtnBuy/price").GetComponent<Text>().text = shopData.Chip > 0 ? ZENMEZOHelper.ChipText(shopData.Chip) : ZENMEZOHelper.ChipText(shopData.Gold);
        // A positive Fake value shows an extra regular-price label, and the sale date line appears
        // only when ShopSaleDate is non-empty.
        if (shopData.Fake > 0)
        {
          this._StickerTemp.transform.Find("Temp/Fake").gameObject.SetActive(true);
          this._StickerTemp.transform.Find("Temp/Fake").GetComponent<Text>().text = "ราคาปกติ " + ZENMEZOHelper.ChipText(shopData.Fake);
          if (!string.IsNullOrEmpty(ZENMEZOGame.GetInstance().ShopSaleDate))
          {
            this._StickerTemp.transform.Find("Temp/Fake/FakeDate").gameObject.SetActive(true);
            this._StickerTemp.transform.Find("Temp/Fake/FakeDate").GetComponent<Text>().text = "วันนี้ - " + ZENMEZOGame.GetInstance().ShopSaleDate;
          }
          else
            this._StickerTemp.transform.Find("Temp/Fake/FakeDate").gameObject.SetActive(false);
        }
        else
          this._StickerTemp.transform.Find("Temp/Fake").gameObject.SetActive(false);
        // Passing the tab's own item ID with fake set to true lists its emotions as faded previews
        // with no click handlers.
        this.InstantiateEmotionList(this._ItemIDEmotionList[tab], true);
      }
      else
        this._StickerTemp.SetActive(false);
    }
    // The previously selected tab is restored to clickable and unmarked; the check skips this on
    // the very first selection.
    if (this._EmotionTab != -1)
    {
      this._TabList[this._EmotionTab].transform.Find("selected").gameObject.SetActive(false);
      this._TabList[this._EmotionTab].interactable = true;
    }
    this._TabList[tab].transform.Find("selected").gameObject.SetActive(true);
    // The active tab is made non-interactable, so clicking it again cannot fire.
    this._TabList[tab].interactable = false;
    this._EmotionTab = tab;
  }

  /// <summary>
  /// Same steps as SelectTab but without the same-tab check, so it always rebuilds the list, plays
  /// the click sound, and rereads the duration, even for the tab already shown.
  /// </summary>
  public void ForceSelectTab(int tab)
  {
    ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);
    int id = -1;
    List<ZENMEZOUser.InventoryData> inventoryDataList = ZENMEZOGame.GetInstance().GetUser().Data.Inv;
    for (int index = 0; index < inventoryDataList.Count; ++index)
    {
      if (this._ItemIDEmotionList[tab] == inventoryDataList[index].Item.ItemID)
      {
        id = inventoryDataList[index].Item.ItemID;
        if (id == 401)
        {
          this._Duration = -1.0;
          this._DurationTime.text = "ระยะเวลาไม่จำกัด";
        }
        else
        {
          this._Duration = inventoryDataList[index].Item.Duration;
          this._DurationTime.text = "เหลือเวลา : " + ZENMEZOHelper.TimeLeft((float) this._Duration);
        }
        break;
      }
    }
    this.ClearEmotionList();
    if (id != -1)
    {
      this._StickerTemp.SetActive(false);
      this.InstantiateEmotionList(id, false);
      this._DurationTime.gameObject.SetActive(true);
    }
    else
    {
      this._DurationTime.gameObject.SetActive(false);
      ZENMEZOShop.ShopData shopData = ZENMEZOGame.GetInstance().GetShopData()[3][tab];
      if (shopData != null)
      {
        this._StickerTemp.SetActive(true);
        this._StickerTemp.transform.Find("Temp").GetComponent<Image>().sprite = this._TempList[tab];
        this._StickerTemp.transform.Find("Temp/Text").GetComponent<Text>().text = ZENMEZOItemsDB.GetName(shopData.ItemID) + ZENMEZOHelper.GetRentTime(shopData.Rent);
        this._StickerTemp.transform.Find("Temp/BtnBuy/icon").GetComponent<Image>().sprite = this._IconList[shopData.Chip > 0 ? 0 : 1];
        this._StickerTemp.transform.Find("Temp/BtnBuy/icon").GetComponent<Image>().SetNativeSize();
        this._StickerTemp.transform.Find("Temp/BtnBuy/price").GetComponent<Text>().text = shopData.Chip > 0 ? ZENMEZOHelper.ChipText(shopData.Chip) : ZENMEZOHelper.ChipText(shopData.Gold);
        if (shopData.Fake > 0)
        {
          this._StickerTemp.transform.Find("Temp/Fake").gameObject.SetActive(true);
          this._StickerTemp.transform.Find("Temp/Fake").GetComponent<Text>().text = "ราคาปกติ " + ZENMEZOHelper.ChipText(shopData.Fake);
          if (!string.IsNullOrEmpty(ZENMEZOGame.GetInstance().ShopSaleDate))
          {
            this._StickerTemp.transform.Find("Temp/Fake/FakeDate").gameObject.SetActive(true);
            this._StickerTemp.transform.Find("Temp/Fake/FakeDate").GetComponent<Text>().text = "วันนี้ - " + ZENMEZOGame.GetInstance().ShopSaleDate;
          }
          else
            this._StickerTemp.transform.Find("Temp/Fake/FakeDate").gameObject.SetActive(false);
        }
        else
          this._StickerTemp.transform.Find("Temp/Fake").gameObject.SetActive(false);
        this.InstantiateEmotionList(this._ItemIDEmotionList[tab], true);
      }
      else
        this._StickerTemp.SetActive(false);
    }
    if (this._EmotionTab != -1)
    {
      this._TabList[this._EmotionTab].transform.Find("selected").gameObject.SetActive(false);
      this._TabList[this._EmotionTab].interactable = true;
    }
    this._TabList[tab].transform.Find("selected").gameObject.SetActive(true);
    this._TabList[tab].interactable = false;
    this._EmotionTab = tab;
  }

  /// <summary>
  /// Refreshes the panel from one changed inventory entry, but only when a tab is selected and the
  /// entry's item ID is that tab's item.
  /// </summary>
  public void UpdateEmotionList(ZENMEZOUser.InventoryData data)
  {
    if (this._EmotionTab == -1)
      return;
    // The item counts as owned when it has time left or a positive quantity; for example, Duration
    // 0 with Quantity 0 falls through to the shop offer.
    bool flag = (double) data.Item.Duration > 0.0 || data.Quantity > 0;
    if (this._ItemIDEmotionList[this._EmotionTab] != data.Item.ItemID)
      return;
    this.ClearEmotionList();
    if (flag)
    {
      this._StickerTemp.SetActive(false);
      this.InstantiateEmotionList(data.Item.ItemID, false);
      // Unlike the select methods, this leaves _Duration unchanged for item 401, so any countdown
      // already running keeps going.
      if (data.Item.ItemID == 401)
      {
        this._DurationTime.text = "ระยะเวลาไม่จำกัด";
      }
      else
      {
        this._Duration = data.Item.Duration;
        this._DurationTime.text = "เหลือเวลา : " + ZENMEZOHelper.TimeLeft((float) this._Duration);
      }
      this._DurationTime.gameObject.SetActive(true);
    }
    else
    {
      this._DurationTime.gameObject.SetActive(false);
      // Same shop-offer layout as in SelectTab, looked up with the current tab index instead of a
      // parameter.
      ZENMEZOShop.ShopData shopData = ZENMEZOGame.GetInstance().GetShopData()[3][this._EmotionTab];
      if (shopData != null)
      {
        this._StickerTemp.SetActive(true);
        this._StickerTemp.transform.Find("Temp").GetComponent<Image>().sprite = this._TempList[this._EmotionTab];
        this._StickerTemp.transform.Find("Temp/Text").GetComponent<Text>().text = ZENMEZOItemsDB.GetName(shopData.ItemID) + ZENMEZOHelper.GetRentTime(shopData.Rent);
        this._StickerTemp.transform.Find("Temp/BtnBuy/icon").GetComponent<Image>().sprite = this._IconList[shopData.Chip > 0 ? 0 : 1];
        this._StickerTemp.transform.Find("Temp/BtnBuy/icon").GetComponent<Image>().SetNativeSize();
        this._StickerTemp.transform.Find("Temp/BtnBuy/price").GetComponent<Text>().text = shopData.Chip > 0 ? ZENMEZOHelper.ChipText(shopData.Chip) : ZENMEZOHelper.ChipText(shopData.Gold);
        if (shopData.Fake > 0)
        {
          this._StickerTemp.transform.Find("Temp/Fake").gameObject.SetActive(true);
          this._StickerTemp.transform.Find("Temp/Fake").GetComponent<Text>().text = "ราคาปกติ " + ZENMEZOHelper.ChipText(shopData.Fake);
          if (!string.IsNullOrEmpty(ZENMEZOGame.GetInstance().ShopSaleDate))
          {
            this._StickerTemp.transform.Find("Temp/Fake/FakeDate").gameObject.SetActive(true);
            this._StickerTemp.transform.Find("Temp/Fake/FakeDate").GetComponent<Text>().text = "วันนี้ - " + ZENMEZOGame.GetInstance().ShopSaleDate;
          }
          else
            this._StickerTemp.transform.Find("Temp/Fake/FakeDate").gameObject.SetActive(false);
        }
        else
          this._StickerTemp.transform.Find("Temp/Fake").gameObject.SetActive(false);
        this.InstantiateEmotionList(this._ItemIDEmotionList[this._EmotionTab], true);
      }
      else
        this._StickerTemp.SetActive(false);
    }
  }

  /// <summary>
  /// Clones _EmotionChild once for each emotion ID that ZENMEZOItemsDB returns for the item, under
  /// the template's parent. An empty list leaves the panel with no buttons.
  /// </summary>
  private void InstantiateEmotionList(int item_id, bool fake)
  {
    List<int> emotions = ZENMEZOItemsDB.GetEmotions(item_id);
    for (int index = 0; index < emotions.Count; ++index)
    {
      GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this._EmotionChild);
      gameObject.name = "emotion";
      // Parenting to the template's parent and moving to the last sibling keeps every clone after
      // the child at index 0, which ClearEmotionList skips.
      gameObject.transform.SetParent(this._EmotionChild.transform.parent);
      gameObject.SetActive(true);
      // Scale is reset to one after reparenting so the clone keeps its layout size.
      gameObject.transform.localScale = Vector3.one;
      gameObject.transform.SetAsLastSibling();
      // id is declared inside the loop, so each click handler captures its own emotion ID rather
      // than the last one.
      int id = emotions[index];
      gameObject.transform.Find("Image").GetComponent<Image>().sprite = ZENMEZOEmotionsDB.GetIcon(id);
      if (!fake)
      {
        if (!this._IsAddingShortcut)
        {
          // Listeners are cleared before one is added, so each button triggers exactly one action.
          gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
          gameObject.GetComponent<Button>().onClick.AddListener((UnityAction) (() => this.SendEmotion(id)));
          gameObject.transform.Find("Image").GetComponent<ZENMEZODragInfo>().ID = id;
        }
        else
        {
          gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
          gameObject.GetComponent<Button>().onClick.AddListener((UnityAction) (() => this.AddEmotionShortcut(id)));
          // A drag ID of -1 is set in shortcut mode, while send mode sets the real emotion ID.
          gameObject.transform.Find("Image").GetComponent<ZENMEZODragInfo>().ID = -1;
        }
      }
      else
      {
        Color color = new Color(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
        // Previews get an alpha of 0.1 so they look faded, and no click handler is bound to them.
        color.a = 0.1f;
        gameObject.transform.Find("Image").GetComponent<Image>().color = color;
      }
    }
  }

  private void SendEmotion(int emotion_id)
  {
    // In the game scene, sending stops when IsShowingEmotion(true) on the scene controller returns
    // true. In other scenes this check is skipped.
    if (SceneManager.GetActiveScene().name.Equals("ZENMEZOGame") && GameObject.Find("CanvasMain").GetComponent<ZENMEZOSceneGame>().IsShowingEmotion(true))
      return;
    Remote remote = GameNetwork.GetInstance().GetRemote<Remote>();
    // Without a Remote connection the emotion is silently dropped.
    if (remote == null)
      return;
    remote.GetPacket().SendShowEmotion(emotion_id);
  }

  private void AddEmotionShortcut(int emotion_id)
  {
    if (SceneManager.GetActiveScene().name.Equals("ZENMEZOGame"))
    {
      ZENMEZOSceneGame component = GameObject.Find("CanvasMain").GetComponent<ZENMEZOSceneGame>();
      // The chosen emotion goes into the slot given by ShortcutAddingIndex, and then the chat
      // canvas is closed. Outside the game scene nothing happens.
      if ((UnityEngine.Object) component != (UnityEngine.Object) null)
        component.UpdateShortcut(component.ShortcutAddingIndex, emotion_id, true);
      this.CloseButton();
    }
  }

  private void ClearEmotionList()
  {
    // Starts at index 1 so the child at index 0 survives. Destruction is deferred to the end of
    // the frame, so childCount stays fixed during the loop.
    for (int index = 1; index < this._EmotionChild.transform.parent.childCount; ++index)
      UnityEngine.Object.DestroyObject((UnityEngine.Object) this._EmotionChild.transform.parent.GetChild(index).gameObject);
  }

  public void CloseButton()
  {
    // Closing is handled by the game scene controller; in any other scene the button does nothing.
    if (!SceneManager.GetActiveScene().name.Equals("ZENMEZOGame"))
      return;
    GameObject.Find("CanvasMain").GetComponent<ZENMEZOSceneGame>().CloseChatCanvas();
  }

  public void BuyButton()
  {
    Remote remote = GameNetwork.GetInstance().GetRemote<Remote>();
    if (remote == null)
      return;
    // The prompt reuses the offer label set by the shop branch. Only on confirmation is a purchase
    // for category 3 at the selected tab index sent through the Remote found when the button was
    // pressed.
    ZENMEZOGame.GetInstance().ShowDialog(string.Format("นายท่านต้องการซื้อ {0} ใช่มั้ยคะ?", (object) this._StickerTemp.transform.Find("Temp/Text").GetComponent<Text>().text), (Action) (() => remote.GetPacket().SendUserBuyItem(3, this._EmotionTab)), (Action) null, MHOUIDialog.Type.OK_CANCEL);
  }
}
