/*
 * Scores a board as one signed integer. A positive score favours the side whose tiles have codes 1
 * and 5, and a negative score favours codes 2 and 6. CalculateScore first sums material with a
 * per-square bonus taken from the array set at construction or through SetPositionPoint. It then
 * adds open-path bonuses for code 1 and code 2 tiles on fixed squares, and finally a large swing
 * when one side has no tiles left.
 */
namespace checker {
	public class ZENMEZOOpenPathEval	: MHOIEval {
		/// <summary>
		/// OPEN_PATH_1 rewards a tile on the nearer checked row (squares 8 to 14, or 49 to 55), and
		/// OPEN_PATH_2 rewards one a row further out (17 to 23, or 40 to 46).
		/// </summary>
		private const int			OPEN_PATH_1 = 80;
		private const int			OPEN_PATH_2 = 55;

		/// <summary>
		/// For a 64-tile board this needs at least 32 entries, because both lookups index it by
		/// square / 2 and reach at most 31.
		/// </summary>
		private	int[]				_PositionPoint;

		public		ZENMEZOOpenPathEval(int[] ps) {
			SetPositionPoint(ps);
		}

		public		void			SetPositionPoint(int[] ps) {
			_PositionPoint		= ps;
		}

		public		int				CalculateScore(ZENMEZOBoard b) {
			var tiles		= b.GetTiles();

			int score		= 0;

			int white_ck	= 0;
			int black_ck	= 0;

			for (int i = 0; i < tiles.Length; ++i) {
				switch (tiles[i]) {
				case 1:
					// Code 1 reads the table mirrored: square i uses entry (63 - i) / 2, while
					// code 2 uses i / 2, so mirrored squares score alike. A code 1 tile on 8 and a
					// code 2 tile on 55 both read entry 27.
					score	+= 1000 + _PositionPoint[(63 - i) / 2];
					++white_ck;
					break;
				case 5:
					score	+= 1900;
					++white_ck;
					break;
				case 2:
					score	-= 1000 + _PositionPoint[i / 2];
					++black_ck;
					break;
				case 6:
					score	-= 1900;
					++black_ck;
					break;
				}
			}

			int op_white	= 0;

			// Each check tests a code 1 tile against the row 0 squares listed beside it, and adds
			// the bonus when at least one of them is not IsWhite.
			if (tiles[8] == 1 && !ZENMEZOBoard.IsWhite(tiles[1])) {
				score		+= OPEN_PATH_1;
			}
			if (tiles[10] == 1) {
				if (!ZENMEZOBoard.IsWhite(tiles[1]) || !ZENMEZOBoard.IsWhite(tiles[3])) {
					score	+= OPEN_PATH_1;
				}
			}
			if (tiles[12] == 1) {
				if (!ZENMEZOBoard.IsWhite(tiles[3]) || !ZENMEZOBoard.IsWhite(tiles[5])) {
					score	+= OPEN_PATH_1;
				}
			}
			if (tiles[14] == 1) {
				if (!ZENMEZOBoard.IsWhite(tiles[5]) || !ZENMEZOBoard.IsWhite(tiles[7])) {
					score	+= OPEN_PATH_1;
				}
			}

			if (tiles[17] == 1 && !ZENMEZOBoard.IsWhite(tiles[1])) {
				if (!ZENMEZOBoard.IsWhite(tiles[8])
				 || !ZENMEZOBoard.IsWhite(tiles[10]) && !ZENMEZOBoard.IsWhite(tiles[3])) {
					score	+= OPEN_PATH_2;
				}
			}
			if (tiles[19] == 1 && !ZENMEZOBoard.IsWhite(tiles[3])) {
				if (!ZENMEZOBoard.IsWhite(tiles[10]) && !ZENMEZOBoard.IsWhite(tiles[1])
				 || !ZENMEZOBoard.IsWhite(tiles[12]) && !ZENMEZOBoard.IsWhite(tiles[5])) {
					score	+= OPEN_PATH_2;
				}
			}
			if (tiles[21] == 1 && !ZENMEZOBoard.IsWhite(tiles[5])) {
				if (!ZENMEZOBoard.IsWhite(tiles[12]) && !ZENMEZOBoard.IsWhite(tiles[3])
				 || !ZENMEZOBoard.IsWhite(tiles[14]) && !ZENMEZOBoard.IsWhite(tiles[7])) {
					score	+= OPEN_PATH_2;
				}
			}
			if (tiles[23] == 1 && !ZENMEZOBoard.IsWhite(tiles[7])
			 && !ZENMEZOBoard.IsWhite(tiles[14]) && !ZENMEZOBoard.IsWhite(tiles[5])) {
				score		+= OPEN_PATH_2;
			}




			int op_black	= 0;

			// The same scheme applies to code 2 tiles, mirrored toward squares 56 to 62, using
			// IsBlack and subtracting.
			if (tiles[49] == 2 && !ZENMEZOBoard.IsBlack(tiles[56])) {
				score		-= OPEN_PATH_1;
			}
			if (tiles[51] == 2) {
				if (!ZENMEZOBoard.IsBlack(tiles[58]) || !ZENMEZOBoard.IsBlack(tiles[60])) {
					score	-= OPEN_PATH_1;
				}
			}
			if (tiles[53] == 2) {
				if (!ZENMEZOBoard.IsBlack(tiles[60]) || !ZENMEZOBoard.IsBlack(tiles[62])) {
					score	-= OPEN_PATH_1;
				}
			}
			if (tiles[55] == 2 && !ZENMEZOBoard.IsBlack(tiles[62])) {
				score		-= OPEN_PATH_1;
			}

			if (tiles[40] == 2 && !ZENMEZOBoard.IsBlack(tiles[56])
			 && !ZENMEZOBoard.IsBlack(tiles[49]) && !ZENMEZOBoard.IsBlack(tiles[58])) {
				score		-= OPEN_PATH_2;
			}
			if (tiles[42] == 2 && !ZENMEZOBoard.IsBlack(tiles[58])) {
				if (!ZENMEZOBoard.IsBlack(tiles[49]) && !ZENMEZOBoard.IsBlack(tiles[56])
				 || !ZENMEZOBoard.IsBlack(tiles[51]) && !ZENMEZOBoard.IsBlack(tiles[60])) {
					score	-= OPEN_PATH_2;
				}
			}
			if (tiles[44] == 2 && !ZENMEZOBoard.IsBlack(tiles[60])) {
				if (!ZENMEZOBoard.IsBlack(tiles[51]) && !ZENMEZOBoard.IsBlack(tiles[58])
				 || !ZENMEZOBoard.IsBlack(tiles[53]) && !ZENMEZOBoard.IsBlack(tiles[62])) {
					score	-= OPEN_PATH_2;
				}
			}
			if (tiles[46] == 2 && !ZENMEZOBoard.IsBlack(tiles[62])) {
				if (!ZENMEZOBoard.IsBlack(tiles[53]) && !ZENMEZOBoard.IsBlack(tiles[60])
				 || !ZENMEZOBoard.IsBlack(tiles[55])) {
					score	-= OPEN_PATH_2;
				}
			}

			score		+= op_white - op_black;

			if (b.GetColor() == 1) {
				if (op_white > 0) {
					score	+= 15;
				}
			} else if (op_black > 0) {
				score		-= 15;
			}

			// Losing every tile outweighs any material total. An empty board takes both terms, and
			// they cancel out.
			if (white_ck == 0)
				score		-= 100000;
			if (black_ck == 0)
				score		+= 100000;

			return			(score);
		}
	}
}
