/*
 * Evaluator contract: CalculateScore turns a ZENMEZOBoard into an integer score.
 */
namespace checker
{
    public interface MHOIEval
    {
        int CalculateScore(ZENMEZOBoard b);
    }
}
