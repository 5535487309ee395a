/*
 * Fills the profile panel from the current user's data, and runs the rename flow in which the user
 * edits a name and confirms it before a rename request is sent. Every read goes through
 * ZENMEZOGame.GetInstance().GetUser().Data each time, so the panel shows whatever that data holds
 * when the method is called. Enabling the object triggers a full refresh. Renaming moves through
 * ChangeNameButton, then OnEndEditName, then ChangeName. UpdateName re-reads only the name
 * afterwards and moves UI selection to the profile close button.
 */
using UnityEngine;
using UnityEngine.UI;

public class MHOUIUser : MonoBehaviour {
    [SerializeField] private Image _Image;
    [SerializeField] private Text _ID;
    [SerializeField] private Text _Name;
    [SerializeField] private InputField _ChangeNameField;
    [SerializeField] private Text _Level;
    [SerializeField] private Text _Energy;
    [SerializeField] private Text _Chip;
    [SerializeField] private Text _Coin;
    [SerializeField] private Text _Gift;
    [SerializeField] private Slider _LevelBar;
    [SerializeField] private Text _Vip;
    [SerializeField] private GameObject _VipFlag;

    /// <summary>
    /// Refreshes on every activation, not just the first, so reopening the panel picks up changes
    /// made while it was hidden.
    /// </summary>
    private void OnEnable() {
        UserProfile();
    }

    /// <summary>
    /// Each label is optional, so one prefab can show only some fields. The level bar is updated
    /// last without a null check.
    /// </summary>
    public void UserProfile() {
        UpdateImage();
        if (_ID != null) {
            _ID.text = ZENMEZOGame.GetInstance().GetUser().Data.UserID.ToString();
            // For LoginType "fb" the label shows both IDs, for example "12345 , " followed by
            // ZENMEZOGame's Id.
            if (ZENMEZOGame.GetInstance().GetUser().Data.LoginType.Equals("fb") == true) {
                _ID.text += " , " + ZENMEZOGame.GetInstance().Id;
            }
        }
        if (_Name != null) {
            _Name.text = ZENMEZOHelper.GetDisplayName(ZENMEZOGame.GetInstance().GetUser().Data);
        }
        if (_Level != null) {
            // "n0" formats with culture grouping and no decimals, for example 1234567 becomes
            // "1,234,567".
            _Level.text = ZENMEZOGame.GetInstance().GetUser().Data.Level.ToString("n0");
        }
        if (_Energy != null) {
            _Energy.text = ZENMEZOGame.GetInstance().GetUser().Data.Energy + "/" + ZENMEZOGame.GetInstance().GetUser().Data.EnergyMax;
        }
        if (_Chip != null) {
            int lv1 = ZENMEZOGame.GetInstance().GetUser().Data.Chip;
            _Chip.text = lv1.ToString("n0");
        }
        if (_Coin != null) {
            int lv1 = ZENMEZOGame.GetInstance().GetUser().Data.Gold;
            _Coin.text = lv1.ToString("n0");
        }
        if (_Gift != null) {
            _Gift.text = ZENMEZOGame.GetInstance().GetUser().Data.Gift.ToString("n0");
        }
        SetLevelBar();
    }

    private void UpdateImage() {
        if (_Image != null) {
            _Image.sprite = ZENMEZOGame.GetInstance().GetUser().Data.Image;
        }
    }

    private void SetLevelBar() {
        int mCurrentEXP = ZENMEZOGame.GetInstance().GetUser().Data.EXP;
        int ReqEXP = ZENMEZOGame.GetInstance().GetUser().Data.EXPMax;
        // The float casts avoid integer division, which would give 0 for any partial level. For
        // example, 250 / 1000 gives 0.25.
        float lrs = (float)mCurrentEXP / (float)ReqEXP;
        _LevelBar.value = lrs;
    }

    /// <summary>
    /// Shows the hidden input field, focuses it and pre-fills it with the current display name, so
    /// ending the edit without typing leaves it unchanged.
    /// </summary>
    public void ChangeNameButton() {
        _ChangeNameField.gameObject.SetActive(true);
        _ChangeNameField.ActivateInputField();
        _ChangeNameField.text = ZENMEZOHelper.GetDisplayName(ZENMEZOGame.GetInstance().GetUser().Data);
        GATrackerController.SendEvent("Profile", "EditProfile", string.Empty, 0);
    }

    public void OnEndEditName() {
        // The field is hidden first, so every exit path below leaves it closed.
        _ChangeNameField.gameObject.SetActive(false);

        if (ZENMEZOHelper.GetDisplayName(ZENMEZOGame.GetInstance().GetUser().Data).Equals(_ChangeNameField.text)) {
            // An unchanged name sends nothing and only returns selection to the change-name
            // button.
            ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("BtnChangeName"));
            return;
        }

        if (string.IsNullOrEmpty(_ChangeNameField.text)) {
            // Empty text shows a dialog and sends nothing. The Find after ShowDialog relies on the
            // dialog's OK button being present by then.
            ZENMEZOGame.GetInstance().ShowDialog("กรุณาใส่ชื่อที่ท่านต้องการจะเปลี่ยน");
            ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("CanvasDialog/Background/Btn/OK"));
            return;
        }
        // The rename itself runs only from the dialog callback. The dialog text repeats the typed
        // name.
        ZENMEZOGame.GetInstance().ShowDialog("ท่านต้องการเปลี่ยนชื่อเป็น\n" + _ChangeNameField.text + " หรือไม่?", delegate {
            ChangeName();
        }, null, MHOUIDialog.Type.OK_CANCEL);
        ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("CanvasDialog/Background/Btn/OK"));
    }

    public void ChangeName() {
        Remote rm = GameNetwork.GetInstance().GetRemote<Remote>();
        if (rm != null) {
            // A user who has renamed before gets a second dialog stating a cost. The send sits in
            // its callback and reads the field's text when that callback runs.
            if (ZENMEZOGame.GetInstance().GetUser().Data.ChangeNameCount > 0) {
                ZENMEZOGame.GetInstance().ShowDialog("ท่านเคยเปลี่ยนชื่อไปแล้ว", "หากเปลี่ยนอีกจะเสีย\nแสตมป์ 40 ดวง\nท่านต้องการเปลี่ยนใช่หรือไม่?", delegate {
                    rm.GetPacket().SendUserChangeName(_ChangeNameField.text);
                }, null, MHOUIDialog.Type.OK_CANCEL);
            } else {
                // A first rename is sent straight away with no further prompt.
                rm.GetPacket().SendUserChangeName(_ChangeNameField.text);
            }
        }
    }

    public void UpdateName() {
        _Name.text = ZENMEZOHelper.GetDisplayName(ZENMEZOGame.GetInstance().GetUser().Data);
        ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("CanvasProfile/Background/BtnClose"));
    }
}
