using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// one toggle per room option; the chosen index is kept in PlayerPrefs for MHOUICreateRoom
public class ZENMEZOCreateRoomOptionSetup : MonoBehaviour
{
    [SerializeField]
    GameObject _Option;
    [SerializeField]
    int _DefaultValue;

    private readonly List<Toggle> _Toggles = new List<Toggle>();
    private string _PrefsKey;
    private int _Selected = -1;

    /// <summary>
    /// Rebuilds one toggle per value. The template (_Option, or the first child when unset) is kept
    /// and reused as option 0, so it is the only child spared here.
    /// </summary>
    public void InstantiateChild(List<int> values, string prefs_key, string suffix)
    {
        GameObject template = _Option != null ? _Option : transform.GetChild(0).gameObject;
        // Destroy is deferred to the end of the frame, so the removed children still count in
        // childCount until then.
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            GameObject child = transform.GetChild(i).gameObject;
            if (child != template)
            {
                Destroy(child);
            }
        }
        _Toggles.Clear();
        _PrefsKey = prefs_key;

        // A stored index outside 0..Count-1 falls back to 0 and is written back. For example, a
        // stored 5 with 3 values becomes 0. With no values, 0 is stored and the template is hidden
        // below.
        _Selected = PlayerPrefs.GetInt(prefs_key, _DefaultValue);
        if (_Selected < 0 || _Selected >= values.Count)
        {
            _Selected = 0;
        }
        PlayerPrefs.SetInt(prefs_key, _Selected);

        ToggleGroup group = GetComponent<ToggleGroup>();
        for (int i = 0; i < values.Count; i++)
        {
            GameObject obj = (i == 0) ? template : Instantiate(template);
            obj.transform.SetParent(transform, false);
            obj.name = "option" + i;
            obj.SetActive(true);
            Text text = obj.GetComponentInChildren<Text>();
            if (text != null)
            {
                // With a null suffix the value goes through ChipText. Otherwise the raw number is
                // joined to the suffix, e.g. 30 with "s" shows "30s".
                text.text = suffix != null ? values[i] + suffix : ZENMEZOHelper.ChipText(values[i]);
            }
            Toggle toggle = obj.GetComponent<Toggle>();
            toggle.group = group;
            // Only the stored index starts on. The shared ToggleGroup keeps the rest exclusive
            // afterwards.
            toggle.isOn = (i == _Selected);
            _Toggles.Add(toggle);
        }
        if (values.Count == 0)
        {
            template.SetActive(false);
        }
    }

    /// <summary>
    /// Polls the toggles every frame rather than listening for changes. PlayerPrefs is written only
    /// when the on toggle differs from _Selected.
    /// </summary>
    protected void Update()
    {
        for (int i = 0; i < _Toggles.Count; i++)
        {
            if (_Toggles[i].isOn && i != _Selected)
            {
                _Selected = i;
                PlayerPrefs.SetInt(_PrefsKey, i);
            }
        }
    }
}
