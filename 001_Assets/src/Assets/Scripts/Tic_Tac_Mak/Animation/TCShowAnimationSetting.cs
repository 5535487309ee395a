/*
 * When the attached Toggle is clicked or submitted, passes its on/off state to the assigned
 * EffectController. Nothing happens when no controller is assigned.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TCShowAnimationSetting : MonoBehaviour, IPointerClickHandler, ISubmitHandler {
    [SerializeField]
	public EffectController _EffectController;


	//Submit for gamepad and keyboard
	public void OnPointerClick (PointerEventData eventData){
		if (_EffectController != null) {
			SetAnimation ();
		}
	}

	public void OnSubmit(BaseEventData eventData){
		if (_EffectController != null) {
			SetAnimation ();
		}
	}

	public void SetAnimation(){
		Toggle toggle = GetComponent<Toggle> ();
		if (toggle.isOn) {
			_EffectController.ActivateEffect ();
		} else {
			_EffectController.DeactivateEffect ();
		}
	}
}
