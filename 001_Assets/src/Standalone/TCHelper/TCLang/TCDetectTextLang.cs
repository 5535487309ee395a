/*
 * Puts a string from TCLangDB, looked up by _Name, into this object's Text at Start, whenever Name
 * is assigned, and whenever OnUpdateLanguage is called again.
 */
using UnityEngine;
using UnityEngine.UI;

/* Text of the current language, by its key */
public class TCDetectTextLang : MonoBehaviour
{
    [SerializeField]
    public string _Name;

    public string Name {
        get { return _Name; }
        set {
            _Name = value;
            OnUpdateLanguage();
        }
    }

    protected void Start()
    {
        OnUpdateLanguage();
    }

    public void OnUpdateLanguage()
    {
        Text text = GetComponent<Text>();
        // With no Text component, or a null or empty key, the text already shown stays unchanged.
        if (text != null && !string.IsNullOrEmpty(_Name)) {
            text.text = TCLangDB.Text(_Name);
        }
    }
}
