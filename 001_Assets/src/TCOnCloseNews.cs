/*
 * On a click or a submit, moves keyboard and controller focus back to the single-play button, if
 * that object exists at the given hierarchy path.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TCOnCloseNews : MonoBehaviour, IPointerClickHandler, ISubmitHandler {

	public void OnPointerClick(PointerEventData eventData)
	{
        OnClose();
    }

    public void OnSubmit(BaseEventData eventData)
    {
        OnClose();
    }

	void OnClose()
	{
		
		// The lookup by path returns null when the menu hierarchy differs, and in that case focus
		// is left where it is.
		GameObject buttonSingle = GameObject.Find ("CanvasMain/PanelMenu/PanelBoard/ButtonSingle");

		if(buttonSingle != null)
		{
			TCHelper.SetFirstSelected (buttonSingle);	
		}

	}
}
