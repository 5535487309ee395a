/*
 * Shows a modal panel with the user's chip balance, and in the lobby scene its OK button starts
 * Sian-mode matchmaking. The bet is sent as an index read from PlayerPrefs. After sending, the
 * panel opens or reuses the matching canvas and moves selection focus onto its cancel button.
 * Except for the early return in OkButton, every button path ends in Close, which plays the back
 * sound, destroys the panel and hides the shared block overlay.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MHOUISianBet : MonoBehaviour
{
    [SerializeField]
    private GameObject _Block;
    [SerializeField]
    private Text _UserChipTxt;
    [SerializeField]
    private GameObject _SianBetScrollRectSnap;

    public void Open()
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.BOARD_SWAP);
        gameObject.SetActive(true);
        ZENMEZOHelper.ShowBlock(_Block);
        UpdateUserChip();
        // Moves controller or keyboard selection onto this panel's OK button so it has focus as
        // soon as the panel opens.
        ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("CanvasSianBet/Background/Bet/OK"), 0, 0);
    }

    public void UpdateUserChip()
    {
        int chip = ZENMEZOGame.GetInstance().GetUser().Data.Chip;
        // Balances of 100,000,000 or more are formatted by ChipText. Smaller ones get group
        // separators, so 1234567 shows as "1,234,567" in an English culture.
        _UserChipTxt.text = chip >= 100000000 ? ZENMEZOHelper.ChipText(chip) : chip.ToString("n0");
        _SianBetScrollRectSnap.GetComponent<ZENMEZOSianBetScrollRectSnap>().UpdateChipText();
    }

    public void CancelButton()
    {
        Close();
    }

    public void CloseButton()
    {
        Close();
    }

    public void OkButton()
    {
        if (SceneManager.GetActiveScene().name.Equals("ZENMEZOLobby"))
        {
            GameObject mainCanvas = GameObject.Find("CanvasMain");
            if (mainCanvas != null)
            {
                ZENMEZOSceneLobby lobby = mainCanvas.GetComponent<ZENMEZOSceneLobby>();
                // While lobby buttons are disabled this returns without calling Close, so the
                // panel stays open.
                if (!lobby.ButtonEnable)
                    return;

                Remote remote = GameNetwork.GetInstance().GetRemote<Remote>();
                if (remote != null)
                {
                    // Clearing the flag before sending means a second OK press fails the check
                    // above instead of sending another request.
                    lobby.ButtonEnable = false;
                    // If no bet index has been stored yet, index 0 is sent.
                    remote.GetPacket().SendUserStartMatchingSianMode(PlayerPrefs.GetInt(ZENMEZOSianBetScrollRectSnap.KEY_BET_INDEX,0));

                    string name = "UIMatching";
                    GameObject obj = GameObject.Find(name);
                    // An existing matching canvas is reused. Otherwise the prefab is loaded and
                    // renamed, so the "UIMatching/..." path on the focus line below can find it.
                    if (obj == null)
                    {
                        obj = Instantiate(Resources.Load("ZENMEZO/Prefabs/CanvasMatching")) as GameObject;
                        obj.name = name;
                    }
                    obj.GetComponent<MHOUIMatching>().OpenMatchingCanvas(1);
                    ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("UIMatching/Background/BtnCancel"), 0, 0);
                    GATrackerController.SendEvent("SianMode", "Join", string.Empty, 0);
                }
            }
        }
        Close();
    }

    public void ShopButton()
    {
        MHOUIShop.Open(0);
    }

    public void HelpButton()
    {
        ZENMEZOGame.GetInstance().ShowSianDialog(string.Empty, string.Empty, null, null, MHOUISianDialog.Type.DETAILS);
    }

    private void Close()
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK_BACK);
        // Destroy only takes effect at the end of the frame, so HideBlock on the next line still
        // runs.
        Destroy(gameObject);
        ZENMEZOHelper.HideBlock(_Block);
    }
}
