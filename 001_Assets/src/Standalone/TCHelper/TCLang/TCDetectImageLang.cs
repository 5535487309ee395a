/*
 * Puts a sprite from TCLangDB, looked up by _Name, on this object's Image at Start, whenever Name
 * is assigned, and whenever OnUpdateLanguage is called again.
 */
using UnityEngine;
using UnityEngine.UI;

/* Image of the current language, by its name */
public class TCDetectImageLang : MonoBehaviour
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
        Image image = GetComponent<Image>();
        // With no Image, or a null or empty name, the sprite already shown stays unchanged.
        if (image != null && !string.IsNullOrEmpty(_Name)) {
            image.sprite = TCLangDB.Image(_Name);
        }
    }
}
