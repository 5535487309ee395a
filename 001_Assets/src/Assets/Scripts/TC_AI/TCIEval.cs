/*
 * Contract for scoring a Board as a single integer.
 */
namespace checker
{
	public interface TCIEval
	{
		int CalculateScore(Board b);
	}
}
