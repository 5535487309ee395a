/*
 * Checks Board move generation on hand-built positions: the opening moves, forced single and
 * multi-jump captures, crowning, and men never capturing backwards. It also checks the ZENMEZO
 * history code for each branch of a multi-jump, and that every tactic entry loads, has a move and
 * survives a Save/Load round trip. Squares run 0–63, so a square's row is pos / 8.
 */
using System.Collections.Generic;
using System.Linq;
using checker;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class BoardTests
{
    // Builds a board from (square, piece) pairs, pieces written as Board.Save writes them.
    static Board Position(int color, params (int pos, char piece)[] pieces)
    {
        // Same construction as Cells in the AI tests: unspecified squares stay spaces.
        var cells = new string(' ', 64).ToCharArray();
        foreach (var p in pieces)
            cells[p.pos] = p.piece;
        return new Board(new string(cells), color);
    }

    [Fact]
    public void OpeningOffersSevenForwardMovesToBlack()
    {
        // The new board has black to move: seven quiet moves, all from row 6 to row 5 with Middle
        // null, each handing the turn to white.
        var moves = new Board().GetAllMove();

        Assert.Equal(7, moves.Count);
        Assert.All(moves, m => Assert.True(m.Dst / 8 == 5 && m.Src / 8 == 6 && m.Middle == null));
        Assert.All(moves, m => Assert.Equal(Board.WHITE, m.BoardObj.GetColor()));
    }

    [Fact]
    public void CaptureIsForcedAndRemovesThePiece()
    {
        // Black on 42 jumps white on 33 to land on 24 (42 − 9 − 9); black on 46 has only quiet
        // moves, so the single result shows that the capture is forced.
        var board = Position(Board.BLACK, (42, 'b'), (46, 'b'), (33, 'w'), (10, 'w'));

        var moves = board.GetAllMove();

        var jump = Assert.Single(moves);
        Assert.Equal(42, jump.Src);
        Assert.Equal(24, jump.Dst);
        Assert.Equal(Board.EMPTY, jump.BoardObj.GetTile(33));
        Assert.True(board.CanJump());
    }

    [Fact]
    public void ManDoesNotCaptureBackwards()
    {
        // White on 35 sits behind black on 26, and a jump there would land on 44, so every move
        // returned must lower the square number.
        var board = Position(Board.BLACK, (26, 'b'), (35, 'w'), (10, 'w'));

        Assert.False(board.CanJump());
        Assert.All(board.GetAllMove(), m => Assert.True(m.Dst < m.Src));
    }

    [Fact]
    public void ManReachingTheLastRowIsCrowned()
    {
        // 10 − 9 = 1 and 10 − 7 = 3 both reach row 0, and both results must hold a black king.
        var board = Position(Board.BLACK, (10, 'b'), (62, 'w'));

        var moves = board.GetAllMove();

        Assert.Equal(new[] { 1, 3 }, moves.Select(m => m.Dst).OrderBy(d => d));
        Assert.All(moves, m => Assert.Equal(Board.BLACK_KING, m.BoardObj.GetTile(m.Dst)));
    }

    [Fact]
    public void MultiJumpTakesBothPiecesInOneMoveAndStepsOneAtATime()
    {
        // 58 jumps 49 to land on 40, then jumps 33 to land on 26; Middle records 40, while
        // GetJump(58, true) yields only that first step, with black still to move.
        var board = Position(Board.BLACK, (58, 'b'), (49, 'w'), (33, 'w'), (5, 'w'));

        var move = Assert.Single(board.GetAllMove());
        Assert.Equal(58, move.Src);
        Assert.Equal(26, move.Dst);
        Assert.Equal(new List<int> { 40 }, move.Middle);
        Assert.Equal(Board.EMPTY, move.BoardObj.GetTile(49));
        Assert.Equal(Board.EMPTY, move.BoardObj.GetTile(33));
        Assert.Equal(Board.WHITE, move.BoardObj.GetColor());

        var step = Assert.Single(board.GetJump(58, true));
        Assert.Equal(40, step.Dst);
        Assert.Equal(Board.BLACK, step.BoardObj.GetColor());
    }

    [Fact]
    public void EachBranchOfAZenmezoMultiJumpKeepsItsOwnHistoryLine()
    {
        ZENMEZOBoard.NewMappingSlot();
        // One black man on 60 and three white men set up a jump that branches after its first
        // capture; ordered by destination, each branch must end with its own history code.
        var cells = new string(' ', 64).ToCharArray();
        cells[60] = 'b';
        cells[51] = cells[33] = cells[35] = 'w';
        var board = new ZENMEZOBoard(new string(cells), ZENMEZOBoard.BLACK);

        var lines = board.GetAllMove().OrderBy(m => m.Dst).Select(m => m.BoardObj.GetHistoryCode().Last().GetCodeText());

        Assert.Equal(new[] { "31x13", "31x15" }, lines);
    }

    [Fact]
    public void EveryTacticLevelLoadsIntoAPlayableBoard()
    {
        // PlayerPrefs is cleared before and after, since TacticDifficulty is set to each set's key
        // before that set's entries are loaded.
        PlayerPrefs.DeleteAll();
        var sets = new Dictionary<string, List<TCTacticEntry>> {
            { "beginner", TCTacticDB._DBBeginner },
            { "advanced", TCTacticDB._DBAdvanced },
            { "expert", TCTacticDB._DBExpert },
        };
        int count = 0;
        foreach (var set in sets)
        {
            PlayerPrefs.SetString("TacticDifficulty", set.Key);
            foreach (var entry in set.Value)
            {
                var board = Board.Load(TCTacticDB.GetBoardPattern(entry.ID));
                Assert.NotNull(board);
                Assert.NotEmpty(board.GetAllMove());
                Assert.True(board.Equals(Board.Load(board.Save())));
                count++;
            }
        }
        // Across the three sets there must be 96 entries in all.
        Assert.Equal(96, count);
        PlayerPrefs.DeleteAll();
    }
}
