namespace checker
{
	/**
	 * Model that gives a score value for a specific board. Represents a Checkers object that
	 * can determine the worth of a certain state. Used for AI decision tree.
	 */
	public class TCBasicEval : TCIEval
	{
		private const int BLUE_NORMAL_VALUE = 1000;
		private const int BLUE_KING_VALUE = 1900;
		private const int RED_NORMAL_VALUE = -1000;
		private const int RED_KING_VALUE = -1900;
		private const int OPPONENT_WIN = 100000;

		public TCBasicEval ()
		{
		}

		public int CalculateScore(Board b) {
			byte[] tiles = b.GetTiles ();
			int score = 0;
			int blue = 0;
			int red = 0;
			for (int i = 0; i < tiles.Length; i++) {
				switch (tiles [i]) {
				case Board.BLUE_NORMAL:
					score += BLUE_NORMAL_VALUE;
					blue++;
					break;
				case Board.BLUE_KING:
					score += BLUE_KING_VALUE;
					blue++;
					break;
				case Board.RED_NORMAL:
					score += RED_NORMAL_VALUE;
					red++;
					break;
				case Board.RED_KING:
					score += RED_KING_VALUE;
					red++;
					break;
				}
			}
			if (blue == 0) {
				score -= OPPONENT_WIN;
			}
			if (red == 0) {
				score += OPPONENT_WIN;
			}
			return score;
		}
	}
}
