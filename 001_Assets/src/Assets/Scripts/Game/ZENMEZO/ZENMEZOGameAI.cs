/*
 * Drives a bot opponent. NewAIData builds a search from the bot's seat settings and wraps it in
 * MHOAIThread. AISearch starts a search on the current board, and Update feeds the result to the
 * scene one hop at a time. Update acts only while _WaitingForResult and _AIReady are both true. It
 * clears _AIReady after each hop, so each following hop waits until SetAIReady(true) is called
 * again.
 */
using UnityEngine;
using checker;

public class ZENMEZOGameAI : MonoBehaviour
{
    MHOAIThread _AI;
    bool _WaitingForResult;
    bool _AIReady;
    int _AIStep;
    int _AISRC;
    ZENMEZOBoard _SearchBoard;
    ZENMEZOSceneGame _SceneGame;

    public void SetWaitingForResult(bool set) { _WaitingForResult = set; }
    public bool GetWaitingForResult() { return _WaitingForResult; }
    public void SetAIReady(bool set) { _AIReady = set; }
    public bool GetAIReady() { return _AIReady; }
    public void SetAIStep(int set) { _AIStep = set; }
    public int GetAISRC() { return _AISRC; }
    public void SetAISRC(int set) { _AISRC = set; }

    // the bot's brain as the server sent it with the bot's seat data
    public void NewAIData()
    {
        _WaitingForResult = false;
        _AIReady = true;
        _AIStep = 0;
        _AISRC = -1;
        _SearchBoard = null;
        // The scene script sits three parents above this object.
        _SceneGame = transform.parent.parent.parent.GetComponent<ZENMEZOSceneGame>();

        ZENMEZOGame game = ZENMEZOGame.GetInstance();
        // The bot is P1 when P1 exists and is a bot; otherwise it is P2.
        ZENMEZOGamePlayer.GamePlayerData bot = (game.P1 != null && game.P1.Bot) ? game.P1 : game.P2;
        MHOISearch search;
        if (bot.BotEasyMode)
        {
            search = new ZENMEZOSimpleNegamax(new ZENMEZOBasicEval(), bot.BotTime, bot.BotDepth);
        }
        else
        {
            search = new ZENMEZOIterativeNegamax(new ZENMEZOOpenPathEval(ZENMEZOPositionScoreDB.GetDefaultPositionScore()), bot.BotTime, bot.BotDepth);
        }
        // A positive BotRandom wraps the chosen search in MHOAIRandom.
        if (bot.BotRandom > 0)
        {
            search = new MHOAIRandom(search, bot.BotRandom);
        }
        _AI = new MHOAIThread(search);
    }

    public void AISearch()
    {
        ZENMEZOBoard board = ZENMEZOGame.GetInstance().current_board;
        // The same board reference means this position was already searched, so no second search
        // starts.
        if (board == _SearchBoard)
        {
            return;
        }
        _SearchBoard = board;
        _AIStep = 0;
        _AISRC = -1;
        _AI.Search(board);
    }

    // plays the found move one jump at a time, as a player's moves are sent
    protected void Update()
    {
        if (!_WaitingForResult || !_AIReady || _AI == null || _SearchBoard == null)
        {
            return;
        }
        // Null while the search thread has no result yet.
        ZENMEZOMove move = _AI.GetResult();
        if (move == null)
        {
            return;
        }
        // Hop example: Middle [a, b] gives count 2. Step 0 sends Src→a, step 1 sends a→b, and step
        // 2 sends b→Dst and ends the move.
        int count = (move.Middle != null) ? move.Middle.Count : 0;
        int src = (_AIStep == 0) ? move.Src : move.Middle[_AIStep - 1];
        int dst = (_AIStep < count) ? move.Middle[_AIStep] : move.Dst;
        if (_AIStep == count)
        {
            // After the last hop, _AISRC holds that hop's source for a multi-hop move, or -1 for a
            // single hop. _SearchBoard is cleared so the next AISearch runs even on the same
            // board.
            _AISRC = (count > 0) ? src : -1;
            _WaitingForResult = false;
            _SearchBoard = null;
        }
        _AIReady = false;
        _AIStep++;
        _SceneGame.DoSendPlayerMove(src, dst);
        _SceneGame.GetLatencyMakMove().DoMoveLatency(src, dst);
    }
}
