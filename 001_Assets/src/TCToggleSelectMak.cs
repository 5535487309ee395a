/*
 * On click, if the toggle is on, stores _Turn as the starting turn of the board being edited.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class TCToggleSelectMak : MonoBehaviour, IPointerClickHandler {

    public char _Turn;

    public void OnPointerClick(PointerEventData eventData)
    {
        var toggle = this.GetComponent<Toggle>();
        if (toggle.isOn)
        {
            TCDataEditBoard.GetInstance().TurnStart = _Turn;
        }
    }

}
