/*
 * Shows result buttons for a star count. All four are hidden first. Fewer than 3 stars shows
 * Replay and the big Next button; 3 or more shows the small Next and Facebook buttons.
 */
using UnityEngine;

public class TCTacticCompleteButton : MonoBehaviour
{
    [SerializeField]
    private GameObject _Replay;

    [SerializeField]
    private GameObject _Facebook;

    [SerializeField]
    private GameObject _NextLevelSmall;

    [SerializeField]
    private GameObject _NextLevelBig;

    public void UpdateButton(int star)
    {
        _Replay.SetActive(false);
        _Facebook.SetActive(false);
        _NextLevelSmall.SetActive(false);
        _NextLevelBig.SetActive(false);

        if (star < 3)
        {
            _Replay.SetActive(true);
            _NextLevelBig.SetActive(true);
        }
        else
        {
            _NextLevelSmall.SetActive(true);
            _Facebook.SetActive(true);
        }
    }
}
