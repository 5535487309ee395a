/*
 * A search wrapper: when TCRandom.NextInt(0, 100) is below _Random, a random move chosen by
 * preference replaces the wrapped search's move.
 */
using System.Collections.Generic;

using checker;

public class TCAIRandom : TCISearch
{
    private readonly int _Random;
    private readonly TCISearch _AI;

    public TCAIRandom(TCISearch ai, int random)
    {
        _AI = ai;
        _Random = random;
    }
    public Move Search(Board root)
    {
        var rand = TCRandom.NextInt(0, 100);
        if (rand < _Random)
        {
            return AiRandomSearch(root);
        }
        else
        {
            return _AI.Search(root);
        }
    }
    public static Move AiRandomSearch(Board root)
    {
        // Moves are sorted by the jumps on the board after the move. moveList1 takes moves where
        // that board has no jumps, and moveList2 takes moves where none of its jumps has a Middle
        // list.
        var allMoveList = root.GetAllMove();
        var moveList1 = new List<Move>();
        var moveList2 = new List<Move>();
        for (int i = 0; i < allMoveList.Count; ++i)
        {
            if (allMoveList[i].BoardObj.GetAllJump().Count == 0)
            {
                moveList1.Add(allMoveList[i]);
            }
            else
            {
                //不要选择杀棋
                moveList2.Add(allMoveList[i]);
                foreach (var move in allMoveList[i].BoardObj.GetAllJump())
                {
                    if (move.Middle != null)
                    {
                        //吃棋
                        moveList2.RemoveAt(moveList2.Count - 1);
                        break;
                    }
                }
            }
        }
        // Picks from moveList1 first, then from moveList2, and only then from all moves.
        if (moveList1.Count > 0)
        {
            var random = TCRandom.NextInt(0, moveList1.Count);
            return moveList1[random];
        }
        if (moveList2.Count > 0)
        {
            var random = TCRandom.NextInt(0, moveList2.Count);
            return moveList2[random];
        }
        var rand = TCRandom.NextInt(0, allMoveList.Count);
        return allMoveList[rand];
    }
};
