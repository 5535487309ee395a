/*
 * Sets up and runs one theme row in the checker shop. Init must run before Start, because Start
 * reads the stored index to set the toggle and status. PlayerPrefs "MakTheme" holds the selected
 * index (default 0), and "MakOwn" plus the entry's alias holds 1 when owned. From these the row
 * shows active, owned, condition or price. Turning the toggle on either asks the scene menu to
 * confirm a purchase or switches theme and refreshes every row.
 */
using UnityEngine;
using UnityEngine.UI;

public class TCCheckerPurchaseInit : MonoBehaviour
{
    [SerializeField] public Text _Name;
    [SerializeField] public Text _Price;
    [SerializeField] public Image _Black;
    [SerializeField] public Image _White;
    /// <summary>
    /// Overwritten from MakDB in Init.
    /// </summary>
    [SerializeField] public MakType _Type;

    [SerializeField] public GameObject _PriceObj;
    [SerializeField] public GameObject _StatusObj;

    private int _Value;
    private Toggle _Toggle;

    public void Init(int index)
    {
        _Value = index;

        TCMakTheme m_MakTheme = MakDB.GetMak(index).Theme.GetComponent<TCMakTheme>();
        _Black.sprite = m_MakTheme.black;
        _White.sprite = m_MakTheme.white;

        _Name.gameObject.AddComponent<TCDetectTextLang>().Name = MakDB.GetName(index);

        _StatusObj.AddComponent<TCDetectTextLang>();

        // "n0" prints a whole number with the current culture's group separators, e.g. 1500 as
        // "1,500" in English.
        _Price.text = MakDB.GetPrice(index).ToString("n0");
        _Type = MakDB.GetType(index);
    }

    protected void Start()
    {
        _Toggle = GetComponent<Toggle>();

        _Toggle.isOn = PlayerPrefs.GetInt("MakTheme", 0) == _Value;

        CheckMakStatus();
    }

    public void OnValueChange()
    {
        if (_Toggle.isOn)
            TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.CLICK_MINOR);

        BuyMak();
    }

    public void CheckMakStatus()
    {
        if (_Value == PlayerPrefs.GetInt("MakTheme", 0))
        {
            _PriceObj.SetActive(false);
            _StatusObj.SetActive(true);
            _StatusObj.GetComponent<TCDetectTextLang>().Name = "makActive";
            _StatusObj.GetComponent<Text>().text = TCLangDB.Text("makActive");
            _StatusObj.GetComponent<Text>().color = Color.green;
        }
        else
        {
            TCMakEntry mak = MakDB.GetMak(_Value);
            int makOwn = PlayerPrefs.GetInt("MakOwn" + mak.Alias, 0);

            // Theme 0 counts as owned unless its key was stored as 0.
            if (_Value == 0)
            {
                makOwn = PlayerPrefs.GetInt("MakOwn" + mak.Alias, 1);
            }

            if (makOwn == 1)
            {
                _PriceObj.SetActive(false);
                _StatusObj.SetActive(true);
                _StatusObj.GetComponent<TCDetectTextLang>().Name = "owned";
                _StatusObj.GetComponent<Text>().text = TCLangDB.Text("owned");
                _StatusObj.GetComponent<Text>().color = Color.yellow;
            }
            else if(_Type == MakType.ACHIVEMENT || _Type == MakType.TACTIC_ACHIVEMENT)
            {
                _PriceObj.SetActive(false);
                _StatusObj.SetActive(true);
                _StatusObj.GetComponent<TCDetectTextLang>().Name = "cordition";
                _StatusObj.GetComponent<Text>().text = TCLangDB.Text("cordition");
                _StatusObj.GetComponent<Text>().color = Color.yellow;
            }
            else
            {
                _PriceObj.SetActive(true);
                _StatusObj.SetActive(false);
            }
        }
    }    

    void BuyMak()
    {
        // Turning the toggle off does nothing.
        if (_Toggle.isOn)
        {
            TCMakEntry mak = MakDB.GetMak(_Value);
            int makOwn = PlayerPrefs.GetInt("MakOwn" + mak.Alias, 0);

            if (_Value == 0)
            {
                makOwn = PlayerPrefs.GetInt("MakOwn" + mak.Alias, 1);
            }

            if (makOwn == 0)
            {
                // TCSceneMenu must sit four parents up; returning here leaves the saved theme
                // unchanged.
                transform.parent.parent.parent.parent.GetComponent<TCSceneMenu>().ConfirmBuyMak(_Value);
                return;
            }
            ChangeTheme();
            // The direct parent's TCPurchaseCheckerDisplay makes every row re-check its status.
            transform.parent.GetComponent<TCPurchaseCheckerDisplay>().CheckAllMakStatus();
        }
    }

    public void ChangeTheme()
    {
        // Updates the live index and the saved preference, then has the scene menu apply the
        // theme.
        TCGame.GetInstance().MakThemeIdx = _Value;
        PlayerPrefs.SetInt("MakTheme", _Value);
        transform.parent.parent.parent.parent.GetComponent<TCSceneMenu>().ChangeMakTheme();
    }
}
