/*
 * Plays a click sound for both pointer clicks and submit events, so mouse, touch and keyboard give
 * the same feedback; _ClickBack selects the back sound instead.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TCClickedSound : MonoBehaviour, IPointerClickHandler, ISubmitHandler
{
    [SerializeField]
    public bool _ClickBack;

    public void OnPointerClick(PointerEventData eventData)
    {
        PlaySound();
    }

    public void OnSubmit(BaseEventData eventData)
    {
        PlaySound();
    }

    void PlaySound()
    {
        if (_ClickBack)
            TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.CLICK_BACK);
        else
            TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.CLICK);
    }
}
