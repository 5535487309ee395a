/*
 * Switches between two UI boards. Swap always plays a click or back sound. When _Swap is true it
 * sets the Animators' "On" and "Left" flags, makes _TargetOn interactable and raycast-blocking
 * while turning both off on _TargetOff, plays the swap sound and moves selection to _Selected. A
 * pointer click on an object named "PanelMenu" is ignored, but submit still swaps. TCSelectLevel
 * sets _Swap itself around its own call.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TCSwapBoards : MonoBehaviour, IPointerClickHandler, ISubmitHandler
{
    [SerializeField]
    public GameObject _TargetOn;    //Enable board

    [SerializeField]
    public GameObject _TargetOff;   //Disable board

    [SerializeField]
    public bool _ClickBack;

    [SerializeField]
    public bool _TargetOnLeft;

    [SerializeField]
    public bool _TargetOffLeft;

    [SerializeField]
    public GameObject _Selected;

    [SerializeField]
    public bool _Swap = true;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (this.gameObject.name != "PanelMenu")
        {
            Swap();
        }
    }

    public void Swap()
    {
        if (_ClickBack)
        {
            TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.CLICK_BACK);
        }
        else
        {
            TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.CLICK);
        }

        if (_Swap)
        {
            _TargetOn.GetComponent<Animator>().SetBool("On", true);
            _TargetOff.GetComponent<Animator>().SetBool("On", false);
            _TargetOn.GetComponent<Animator>().SetBool("Left", _TargetOnLeft);
            _TargetOff.GetComponent<Animator>().SetBool("Left", _TargetOffLeft);
            _TargetOn.GetComponent<CanvasGroup>().interactable = true;
            _TargetOff.GetComponent<CanvasGroup>().interactable = false;
            _TargetOn.GetComponent<CanvasGroup>().blocksRaycasts = true;
            _TargetOff.GetComponent<CanvasGroup>().blocksRaycasts = false;
            TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.BOARD_SWAP);
            TCHelper.SetFirstSelected(_Selected);
            
            // BuyChecker is set only when this is "ButtonBuy" under "PanelBoard", and every other
            // swap clears it.
            if(this.gameObject.name == "ButtonBuy" && transform.parent.name == "PanelBoard")
            {
                TCSceneMenu.BuyChecker = true;
            }
            else
            {
                TCSceneMenu.BuyChecker = false;
            }
        }
    }

    public void OnSubmit(BaseEventData eventData)
    {
        Swap();
    }
}
