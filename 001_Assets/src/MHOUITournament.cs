/*
 * Shows the tournament canvas, reusing the object named UITournament or loading the
 * CanvasTournament prefab. It then plays a sound, calls ZENMEZOHelper.ShowBlock on its block and
 * moves selection to the close button. Close reverses these steps and returns selection to the
 * tournament object.
 */
using UnityEngine;

public class MHOUITournament : MonoBehaviour
{
    [SerializeField]
    private GameObject _Block;

    public static void Open()
    {
        string objname = "UITournament";
        GameObject obj = GameObject.Find(objname);
        if (obj == null)
        {
            obj = Instantiate(Resources.Load("ZENMEZO/Prefabs/CanvasTournament")) as GameObject;
            obj.name = objname;
        }

        obj.GetComponent<MHOUITournament>().PostOpen();
    }

    private void PostOpen()
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.BOARD_SWAP);
        gameObject.SetActive(true);
        ZENMEZOHelper.ShowBlock(_Block);
        ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("UITournament/background/close"), 0, 0);
    }

    public void Close()
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK_BACK);
        ZENMEZOHelper.HideBlock(_Block);
        // The canvas is destroyed, not hidden, so the next Open loads the prefab again.
        GameObject.Destroy(gameObject);
        ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("tournament"), 0, 0);
    }

    public void SendRegisTournament()
    {
    }
}
