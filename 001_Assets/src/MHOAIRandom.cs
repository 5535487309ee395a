/*
 * Lets the wrapped MHOISearch choose the move, except on calls where a draw from
 * ZENMEZORandom.NextInt(0, 100) falls below _Random, when a move is picked at random instead. The
 * random pick ranks moves by the board each one leaves: first moves after which no jump is
 * available, then moves whose follow-up jumps have no Middle piece, and only if both groups are
 * empty any legal move.
 */
using System.Collections.Generic;

using checker;

public class MHOAIRandom : MHOISearch
{
    private readonly int _Random;
    private readonly MHOISearch _AI;

    public MHOAIRandom(MHOISearch ai, int random)
    {
        _AI = ai;
        _Random = random;
    }
    public ZENMEZOMove Search(ZENMEZOBoard root)
    {
        // A draw below _Random takes the random path, so a larger _Random makes random play more
        // likely.
        var rand = ZENMEZORandom.NextInt(0, 100);
        if (rand < _Random)
        {
            return AiRandomSearch(root);
        }
        else
        {
            return _AI.Search(root);
        }
    }
    public static ZENMEZOMove AiRandomSearch(ZENMEZOBoard root)
    {
        var allMoveList = root.GetAllMove();
        var moveList1 = new List<ZENMEZOMove>();
        var moveList2 = new List<ZENMEZOMove>();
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
                // The move is added first and taken back out as soon as one follow-up jump has a
                // Middle, so it stays only when none do.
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
        if (moveList1.Count > 0)
        {
            var random = ZENMEZORandom.NextInt(0, moveList1.Count);
            return moveList1[random];
        }
        if (moveList2.Count > 0)
        {
            var random = ZENMEZORandom.NextInt(0, moveList2.Count);
            return moveList2[random];
        }
        var rand = ZENMEZORandom.NextInt(0, allMoveList.Count);
        return allMoveList[rand];
    }
};
