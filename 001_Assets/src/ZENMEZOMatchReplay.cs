/*
 * Plays back a recorded match through the normal game scene, using static state shared by every
 * caller. Do stores the replay data and sends table data so the game room opens. The scene's start
 * then calls OnStart, which hides the live-play UI and loads the move history. Next, Previous,
 * Play and Pause step through the moves using a cursor into the recorded move list. Close clears
 * the state and returns to the lobby.
 */
using checker;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ZENMEZOMatchReplay
{
    /// <summary>
    /// Holds one replay and its cursor. cur_count is both the index of the next move to play and
    /// the number of moves already handed out.
    /// </summary>
    public class RePlayData
    {
        public ZENMEZOGame.MatchInfo match_info;
        public ZENMEZOGame.MatchData match_data;
        public List<ZENMEZOGame.ObjectData> objs;
        public bool playing;
        public int cur_round;
        public int cur_count;

        /// <summary>
        /// Returns the move at the cursor and then advances it. With 5 recorded moves and cur_count
        /// 4, it returns move 4 and sets the count to 5, after which CanPlay is false and further
        /// calls return null.
        /// </summary>
        public ZENMEZOMove Next()
        {
            if (!CanPlay())
                return null;
            int plus = cur_count;
            ++cur_count;
            return match_data.play_data[plus];
        }
        /// <summary>
        /// Moves the cursor back one and returns the new count, so 3 becomes 2 and 2 is returned.
        /// At 0 it returns -1 and leaves the cursor unchanged.
        /// </summary>
        public int Undo()
        {
            if (cur_count <= 0)
                return -1;
            --cur_count;
            return cur_count;
        }
        public bool CanPlay()
        {
            return cur_count < match_data.play_data.Count;
        }
    }

    private static RePlayData _ReplayData = null;
    /// <summary>
    /// Increases each time a play coroutine starts, so that an older coroutine can tell it has been
    /// replaced.
    /// </summary>
    private static int _PlayGeneration = 0;

    public static bool IsWorking()
    {
        return _ReplayData != null;
    }
    public static bool IsPlay()
    {
        return _ReplayData != null && _ReplayData.playing;
    }
    /// <summary>
    /// Replaces any earlier replay state; playing starts false and the cursor starts at 0.
    /// </summary>
    public static void Do(ZENMEZOGame.MatchInfo match_info, ZENMEZOGame.MatchData match_data, List<ZENMEZOGame.ObjectData> objs, int cur_round)
    {
        _ReplayData = new RePlayData()
        {
            match_info = match_info,
            match_data = match_data,
            objs = objs,
            cur_round = cur_round
        };

        EnterRoom();
    }
    private static void EnterRoom()
    {
        int round = _ReplayData.match_info.round;
        float time = _ReplayData.match_info.time;
        float time_add = _ReplayData.match_info.time_add;
        bool sian = false;
        bool create = false;

        Dictionary<int, ZENMEZOGamePlayer.GamePlayerData> data = new Dictionary<int, ZENMEZOGamePlayer.GamePlayerData>();
        for (int i = 0; i < _ReplayData.objs.Count; ++i)
        {
            var gpd = new ZENMEZOGamePlayer.GamePlayerData();
            ZENMEZOGame.ObjectData od = _ReplayData.objs[i];
            gpd.LoginType = od.LoginType;
            gpd.UserID = od.UserID;
            gpd.UserName = od.UserName;
            gpd.DisplayName = ZENMEZOHelper.GetDisplayName(od);
            gpd.FirstName = od.FirstName;
            gpd.LastName = od.LastName;
            gpd.LadderName = od.LadderName;
            gpd.Online = true;
            // On odd rounds, seat 0 gets color 1 and seat 1 gets color 2. On even rounds the
            // colors swap: i = 0 gives (1 % 2) + 1 = 2, and i = 1 gives 1.
            gpd.Color = _ReplayData.cur_round % 2 == 1 ? (i + 1) : ((i + 1) % 2 + 1);
            // Both themes come from the local user's equipped items (slots 0 and 1), for every
            // player in the replay.
            gpd.MakThemeID = ZENMEZOGame.GetInstance().GetUser().Data.Equ[0].ItemID;
            gpd.TableThemeID = ZENMEZOGame.GetInstance().GetUser().Data.Equ[1].ItemID;
            gpd.LineUrl = od.LineUrl;
            data.Add(i, gpd);
        }

        // Table data goes out with no sian and create set to false.
        GameNetwork.GetInstance().GetRemote<Remote>().DoTableData(round, time, (int)time_add, sian, data, create);
    }
    /// <summary>
    /// Does nothing unless Do has set up a replay. Each UI element it hides is looked up and hidden
    /// only if found.
    /// </summary>
    public static void OnStart(ZENMEZOSceneGame sg)
    {
        if (_ReplayData == null)
            return;

        GameObject canvas_main = GameObject.Find("CanvasMain");
        if (canvas_main != null)
        {
            Transform tab_button = canvas_main.transform.Find("LeftUI/TabButton");
            if (tab_button != null)
                tab_button.gameObject.SetActive(false);
            Transform self_score = canvas_main.transform.Find("LeftUI/Self/score");
            if (self_score != null)
                self_score.gameObject.SetActive(false);
            Transform opponent_score = canvas_main.transform.Find("LeftUI/Opponent/score");
            if (opponent_score != null)
                opponent_score.gameObject.SetActive(false);
            Transform buy_time = canvas_main.transform.Find("LeftUI/Self/BtnBuyTime");
            if (buy_time != null)
                buy_time.gameObject.SetActive(false);
        }

        int start_color = 1;
        // Sends empty game data with start color 1, so the scene starts from a blank board before
        // the history is loaded.
        GameNetwork.GetInstance().GetRemote<Remote>().DoGameData(new int[] { }, new List<ZENMEZOMove>(), start_color, 1, 0, 0, 0);

        // The board is rebuilt from the full recorded move list, using the same start color that
        // was sent above.
        ZENMEZOBoard board = ZENMEZOBoard.LoadFromHistory(_ReplayData.match_data.play_data, start_color);

        sg.InitHistoryReplay(board.GetHistoryCode());
        sg.ShowExitButton();
    }
    private static void Clear()
    {
        _ReplayData = null;
        ZENMEZOGame.GetInstance().P1 = null;
        ZENMEZOGame.GetInstance().P2 = null;
    }
    public static void Close()
    {
        Clear();
        ZENMEZOGame.GetInstance().GetSoundManager().ChangeBGMPlay(ZENMEZOSoundManager.SoundType.BGM_TITLE);
        SceneManager.LoadScene("ZENMEZOLobby");
    }
    /// <summary>
    /// Returns false when the main canvas or its scene component is missing; Play, Pause and
    /// Previous then do nothing.
    /// </summary>
    private static bool ResetQueueMove()
    {
        GameObject canvas_main = GameObject.Find("CanvasMain");
        if (canvas_main == null)
            return false;

        ZENMEZOSceneGame sg = canvas_main.GetComponent<ZENMEZOSceneGame>();
        if (sg == null)
            return false;

        // Queued moves may not have been applied yet, so the cursor is clamped down to the number
        // of moves the game has actually recorded. The queue is then emptied.
        if (_ReplayData.cur_count > ZENMEZOGame.GetInstance().GetMoveHistory().Count)
            _ReplayData.cur_count = ZENMEZOGame.GetInstance().GetMoveHistory().Count;

        sg.GetQueueMakMove().Clear();
        return true;
    }

    /// <summary>
    /// Starts the play coroutine on the main instance, which keeps running after the caller is
    /// gone.
    /// </summary>
    public static void Play(Action on_stop)
    {
        if (!ResetQueueMove())
            return;

        ZENMEZOMain.GetInstance().StartCoroutine(PlayMatch(on_stop));
    }
    public static void Pause()
    {
        if (!ResetQueueMove())
            return;

        _ReplayData.playing = false;
    }
    /// <summary>
    /// Advances the cursor even when the canvas or scene is missing, and returns true in that case
    /// too. It returns false only when no moves are left.
    /// </summary>
    public static bool Next()
    {
        ZENMEZOMove move = _ReplayData.Next();
        if (move == null)
            return false;

        GameObject canvas_main = GameObject.Find("CanvasMain");
        if (canvas_main != null)
        {
            ZENMEZOSceneGame sg = canvas_main.GetComponent<ZENMEZOSceneGame>();
            if (sg != null)
            {
                // The callback runs after the queued move is animated. It updates whose turn it is
                // and highlights the last history entry.
                sg.GetQueueMakMove().Setup(() =>
                {
                    int seat = ZENMEZOGame.GetInstance().GetSeatFromColor(ZENMEZOGame.GetInstance().current_board.GetColor());
                    sg.UpdatePlayerTurn(seat);

                    int count = ZENMEZOGame.GetInstance().current_board.GetHistoryCode().Count;
                    sg.HighlightHistory(count - 1);

                    // Once the board history holds every recorded move, it shows the round result,
                    // unless that window is already open, and schedules it to close.
                    if(count >= _ReplayData.match_data.play_data.Count)
                    {
                        if (!sg.IsGameEndRoundOpen())
                        {
                            GameNetwork.GetInstance().GetRemote<Remote>().DoGameEndRound(_ReplayData.match_data.user_win);
                            ZENMEZOMain.GetInstance().StartCoroutine(EndGameClose(sg));
                        }
                    }
                });

                sg.GetQueueMakMove().AddQueueMakMove(move.Src, move.Dst);
                sg.GetQueueMakMove().DoQueueMakeMove();
            }
        }

        return true;
    }
    /// <summary>
    /// Steps back one move. It returns false if the scene is missing or the cursor is already at 0.
    /// </summary>
    public static bool Previous()
    {
        if (!ResetQueueMove())
            return false;

        int undo = _ReplayData.Undo();
        if (undo < 0)
            return false;

        GameObject canvas_main = GameObject.Find("CanvasMain");
        if (canvas_main != null)
        {
            ZENMEZOSceneGame sg = canvas_main.GetComponent<ZENMEZOSceneGame>();
            if (sg != null)
            {
                // Gets the new cursor value, which equals the number of moves that should remain
                // applied.
                sg.UpdateUndo(undo);
                int seat = ZENMEZOGame.GetInstance().GetSeatFromColor(ZENMEZOGame.GetInstance().current_board.GetColor());
                sg.UpdatePlayerTurn(seat);
                sg.HighlightHistory(ZENMEZOGame.GetInstance().current_board.GetHistoryCode().Count - 1);
            }
        }

        return true;
    }
    /// <summary>
    /// Plays one move per second until none remain. The first move comes one second after the
    /// start.
    /// </summary>
    static IEnumerator PlayMatch(Action on_stop)
    {
        // If a playback is already running, this call exits without calling on_stop.
        if (_ReplayData.playing)
            yield break;
        _ReplayData.playing = true;
        // Pausing and then playing again within a second would let the old loop see playing as
        // true again. The generation check below makes the old loop exit instead.
        int generation = ++_PlayGeneration;

        while (_ReplayData.CanPlay())
        {
            yield return new WaitForSeconds(1.0f);
            // Pausing or a newer Play call ends the loop here, without resetting playing and
            // without calling on_stop.
            if (!_ReplayData.playing || generation != _PlayGeneration)
                yield break;

            Next();
        }

        _ReplayData.playing = false;

        // on_stop runs only when every move has been played.
        if (on_stop != null)
            on_stop();
    }
    /// <summary>
    /// Waits 3 seconds. Unity's null check then skips the close if the scene object has been
    /// destroyed in the meantime.
    /// </summary>
    static IEnumerator EndGameClose(ZENMEZOSceneGame sg)
    {
        yield return new WaitForSeconds(3);
        if (sg != null)
            sg.CloseGameEndRound();
    }
}
