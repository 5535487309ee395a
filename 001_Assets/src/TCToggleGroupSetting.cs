/*
 * Makes a toggle one option of an integer PlayerPrefs setting. At start it is on only when the
 * stored value, or _DefalutValue if nothing is stored, equals _ToggleValue. Selecting the toggle
 * turns it on, stores _ToggleValue and plays a click sound. Value changes mirror isOn into the
 * animator's "IsOn" flag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(Toggle))]
public class TCToggleGroupSetting : MonoBehaviour, ISelectHandler
{
    private Toggle _Toggle;

    [SerializeField]
    public int _ToggleValue;
    [SerializeField]
    public int _DefalutValue;
    [SerializeField]
    public string _PlayerPrefsName;

    // Use this for initialization
    protected void Start()
    {
        _Toggle = this.GetComponent<Toggle>();
        int curValue = PlayerPrefs.GetInt(_PlayerPrefsName, _DefalutValue);
        _Toggle.isOn = (_ToggleValue == curValue);

        // The animator is synced at start only in the "TCMenu" scene.
        if (SceneManager.GetActiveScene().name.Equals("TCMenu"))
        {
            _Toggle.animator.SetBool("IsOn", _Toggle.isOn);
        }
    }

    public void OnValueChanged()
    {
        _Toggle = this.GetComponent<Toggle>();
        if (_Toggle.isOn)
        {
            _Toggle.animator.SetBool("IsOn", true);
        }
        else
        {
            _Toggle.animator.SetBool("IsOn", false);
        }
    }

    private void SavePlayerPrefs()
    {
        PlayerPrefs.SetInt(_PlayerPrefsName, _ToggleValue);
        TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.CLICK_MINOR);
    }

    public void OnSelect(BaseEventData eventData)
    {
        _Toggle.isOn = true;
        SavePlayerPrefs();
    }
    

}
