/*
 * A click or submit reads the Toggle on this object and broadcasts its state as "ShowOrHideNumber"
 * to every component under _Board, where TCShowNumber handles it. No pref is written here.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TCShowNumberSettings : MonoBehaviour, IPointerClickHandler, ISubmitHandler
{
    [SerializeField]
    public GameObject _Board;

    public void OnPointerClick(PointerEventData eventData)
    {
        SetNumber();
    }

    public void OnSubmit(BaseEventData eventData)
    {
        SetNumber();
    }

    public void SetNumber()
    {
        Toggle num = this.GetComponent<Toggle>();
        if (num.isOn)
        {
            _Board.BroadcastMessage("ShowOrHideNumber", true);
        }
        else
        {
            _Board.BroadcastMessage("ShowOrHideNumber", false);
        }
    }
}
