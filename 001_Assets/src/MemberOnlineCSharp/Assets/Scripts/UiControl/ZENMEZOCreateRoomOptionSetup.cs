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

    public void InstantiateChild(List<int> values, string prefs_key, string suffix)
    {
        GameObject template = _Option != null ? _Option : transform.GetChild(0).gameObject;
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            GameObject child = transform.GetChild(i).gameObject;
            if (child != template)
            {
                Destroy(child);
            }
        }

        int selected = PlayerPrefs.GetInt(prefs_key, _DefaultValue);
        if (selected < 0 || selected >= values.Count)
        {
            selected = 0;
        }
        PlayerPrefs.SetInt(prefs_key, selected);

        ToggleGroup group = GetComponent<ToggleGroup>();
        for (int i = 0; i < values.Count; i++)
        {
            GameObject obj = (i == 0) ? template : Instantiate(template, transform);
            obj.name = "option" + i;
            obj.SetActive(true);
            Text text = obj.GetComponentInChildren<Text>();
            if (text != null)
            {
                text.text = suffix != null ? values[i] + suffix : ZENMEZOHelper.ChipText(values[i]);
            }
            Toggle toggle = obj.GetComponent<Toggle>();
            toggle.onValueChanged.RemoveAllListeners();
            toggle.group = group;
            toggle.isOn = (i == selected);
            int index = i;
            toggle.onValueChanged.AddListener(delegate (bool on)
            {
                if (on)
                {
                    PlayerPrefs.SetInt(prefs_key, index);
                }
            });
        }
        if (values.Count == 0)
        {
            template.SetActive(false);
        }
    }
}
