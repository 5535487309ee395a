/*
 * Ties one tutorial toggle to the page with the same index in the TCTutorialControlHandler two
 * levels up the hierarchy. Turning the toggle on shows that page and turning it off hides it;
 * Start shows the page if the toggle begins on. On submit, when the handler allows clicks, focus
 * moves to the next toggle. After the last toggle, the tutorial popup is closed through
 * TCSceneGame instead. The handler's delay timer is then started in either case.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class TCToggleControlTutorial : MonoBehaviour, ISubmitHandler
{
    [SerializeField]
    public int _Value;

    private Toggle _Toggle;

    // Use this for initialization
    protected void Start()
    {
        _Toggle = this.GetComponent<Toggle>();
        if (_Toggle.isOn)
        {
            this.transform.parent.parent.gameObject.GetComponent<TCTutorialControlHandler>()._Pages[_Value].SetActive(true);
        }
    }

    public void OnValueChange()
    {
        _Toggle = this.GetComponent<Toggle>();
        if (_Toggle.isOn)
        {
            this.transform.parent.parent.gameObject.GetComponent<TCTutorialControlHandler>()._Pages[_Value].SetActive(true);
        }
        else
        {
            this.transform.parent.parent.gameObject.GetComponent<TCTutorialControlHandler>()._Pages[_Value].SetActive(false);
        }

    }

    public void OnSubmit(BaseEventData eventData)
    {
        if (this.transform.parent.parent.GetComponent<TCTutorialControlHandler>().CanClick())
        {
            var meter = this.transform.parent.parent.GetComponent<TCTutorialControlHandler>()._Toggles.Length;
            var toggle = this._Value + 1;
            // For example, with 3 toggles, _Value 2 gives index 3, which is past the end, so the
            // popup closes instead.
            if (toggle >= 0 && toggle < meter)
            {
                this.transform.parent.parent.GetComponent<TCTutorialControlHandler>()._Toggles[toggle].isOn = true;
                TCHelper.SetFirstSelected(this.transform.parent.parent.GetComponent<TCTutorialControlHandler>()._Toggles[toggle].gameObject);
            }
            else
            {
                var mainCanvas = this.transform.parent.parent.GetComponent<TCTutorialControlHandler>()._MainCanvas.gameObject;
                var subCanvas = this.transform.parent.parent.gameObject.GetComponent<Canvas>();
                mainCanvas.GetComponent<TCSceneGame>().HidePopup(subCanvas);
            }
            this.transform.parent.parent.GetComponent<TCTutorialControlHandler>().SetDelayTimer();
        }
    }

}
