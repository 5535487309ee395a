/*
 * On a pointer click, sends a "ClickButton" tracker event with the inspector-set _Actions string
 * as both action and label. Nothing is sent when no tracker exists.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TCSendEvent : MonoBehaviour, IPointerClickHandler
{
    [SerializeField]
    private string _Actions;

    public void OnPointerClick(PointerEventData eventData)
    {
        Pritaza.Tracker tracker = GATrackerController.GetTracker();
        if (tracker != null)
        {
            tracker.SendEvent("ClickButton", _Actions, _Actions, 1L);
        }
    }
}
