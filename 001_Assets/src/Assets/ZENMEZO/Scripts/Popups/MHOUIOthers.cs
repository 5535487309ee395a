using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// A small "others" menu panel. It opens store pages, switches to another game scene through the ad
/// controller, and forwards close and settings actions to the active scene. CloseOthersButton and
/// SettingsButton find the CanvasMain object and call the scene component that matches the current
/// scene name. In any other scene they do nothing. Each action button closes the panel this way
/// after doing its work.
/// </summary>
public class MHOUIOthers : MonoBehaviour
{
	//Declare
	[SerializeField]
	private Button _BtnRateUs;
	[SerializeField]
	private Button _BtnMoreGame;
	[SerializeField]
	private Button _BtnOffline ;

    public void RateUsButton()
    {
		ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);
		Application.OpenURL("market://details?id=com.selderio.makhosonline");		
		CloseOthersButton();
    }	 

	public void ThaicheckersButton()
    {
		AdMobInterstitialController.CheckAndShowAndLoadLevel("TCInit");
		CloseOthersButton();
	}

    public void MoreGameButton()
    {
		ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);
		Application.OpenURL("market://search?q=pub:SELDERIO");
		// Reports quest progress with index 0 only when a remote connection exists; the panel
		// closes either way.
		Remote remote = GameNetwork.GetInstance().GetRemote<Remote>();
		if(remote != null)
		{
			remote.GetPacket().SendUserUpdateQuest(0);
		}
		CloseOthersButton();
    }

    public void CloseOthersButton()
    {
        // Each branch expects CanvasMain to carry the component that matches the scene name.
        if ( SceneManager.GetActiveScene().name.Equals("ZENMEZOLogin") )
        {
            GameObject.Find("CanvasMain").GetComponent<ZENMEZOSceneLogin>().CloseOthersButton();
        }
        else if ( SceneManager.GetActiveScene().name.Equals("ZENMEZOLobby") )
        {
            GameObject.Find("CanvasMain").GetComponent<ZENMEZOSceneLobby>().CloseOthersButton();
        }
        else if ( SceneManager.GetActiveScene().name.Equals("ZENMEZOGame") )
        {
            GameObject.Find("CanvasMain").GetComponent<ZENMEZOSceneGame>().CloseOthersButton();
        }
    }

    public void SettingsButton()
    {
        if ( SceneManager.GetActiveScene().name.Equals("ZENMEZOLogin") )
        {
            GameObject.Find("CanvasMain").GetComponent<ZENMEZOSceneLogin>().SettingsButton();
        }
        else if ( SceneManager.GetActiveScene().name.Equals("ZENMEZOLobby") )
        {
            GameObject.Find("CanvasMain").GetComponent<ZENMEZOSceneLobby>().SettingsButton();
        }
        else if ( SceneManager.GetActiveScene().name.Equals("ZENMEZOGame") )
        {
            GameObject.Find("CanvasMain").GetComponent<ZENMEZOSceneGame>().SettingsButton();
        }
    }

    /// <summary>
    /// Each time the panel is shown, the rate and more-game buttons are enabled and the offline
    /// button ends up non-interactable.
    /// </summary>
    void OnEnable()
    {
		_BtnRateUs.interactable = true;
		_BtnMoreGame.interactable = true;
		_BtnOffline.interactable = true;
		_BtnOffline.interactable = false;
    }
}
