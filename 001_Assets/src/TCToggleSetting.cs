/*
 * Binds a toggle to a 0/1 PlayerPrefs flag, which defaults to _On when unset. Start loads the flag
 * into the toggle and its animator. A click or submit writes the toggle's current isOn back, plays
 * a click sound and updates the animator.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;


[RequireComponent(typeof(Toggle))]
public class TCToggleSetting : MonoBehaviour, ISubmitHandler, IPointerClickHandler
{
    [SerializeField]
    public string _PlayerPrefsName;

    [SerializeField]
    public bool _On;

    protected void Start()
    {
        Toggle toggle = this.GetComponent<Toggle>();
        // Any nonzero stored value counts as on.
        toggle.isOn = (PlayerPrefs.GetInt(_PlayerPrefsName, (_On) ? 1 : 0) == 0) ? false : true;
        toggle.animator.SetBool("IsOn", toggle.isOn);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        ChangeValue();
    }

    public void OnSubmit(BaseEventData eventData)
    {
        ChangeValue();
    }

    public void ChangeValue()
    {
        Toggle toggle = this.GetComponent<Toggle>();
        PlayerPrefs.SetInt(_PlayerPrefsName, (toggle.isOn) ? 1 : 0);
        TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.CLICK_MINOR);
        toggle.animator.SetBool("IsOn", toggle.isOn);
    }
}
