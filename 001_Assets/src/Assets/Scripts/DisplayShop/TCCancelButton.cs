/*
 * Each frame, keeps the cancel button's interactable state in step with the board: off while a
 * hint is awaited or no destination shows, on when one shows.
 */
using UnityEngine;

public class TCCancelButton : MonoBehaviour {
    [SerializeField]
    public TCBoardScript _BS;

    protected void Update()
    {
        // While waiting, this branch starts a new ButtonBug coroutine every frame; the other two
        // act only when the state changes.
        if (_BS.GetWaitHint())
        {
            transform.GetComponent<UnityEngine.UI.Button>().interactable = false;
            StartCoroutine(TCHelper.ButtonBug());
        }
        else if (!_BS.GetShowDst() && transform.GetComponent<UnityEngine.UI.Button>().interactable)
        {
            transform.GetComponent<UnityEngine.UI.Button>().interactable = false;
            StartCoroutine(TCHelper.ButtonBug());
        }
        else if (_BS.GetShowDst() && !transform.GetComponent<UnityEngine.UI.Button>().interactable)
        {
            transform.GetComponent<UnityEngine.UI.Button>().interactable = true;
        }
    }    
}
