/*
 * Shows one round's result: SetResult unpacks a flag word, picks the win, loss or draw sprite from
 * the local seat's side, and writes a line saying how the round ended.
 */
using UnityEngine;
using UnityEngine.UI;

public class MHOUIEndRound : MonoBehaviour {
    [SerializeField] private Sprite[]	_ResultList = null;
    [SerializeField] private Image	_Result = null;
    [SerializeField] private Text		_WhoWinText = null;

    /// <summary>
    /// Bits 0-1 hold the winner (1 first seat, 2 second seat, 0 none), bit 2 resignation, bit 3
    /// exit and bit 4 timeout. Example: 0x06 is winner 2 with resignation, which the first seat
    /// sees as a loss by its own resignation. A winner code of 3 changes nothing.
    /// </summary>
    public void SetResult( int win_flag, string oppo_name, string self_name )
    {
        int    winner    = ( win_flag >> 0 ) & 0x03;
        bool   resigned  = ( ( win_flag >> 2 ) & 0x01 ) == 0x01;
        bool   exit      = ( ( win_flag >> 3 ) & 0x01 ) == 0x01;
        bool   timeout   = ( ( win_flag >> 4 ) & 0x01 ) == 0x01;
        
        if ( winner == 1 && ZENMEZOGame.GetInstance().IsFirstSeat() || winner == 2 && !ZENMEZOGame.GetInstance().IsFirstSeat() )
        {
            _Result.sprite      = _ResultList[0];
            _WhoWinText.text    = ZENMEZOGame.GetInstance().IsNoSeat() ? "รอบนี้ " + self_name + " เป็นฝ่ายชนะ" : "รอบนี้คุณเป็นฝ่ายชนะ";

            // Only one reason is shown, checked in the order resigned, exit, timeout; the timeout
            // analytics event is sent only in this branch.
            if ( resigned )
            {
                _WhoWinText.text    = oppo_name + " ขอยอมแพ้";
            }
            else if ( exit )
            {
                _WhoWinText.text    = oppo_name + " ยุติการเล่น";
            }
            else if ( timeout )
            {
                _WhoWinText.text    = oppo_name + " เวลาหมด";
				GATrackerController.SendEvent("GamePlay", "TimeIsUp", string.Empty, 0);
            }
        }
        else if ( winner == 2 && ZENMEZOGame.GetInstance().IsFirstSeat() || winner == 1 && !ZENMEZOGame.GetInstance().IsFirstSeat() )
        {
            _Result.sprite      = _ResultList[1];
            // When IsNoSeat is true, the text names self_name instead of using the fixed wording.
            _WhoWinText.text    = ZENMEZOGame.GetInstance().IsNoSeat() ? "รอบนี้ " + self_name + " เป็นฝ่ายแพ้" : "รอบนี้คุณเป็นฝ่ายแพ้";

            if ( resigned )
            {
                _WhoWinText.text    = ZENMEZOGame.GetInstance().IsNoSeat() ? self_name + " ขอยอมแพ้" : "คุณขอยอมแพ้";
            }
            else if ( exit )
            {
                _WhoWinText.text    = ZENMEZOGame.GetInstance().IsNoSeat() ? self_name + " ยุติการเล่น" : "คุณยุติการเล่น";
            }
            else if ( timeout )
            {
                _WhoWinText.text    = ZENMEZOGame.GetInstance().IsNoSeat() ? self_name + " เวลาหมด" : "คุณเวลาหมด";
            }
        }
        else if ( winner == 0 )
        {
            _Result.sprite      = _ResultList[2];
            _WhoWinText.text    = "ไม่มีผู้ชนะในเกมนี้";
        }
    }
}
