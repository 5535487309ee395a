/*
 * When this object is selected, calls OnValueChanged on the TCNavigationHandler of each listed
 * Selectable. Every entry must carry one.
 */
using UnityEngine;
using PAPtic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TCSelectedNavigationHandler : MonoBehaviour, ISelectHandler
{
	[SerializeField]
	public Selectable[] _ChangeNavSelectable;

	public void OnSelect(BaseEventData eventData)
	{
		for (int i = 0; i < _ChangeNavSelectable.Length; ++i)
		{
			_ChangeNavSelectable[i].GetComponent<TCNavigationHandler>().OnValueChanged();
		}
	}
}
