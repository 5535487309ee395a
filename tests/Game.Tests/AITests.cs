/*
 * Checks the checkers search engines through the TCAIThread wrapper. Each test builds a search,
 * starts it with Search on a board and polls GetResult until a move arrives, then asserts that the
 * move is one of that board's legal moves. Cells builds the 64-square position string that the
 * forced-capture checks of both engine families share. The tests cover each brain kind, the hint's
 * scores for a drawn and a won ending, a full self-play game, and the ZENMEZO searches.
 */
using System;
using System.Linq;
using System.Threading;
using checker;
using Xunit;

[Collection("Engine")]
public class AITests
{
    /// <summary>
    /// Upper bound for SpinUntil in both Reply helpers, so a search that never yields a move fails
    /// its assertion instead of hanging the run.
    /// </summary>
    static readonly TimeSpan Budget = TimeSpan.FromSeconds(30);

    /// <summary>
    /// Every square starts as a space and each pair overwrites one index; a repeated position keeps
    /// its last piece, and a position outside 0–63 throws IndexOutOfRangeException.
    /// </summary>
    static string Cells(params (int pos, char piece)[] pieces)
    {
        var cells = new string(' ', 64).ToCharArray();
        foreach (var p in pieces)
            cells[p.pos] = p.piece;
        return new string(cells);
    }

    // White to move; its man on 17 must take the black man on 26.
    static readonly string ForcedCapture = Cells((17, 'w'), (21, 'w'), (26, 'b'), (60, 'b'), (62, 'b'));

    // The opponent as TCBoardScript.Awake builds it from the brain of the chosen AI.
    static TCAIThread Opponent(Brain brain)
    {
        // EasyMode picks simple negamax with the basic evaluation over iterative negamax with the
        // open-path evaluation, and a Random above zero wraps that search in TCAIRandom; only the
        // last branch passes brain.FixDepth, while the other three pass false.
        if (brain.EasyMode) {
            if (brain.Random > 0)
                return new TCAIThread(new TCAIRandom(new TCSimpleNegamax(new TCBasicEval(), brain.Time, brain.Depth, brain.RandomTurn, true, false), brain.Random));
            return new TCAIThread(new TCSimpleNegamax(new TCBasicEval(), brain.Time, brain.Depth, brain.RandomTurn, true, false));
        }
        if (brain.Random > 0)
            return new TCAIThread(new TCAIRandom(new IterativeNegamax(new TCOpenPathEval(TCPositionScoreDB.GetDefaultPositionScore()), brain.Time, brain.Depth, brain.RandomTurn, true, false), brain.Random));
        return new TCAIThread(new IterativeNegamax(new TCOpenPathEval(TCPositionScoreDB.GetDefaultPositionScore()), brain.Time, brain.Depth, brain.RandomTurn, true, brain.FixDepth));
    }

    // Search, then poll GetResult as TCBoardScript.Update does each frame.
    static Move Reply(TCAIThread ai, Board board)
    {
        ai.Search(board);
        Move move = null;
        // The lambda assigns move as it polls, so once SpinUntil returns true, move holds the
        // engine's answer for the legality check below.
        Assert.True(SpinWait.SpinUntil(() => (move = ai.GetResult()) != null, Budget));
        Assert.Contains(board.GetAllMove(), m => m.Equals(move));
        return move;
    }

    [Theory]
    [InlineData(0)] // all moves random
    [InlineData(1)] // easy: simple negamax, basic evaluation
    [InlineData(2)] // iterative negamax, open-path evaluation
    public void OpponentOfEachBrainKindRepliesLegally(int ai)
    {
        var opponent = Opponent(AIDB.GetAI(ai).Brain);

        // The opening reply is only checked for legality; the same thread object then runs a
        // second search on the capture position.
        Reply(opponent, new Board());
        var capture = Reply(opponent, new Board(ForcedCapture, Board.WHITE));

        // From 17, jumping the man on 26 lands on 35 (17 + 9 + 9), and the resulting board must
        // have square 26 emptied.
        Assert.Equal(35, capture.Dst);
        Assert.Equal(Board.EMPTY, capture.BoardObj.GetTile(26));
    }

    [Fact]
    public void HintFindsAMoveAndTellsALoneKingDrawFromAWin()
    {
        int level = 2;
        // Built from level 2's time, depth and fixed-depth flag, with the random-turn argument set
        // to 0.
        var hint = new TCAIThread(new IterativeNegamax(new TCOpenPathEval(TCPositionScoreDB.GetDefaultPositionScore()), AIDB.GetTime(level), AIDB.GetDepth(level), 0, true, AIDB.GetFixDepth(level)));

        Reply(hint, new Board());
        // Black is to move in both positions: a lone king against a lone king must score short of
        // WIN either way, while a black king on 58 against a single white man on 51 must score at
        // least WIN.
        int draw = hint.FindBestScore(new Board(Cells((1, 'W'), (62, 'B')), Board.BLACK));
        int win = hint.FindBestScore(new Board(Cells((51, 'w'), (58, 'B')), Board.BLACK));

        Assert.True(Math.Abs(draw) < TCBaseNegamax.WIN);
        Assert.True(win >= TCBaseNegamax.WIN);
    }

    [Fact]
    public void EnginePlaysBothSidesToAFinishedGame()
    {
        // Brain 201 (tactic levels): iterative search with the open-path evaluation, fixed depth 4.
        var engine = Opponent(AIDB.GetBrain(201));
        var board = new Board();
        int kingPlies = 0;
        // Play stops after 1000 plies, when the side to move has no move, or once 32 king plies
        // pass without a capture.
        for (int ply = 0; ply < 1000 && board.GetAllMove().Count > 0 && kingPlies < 32; ply++)
        {
            var move = Reply(engine, board);
            // Fewer occupied squares after the move means a capture, which resets the count; a
            // king's quiet move adds one, and a man's quiet move resets it to 0.
            int before = board.GetTiles().Count(Board.IsOccupied);
            int after = move.BoardObj.GetTiles().Count(Board.IsOccupied);
            // TCGame.NextTurn counts king moves; a capture resets the count (TCBoardScript.UpdateMak); 32 is a draw.
            kingPlies = after < before ? 0 : Board.IsKing(board.GetTile(move.Src)) ? kingPlies + 1 : 0;
            board = move.BoardObj;
        }

        // The loop must end in a real finish: no moves left, or the 32-ply draw.
        Assert.True(board.GetAllMove().Count == 0 || kingPlies >= 32);
    }

    static ZENMEZOMove Reply(MHOAIThread ai, ZENMEZOBoard board)
    {
        ai.Search(board);
        ZENMEZOMove move = null;
        Assert.True(SpinWait.SpinUntil(() => (move = ai.GetResult()) != null, Budget));
        Assert.Contains(board.GetAllMove(), m => m.Equals(move));
        return move;
    }

    [Fact]
    public void ZenmezoSearchesReplyLegally()
    {
        // Called before any ZENMEZOBoard is built, as the ZENMEZO board test also does.
        ZENMEZOBoard.NewMappingSlot();
        // One simple search, one iterative search, and a simple search wrapped in MHOAIRandom with
        // 100.
        var searches = new MHOISearch[] {
            new ZENMEZOSimpleNegamax(new ZENMEZOBasicEval(), 1, 2),
            new ZENMEZOIterativeNegamax(new ZENMEZOOpenPathEval(ZENMEZOPositionScoreDB.GetDefaultPositionScore()), 1, 4),
            new MHOAIRandom(new ZENMEZOSimpleNegamax(new ZENMEZOBasicEval(), 1, 2), 100),
        };
        foreach (var search in searches)
        {
            var bot = new MHOAIThread(search);
            Reply(bot, new ZENMEZOBoard());
            // The checkers ForcedCapture string also loads into a ZENMEZOBoard with white to move,
            // and each search must land on 35.
            var capture = Reply(bot, new ZENMEZOBoard(ForcedCapture, ZENMEZOBoard.WHITE));
            Assert.Equal(35, capture.Dst);
        }
    }
}
