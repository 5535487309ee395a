/*
 * Fills one room row with both players' names, images and ranks, plus the room's chip cost, time
 * and round count, and lets the user ask to join that room. Join clicks pass only in the lobby
 * scene while its controller allows buttons. The join goes out as a network packet, and a callback
 * is left on the shared game instance so a later dialog can resend the request with a higher step.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MHOUISianRoomChild : MonoBehaviour
{
    [SerializeField]
    private Text _P1Name;
    [SerializeField]
    private Image _P1Image;
    [SerializeField]
    private Text _P1Rank;

    [SerializeField]
    private Text _P2Name;
    [SerializeField]
    private Image _P2Image;
    [SerializeField]
    private Text _P2Rank;

    [SerializeField]
    private Text _ChipUse;
    [SerializeField]
    private Text _Time;
    [SerializeField]
    private Text _Round;

    private ZENMEZORoom.SianRoomData _Room;

    public void Init(ZENMEZORoom.SianRoomData data)
    {
        _Room = data;
        _P1Name.text = data.p1_name;
        _P1Image.sprite = ZENMEZOGame.GetInstance().GetPlayerImage(data.p1_login_type, data.p1_name, data.p1_line_url);
        _P1Rank.text = data.p1_rank;
        _P2Name.text = data.p2_name;
        _P2Image.sprite = ZENMEZOGame.GetInstance().GetPlayerImage(data.p2_login_type, data.p2_name, data.p2_line_url);
        _P2Rank.text = data.p2_rank;
        
        _ChipUse.text = data.chip_use.ToString();
        _Time.text = ZENMEZOHelper.TimeText(data.time, 0);
        _Round.text = data.round.ToString();
    }

    public void JoinRoomButton()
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
        Remote remote = GameNetwork.GetInstance().GetRemote<Remote>();
        // With no remote connection the click only plays its sound.
        if (remote != null)
        {
            // Each new join attempt restarts the shared step at zero.
            ZENMEZOGame.GetInstance().JoinRoomAcceptStep = 0;
            ZENMEZOGame.GetInstance().CallbackRequestDialog = null;
            remote.GetPacket().SendUserJoinRoom(_Room.owner_id, string.Empty, -1, 0, 0);
            // Every call of the callback raises the step by one and asks the same room owner
            // again, so the steps sent run 0, then 1, then 2.
            ZENMEZOGame.GetInstance().CallbackRequestDialog = delegate ()
            {
                ZENMEZOGame.GetInstance().JoinRoomAcceptStep++;
                remote.GetPacket().SendUserJoinRoom(_Room.owner_id, string.Empty, -1, ZENMEZOGame.GetInstance().JoinRoomAcceptStep, 0);
            };
        }
    }
}
