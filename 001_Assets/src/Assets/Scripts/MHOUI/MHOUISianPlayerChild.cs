/*
 * Fills one player row in a list from user data and, when its challenge button is pressed, opens a
 * bet dialog aimed at that player. Init must run before ChallengeButton, because the button passes
 * the stored user to the dialog. Clicks are ignored unless the active scene is the lobby and the
 * lobby controller on CanvasMain has its buttons enabled.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using Facebook.Unity;
using UnityEngine.SceneManagement;

public class MHOUISianPlayerChild : MonoBehaviour {

    [SerializeField]
    private Text _Name;
    [SerializeField]
    private Image _Image;
    [SerializeField]
    private Text _Rank;
    [SerializeField]
    private GameObject _BtnChallenge;
    [SerializeField]
    private Sprite _ListSelf;

    private ZENMEZOGame.ObjectData _User;

    public void Init(ZENMEZOGame.ObjectData data)
    {
        _User = data;
        _Name.text = ZENMEZOHelper.GetDisplayName(data);
        _Image.sprite = ZENMEZOGame.GetInstance().GetPlayerImage(data.LoginType, data.UserName, data.LineUrl);
        _Rank.text = data.LadderName;
        // The row for the logged-in user hides its challenge button, shows the child named
        // yourself and swaps the row background, so a player cannot challenge themselves.
        if (_User.UserID == ZENMEZOGame.GetInstance().GetUser().Data.UserID)
        {
            _BtnChallenge.SetActive(false);
            transform.Find("yourself").gameObject.SetActive(true);
            gameObject.GetComponent<Image>().sprite = _ListSelf;
        }
    }

    public void ChallengeButton()
    {
        if (SceneManager.GetActiveScene().name.Equals("ZENMEZOLobby"))
        {
            GameObject obj = GameObject.Find("CanvasMain");
            if (obj != null)
            {
                ZENMEZOSceneLobby scenelobby = obj.GetComponent<ZENMEZOSceneLobby>();
                if (scenelobby.ButtonEnable == false)
                    return;
            }
            else return;
        }
        else return;

        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);
        GameObject newobj = ZENMEZOGame.GetInstance().ShowSianDialog(string.Empty, string.Empty, null, null, MHOUISianDialog.Type.BET);
        newobj.GetComponent<MHOUISianDialog>().SetUser(_User);
    }

    public void UpdateChallengeButton(bool value)
    {
        _BtnChallenge.GetComponent<Button>().interactable = value;
    }
}
