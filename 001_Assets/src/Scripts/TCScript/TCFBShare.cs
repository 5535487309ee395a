/*
 * Shows the "+5" share reward and its stamp while the share cooldown in FBShareTime has expired,
 * and hides both while it is still running. The check runs when the panel is enabled and again
 * whenever callbackShare raises TCGame.IsShared.
 */
using UnityEngine;
using UnityEngine.UI;

public class TCFBShare : MonoBehaviour {

    [SerializeField] public Text _TxtPointFBShare;
    [SerializeField] public GameObject _ImgStamp;
    [SerializeField] public GameObject _BtnShare;

    protected void OnEnable()
    {
        SetUIShare();
    }

    protected void Update()
    {
        if (TCGame.GetInstance().IsShared)
        {
            SetUIShare();
            // Clearing the flag makes each successful share refresh the panel exactly once.
            TCGame.GetInstance().IsShared = false;
        }
    }
    
    private void SetUIShare()
    {
        System.TimeSpan ts = new System.TimeSpan(System.DateTime.Now.Ticks);
        float timeShare = PlayerPrefs.GetFloat("FBShareTime", 0);
        if (ts.TotalSeconds > timeShare)
        {
            _TxtPointFBShare.text = "+" + 5;
            _ImgStamp.SetActive(true);
        }
        else
        {
            _TxtPointFBShare.text = string.Empty;
            _ImgStamp.SetActive(false);
        }
    }
}
