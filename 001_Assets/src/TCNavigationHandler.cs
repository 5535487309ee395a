/*
 * Rewires one UI control's directional navigation from a saved setting. OnValueChanged runs in
 * Start and can be called again when the setting changes. It reads an int from PlayerPrefs, uses
 * it as an index into _Selectable, points the chosen direction at that control, and copies the
 * other three directions from the control's current navigation.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Handle Navigation dynamically.
/// </summary>
public class TCNavigationHandler : MonoBehaviour
{ 
   /// <summary>
   /// Candidate targets, indexed by the saved value.
   /// </summary>
   [SerializeField] public Selectable[] _Selectable;
   [SerializeField] public SelectType _SelectType;

   [SerializeField] public string _PlayerPrefsName;
   /// <summary>
   /// Used as the index when the key is missing.
   /// </summary>
   [SerializeField] public int _DefalutValue;

    protected void Start() {
        OnValueChanged();
    }

   /// <summary>
   /// Called when the stored value is changed.
   /// </summary>
   public void OnValueChanged()
   {
        int _PlayerPrefsValue = PlayerPrefs.GetInt(_PlayerPrefsName, _DefalutValue);
        // Only values at or above the array length are reset to 0. Example: 3 candidates and a
        // stored 5 select the first.
        if (_PlayerPrefsValue >= _Selectable.Length)
        {
            _PlayerPrefsValue = 0;
        }

        // Explicit mode is required for the selectOn fields to take effect, and copying the
        // current targets keeps the untouched directions.
        Navigation _Navigation = new Navigation();
        _Navigation.mode = Navigation.Mode.Explicit;
        _Navigation.selectOnUp = GetComponent<Selectable>().navigation.selectOnUp;
        _Navigation.selectOnDown = GetComponent<Selectable>().navigation.selectOnDown;
        _Navigation.selectOnLeft = GetComponent<Selectable>().navigation.selectOnLeft;
        _Navigation.selectOnRight = GetComponent<Selectable>().navigation.selectOnRight;
        // A value matching none of these cases leaves all four targets as copied, but still
        // switches the mode to Explicit.
        switch (_SelectType)
        {
            case SelectType.UP:
               _Navigation.selectOnUp = _Selectable[_PlayerPrefsValue];
              break;
           case SelectType.DOWN:
               _Navigation.selectOnDown = _Selectable[_PlayerPrefsValue];
              break;
           case SelectType.LEFT:
                _Navigation.selectOnLeft = _Selectable[_PlayerPrefsValue];
                break;
            case SelectType.RIGHT:
                _Navigation.selectOnRight = _Selectable[_PlayerPrefsValue];
                break;
        }
         
        // Navigation is a struct, so the edited copy must be assigned back. This object must have
        // a Selectable.
        GetComponent<Selectable>().navigation = _Navigation;
    }
}
