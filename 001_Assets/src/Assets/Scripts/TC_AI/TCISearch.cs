/*
 * Contract for picking a Move to play from a root Board.
 */
namespace checker
{
	public interface TCISearch
	{
		Move Search(Board root);
	}
}
