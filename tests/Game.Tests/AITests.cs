using System;
using System.Linq;
using System.Threading;
using checker;
using Xunit;

[Collection("Engine")]
public class AITests
{
    static readonly TimeSpan Budget = TimeSpan.FromSeconds(30);

    static string Cells(params (int pos, char piece)[] pieces)
    {
        var cells = new string(' ', 64).ToCharArray();
        foreach (var p in pieces)
            cells[p.pos] = p.piece;
        return new string(cells);
    }

    // White to move; its man on 17 must take the black man on 26.
    static readonly string ForcedCapture = Cells((17, 'w'), (21, 'w'), (26, 'b'), (60, 'b'), (62, 'b'));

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
        ZENMEZOBoard.NewMappingSlot();
        var searches = new MHOISearch[] {
            new ZENMEZOSimpleNegamax(new ZENMEZOBasicEval(), 1, 2),
            new ZENMEZOIterativeNegamax(new ZENMEZOOpenPathEval(ZENMEZOPositionScoreDB.GetDefaultPositionScore()), 1, 4),
            new MHOAIRandom(new ZENMEZOSimpleNegamax(new ZENMEZOBasicEval(), 1, 2), 100),
        };
        foreach (var search in searches)
        {
            var bot = new MHOAIThread(search);
            Reply(bot, new ZENMEZOBoard());
            var capture = Reply(bot, new ZENMEZOBoard(ForcedCapture, ZENMEZOBoard.WHITE));
            Assert.Equal(35, capture.Dst);
        }
    }
}
