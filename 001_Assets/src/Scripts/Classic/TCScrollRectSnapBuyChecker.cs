/*
 * Steps a horizontal ScrollRect through TCGame's BuyCheckSnapPoint list with the arrow keys while
 * this object is selected. It keeps index in step with the toggles held by
 * TCPurchaseCheckerDisplay. Start jumps to the first toggle that is on. ClickRight and ClickLeft
 * move index, switch that toggle on and start the easing that Update performs. Submit hands the
 * current checker to its OnValueChange.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TCScrollRectSnapBuyChecker : MonoBehaviour, IUpdateSelectedHandler, ISubmitHandler
{

    [SerializeField] public int _Screens = 1;
    [SerializeField] public bool SnapInH = true;
    [SerializeField] public int _SnapSpeed = 10;

    private ScrollRect _Scroll;
    private bool _LerpH;
    private float _TargetH;

    private int index;
    // Use this for initialization
    void Start()
    {
        _Scroll = GetComponent<ScrollRect>();
        _Scroll.inertia = false;
        // The loop is bounded by the snap-point count but indexes _Checker, so _Checker needs at
        // least that many entries. If no toggle is on, index stays 0 and the position is left
        // unchanged.
        for (int i = 0; i < TCGame.GetInstance().BuyCheckSnapPoint.Count; i++)
        {
            if (TCPurchaseCheckerDisplay.GetInstance()._Checker[i].GetComponent<Toggle>().isOn)
            {
                index = i;
                _Scroll.horizontalNormalizedPosition = TCGame.GetInstance().BuyCheckSnapPoint[i].Pos;
                return;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (_LerpH)
        {
            _Scroll.horizontalNormalizedPosition = Mathf.Lerp(_Scroll.horizontalNormalizedPosition, _TargetH, _SnapSpeed * _Scroll.elasticity * Time.deltaTime);
            if (Mathf.Approximately(_Scroll.horizontalNormalizedPosition, _TargetH))
                _LerpH = false;
        }
    }

    public void OnUpdateSelected(BaseEventData eventData)
    {
        // OnUpdateSelected runs every frame while this object is selected, so each key press is
        // handled once through GetKeyDown.
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            ClickRight();
        }
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            ClickLeft();
        }
    }
    public void OnSubmit(BaseEventData eventData)
    {
        TCPurchaseCheckerDisplay.GetInstance()._Checker[index].GetComponent<TCCheckerPurchaseInit>().OnValueChange();
    }
    public void ClickRight()
    {
        // At the last index, index is unchanged, but the same toggle is set again and the sound
        // still plays.
        if (index < TCGame.GetInstance().BuyCheckSnapPoint.Count - 1)
        {
            index++;
            // The view moves only while index < Count - 3. With Count 6, stepping to 1 or 2 eases
            // the view, while stepping to 3, 4 or 5 only changes the toggle.
            if (index < TCGame.GetInstance().BuyCheckSnapPoint.Count - 3)
            {
                _LerpH = true;
                _TargetH = TCGame.GetInstance().BuyCheckSnapPoint[index].Pos;
            }
        }
        TCPurchaseCheckerDisplay.GetInstance()._Checker[index].GetComponent<Toggle>().isOn = true;
        TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.CLICK_MINOR);
    }
    public void ClickLeft()
    {
        if (index > 0)
        {
            index--;
            // The same bound applies here. With Count 6, stepping down from 5 to 4 or 3 leaves the
            // view in place, and stepping to 2 moves it.
            if (index < TCGame.GetInstance().BuyCheckSnapPoint.Count - 3)
            {
                _TargetH = TCGame.GetInstance().BuyCheckSnapPoint[index].Pos;
                _LerpH = true;
            }
        }
        TCPurchaseCheckerDisplay.GetInstance()._Checker[index].GetComponent<Toggle>().isOn = true;
        TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.CLICK_MINOR);
    }

    /// <summary>
    /// Picks the closest Pos in the same way as the AI snapper: the first entry wins on a tie, and
    /// an empty list returns 0.
    /// </summary>
    int FindNearest(float f, List<TCGame.BuyCheckerSnapData> array)
    {
        float distance = Mathf.Infinity;
        int output = 0;
        for (int index = 0; index < array.Count; index++)
        {
            if (Mathf.Abs(array[index].Pos - f) < distance)
            {
                distance = Mathf.Abs(array[index].Pos - f);
                output = index;
            }
        }
        return output;
    }
}
