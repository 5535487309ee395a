/*
 * Drives arrow-key navigation of the stamp shop rows. Up and Down move an index through
 * TCBuyStampDisplay's _Stamps by turning on that row's toggle, and submit buys the highlighted
 * row. At either end, explicit Unity navigation hands the next move to the back button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TCBuyStampsSelect : MonoBehaviour, ISubmitHandler, IUpdateSelectedHandler, ISelectHandler
{
    /// <summary>
    /// Position in _Stamps of the highlighted row; starts at 0, matching what Start turns on.
    /// </summary>
    int index;
    [SerializeField] private Button back;

    protected void Start()
    {
        TCBuyStampDisplay.GetInstance()._Stamps[0].GetComponent<Toggle>().isOn = true;
    }

    public void OnSelect(BaseEventData eventData)
    {
        // Clearing navigation stops Unity from moving selection on arrow keys, so OnUpdateSelected
        // alone handles them.
        Navigation nav = new Navigation();
        nav.mode = Navigation.Mode.None;
        gameObject.GetComponent<Selectable>().navigation = nav;

        TCBuyStampDisplay.GetInstance()._Stamps[index].GetComponent<Toggle>().isOn = true;
    }

    public void OnUpdateSelected(BaseEventData eventData)
    {
        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            ClickDown();
        }
        
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            ClickUp();
        }
    }

    public void OnSubmit(BaseEventData eventData)
    {
        TCBuyStampDisplay.GetInstance()._Stamps[index].GetComponent<TCBuyStampInit>().BuyStamp();
    }
    
    public void ClickDown()
    {
        if (index < TCBuyStampDisplay.GetInstance()._Stamps.Count - 1)
        {
            index++;
            TCBuyStampDisplay.GetInstance()._Stamps[index].GetComponent<Toggle>().isOn = true;
            TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.CLICK_MINOR);
        }
        else if (index >= TCBuyStampDisplay.GetInstance()._Stamps.Count - 1)
        {
            TCBuyStampDisplay.GetInstance()._Stamps[0].GetComponent<Toggle>().isOn = false;

            // On the last row, no index change happens; explicit navigation makes Unity's next
            // Down move select back.
            Navigation nav = new Navigation();
            nav.mode = Navigation.Mode.Explicit;
            nav.selectOnDown = back;
            gameObject.GetComponent<Selectable>().navigation = nav;

        }
    }

    public void ClickUp()
    {
        if (index > 0)
        {
            index--;
            TCBuyStampDisplay.GetInstance()._Stamps[index].GetComponent<Toggle>().isOn = true;
            TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.CLICK_MINOR);
        }
        else if (index <= 0)
        {
            TCBuyStampDisplay.GetInstance()._Stamps[TCBuyStampDisplay.GetInstance()._Stamps.Count - 1].GetComponent<Toggle>().isOn = false;

            // Mirrors ClickDown: from the first row, Up hands selection to back.
            Navigation nav = new Navigation();
            nav.mode = Navigation.Mode.Explicit;
            nav.selectOnUp = back;
            gameObject.GetComponent<Selectable>().navigation = nav;
        }
    }
}
