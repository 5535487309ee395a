/*
 * Fills one match-history row from a match record and one round's result, seen from the given
 * user's side, and offers a replay. Init picks the opponent's name and the viewer's side, maps the
 * round's win flag to the win, draw or lose icon, and keeps the match and round for PlayButton.
 * PlayButton works only in the lobby scene. There a confirmation dialog, when accepted, requests
 * that round's match data from the server.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MHOUIHistoryChild : MonoBehaviour
{

	[SerializeField]
	private Text _Name;
	[SerializeField]
	private Text _RoomInfo;
	[SerializeField]
	private Text _DateTime;
	[SerializeField]
	private Text _Round;
	[SerializeField]
	private GameObject _WinIcon;
	[SerializeField]
	private GameObject _DrawIcon;
	[SerializeField]
	private GameObject _LoseIcon;

	private ZENMEZOGame.MatchInfo _Info;
	private ZENMEZOUser.UserHistoryInfo.Data _Data;

	public void Init(ZENMEZOGame.MatchInfo info, ZENMEZOUser.UserHistoryInfo.Data data, int userid)
	{
		int current_turn = 0;

		// The user in slot user1 is side 0 and sees name2 as the opponent. Any other user is
		// treated as side 1.
		if (info.user1 == userid) {
			_Name.text = info.name2;
			current_turn = 0;
		}
		else {
			_Name.text = info.name1;
			current_turn = 1;
		}

		int flag = data.win_flag;
		// Only the low two bits count: 1 means side 0 won, 2 means side 1 won, and 0 is a draw.
		// For example, flag 6 gives 2, a loss for side 0. A value of 3 matches no branch and
		// leaves the icons as they were.
		int win_flag = flag & 3;
		if ((win_flag == 1 && current_turn == 0) || 
			(win_flag == 2 && current_turn == 1)) {
			_WinIcon.SetActive(true);
			_DrawIcon.SetActive(false);
			_LoseIcon.SetActive(false);
		} else if((win_flag == 2 && current_turn == 0) || 
				  (win_flag == 1 && current_turn == 1)) {
			_WinIcon.SetActive(false);
			_DrawIcon.SetActive(false);
			_LoseIcon.SetActive(true);
		} else if(win_flag == 0) {
			_WinIcon.SetActive(false);
			_DrawIcon.SetActive(true);
			_LoseIcon.SetActive(false);
		}
		_Round.text = "เกมที่ " + data.round;
		_RoomInfo.text = ZENMEZOHelper.TimeText (info.time , 0) + " นาที/" + info.round + " เกม";
		_DateTime.text = info.start_t;
		_Info = info;
		_Data = data;
	}

	public void PlayButton()
	{
		GATrackerController.SendEvent ("History", "PlayReplay", string.Empty, 0);
		// Replay requests are sent only from the lobby scene. Anywhere else a notice is shown
		// instead.
		if (SceneManager.GetActiveScene ().name.Equals ("ZENMEZOLobby")) {
			ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip (ZENMEZOSoundManager.SoundType.CLICK);
			if (_Info != null) {
				ZENMEZOGame.GetInstance ().ShowDialog ("เข้าชมบันทึกการเล่น", "คุณต้องเสีย 1,500 เหรียญเงินเพื่อเข้าชม\nท่านต้องการเข้าชมมั้ยคะ?", () => {
					// The lambda reads _Info and _Data when it runs, so a later Init call on this
					// row changes which match is requested.
					GameNetwork.GetInstance ().GetRemote<Remote> ().GetPacket ().SendRequestMatchData (_Info.game_id, _Data.round);
					GATrackerController.SendEvent ("History", "AcceptPlayReplay", string.Empty, 0);
				}, () => {
					GATrackerController.SendEvent ("History", "CancelPlayReplay", string.Empty, 0);
				}, MHOUIDialog.Type.OK_CANCEL);
			}
		} else {
			ZENMEZOGame.GetInstance ().ShowNotify ("เล่นได้ที่ล็อบบี้เท่านั้นค่ะ");
		}
	}
}
