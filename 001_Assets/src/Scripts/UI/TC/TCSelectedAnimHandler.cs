/*
 * Switches the Animator's CustomNormal and CustomHighlighted bools on selection and deselection.
 * SetAnim is public so other code can force the highlighted state.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TCSelectedAnimHandler : MonoBehaviour, ISelectHandler, IDeselectHandler
{
	public void OnSelect(BaseEventData eventData)
	{
		SetAnim();
	}

	public void SetAnim()
	{
		GetComponent<Animator>().SetBool("CustomNormal", false);
		GetComponent<Animator>().SetBool("CustomHighlighted", true);
	}

	public void OnDeselect(BaseEventData eventData)
	{
		GetComponent<Animator> ().SetBool("CustomHighlighted", false);
		GetComponent<Animator> ().SetBool ("CustomNormal", true);
	}
}
