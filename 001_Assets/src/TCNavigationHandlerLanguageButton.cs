/*
 * Sets a language button's up and down navigation from two saved settings. OnValueChanged, run in
 * Start and callable again later, reads one PlayerPrefs int per name. The first value indexes
 * _SelectableUp and the second indexes _SelectableDown.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Handle Navigation of the language buttons dynamically.
/// </summary>
public class TCNavigationHandlerLanguageButton : MonoBehaviour
{ 
   [SerializeField] public Selectable[] _SelectableUp;
   [SerializeField] public Selectable[] _SelectableDown;
   /// <summary>
   /// These are parallel arrays. _DefalutValue needs at least as many entries as _PlayerPrefsName,
   /// and at least two names are needed because element 0 drives up and element 1 drives down.
   /// </summary>
   [SerializeField] public string[] _PlayerPrefsName;
   [SerializeField] public int[] _DefalutValue;

    private int[] playerPrefsValue;

    protected void Start() {
        OnValueChanged();
    }

   /// <summary>
   /// Called when the stored values are changed.
   /// </summary>
   public void OnValueChanged()
   {
        // Rebuilt on every call, so changes to the name array are picked up.
        playerPrefsValue = new int[_PlayerPrefsName.Length];

        for (int i =0; i < _PlayerPrefsName.Length; i++)
        {
            playerPrefsValue[i] = PlayerPrefs.GetInt(_PlayerPrefsName[i], _DefalutValue[i]);
        }

        Navigation _Navigation = new Navigation();
        _Navigation.mode = Navigation.Mode.Explicit;
        // These copied values are overwritten just below. Left and right keep the empty defaults
        // of a new Navigation.
        _Navigation.selectOnUp = GetComponent<Selectable>().navigation.selectOnUp;
        _Navigation.selectOnDown = GetComponent<Selectable>().navigation.selectOnDown;

        // There is no range check, so each stored value must be a valid index into its array.
        _Navigation.selectOnUp = _SelectableUp[playerPrefsValue[0]];
        _Navigation.selectOnDown = _SelectableDown[playerPrefsValue[1]];

        GetComponent<Selectable>().navigation = _Navigation;
    }
}
