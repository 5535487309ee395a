/*
 * Scores a board as white minus black, so a positive result favors white. Each white stone adds
 * 1000 plus a position-table value, and each white queen adds 1900; black pieces subtract the same
 * amounts. White stones on rows 1 and 2 whose forward diagonals toward row 0 are not
 * white-occupied earn extra points, as do black stones on rows 6 and 5 facing row 7. A side with
 * no pieces swings the score by 100000.
 */
using UnityEngine;

namespace checker
{
	public class TCOpenPathEval : TCIEval
	{
		/// <summary>
		/// Bonus for a stone one row from its goal edge with a free diagonal (80), and for one two
		/// rows away with a free two-step route (55).
		/// </summary>
		const int OPEN_PATH_1 = 80;
		const int OPEN_PATH_2 = 55; 

		/// <summary>
		/// Indexed by square / 2, so it needs at least 32 entries, because square 63 uses index 31.
		/// </summary>
		int[] _PositionPoint;

		public TCOpenPathEval(int[] ps)
		{
			SetPositionPoint (ps);
		}

		public void SetPositionPoint (int[] ps)
		{
			_PositionPoint = ps;
		}

		public int CalculateScore (Board b) 
		{
			byte[] blocks = b.GetTiles(); 
			int white_evalscore = 0;

			int white_count = 0;
			int black_count = 0;

			//calculate core all stone

			for (int i = 0; i < blocks.Length; i++) 
			{
				switch (blocks [i]) 
				{
					// White reads the table mirrored through (63 - i) / 2, so both colors share
					// one table: a white stone on square 8 uses index 27, the same as a black
					// stone on square 55.
					case Board.WHITE_STONE: 
						{
							//reverse position index from white point
							white_evalscore += 1000 + _PositionPoint [(63 - i) / 2];
							white_count++;
						} 
					break;
					case Board.WHITE_QUEEN: 
						{
							white_evalscore += 1900;
							white_count++;
						} 
					break;
					case Board.BLACK_STONE: 
						{
						white_evalscore -= 1000 + _PositionPoint [i / 2];
							black_count++;
						} 
					break;
					case Board.BLACK_QUEEN: 
						{
						white_evalscore -= 1900;
							black_count++;
						} 
					break;
				}
			}

			//calculate score

			int white_waypoint = 0, black_waypoint = 0;

			// Square 8 sits on the left edge, so its only forward diagonal is square 1. Squares
			// 10, 12 and 14 have two diagonals, and they earn the bonus if either one is not
			// white.
			if (blocks [8] == Board.WHITE_STONE && !Board.IsWhite (blocks [1])) 
			{
				white_evalscore += OPEN_PATH_1;
			}
				
			if (blocks [10] == Board.WHITE_STONE) 
			{
				if (!Board.IsWhite (blocks [1]) || !Board.IsWhite (blocks [3])) 
				{
					white_evalscore += OPEN_PATH_1;
				}
			}
				
			if (blocks [12] == Board.WHITE_STONE) 
			{
				if (!Board.IsWhite (blocks [3]) || !Board.IsWhite (blocks [5])) 
				{
					white_evalscore += OPEN_PATH_1;
				}
			}

			if (blocks [14] == Board.WHITE_STONE) 
			{
				if (!Board.IsWhite (blocks [5]) || !Board.IsWhite (blocks [7])) 
				{
					white_evalscore += OPEN_PATH_1;
				}
			}

			//2 space open path
			if (blocks [17] == Board.WHITE_STONE && !Board.IsWhite (blocks [1])) 
			{
				// Square 17 already needs square 1 free of white; here it also needs square 8
				// free, or both 10 and 3.
				if (!Board.IsWhite (blocks [8]) || (!Board.IsWhite (blocks [10]) && !Board.IsWhite (blocks [3]))) {
					white_evalscore += OPEN_PATH_2;
				}
			}

			if (blocks [19] == Board.WHITE_STONE && !Board.IsWhite (blocks [3])) 
			{
				if ((!Board.IsWhite (blocks [10]) && !Board.IsWhite (blocks [1])) || (!Board.IsWhite (blocks [12]) && !Board.IsWhite (blocks [5]))) {
					white_evalscore += OPEN_PATH_2;
				} 
			}

			if (blocks [21] == Board.WHITE_STONE && !Board.IsWhite (blocks [5])) 
			{
				if ((!Board.IsWhite (blocks [12]) && !Board.IsWhite (blocks [3])) || (!Board.IsWhite (blocks [14]) && !Board.IsWhite (blocks [7]))) {
					white_evalscore += OPEN_PATH_2;
				}
			}

			// Square 23 is on the right edge, so it needs 7, 14 and 5 all free of white.
			if (blocks [23] == Board.WHITE_STONE && !Board.IsWhite (blocks [7]) && !Board.IsWhite (blocks [14]) && !Board.IsWhite (blocks [5])) 
			{
				white_evalscore += OPEN_PATH_2;
			}

			//black 1 space open path
			if (blocks [49] == Board.BLACK_STONE && !Board.IsBlack (blocks [56])) 
			{
				// The black checks mirror the white ones on rows 6 and 5 against row 7,
				// subtracting 80 and 55.
				white_evalscore -= OPEN_PATH_1;
			}

			if (blocks [51] == Board.BLACK_STONE) 
			{
				if (!Board.IsBlack (blocks [58]) || !Board.IsBlack (blocks [60])) 
				{
					white_evalscore -= OPEN_PATH_1;
				}
			}

			if (blocks [53] == Board.BLACK_STONE) 
			{
				if (!Board.IsBlack (blocks [60]) || !Board.IsBlack (blocks [62])) 
				{
					white_evalscore -= OPEN_PATH_1;
				}
			}

			if (blocks [55] == Board.BLACK_STONE && !Board.IsBlack (blocks [62])) 
			{
				white_evalscore -= OPEN_PATH_1;
			}

			//black 2 space open path
			if (blocks [40] == Board.BLACK_STONE && !Board.IsBlack (blocks [56]) && !Board.IsBlack (blocks [49]) && !Board.IsBlack (blocks [58])) 
			{
				white_evalscore -= OPEN_PATH_2;
			}

			if (blocks [42] == Board.BLACK_STONE && !Board.IsBlack (blocks [58])) 
			{
				if ((!Board.IsBlack (blocks [49]) && !Board.IsBlack (blocks [56])) || (!Board.IsBlack (blocks [51]) && !Board.IsBlack (blocks [60]))) {
					white_evalscore -= OPEN_PATH_2;
				}
			}

			if (blocks [44] == Board.BLACK_STONE && !Board.IsBlack (blocks [60])) 
			{
				if ((!Board.IsBlack (blocks [51]) && !Board.IsBlack (blocks [58])) || (!Board.IsBlack (blocks [53]) && !Board.IsBlack (blocks [62]))) {
					white_evalscore -= OPEN_PATH_2;
				}
			}

			if (blocks [46] == Board.BLACK_STONE && !Board.IsBlack (blocks [62])) 
			{
				if ((!Board.IsBlack (blocks [53]) && !Board.IsBlack (blocks [60])) || !Board.IsBlack (blocks [55])) {
					white_evalscore -= OPEN_PATH_2;
				}
			}

			white_evalscore += white_waypoint - black_waypoint;

			if (b.GetColor () == 1) 
			{
				if (white_waypoint > 0) {
					white_evalscore += 15;
				}
			} 
			else if (black_waypoint > 0) 
			{
				white_evalscore -= 15;
			}

			// A lone white queen against no black pieces scores 1900 + 100000 = 101900.
			if (white_count == 0) {
				white_evalscore -= 100000;
			}

			if (black_count == 0) {
				white_evalscore += 100000;
			}

			return white_evalscore;
		}
	}
}
