/*
 * SetToggleFirst turns every toggle off, then turns on the one at the "MakTheme" pref index
 * (default 0). That index must be within _Toggle's range.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TCThemeSetting : MonoBehaviour
{
    [SerializeField]
    public List<Toggle> _Toggle;

    private int _Mak;

    public void SetToggleFirst()
    {
        _Mak = PlayerPrefs.GetInt("MakTheme", 0);
        for (int i = 0; i < _Toggle.Count; i++)
        {
            _Toggle[i].isOn = false;
        }
        _Toggle[_Mak].isOn = true;
    }
}
