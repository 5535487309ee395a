/*
 * Chooses a checkers move with alpha-beta negamax search over Board positions, scoring leaves with
 * a TCIEval and caching interior results in a fixed-size transposition table. IterativeSearch
 * deepens two plies at a time until a time limit or a winning score, SimpleSearch searches once at
 * the configured depth, and FindBestScore returns only the best root score. Each orders root moves
 * with ReorderMove, then calls Negamax on every child board, which keeps following jumps once
 * depth reaches zero. The table is never cleared, so later searches reuse entries, and each public
 * search resets the shared timeout field first.
 */
using System;
using System.Collections.Generic;

namespace checker {
	/**
	 * Search strategy using Negamax algorithm to find the best move.
	*/
	public class TCBaseNegamax {
		private const int INFINITE = 1000000000;
		/// <summary>
		/// Loss penalty per remaining ply: a side with no moves scores its evaluation minus
		/// WIN*ttl, so with 3 plies left it gets eval - 3000000, and quicker losses weigh more.
		/// </summary>
		public const int WIN = 1000000;
		/// <summary>
		/// Table slot count (2^20); a position goes to slot key % TRANSPOSITION_COUNT, and
		/// different keys sharing a slot overwrite each other.
		/// </summary>
		private const int TRANSPOSITION_COUNT = 1048576; // 2^18 * 4
		private TranspositionEntry[] nodeHash;
		/// <summary>
		/// Depth in plies for SimpleSearch, and the deepest IterativeSearch goes, plus 20 in
		/// endings unless limit_fix_ttl is set.
		/// </summary>
		private int limit_ttl;
		/// <summary>
		/// Seconds allowed per search, turned into the timeout deadline when a public search
		/// starts.
		/// </summary>
		private int limit_time;
		private bool random_position;
		private DateTime timeout;
		private bool limit_fix_ttl;
		private TCIEval eval;

		public TCBaseNegamax(TCIEval e, int time, int ttl,
		                     bool random = true, bool fix_ttl = false) {
			this.eval = e;
			this.limit_ttl = ttl;
			this.limit_time = time;
			this.random_position = random;
			this.limit_fix_ttl = fix_ttl;
			this.nodeHash = new TranspositionEntry[TRANSPOSITION_COUNT];
		}

		public Move IterativeSearch(Board root) {
			DateTime time = DateTime.Now;
			timeout = time.AddSeconds (limit_time);
			List<Move> ml = root.GetAllMove();
			if (ml.Count == 1) {
				return ml [0];
			}

			// Shuffling before ReorderMove's sort can change which of several equally ordered
			// moves is tried first, and a strict > keeps the first of equal scores.
			if (random_position) {
				int n = ml.Count;
				while (--n >= 1) {
					int k = TCRandom.NextInt(n);
					Move tmp = ml[n];
					ml[n] = ml[k];
					ml[k] = tmp;
				}
			}

			int ttl = limit_ttl;
			// Sign for the side moving in the child boards: a blue root gives -1, so the leaf
			// evaluation is negated for the opponent and negated back at the root.
			int color = -FromBoardColor(root.GetColor());

			if (!limit_fix_ttl) {
				if (IsEnding(root)) {
					ttl += 20;
				}
			}

			Move best_move = ml[0]; // default

			// Depths 2, 4, 6 and so on; each pass leaves transposition entries that ReorderMove
			// uses to try the previous best move first next pass.
			for (int d = 2; d <= ttl; d += 2) {
				ReorderMove(root, ml);
				int best_score = -(INFINITE+1);
				int alpha = -INFINITE;
				Move candidate = null;
				foreach (Move m in ml) {
					// The child window (-INFINITE, -alpha) lets children cut off once they cannot
					// beat the best root score found so far.
					int v = -Negamax(m.BoardObj, d, -INFINITE, -alpha, color);
					if (v > best_score) {
						best_score = v;
						candidate = m;
					}
					if (v > alpha) {
						alpha = v;
					}
				} // end for each
				DateTime t_now = DateTime.Now;
				// A pass that ran past the deadline may hold partial scores, so its candidate is
				// dropped and the move from the last full pass, or ml[0], is kept.
				if (t_now >= timeout) {
					if (best_move == null) {
						best_move = candidate; // ensure have a move;
					}
					break;
				}
				best_move = candidate;
				// A score of WIN or more means a forced win was found, so deeper passes are
				// skipped.
				if (best_score >= WIN) {
					break;
				}
			} // end for d
			return best_move;
		}

		public Move SimpleSearch(Board root) {
			DateTime time = DateTime.Now;
			timeout = time.AddSeconds (limit_time);
			List<Move> ml = root.GetAllMove();
			if (ml.Count == 1) {
				return ml [0];
			}

			if (random_position) {
				int n = ml.Count;
				while (--n >= 1) {
					int k = TCRandom.NextInt(n);
					Move tmp = ml[n];
					ml[n] = ml[k];
					ml[k] = tmp;
				}
			}

			int ttl = limit_ttl;

			int color = -FromBoardColor(root.GetColor());
			int best_score = -(INFINITE+1);
			int alpha = -INFINITE;
			Move best_move = ml[0]; // default
			ReorderMove(root, ml);
			foreach (Move m in ml) {
				int v = -Negamax(m.BoardObj, ttl, -INFINITE, -alpha, color);
				if (v > best_score) {
					best_score = v;
					best_move = m;
				}
				if (v > alpha) {
					alpha = v;
				}
			}
			return best_move;
		}

		/// <summary>
		/// Runs SimpleSearch's root loop at the caller's depth and returns the score; with no moves
		/// it returns -(INFINITE+1).
		/// </summary>
		public int FindBestScore(Board root, int ttl) {
			timeout = DateTime.Now.AddSeconds (limit_time);
			List<Move> ml = root.GetAllMove();

			int color = -FromBoardColor(root.GetColor());
			int best_score = -(INFINITE+1);
			int alpha = -INFINITE;
			ReorderMove(root, ml);
			foreach (Move m in ml) {
				int v = -Negamax(m.BoardObj, ttl, -INFINITE, -alpha, color);
				if (v > best_score) {
					best_score = v;
				}
				if (v > alpha) {
					alpha = v;
				}
			}
			return best_score;
		}

		// The Negamax Algorithm
		private int Negamax(Board root, int ttl, int alpha, int beta, int color) {

			// The entry type is judged against alpha as it was on entry, before table bounds or
			// children raise it.
			int orig_alpha = alpha;
			ulong key = root.GetHashKey();
			int key_index = (int) (key % (ulong) TRANSPOSITION_COUNT);
			TranspositionEntry han = nodeHash[key_index];
			// An entry is used only when its full key matches and it was searched at least as
			// deep; bounds narrow the window and a closed window returns the stored value.
			if ((han != null) && (han.hash == key) && (han.ttl >= ttl)) {
				switch (han.type) {
				case EntryType.EXACT:
					return han.value;
				case EntryType.LOWER: // lower bound
					if (han.value > alpha) {
						alpha = han.value;
					}
					break;
				case EntryType.UPPER: // upper bound
					if (han.value < beta) {
						beta = han.value;
					}
					break;
				}
				if (alpha >= beta) {
					return han.value;
				}
			}

			// At depth zero jumps are still searched without reducing depth, so a position is only
			// evaluated once no capture is pending.
			if (ttl == 0) {
				// quiescence search if has jump moves
				List<Move> jump_ml = root.GetAllJump();
				if (jump_ml.Count > 0) {
					int jump_best = - INFINITE;
					foreach (Move m in jump_ml) {
						int v = -Negamax(m.BoardObj, 0, -beta, -alpha, -color);
						if (v > jump_best) {
							jump_best = v;
						}
						if (v > alpha) {
							alpha = v;
						}
						if (alpha >= beta) {
							break;
						}
					} // end for each
					return jump_best;
				}
				return eval.CalculateScore (root) * color;
			}

			List<Move> ml = root.GetAllMove();
			// Having no moves is a loss; the WIN * ttl term makes earlier losses score lower.
			if (ml.Count == 0) {
				return eval.CalculateScore(root) * color - WIN * ttl;
			}

			// Ordering costs an evaluation and extra move generation, so it is done only where
			// enough depth remains to repay it.
			if (ttl >= 4) {
				ReorderMove (root, ml);
			}

			int best_score = - INFINITE;
			Move candidate = null;

			foreach (Move m in ml) {
				int v = -Negamax(m.BoardObj, ttl-1, -beta, -alpha, -color);
				if (v > best_score) {
					m.BoardObj = null;
					best_score = v;
					candidate = m;
				}
				if (v > alpha) {
					alpha = v;
				}
				if (alpha >= beta) {
					break;
				}
				// Returning here skips the table store, so partial results are never cached.
				if (ttl >= 6 && DateTime.Now >= timeout) {
					// timeout just return
					return best_score;
				}
			} // end foreach move

			// Only nodes with depth 4 or more are stored; the type records whether the score is
			// exact, a lower bound after a cutoff, or an upper bound when nothing beat alpha.
			if (ttl >= 4) {
				if (han == null) {
					han = new TranspositionEntry ();
				}
				han.hash = key;
				han.value = best_score;
				han.best_move = candidate;
				han.ttl = ttl;
				if (best_score <= orig_alpha) { // save old value, fail low, storing UPPER bound
					han.type = EntryType.UPPER;
				} else if (best_score >= beta) { // fail high, storing LOWER bound
					han.type = EntryType.LOWER;
				} else {
					han.type = EntryType.EXACT;
				}
				nodeHash [key_index] = han;
			}

			return best_score;
		}

		/// <summary>
		/// Counts tiles equal to 2 among the first 16 squares and equal to 1 among the last 16;
		/// true when more than 10 match.
		/// </summary>
		private static bool IsOpening(Board b) {
			byte[] tiles = b.GetTiles ();
			int count = 0;
			for (int i = 0; i < 16; i++) {
				if (tiles [i] == 2) {
					count++;
				}
				if (tiles [63 - i] == 1) {
					count++;
				}
			}
			return count > 10;
		}

		/// <summary>
		/// True when 6 or fewer squares are occupied, which makes IterativeSearch search 20 plies
		/// deeper.
		/// </summary>
		private static bool IsEnding(Board b) {
			byte[] tiles = b.GetTiles ();
			int count = 0;
			for (int i = 0; i < tiles.Length; i++) {
				if (Board.IsOccupied (tiles [i])) {
					count++;
				}
			}
			return count <= 6;
		}

		/// <summary>
		/// Scores each move: +100 when the tile value changes from source to destination, +10 when
		/// the result is not a king, ±80 when the reply jumps help or hurt the mover, plus a table
		/// bonus. A plain move with no replying jumps scores 10, a move becoming a king 100.
		/// </summary>
		private void ReorderMove(Board root, List<Move> ml) {
			bool hasComputedScore = false;
			int score = 0;
			int root_color = 0;
			foreach (Move m in ml) {
				int s = 0;
				byte o_tile = root.GetTile (m.Src);
				byte n_tile = m.BoardObj.GetTile (m.Dst);
				if (o_tile != n_tile) {
					s += 100;
				}
				if (!Board.IsKing (n_tile)) {
					s += 10;
				}
				// check not score less than current score if root color is Blue
				// more than current if root color is Red
				List<Move> jump_ml = m.BoardObj.GetAllJump ();
				if (jump_ml.Count > 0) {
					if (!hasComputedScore) {
						hasComputedScore = true;
						score = eval.CalculateScore (root);
						root_color = root.GetColor ();
					}
					// Blue gets -80 if some reply jump chain ends below the root evaluation; red
					// if some chain ends above it.
					if (root_color == Board.BLUE_NORMAL ?
					    !AllJumpNotScoreLessThan (jump_ml, score) :
						!AllJumpNotScoreMoreThan (jump_ml, score)) {
						s -= 80;
					} else {
						s += 80;
					}
				}
				m.Score = s;
			}

			ulong key = root.GetHashKey();
			int key_index = (int) (key % (ulong) TRANSPOSITION_COUNT);
			TranspositionEntry han = nodeHash [key_index];
			// The stored best move is ranked first when exact (+1000), with only a small nudge for
			// bounds.
			if ((han != null) && (han.hash == key) && (han.best_move != null)) {
				foreach (Move m in ml) {
					if (m.Equals (han.best_move)) {
						switch (han.type) {
						case EntryType.EXACT:
							m.Score += 1000;
							break;
						case EntryType.UPPER:
							m.Score += 2;
							break;
						default:
							m.Score += 1;
							break;
						}
						break;
					}
				}
			}

			// Sorts by descending Score.
			ml.Sort((x, y) => y.Score - x.Score);
		}

		/// <summary>
		/// Follows every jump chain to a board with no jumps and fails if any such board evaluates
		/// above score.
		/// </summary>
		private bool AllJumpNotScoreMoreThan(List<Move> ml, int score) {
			foreach (Move m in ml) {
				Board root = m.BoardObj;
				List<Move> jump_ml = root.GetAllJump ();
				if (jump_ml.Count == 0) {
					if (eval.CalculateScore (root) > score) {
						return false;
					}
					continue;
				}
				if (!AllJumpNotScoreMoreThan (jump_ml, score)) {
					return false;
				}
			}
			return true;
		}

		private bool AllJumpNotScoreLessThan(List<Move> ml, int score) {
			foreach (Move m in ml) {
				Board root = m.BoardObj;
				List<Move> jump_ml = root.GetAllJump ();
				if (jump_ml.Count == 0) {
					if (eval.CalculateScore (root) < score) {
						return false;
					}
					continue;
				}
				if (!AllJumpNotScoreLessThan (jump_ml, score)) {
					return false;
				}
			}
			return true;
		}

		private static int ToBoardColor(int color) {
			return color < 0 ? Board.RED_NORMAL : Board.BLUE_NORMAL;
		}

		private static int FromBoardColor(int color) {
			return color == Board.BLUE_NORMAL ? 1 : -1;
		}

		/// <summary>
		/// One table slot: full key, depth searched, bound type, score and best move found.
		/// </summary>
		private class TranspositionEntry {
			public ulong hash;
			public int ttl;
			public EntryType type;
			public int value;
			public Move best_move;
		}

		private enum EntryType : int {
			EXACT, LOWER, UPPER,
		}
	} // end class
} // end namespace
