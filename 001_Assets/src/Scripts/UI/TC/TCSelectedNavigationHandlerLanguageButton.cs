/*
 * When selected, writes each PlayerPrefs key with the value at the same position in _Value, so
 * _Value must be at least as long as the key list. It then refreshes the handler on the object
 * named "Language_Button".
 */
using UnityEngine;
using PAPtic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TCSelectedNavigationHandlerLanguageButton : MonoBehaviour, ISelectHandler
{
	private Selectable _ChangeNavSelectable;

	[SerializeField]
	public string[] _PlayerPrefsName;

	[SerializeField]
	public int[] _Value;

	public void OnSelect(BaseEventData eventData)
	{
		for (int i = 0; i < _PlayerPrefsName.Length; ++i)
		{
			PlayerPrefs.SetInt(_PlayerPrefsName[i], _Value[i]);
		}

		_ChangeNavSelectable = GameObject.Find("Language_Button").GetComponent<Selectable>();
		_ChangeNavSelectable.GetComponent<TCNavigationHandlerLanguageButton>().OnValueChanged();
	}
}
