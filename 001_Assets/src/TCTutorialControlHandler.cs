/*
 * Holds the tutorial's page objects, toggles and canvas, plus a click cooldown: after
 * SetDelayTimer, CanClick is false for _DelayTime seconds of game time.
 */
using UnityEngine;
using UnityEngine.UI;

/* Pages of the controls tutorial */
public class TCTutorialControlHandler : MonoBehaviour
{
    [SerializeField]
    public GameObject[] _Pages;

    [SerializeField]
    public Toggle[] _Toggles;

    [SerializeField]
    public Canvas _MainCanvas;

    [SerializeField]
    public float _DelayTime = 0.3f;

    /// <summary>
    /// Zero until SetDelayTimer first runs, so CanClick is true from the start because Time.time is
    /// never negative.
    /// </summary>
    private float _Timer = 0;

    public bool CanClick()
    {
        return Time.time >= _Timer;
    }

    public void SetDelayTimer()
    {
        _Timer = Time.time + _DelayTime;
    }
}
