/*
 * Scores a board by tile values: each tile 1 or 5 adds 1000 or 1900, and each tile 2 or 6
 * subtracts the same amounts. A side whose tiles are all gone moves the total by 100000.
 */
namespace checker
{
    public class ZENMEZOBasicEval : MHOIEval
    {
        public ZENMEZOBasicEval()
        {
        }

        public int CalculateScore(ZENMEZOBoard b)
        {
            byte[] t = b.GetTiles();
            int score = 0;
            int wmcs = 0;
            int bmcs = 0;
            // 駒の数を数える
            for (int i = 0; i < t.Length; i++)
            {
                switch (t[i])
                {
                    case 1:
                        score += 1000;
                        wmcs++;
                        break;
                    case 5:
                        score += 1900;
                        wmcs++;
                        break;
                    case 2:
                        score -= 1000;
                        bmcs++;
                        break;
                    case 6:
                        score -= 1900;
                        bmcs++;
                        break;
                }
            }
            // This 100000 term outweighs any tile sum. Two tile 1s and one tile 6 give 100, but
            // with no tile 1 or 5 left the result is at most -100000. A board with neither side's
            // tiles gets both terms and returns 0.
            if (wmcs == 0)
            {
                score -= 100000;
            }
            if (bmcs == 0)
            {
                score += 100000;
            }
            return score;
        }
    }
}
