/*
 * Picks a move, or a score, for a board by running negamax search with alpha-beta cutoffs and a
 * shared transposition table. The public entry points set a deadline, collect the root moves,
 * optionally shuffle them, and order them with ReorderMove. They then score each child position by
 * calling Negamax with the sign flipped. Negamax reads and writes nodeHash, checks the shared
 * timeout field on deep nodes, and at depth zero keeps following jumps before it evaluates. The
 * deadline and the table persist between calls, so searches reuse earlier results.
 */
using System;
using System.Collections.Generic;

namespace checker
{
    public class ZENMEZOBaseNegamax
    {
        /// <summary>
        /// Kept larger than any score the search can produce, so the starting values -INFINITE and
        /// -INFINITE - 1 lose to the first real child score.
        /// </summary>
        private const int INFINITE = 1000000000;
        /// <summary>
        /// Win/loss unit. Loss scores subtract WIN once per remaining ply, so bestScore &gt;= WIN
        /// means the search has reached a decided line.
        /// </summary>
        public const int WIN = 1000000;
        /// <summary>
        /// Table size is 2^20 slots. Positions share a slot by hash modulo this count, and each
        /// slot holds one entry that later writes overwrite.
        /// </summary>
        private const int TRANSPOSITION_COUNT = 1048576;

        private TranspositionEntry[] nodeHash;
        private int limit_ttl;
        private int limit_time;
        private bool random_position;
        /// <summary>
        /// Set by each public search method and read inside Negamax, so a search that runs past it
        /// gives up at its deeper nodes.
        /// </summary>
        private DateTime timeout;

        private bool limit_fix_ttl;

        private MHOIEval eval;

        /// <summary>
        /// The time is in seconds and ttl is the depth in plies. When random is set, root moves are
        /// shuffled so that equal-scored moves vary between games. fix_ttl turns off the endgame
        /// depth bonus.
        /// </summary>
        public ZENMEZOBaseNegamax(MHOIEval e, int time, int ttl, bool random = true, bool fix_ttl = false)
        {
            eval = e;
            limit_ttl = ttl;
            limit_time = time;
            random_position = random;
            limit_fix_ttl = fix_ttl;

            nodeHash = new TranspositionEntry[TRANSPOSITION_COUNT];
        }

        // 反復深化探索
        public ZENMEZOMove IterativeSearch(ZENMEZOBoard root)
        {
            DateTime now = DateTime.Now;
            timeout = now.AddSeconds(limit_time);
            List<ZENMEZOMove> mml = root.GetAllMove();
            // A forced move is returned without searching. An empty move list would throw at
            // mml[0], so callers must supply a position with at least one legal move.
            if (mml.Count == 1)
            {
                return mml[0];
            }

            if (random_position)
            {
                // シャッフル
                int n = mml.Count;
                // Swaps each slot n, from the end down to 1, with an index k drawn from
                // ZENMEZORandom.NextInt(n).
                while (--n >= 1)
                {
                    int k = ZENMEZORandom.NextInt(n);
                    ZENMEZOMove tmp = mml[n];
                    mml[n] = mml[k];
                    mml[k] = tmp;
                }
            }

            int ttl = limit_ttl;
            // Children are positions where the other side moves, so their perspective is the
            // negation of the root's. For example, with root color 1, a child evaluation of 50
            // returns 50 * -1 = -50, and negating it at the root gives 50.
            int color = -FromBoardColor(root.GetColor());

            if ((limit_fix_ttl == false) && (IsEnding(root)))
            {
                // With six or fewer occupied tiles, the search runs 20 plies deeper.
                ttl += 20;
            }

            ZENMEZOMove bestMove = mml[0];
            //深さのループ
            for (int n2 = 2; n2 <= ttl; n2 += 2)
            {
                ReorderMove(root, mml);

                int bestScore = -INFINITE - 1;
                int alpha = -INFINITE;
                ZENMEZOMove curBest = null;
                foreach (ZENMEZOMove move in mml)
                {
                    // Only alpha narrows at the root. Beta stays at +INFINITE, so every move gets
                    // a score but later moves are searched with a tighter window.
                    int score = -Negamax(move.BoardObj, n2, -INFINITE, -alpha, color);
                    if (score > bestScore)
                    {
                        bestScore = score;
                        curBest = move;
                    }
                    if (score > alpha)
                    {
                        alpha = score;
                    }
                }
                ZENMEZOMove tmp = curBest;

                now = DateTime.Now;
                // If the deadline passed during this pass, its result may come from cut-off
                // subtrees. Because bestMove already holds the previous pass's choice, that choice
                // is kept and this pass is discarded.
                if (now >= timeout)
                {
                    if (bestMove == null)
                    {
                        bestMove = tmp;
                    }
                    break;
                }

                bestMove = tmp;

                // 勝ち負け確定
                if (bestScore >= WIN)
                {
                    break;
                }
            }
            return bestMove;
        }

        // 浅い探索で最善手を探す
        public ZENMEZOMove SimpleSearch(ZENMEZOBoard root)
        {
            DateTime now = DateTime.Now;
            timeout = now.AddSeconds(limit_time);
            List<ZENMEZOMove> mml = root.GetAllMove();
            if (mml.Count == 1)
            {
                return mml[0];
            }

            if (random_position)
            {
                // シャッフル
                int n = mml.Count;
                while (--n >= 1)
                {
                    int k = ZENMEZORandom.NextInt(n);
                    ZENMEZOMove tmp = mml[n];
                    mml[n] = mml[k];
                    mml[k] = tmp;
                }
            }
            int ttl = limit_ttl;
            int color = -FromBoardColor(root.GetColor());
            int bestScore = -INFINITE - 1;
            int alpha = -INFINITE;
            ZENMEZOMove bestMove = mml[0];

            ReorderMove(root, mml);
            foreach (ZENMEZOMove move in mml)
            {
                int score = -Negamax(move.BoardObj, ttl, -INFINITE, -alpha, color);
                if (score > bestScore)
                {
                    bestScore = score;
                    bestMove = move;
                }
                if (score > alpha)
                {
                    alpha = score;
                }
            }
            return bestMove;
        }

        // スコアだけを返す
        public int FindBestScore(ZENMEZOBoard root, int ttl)
        {
            timeout = DateTime.Now.AddSeconds(limit_time);
            List<ZENMEZOMove> rmlist = root.GetAllMove();
            int color = -FromBoardColor(root.GetColor());
            int bestScore = -INFINITE - 1;
            int alpha = -INFINITE;

            ReorderMove(root, rmlist);
            foreach (ZENMEZOMove move in rmlist)
            {
                int score = -Negamax(move.BoardObj, ttl, -INFINITE, -alpha, color);
                if (score > bestScore)
                {
                    bestScore = score;
                }
                if (score > alpha)
                {
                    alpha = score;
                }
            }
            return bestScore;
        }

        // alphaカット、betaカット、置換表を使用
        private int Negamax(ZENMEZOBoard root, int ttl, int alpha, int beta, int color)
        {
            // Kept so the stored entry can tell a fail-low result, which is at or below the
            // starting alpha, from an exact one.
            int originAlpha = alpha;

            // 置換表から取得
            ulong hash = root.GetHashKey();
            int index = (int)(hash % TRANSPOSITION_COUNT);
            TranspositionEntry entry = nodeHash[index];
            // A stored result is used only when it came from a search at least as deep as this
            // one. The full hash comparison rejects other positions that share the slot.
            if (entry != null && entry.hash == hash && entry.ttl >= ttl)
            {
                switch (entry.type)
                {
                    case EntryType.EXACT:
                        return entry.value;
                    case EntryType.LOWER:
                        if (entry.value > alpha)
                        {
                            alpha = entry.value;
                        }
                        break;
                    case EntryType.UPPER:
                        if (entry.value < beta)
                        {
                            beta = entry.value;
                        }
                        break;
                }
                // A bound that closes the window proves a cutoff, so the stored value is returned
                // without searching.
                if (alpha >= beta)
                {
                    return entry.value;
                }
            }

            // At depth zero, jumps are still followed at depth zero until none remain, so a
            // position is never evaluated in the middle of a capture sequence. Quiet moves are not
            // searched here.
            if (ttl == 0)
            {
                List<ZENMEZOMove> rmlist2 = root.GetAllJump();
                if (rmlist2.Count > 0)
                {
                    int best = -INFINITE;
                    foreach (ZENMEZOMove move in rmlist2)
                    {
                        int score = -Negamax(move.BoardObj, 0, -beta, -alpha, -color);
                        if (score > best)
                        {
                            best = score;
                        }
                        if (score > alpha)
                        {
                            alpha = score;
                        }
                        if (alpha >= beta)
                        {
                            break;
                        }
                    }
                    return best;
                }
                else
                {
                    // The evaluator's score is multiplied by color so that it is seen from the
                    // side to move at this node.
                    return eval.CalculateScore(root) * color;
                }
            }

            List<ZENMEZOMove> rmlist = root.GetAllMove();
            // 負け
            if (rmlist.Count == 0)
            {
                // The side to move has no moves. More remaining depth means the loss comes sooner
                // and costs more: with ttl 3 the penalty is 3,000,000, while with ttl 1 it is
                // 1,000,000.
                return (eval.CalculateScore(root) * color) - (WIN * ttl);
            }

            // Shallow nodes skip ordering, because it costs a jump search and an evaluation per
            // move.
            if (ttl >= 4)
            {
                ReorderMove(root, rmlist);
            }
            int bestScore = -INFINITE;
            ZENMEZOMove bestMove = null;
            foreach (ZENMEZOMove move in rmlist)
            {
                int score = -Negamax(move.BoardObj, ttl - 1, -beta, -alpha, -color);
                if (score > bestScore)
                {
                    // The child board is dropped from the move before the move is kept as
                    // bestMove, so a table entry holds the move but not its board.
                    move.BoardObj = null;
                    bestScore = score;
                    bestMove = move;
                }
                if (score > alpha)
                {
                    alpha = score;
                }
                if (alpha >= beta)
                {
                    break;
                }
                // The clock is read only at nodes of depth 6 or more. Returning here skips the
                // table write, so partial results are never stored.
                if (ttl >= 6)
                {
                    DateTime now = DateTime.Now;
                    if (now >= timeout)
                    {
                        return bestScore;
                    }
                }
            }

            // Only nodes of depth 4 or more are stored, and the entry replaces whatever occupied
            // the slot.
            if (ttl >= 4)
            {
                // 置換表に書き込む
                if (entry == null)
                {
                    entry = new TranspositionEntry();
                }
                entry.hash = hash;
                entry.value = bestScore;
                entry.best_move = bestMove;
                entry.ttl = ttl;
                // A score at or below the original alpha is only an upper bound, and one at or
                // above beta is only a lower bound. Anything between them is exact.
                if (bestScore <= originAlpha)
                {
                    entry.type = EntryType.UPPER;
                }
                else if (bestScore >= beta)
                {
                    entry.type = EntryType.LOWER;
                }
                else
                {
                    entry.type = EntryType.EXACT;
                }
                nodeHash[index] = entry;
            }

            return bestScore;
        }

        #region Utility

        /// <summary>
        /// Counts tiles equal to 2 among the first 16 indexes plus tiles equal to 1 among the last
        /// 16, and reports true when the total exceeds 10.
        /// </summary>
        private static bool IsOpening(ZENMEZOBoard b)
        {
            byte[] t = b.GetTiles();
            int wp_count = 0;
            for (int i = 0; i < 16; i++)
            {
                if (t[i] == 2)
                {
                    wp_count++;
                }
                if (t[63 - i] == 1)
                {
                    wp_count++;
                }
            }
            return (wp_count > 10);
        }

        /// <summary>
        /// Counts occupied tiles on the whole board. Six or fewer counts as an ending.
        /// </summary>
        private static bool IsEnding(ZENMEZOBoard b)
        {
            byte[] t = b.GetTiles();
            int wp_count = 0;
            for (int i = 0; i < t.Length; i++)
            {
                if (ZENMEZOBoard.IsOccupied(t[i]))
                {
                    wp_count++;
                }
            }
            return (wp_count <= 6);
        }

        /// <summary>
        /// Gives each move a heuristic score, raises the score of the table's best move for this
        /// position, and sorts the list in place from highest to lowest.
        /// </summary>
        private void ReorderMove(ZENMEZOBoard root, List<ZENMEZOMove> ml)
        {
            bool cal_score_flag = false;
            int score = 0;
            int color = 0;

            foreach (ZENMEZOMove move in ml)
            {
                int s = 0;
                // 駒が取れるまたはキングレース確定か
                byte src2 = root.GetTile(move.Src);
                byte dst2 = move.BoardObj.GetTile(move.Dst);
                // The piece byte at the destination after the move differs from the byte at the
                // source before it, which adds 100.
                if (src2 != dst2)
                {
                    s += 100;
                }
                // 即キングレース確定か
                if (!( ZENMEZOBoard.IsKing(dst2)))
                {
                    s += 10;
                }

                // 指した後ジャンプがないか
                List<ZENMEZOMove> rmlist2 = move.BoardObj.GetAllJump();
                // The opponent can jump after this move. The root evaluation and color are
                // computed at most once per call, and only when some move needs them.
                if (rmlist2.Count > 0)
                {
                    if (!cal_score_flag)
                    {
                        cal_score_flag = true;
                        score = eval.CalculateScore(root);
                        color = root.GetColor();
                    }

                    bool ok = false;
                    // For color 1, the move loses 80 if some jump line ends below the root score.
                    // For the other color, it loses 80 if some line ends above it. Otherwise the
                    // move gains 80. A plain non-king move whose piece byte changed and that
                    // allows no jumps scores 100 + 10 = 110.
                    if (color == 1)
                    {
                        ok = !AllJumpNotScoreLessThan(rmlist2, score);
                    }
                    else
                    {
                        ok = !AllJumpNotScoreMoreThan(rmlist2, score);
                    }

                    if( ok )
                    {
                        s -= 80;
                    }
                    else
                    {
                        s += 80;
                    }
                }

                move.Score = s;
            }

            // 最も良い手のスコアを 高くする
            ulong hash = root.GetHashKey();
            int index = (int)(hash % TRANSPOSITION_COUNT);
            TranspositionEntry entry = nodeHash[index];
            if (entry != null && entry.hash == hash && entry.best_move != null)
            {
                foreach (ZENMEZOMove move in ml)
                {
                    if (move.Equals(entry.best_move))
                    {
                        switch (entry.type)
                        {
                            case EntryType.EXACT:
                                // An exact stored best move gets 1000 so it sorts ahead of every
                                // heuristic score. Bounded entries only add 2 or 1 to break ties.
                                move.Score += 1000;
                                break;
                            case EntryType.UPPER:
                                move.Score += 2;
                                break;
                            default:
                                move.Score += 1;
                                break;
                        }
                        break;
                    }
                }
            }

            // Subtracting x from y gives descending order. Scores stay small, so the subtraction
            // cannot overflow.
            ml.Sort( delegate(ZENMEZOMove x, ZENMEZOMove y) {
                return y.Score - x.Score;
            });
        }

        /// <summary>
        /// Follows every jump chain to a position with no further jumps. It returns false as soon
        /// as any such leaf evaluates above score, and true for an empty list or when all leaves
        /// are at or below it.
        /// </summary>
        private bool AllJumpNotScoreMoreThan(List<ZENMEZOMove> ml, int score)
        {
            foreach (ZENMEZOMove move in ml)
            {
                ZENMEZOBoard b = move.BoardObj;
                List<ZENMEZOMove> rmlist2 = b.GetAllJump();
                if (rmlist2.Count == 0)
                {
                    if (eval.CalculateScore(b) > score)
                    {
                        return false;
                    }
                    continue;
                }
                if (!AllJumpNotScoreMoreThan(rmlist2, score))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Mirror of AllJumpNotScoreMoreThan. It returns false as soon as any chain-ending position
        /// evaluates below score.
        /// </summary>
        private bool AllJumpNotScoreLessThan(List<ZENMEZOMove> ml, int score)
        {
            foreach (ZENMEZOMove move in ml)
            {
                ZENMEZOBoard b = move.BoardObj;
                List<ZENMEZOMove> rmlist2 = b.GetAllJump();
                if (rmlist2.Count == 0)
                {
                    if (eval.CalculateScore(b) < score)
                    {
                        return false;
                    }
                    continue;
                }
                if (!AllJumpNotScoreLessThan(rmlist2, score))
                {
                    return false;
                }
            }
            return true;
        }

        private static int ToBoardColor(int color)
        {
            // Maps the negamax sign back to a board color: a negative sign gives 2, and anything
            // else gives 1.
            return (color < 0) ? 2 : 1;
        }

        private static int FromBoardColor(int color)
        {
            // Board color 1 maps to +1 and any other value to -1, which is the sign applied to the
            // evaluator's score.
            return (color == 1) ? 1 : -1;
        }

        #endregion

        #region Internal Classes

        private enum EntryType
        {
            EXACT,
            LOWER,
            UPPER
        }

        /// <summary>
        /// One table slot. ttl is the depth the value was searched to, type says whether value is
        /// exact or a bound, and best_move feeds move ordering.
        /// </summary>
        private class TranspositionEntry
        {
            public ulong hash;
            public int ttl;
            public EntryType type;
            public int value;
            public ZENMEZOMove best_move;
        }

        #endregion
    }
}
