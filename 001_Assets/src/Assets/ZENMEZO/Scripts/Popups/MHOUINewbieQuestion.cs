/*
 * A one-time starter question popup that stores the player's chosen answer and sends it to the
 * server. Open shows the popup and its blocking layer. The answer toggles call SelectAnswer, which
 * tracks one chosen index and enables the OK button only while a choice is held. SendStarterAnswer
 * sends that index and, in the lobby scene, starts the tutorial. OkButton closes the popup without
 * sending anything.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MHOUINewbieQuestion : MonoBehaviour
{
	//Declare
	[SerializeField]
	private GameObject _Block;
	[SerializeField]
	private GameObject _AnswerChoice;
	[SerializeField]
	private Button _OKButton;
	/// <summary>
	/// -1 means no answer is chosen; SendStarterAnswer refuses to send while it holds -1.
	/// </summary>
	private int _Answer = -1;

	public void Open()
	{		
		ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.BOARD_SWAP);
		gameObject.SetActive(true);
		ZENMEZOHelper.ShowBlock(_Block);
	}

	/// <summary>
	/// Only the toggle that changed is checked. If answer is 2 and toggle 1 turns on, answer
	/// becomes 1; toggle 2 turning off afterwards leaves it at 1 because it no longer matches.
	/// </summary>
	public void SelectAnswer(int index)
	{
		if(_Answer != index &&
			_AnswerChoice.transform.GetChild(index).GetComponent<Toggle>().isOn)
		{
			_Answer = index;
			_OKButton.interactable = true;
		}
		else if(_Answer == index && 
				!_AnswerChoice.transform.GetChild(index).GetComponent<Toggle>().isOn)
		{
			_Answer = -1;
			_OKButton.interactable = false;
		}
	}

	public void OkButton()
	{
		Close();
	}

	private void Close()
    {
		ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK_BACK);
        Destroy(this.gameObject);
		//Set select button
		ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("CanvasMain/lobby/BtnUI/BtnPlay"), 0, 0);
    }

    public void SendStarterAnswer()
    {
		ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);
		if(_Answer == -1)
		{
			ZENMEZOGame.GetInstance().ShowNotify("ต้องเลือกคำตอบก่อน");
			return ;
		}
		// With no remote, nothing is stored or sent, but the popup still closes.
		Remote remote = GameNetwork.GetInstance().GetRemote<Remote>();
		if(remote != null)
		{
			// The answer is stored locally before the tutorial opens, and before the packet is
			// sent.
			ZENMEZOGame.GetInstance().GetUser().Data.StarterAnswer = _Answer;
			GameObject obj = GameObject.Find("CanvasMain");
			if (obj != null)
			{
				if(SceneManager.GetActiveScene().name.Equals("ZENMEZOLobby"))
				{
					ZENMEZOSceneLobby scene = obj.GetComponent<ZENMEZOSceneLobby>();
					scene.OpenTutorial();
				}				
			}
			remote.GetPacket().SendUserStarterAnswer(_Answer);
		}
		ZENMEZOHelper.HideBlock(_Block);
        Destroy(this.gameObject);
    }
}
