/*
 * A click or submit rereads the "Music" and "Sound Effects" prefs, each defaulting to 1. Nonzero
 * switches that channel fully on and zero switches it off. The prefs are only read here, so they
 * must be written before this runs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TCSoundSetting : MonoBehaviour, IPointerClickHandler, ISubmitHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        SetSound();
    }

    public void OnSubmit(BaseEventData eventData)
    {
        SetSound();
    }

    public void SetSound()
    {
        //Sound
        TCSoundManager sm = TCGame.GetInstance().GetSoundManager();
        int music = PlayerPrefs.GetInt("Music", 1);
        if (music != 0)
        {
            sm.MusicVolumnOn();
        }
        else
        {
            sm.MusicVolumnOff();
        }

        int seffect = PlayerPrefs.GetInt("Sound Effects", 1);
        if (seffect != 0)
        {
            sm.EffectsVolumnOn();
        }
        else
        {
            sm.EffectsVolumnOff();
        }
    }
}
