/*
 * Snaps a ScrollRect to entries of TCGame's shared AISnapPoint list and eases the scroll position
 * toward the chosen entry over several frames. Start restores the position whose AIID matches a
 * saved preference. OnEndDrag and ClickScreen set a target and a flag, and Update consumes them
 * until the target is reached. OnDrag clears the flags so a new drag is not fought by the easing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TCScrollRectSnap : MonoBehaviour, IDragHandler, IEndDragHandler
{

    [SerializeField] public string _PlayerPrefsname;
    [SerializeField] public int _DefaultValue;
    [SerializeField] public int _Screens = 1;
    [SerializeField] public bool SnapInH = true;
    [SerializeField] public bool _SnapInV = true;
    [SerializeField] public int _SnapSpeed = 10;

    private ScrollRect _Scroll;
    private bool _LerpH;
    private float _TargetH;

    private bool _LerpV;
    private float _TargetV;
    // Use this for initialization
    void Start()
    {
        _Scroll = GetComponent<ScrollRect>();
        // With inertia off, the content does not keep gliding after release while Update eases it
        // to the snap point.
        _Scroll.inertia = false;
        int _temp = PlayerPrefs.GetInt(_PlayerPrefsname, _DefaultValue);
        for (int i = 0; i < TCGame.GetInstance().AISnapPoint.Count; i++)
        {
            if (TCGame.GetInstance().AISnapPoint[i].AIID == _temp)
            {
                _Scroll.horizontalNormalizedPosition = TCGame.GetInstance().AISnapPoint[i].Pos;
                return;
            }
        }
        // Reached only when no entry's AIID matches the saved value; _DefaultValue is then used as
        // a list index, not as an AIID.
        _Scroll.horizontalNormalizedPosition = TCGame.GetInstance().AISnapPoint[_DefaultValue].Pos;
    }

    // Update is called once per frame
    void Update()
    {
        if (_LerpH)
        {
            // Lerp factor example: _SnapSpeed 10, elasticity 0.1 and deltaTime 0.016 give 0.016,
            // so each frame covers 1.6% of the remaining gap. A factor of 1 or more makes
            // Mathf.Lerp jump straight to the target.
            _Scroll.horizontalNormalizedPosition = Mathf.Lerp(_Scroll.horizontalNormalizedPosition, _TargetH, _SnapSpeed * _Scroll.elasticity * Time.deltaTime);
            // Approximately ends the easing once the float is effectively equal to the target, so
            // Update stops writing the position.
            if (Mathf.Approximately(_Scroll.horizontalNormalizedPosition, _TargetH))
                _LerpH = false;
        }
        if (_LerpV)
        {
            _Scroll.verticalNormalizedPosition = Mathf.Lerp(_Scroll.verticalNormalizedPosition, _TargetV, _SnapSpeed * _Scroll.elasticity * Time.deltaTime);
            if (Mathf.Approximately(_Scroll.verticalNormalizedPosition, _TargetV))
                _LerpV = false;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        _LerpH = false;
        _LerpV = false;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (_Scroll.horizontal && SnapInH)
        {
            _TargetH = TCGame.GetInstance().AISnapPoint[FindNearest(_Scroll.horizontalNormalizedPosition, TCGame.GetInstance().AISnapPoint)].Pos;
            _LerpH = true;
        }
        if (_Scroll.vertical && _SnapInV)
        {
            _TargetV = TCGame.GetInstance().AISnapPoint[FindNearest(_Scroll.verticalNormalizedPosition, TCGame.GetInstance().AISnapPoint)].Pos;
            _LerpV = true;
        }
        TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.CLICK_MINOR);
    }

    /// <summary>
    /// Returns the index of the entry whose Pos is closest to f. With Pos 0, 0.5 and 1 and f = 0.4,
    /// it returns 1. The strict &lt; keeps the first entry on a tie, and an empty list returns 0.
    /// </summary>
    int FindNearest(float f, List<TCGame.AISnapData> array)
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

    /// <summary>
    /// Moves only horizontally, and it plays the click sound even when the target equals the
    /// current position.
    /// </summary>
    public void ClickScreen(int index)
    {
        _TargetH = TCGame.GetInstance().AISnapPoint[index].Pos;
        _LerpH = true;
        TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.CLICK_MINOR);
    }
}
