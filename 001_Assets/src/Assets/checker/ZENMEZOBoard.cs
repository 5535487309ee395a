/*
 * Holds a checkers position as 64 bytes indexed row*8+column, where only squares with an odd
 * row+column sum hold pieces. Alongside it sit the side to move, the move that produced the
 * position and a list of notation records. Move generation never changes the board it runs on:
 * each candidate step or jump is applied to a copy, and the resulting move carries that copy in
 * BoardObj. GetAllMove enforces forced capture by returning only complete jump chains whenever any
 * exist, while GetMoveStep and GetJump with step set return single hops so a caller can play a
 * chain one hop at a time, as LoadFromHistory does. NewMappingSlot must run before any move is
 * applied, because DoMove and DoJump translate indices through the static maptable it fills.
 */
using System;
using System.Collections.Generic;
namespace checker {
public class ZENMEZOBoard {

	/// <summary>
	/// Side to move, BLACK or WHITE. InvertColorAndUpdateLastMove flips it once per finished turn,
	/// so it stays the same across the hops of one jump chain.
	/// </summary>
	private int color;
	private byte[] board;
	/// <summary>
	/// The move whose BoardObj is this board. The copy constructor leaves it null, and ToString
	/// marks its Src square.
	/// </summary>
	private ZENMEZOMove last_move;
	public const int BoardSize = 8;
	/// <summary>
	/// EMPTY and INVALID use bits 8 and 16, which no piece value sets, so masking can tell them
	/// apart from pieces: INVALID is 24, EMPTY is 8, and neither has bit 1, 2 or 4 set.
	/// </summary>
	public const int EMPTY       = 8;
	public const int INVALID     = 24;
	public const int BLACK       = 1;
	public const int WHITE       = 2;
	public const int BLACK_KING  = BLACK | KING_BIT; // 5
	public const int WHITE_KING  = WHITE | KING_BIT; // 6
	/// <summary>
	/// OR-ed into a man's value to crown it, for example BLACK_KING = 1 | 4 = 5. IsKing tests only
	/// this bit.
	/// </summary>
	public const int KING_BIT    = 0x04;
	public const int COLOR_BLACK = BLACK, COLOR_WHITE = WHITE, COLOR_BLACK_KING = BLACK_KING, COLOR_WHITE_KING = WHITE_KING;
	
	/// <summary>
	/// The copy constructor copies this list but shares the HistoryCode objects in it, so DoJump
	/// replaces the last record instead of editing it.
	/// </summary>
	private List<HistoryCode> history = new List<HistoryCode>();

	/// <summary>
	/// One notation record. pos1 and pos2 are the 1..32 square numbers from maptable, and a
	/// multi-hop capture ends up as a single EAT record from its first to its last square.
	/// </summary>
	public class HistoryCode
	{
		public enum Action {
			MOVE ,
			EAT  ,
		};
		public int color;
		public int pos1;
		public int pos2;
		public Action action;

		public HistoryCode() {
		}

		/// <summary>
		/// For example, pos1 9, pos2 18 and EAT give "9x18"; with MOVE the same squares give
		/// "9-18".
		/// </summary>
		public string GetCodeText()
		{
			return string.Format("{0}{1}{2}", pos1, action == Action.EAT ? "x":"-", pos2) ;
		}
	}
	/// <summary>
	/// Flat index to square number. It is null until NewMappingSlot fills it.
	/// </summary>
	private static int[] maptable;

	/// <summary>
	/// Sets up the start position: white men on the dark squares below index 16, black men from
	/// index 48 up, and black to move. For p=8: row 1, column 0, (1+0)%2=1, so the square is dark
	/// and gets WHITE. For p=9: (1+1)%2=0, so it becomes INVALID.
	/// </summary>
	public ZENMEZOBoard()
	{
		color = BLACK;
		board = new byte[BoardSize<<3];
		for (int p = 0; p < BoardSize<<3; p++) {
			if (((p/BoardSize) + (p%2)) % 2 == 0) { // even, invalid
				board[p] = INVALID;
			} else if (p < 16) {
				board[p] = WHITE;
			} else if (p >= 48) {
				board[p] = BLACK;
			} else {
				board[p] = EMPTY;
			}
		}
	}
	/// <summary>
	/// Copies the cells, the side to move and the history list. last_move is not copied.
	/// </summary>
	public ZENMEZOBoard(ZENMEZOBoard from)
	{
		board = new byte[BoardSize<<3];
		for (int i = 0; i < BoardSize<<3; i++) {
			board[i] = from.board[i];
		}
		color = from.color;
		history = new List<HistoryCode>(from.history);
	}

	/// <summary>
	/// Leaves the history empty and last_move null.
	/// </summary>
	public ZENMEZOBoard(string from, int c)
	{
		board = new byte[BoardSize<<3];
		LoadBoardFromString(from);
		color = c;
	}

	/// <summary>
	/// Builds last_move from the two squares and points its BoardObj back at this board.
	/// </summary>
	public ZENMEZOBoard(string from, int c, int pos_src, int pos_dst)
	{
		board = new byte[BoardSize<<3];
		LoadBoardFromString(from);
		color = c;
		last_move = new ZENMEZOMove(pos_src, pos_dst);
		last_move.BoardObj = this;
	}

	public ZENMEZOBoard(string from, int c, ZENMEZOMove move)
	{
		board = new byte[BoardSize<<3];
		LoadBoardFromString(from);
		color = c;
		last_move = move;
		if (last_move != null) last_move.BoardObj = this;
	}

	/// <summary>
	/// Reads a character only for dark squares and recomputes light squares from their parity. The
	/// last dark index is 62 (row 7, column 6), so from must hold at least 63 characters.
	/// </summary>
	private void LoadBoardFromString(string from)
	{

		for (int i = 0;  i < BoardSize * BoardSize; ++i) {

			if (((i / BoardSize) + (i % 2)) % 2 == 0) { // even, invalid
				board[i] = INVALID;
			}
			else {
				board[i] = CharToTile(from[i]);
			}
		}
		return;
	}

	/// <summary>
	/// Any character other than b, B, w or W, including the space that Save writes, becomes EMPTY.
	/// </summary>
	static private byte CharToTile(char c) {
		switch (c) {
		case 'b' : return BLACK;
		case 'B' : return BLACK_KING;
		case 'w' : return WHITE;
		case 'W' : return WHITE_KING;
		default:
			return EMPTY;
		}
	}

	/// <summary>
	/// Lists the legal moves for the side to move. It first collects every piece's jump chains and
	/// returns those alone if any exist. Otherwise it adds one-square forward steps for men and
	/// slides for kings. Each move's BoardObj is a new board with the move applied, the turn passed
	/// and last_move set.
	/// </summary>
	public List<ZENMEZOMove> GetAllMove()
	{
		List<ZENMEZOMove> move_list = new List<ZENMEZOMove>();
		CheckMethod checker;
		TryJumpMethod jump_proc;
		TryJumpMethod king_jump_proc;
		CanMoveMethod step_left;
		CanMoveMethod step_right;
		if (color == BLACK) {
			checker = IsBlack;
			jump_proc = TryBlackJump;
			king_jump_proc = TryBlackKingJump;
			step_left = CanBlackMoveLeft;
			step_right = CanBlackMoveRight;
		} else { // WHITE
			checker = IsWhite;
			jump_proc = TryWhiteJump;
			king_jump_proc = TryWhiteKingJump;
			step_left = CanWhiteMoveLeft;
			step_right = CanWhiteMoveRight;
		}
		for (int i = 0; i < board.Length; ++i) {
			byte cell = board[i];
			if (!checker(cell)) continue;
			if (IsKing(cell)) {
				// pos and org_pos start equal with no intermediate list, so each chain is rooted
				// at the piece's own square.
				king_jump_proc(i, i, move_list, null, false);
			} else {
				jump_proc(i, i, move_list, null, false);
			}
		}

		// Found jumps, do not try more
		if (move_list.Count > 0) return move_list;

		// No jumps found, then find steps
		for (int i = 0; i < board.Length; ++i) {
			byte cell = board[i];
			if (!checker(cell)) continue;
			if (IsKing(cell)) {
				TryKingMove(i, move_list);
			} else {
				// dst is shared by both tests, but each test writes dst before it can return true.
				int dst = 0;
				if (step_left(i, ref dst)) {
					// The move is applied to a copy, which is then handed to the opponent, so this
					// board stays unchanged for the next candidate.
					ZENMEZOBoard b = new ZENMEZOBoard(this);
					b.DoMove(i, dst);
					ZENMEZOMove m = new ZENMEZOMove(i, dst);
					m.BoardObj = b;
					b.InvertColorAndUpdateLastMove(m);
					move_list.Add(m);
				}
				if (step_right(i, ref dst)) {
					ZENMEZOBoard b = new ZENMEZOBoard(this);
					b.DoMove(i, dst);
					ZENMEZOMove m = new ZENMEZOMove(i, dst);
					m.BoardObj = b;
					b.InvertColorAndUpdateLastMove(m);
					move_list.Add(m);
				}
			}
		}
		return move_list;
	}

	/// <summary>
	/// Same as the capture phase of GetAllMove: complete chains only, with the turn passed. The
	/// list is empty when no capture exists.
	/// </summary>
	public List<ZENMEZOMove> GetAllJump()
	{
		List<ZENMEZOMove> move_list = new List<ZENMEZOMove>();
		CheckMethod checker;
		TryJumpMethod jump_proc;
		TryJumpMethod king_jump_proc;
		if (color == BLACK) {
			checker = IsBlack;
			jump_proc = TryBlackJump;
			king_jump_proc = TryBlackKingJump;
		} else {
			checker = IsWhite;
			jump_proc = TryWhiteJump;
			king_jump_proc = TryWhiteKingJump;
		}
		for (int i = 0; i < board.Length; ++i) {
			byte cell = board[i];
			if (!checker(cell)) continue;
			if (IsKing(cell)) {
				king_jump_proc(i, i, move_list, null, false);
			} else {
				jump_proc(i, i, move_list, null, false);
			}
		}
		return move_list;
	}

	/// <summary>
	/// Moves for the single piece at pos, whatever the side to move. If the piece can capture, it
	/// returns only its single hops, whose boards keep the mover's color. Otherwise it returns its
	/// steps or king slides with the turn passed. Jumps by other pieces are not considered, and the
	/// list is empty if pos holds no piece.
	/// </summary>
	public List<ZENMEZOMove> GetMoveStep(int pos)
	{
		List<ZENMEZOMove> move_list = GetJump(pos, true);

		// Found jumps, do not try more
		if (move_list.Count > 0) return move_list;

		CanMoveMethod step_left;
		CanMoveMethod step_right;
		byte cell = board[pos];
		if (IsBlack(cell)) {
			step_left = CanBlackMoveLeft;
			step_right = CanBlackMoveRight;
		} else if (IsWhite(cell)) {
			step_left = CanWhiteMoveLeft;
			step_right = CanWhiteMoveRight;
		} else {	
			return move_list;
		} 
		if (IsKing(cell)) {
			TryKingMove(pos, move_list);
		} else {
			int dst = 0;
			if (step_left(pos, ref dst)) {
				ZENMEZOBoard b = new ZENMEZOBoard(this);
				b.DoMove(pos, dst);
				ZENMEZOMove m = new ZENMEZOMove(pos, dst);
				m.BoardObj = b;
				b.InvertColorAndUpdateLastMove(m);
				move_list.Add(m);
			}
			if (step_right(pos, ref dst)) {
				ZENMEZOBoard b = new ZENMEZOBoard(this);
				b.DoMove(pos, dst);
				ZENMEZOMove m = new ZENMEZOMove(pos, dst);
				m.BoardObj = b;
				b.InvertColorAndUpdateLastMove(m);
				move_list.Add(m);
			}
		}

		return move_list;
	}

	/// <summary>
	/// With step true, each capture is one hop and its board keeps the same side to move. With step
	/// false, whole chains are returned with the turn passed. The list is empty if pos holds no
	/// piece.
	/// </summary>
	public List<ZENMEZOMove> GetJump(int pos, bool step = false)
	{
		List<ZENMEZOMove> move_list = new List<ZENMEZOMove>();
		TryJumpMethod jump_proc;
		TryJumpMethod king_jump_proc;
		byte cell = board[pos];
		if (IsBlack(cell)) {
			jump_proc = TryBlackJump;
			king_jump_proc = TryBlackKingJump;
		} else if (IsWhite(cell)){
			jump_proc = TryWhiteJump;
			king_jump_proc = TryWhiteKingJump;
		} else {	
			return move_list;
		} 

		if (IsKing(cell)) {
			king_jump_proc(pos, pos, move_list, null, step);
		} else {
			jump_proc(pos, pos, move_list, null, step);
		}
		return move_list;
	}

	/// <summary>
	/// Returns true at the first piece of the side to move that has a capture, without building any
	/// copies. It uses the same geometry as the Try*Jump methods.
	/// </summary>
	public bool CanJump()
	{
		CheckMethod checker;
		CanJumpMethod test_jump_left;
		CanJumpMethod test_jump_right;
		CanKingJumpMethod king_jump_proc;
		if (color == BLACK) {
			checker = IsBlack;
			test_jump_left = CanBlackJumpLeft;
			test_jump_right = CanBlackJumpRight;
			king_jump_proc = CanBlackKingJump;
		} else { // WHITE
			checker = IsWhite;
			test_jump_left = CanWhiteJumpLeft;
			test_jump_right = CanWhiteJumpRight;
			king_jump_proc = CanWhiteKingJump;
		}
		for (int i = 0; i < board.Length; ++i) {
			byte cell = board[i];
			if (!checker(cell)) continue;
			if (IsKing(cell)) {
				if (king_jump_proc(i)) return true;
			} else {
				int p1 = 0, p2 = 0;
				if (test_jump_left(i, ref p1, ref p2) || test_jump_right(i, ref p1, ref p2)) {
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Debug view, one row per line: '.' marks light squares, '#' empty squares and 'x' the last
	/// move's source square.
	/// </summary>
	public override string ToString()
	{
		int mv_src = last_move != null ? last_move.Src : -1;
		string s = string.Empty;
		for (int i = 0; i < (BoardSize<<3); ++i) {
			if (i == mv_src) {
				s += 'x';
			} else
			switch (board[i]) {
			case INVALID: s += '.'; break;
			case EMPTY : s += '#'; break;
			case WHITE: s += 'w'; break;
			case BLACK: s += 'b'; break;
			case WHITE_KING: s += 'W'; break;
			case BLACK_KING: s += 'B'; break;
			default: break;
			}
			if (i % BoardSize == BoardSize-1) s += '\n';
		}
		s += "Player = " + (color == BLACK ? "BLACK" : "WHITE") + '\n';
		return s;
	}

	/// <summary>
	/// Worked example for IsBlack: BLACK_KING 5 &amp; 25 = 1, true; EMPTY 8 &amp; 25 = 8, false;
	/// INVALID 24 &amp; 25 = 24, false.
	/// </summary>
	static public bool IsOccupied(byte cell) {return (cell & (BLACK | WHITE)) != 0;}
	static public bool IsBlack(byte cell)    {return (cell & (BLACK | INVALID)) == BLACK;}
	static public bool IsWhite(byte cell)    {return (cell & (WHITE | INVALID)) == WHITE;}
	static public bool IsKing (byte cell)    {return (cell & KING_BIT) != 0;}
	static public bool IsEmpty(byte cell)    {return cell == EMPTY;}

	/// <summary>
	/// The four diagonals. d is the flat offset y*8+x, for example -1*8 + -1 = -9.
	/// </summary>
	private readonly static MoveDirection[] MOVE_DIR = new MoveDirection[] {
		new MoveDirection { x = -1, y = -1, d = -9 },
		new MoveDirection { x =  1, y = -1, d = -7 },
		new MoveDirection { x = -1, y =  1, d =  7 },
		new MoveDirection { x =  1, y =  1, d =  9 },
	};
	private class MoveDirection {
		 public int x;
		 public int y;
		 public int d;
	}

	private delegate bool CheckMethod(byte cell);
	/// <summary>
	/// pos is the square the current hop starts from and org_pos is where the chain began. result
	/// is shared by all recursion levels, intermediate holds the landing squares so far, and step
	/// requests single hops.
	/// </summary>
	private delegate bool TryJumpMethod(int pos, int org_pos, List<ZENMEZOMove> result, List<int> intermediate, bool step);

	//
   // All-in-one can jump test functions
   //
	private delegate bool CanJumpMethod(int pos, ref int p1, ref int p2);
	private delegate bool CanKingJumpMethod(int pos);

	/// <summary>
	/// Black advances toward lower indices. The limits on the coordinates keep the two-step offset
	/// on the board before indexing. Example: pos 50 gives p1 41 (the captured square) and p2 32
	/// (the landing square).
	/// </summary>
	private bool CanBlackJumpLeft(int pos, ref int p1, ref int p2) {
		int x,y;
		ZENMEZOPosition.Decode(pos, out x, out y);
		if (y <= 1) return false;
		if (x <= 1) return false;
		int delta = -9;
		p1 = pos + delta;
		p2 = p1 + delta;
		return IsWhite(board[p1]) && IsEmpty(board[p2]);
	}

	private bool CanBlackJumpRight(int pos, ref int p1, ref int p2) {
		int x,y;
		ZENMEZOPosition.Decode(pos, out x, out y);
		if (y <= 1) return false;
		if (x >= 6) return false;
		int delta = -7;
		p1 = pos + delta;
		p2 = p1 + delta;
		return IsWhite(board[p1]) && IsEmpty(board[p2]);
	}

	/// <summary>
	/// White advances toward higher indices: +7 twice to the left and +9 twice to the right,
	/// mirroring the black tests.
	/// </summary>
	private bool CanWhiteJumpLeft(int pos, ref int p1, ref int p2) {
		int x,y;
		ZENMEZOPosition.Decode(pos, out x, out y);
		if (y >= 6) return false;
		if (x <= 1) return false;
		int delta = BoardSize - 1;
		p1 = pos + delta;
		p2 = p1 + delta;
		return IsBlack(board[p1]) && IsEmpty(board[p2]);
	}

	private bool CanWhiteJumpRight(int pos, ref int p1, ref int p2) {
		int x,y;
		ZENMEZOPosition.Decode(pos, out x, out y);
		if (y >= 6) return false;
		if (x >= 6) return false;
		int delta = BoardSize + 1;
		p1 = pos + delta;
		p2 = p1 + delta;
		return IsBlack(board[p1]) && IsEmpty(board[p2]);
	}

	/// <summary>
	/// Moves the piece to p2, crowning it on its last row, and clears the captured and starting
	/// squares. Because color does not flip inside a chain, a last history record by the same color
	/// means an earlier hop of this turn. That record is extended to the new landing square, so
	/// hops 9x18 then 18x27 are stored as 9x27.
	/// </summary>
	private void DoJump(int pos, int p1, int p2)
	{
		byte pawn = board[pos];

		if (CanPromote(p2, pawn)) {
			pawn |= KING_BIT;
		}
		board[p2] = pawn;

		board[p1] = EMPTY; // remove
		board[pos] = EMPTY; // remove

		bool merged = false; // If last move was also jump by the same piece, then merge in one record
		if (history.Count > 0) {
			HistoryCode last_record = history[history.Count-1];
			if (last_record.color == color) {
				merged = true;
				history[history.Count-1] = new HistoryCode(){pos1 = last_record.pos1, pos2 = maptable[p2], action = last_record.action, color = last_record.color };
			}
		}
		if (!merged) {
			history.Add(new HistoryCode(){pos1 = maptable[pos], pos2 = maptable[p2], action = HistoryCode.Action.EAT, color = color }); // add record
		}
	}

	//
   // All-in-one can step test functions
   //
	private delegate bool CanMoveMethod(int pos, ref int dst);
	
	/// <summary>
	/// A step needs one row and one column of room and an EMPTY target square. dst is written only
	/// after the bounds pass.
	/// </summary>
	private bool CanBlackMoveLeft(int pos, ref int dst) {
		int x,y;
		ZENMEZOPosition.Decode(pos, out x, out y);
		if (y <= 0) return false;
		if (x <= 0) return false;
		int delta = -9;
		dst = pos + delta;
		return IsEmpty(board[dst]);
	}

	private bool CanBlackMoveRight(int pos, ref int dst) {
		int x,y;
		ZENMEZOPosition.Decode(pos, out x, out y);
		if (y <= 0) return false;
		if (x >= 7) return false;
		int delta = -7;
		dst = pos + delta;
		return IsEmpty(board[dst]);
	}

	private bool CanWhiteMoveLeft(int pos, ref int dst) {
		int x,y;
		ZENMEZOPosition.Decode(pos, out x, out y);
		if (y >= 7) return false;
		if (x <= 0) return false;
		int delta = BoardSize - 1;
		dst = pos + delta;
		return IsEmpty(board[dst]);
	}

	private bool CanWhiteMoveRight(int pos, ref int dst) {
		int x,y;
		ZENMEZOPosition.Decode(pos, out x, out y);
		if (y >= 7) return false;
		if (x >= 7) return false;
		int delta = BoardSize + 1;
		dst = pos + delta;
		return IsEmpty(board[dst]);
	}

	/// <summary>
	/// Moves the piece to dst, crowning it on its last row, and records a MOVE in the history.
	/// </summary>
	private void DoMove(int pos, int dst)
	{
		byte pawn = board[pos];
		if (CanPromote(dst, pawn)) {
			pawn |= KING_BIT;
		}
		board[dst] = pawn;
		board[pos] = EMPTY; // remove
		history.Add(new HistoryCode(){pos1 = maptable[pos], pos2 = maptable[dst], action = HistoryCode.Action.MOVE, color = color }); // add record
	}

	/// <summary>
	/// For each forward capture, it applies the hop to a copy and extends the list of landing
	/// squares. With step set, the single hop is added at once. Otherwise it recurses from p2 on
	/// the copy with the same result list, and adds the move only when no further hop exists, so
	/// result holds complete chains from org_pos to their final square. The return value tells the
	/// parent whether any hop existed.
	/// </summary>
	private bool TryBlackJump(int pos, int org_pos, List<ZENMEZOMove> result, List<int> intermidiate, bool step)
	{
		bool move_found = false;
		int p1 = 0, p2 = 0;
		if (CanBlackJumpLeft(pos, ref p1, ref p2)) {
			move_found = true;
			ZENMEZOBoard clone = new ZENMEZOBoard(this);
			clone.DoJump(pos, p1, p2);
			List<int> middle = null;
			// Example chain 50→32→14: the first call has pos == org_pos, so middle stays null. The
			// recursive call at 32 makes [32], and the final move (50,14) gets Middle [32].
			if (pos != org_pos) {
				if (intermidiate == null) {
					middle = new List<int>(); // Create for new list
				} else {
					// Copied so that sibling branches of the search do not share one list.
					middle = new List<int>(intermidiate); // Clone from parent's list
				}
				middle.Add(pos);
			}
			// With step set, the || skips recursion, and the copy keeps the mover's color so a
			// caller can continue the chain.
			if (step || clone.TryBlackJump(p2, org_pos, result, middle, false) == false) {
				ZENMEZOMove m = new ZENMEZOMove(org_pos, p2);
				m.Middle = middle;
				m.BoardObj = clone;
				if (!step) {
					clone.InvertColorAndUpdateLastMove(m);
				}
				result.Add(m);
			}
		}
		if (CanBlackJumpRight(pos, ref p1, ref p2)) {
			move_found = true;
			ZENMEZOBoard clone = new ZENMEZOBoard(this);
			clone.DoJump(pos, p1, p2);
			List<int> middle = null;
			if (pos != org_pos) {
				if (intermidiate == null) {
					middle = new List<int>(); // Create for new list
				} else {
					middle = new List<int>(intermidiate); // Clone from parent's list
				}
				middle.Add(pos);
			}
			if (step || clone.TryBlackJump(p2, org_pos, result, middle, false) == false) {
				ZENMEZOMove m = new ZENMEZOMove(org_pos, p2);
				m.Middle = middle;
				m.BoardObj = clone;
				if (!step) {
					clone.InvertColorAndUpdateLastMove(m);
				}
				result.Add(m);
			}
		}
		return move_found;
	}

	/// <summary>
	/// Mirror of TryBlackJump using white's capture tests and recursion.
	/// </summary>
	private bool TryWhiteJump(int pos, int org_pos, List<ZENMEZOMove> result, List<int> intermidiate, bool step)
	{
		bool move_found = false;
		int p1 = 0, p2 = 0;
		if (CanWhiteJumpLeft(pos, ref p1, ref p2)) {
			move_found = true;
			ZENMEZOBoard clone = new ZENMEZOBoard(this);
			clone.DoJump(pos, p1, p2);
			List<int> middle = null;
			if (pos != org_pos) {
				if (intermidiate == null) {
					middle = new List<int>(); // Create for new list
				} else {
					middle = new List<int>(intermidiate); // Clone from parent's list
				}
				middle.Add(pos);
			}
			if (step || clone.TryWhiteJump(p2, org_pos, result, middle, false) == false) {
				ZENMEZOMove m = new ZENMEZOMove(org_pos, p2);
				m.Middle = middle;
				m.BoardObj = clone;
				if (!step) {
					clone.InvertColorAndUpdateLastMove(m);
				}
				result.Add(m);
			}
		}
		if (CanWhiteJumpRight(pos, ref p1, ref p2)) {
			move_found = true;
			ZENMEZOBoard clone = new ZENMEZOBoard(this);
			clone.DoJump(pos, p1, p2);
			List<int> middle = null;
			if (pos != org_pos) {
				if (intermidiate == null) {
					middle = new List<int>(); // Create for new list
				} else {
					middle = new List<int>(intermidiate); // Clone from parent's list
				}
				middle.Add(pos);
			}
			if (step || clone.TryWhiteJump(p2, org_pos, result, middle, false) == false) {
				ZENMEZOMove m = new ZENMEZOMove(org_pos, p2);
				m.Middle = middle;
				m.BoardObj = clone;
				if (!step) {
					clone.InvertColorAndUpdateLastMove(m);
				}
				result.Add(m);
			}
		}
		return move_found;
	}

	/// <summary>
	/// Flying king capture. It walks each diagonal past empty squares, and the first non-empty
	/// square must be white with an EMPTY square right behind it, which is the only landing square
	/// taken. Keeping x and y within 1..6 means p1 is never on an edge, so p2 always lies on the
	/// board. Chains continue through recursion on the copy, as for men.
	/// </summary>
	private bool TryBlackKingJump(int pos, int org_pos, List<ZENMEZOMove> result, List<int> intermidiate, bool step)
	{
		bool move_found = false;
		for (int i = 0; i < MOVE_DIR.Length; ++i) {
			int x, y;
			ZENMEZOPosition.Decode(pos, out x, out y);
			int dir_x = MOVE_DIR[i].x;
			int dir_y = MOVE_DIR[i].y;
			while (true) {
				x += dir_x;
				y += dir_y;
				if (x < 1 || x >= 7)  break;
				if (y < 1 || y >= 7)  break;
				int p1 = ZENMEZOPosition.Encode(x, y);
				byte c1 = board[p1];
				if (c1 == EMPTY) {
					continue;
				}
				if (!IsWhite(c1)) break;

				int p2 = ZENMEZOPosition.Encode(x + dir_x, y + dir_y);
				byte c2 = board[p2];
				if (c2 != EMPTY) break;

				move_found = true;
				ZENMEZOBoard clone = new ZENMEZOBoard(this);
				clone.DoJump(pos, p1, p2);
				List<int> middle = null;
				if (pos != org_pos) {
					if (intermidiate == null) {
						middle = new List<int>(); // Create for new list
					} else {
						middle = new List<int>(intermidiate); // Clone from parent's list
					}
					middle.Add(pos);
				}
				if (step || clone.TryBlackKingJump(p2, org_pos, result, middle, false) == false) {
					ZENMEZOMove m = new ZENMEZOMove(org_pos, p2);
					m.Middle = middle;
					m.BoardObj = clone;
					if (!step) {
						clone.InvertColorAndUpdateLastMove(m);
					}
					result.Add(m);
				}
				// At most one capture per direction from this square. Further captures come from
				// the recursive call.
				break; // Only 1 piece per sequence can be eaten
			}
		}
		return move_found;
	}

	private bool TryWhiteKingJump(int pos, int org_pos, List<ZENMEZOMove> result, List<int> intermidiate, bool step)
	{
		bool move_found = false;
		for (int i = 0; i < MOVE_DIR.Length; ++i) {
			int x, y;
			ZENMEZOPosition.Decode(pos, out x, out y);
			int dir_x = MOVE_DIR[i].x;
			int dir_y = MOVE_DIR[i].y;
			while (true) {
				x += dir_x;
				y += dir_y;
				if (x < 1 || x >= 7)  break;
				if (y < 1 || y >= 7)  break;
				int p1 = ZENMEZOPosition.Encode(x, y);
				byte c1 = board[p1];
				if (c1 == EMPTY) {
					continue;
				}
				if (!IsBlack(c1)) break;

				int p2 = ZENMEZOPosition.Encode(x + dir_x, y + dir_y);
				byte c2 = board[p2];
				if (c2 != EMPTY) break;

				move_found = true;
				ZENMEZOBoard clone = new ZENMEZOBoard(this);
				clone.DoJump(pos, p1, p2);
				List<int> middle = null;
				if (pos != org_pos) {
					if (intermidiate == null) {
						middle = new List<int>(); // Create for new list
					} else {
						middle = new List<int>(intermidiate); // Clone from parent's list
					}
					middle.Add(pos);
				}
				if (step || clone.TryWhiteKingJump(p2, org_pos, result, middle, false) == false) {
					ZENMEZOMove m = new ZENMEZOMove(org_pos, p2);
					m.Middle = middle;
					m.BoardObj = clone;
					if (!step) {
						clone.InvertColorAndUpdateLastMove(m);
					}
					result.Add(m);
				}
				break; // Only 1 piece per sequence can be eaten
			}
		}
		return move_found;
	}

	/// <summary>
	/// Same scan as TryBlackKingJump, but it returns at the first capturable white piece instead of
	/// building moves.
	/// </summary>
	private bool CanBlackKingJump(int pos)
	{
		for (int i = 0; i < MOVE_DIR.Length; ++i) {
			int x, y;
			ZENMEZOPosition.Decode(pos, out x, out y);
			int dir_x = MOVE_DIR[i].x;
			int dir_y = MOVE_DIR[i].y;
			while (true) {
				x += dir_x;
				y += dir_y;
				if (x < 1 || x >= 7)  break;
				if (y < 1 || y >= 7)  break;
				int p1 = ZENMEZOPosition.Encode(x, y);
				byte c1 = board[p1];
				if (c1 == EMPTY) {
					continue;
				}
				if (!IsWhite(c1)) break;

				int p2 = ZENMEZOPosition.Encode(x + dir_x, y + dir_y);
				byte c2 = board[p2];
				if (c2 != EMPTY) break;

				return true;
			}
		}
		return false;
	}

	private bool CanWhiteKingJump(int pos)
	{
		for (int i = 0; i < MOVE_DIR.Length; ++i) {
			int x, y;
			ZENMEZOPosition.Decode(pos, out x, out y);
			int dir_x = MOVE_DIR[i].x;
			int dir_y = MOVE_DIR[i].y;
			while (true) {
				x += dir_x;
				y += dir_y;
				if (x < 1 || x >= 7)  break;
				if (y < 1 || y >= 7)  break;
				int p1 = ZENMEZOPosition.Encode(x, y);
				byte c1 = board[p1];
				if (c1 == EMPTY) {
					continue;
				}
				if (!IsBlack(c1)) break;

				int p2 = ZENMEZOPosition.Encode(x + dir_x, y + dir_y);
				byte c2 = board[p2];
				if (c2 != EMPTY) break;

				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Each empty square along a diagonal is its own move, within bounds 0..7. The walk stops at
	/// the first non-empty square, since a diagonal step never reaches a light square.
	/// </summary>
	private bool TryKingMove(int pos, List<ZENMEZOMove> result)
	{
		bool move_found = false;
		for (int i = 0; i < MOVE_DIR.Length; ++i) {
			int x, y;
			ZENMEZOPosition.Decode(pos, out x, out y);
			int dir_x = MOVE_DIR[i].x;
			int dir_y = MOVE_DIR[i].y;
			while (true) {
				x += dir_x;
				y += dir_y;
				if (x < 0 || x >= 8)  break;
				if (y < 0 || y >= 8)  break;
				int p1 = ZENMEZOPosition.Encode(x, y);
				byte cell = board[p1];
				if (cell != EMPTY) {
					break;
				}
				move_found = true;
				ZENMEZOBoard b = new ZENMEZOBoard(this);
				b.DoMove(pos, p1);
				ZENMEZOMove m = new ZENMEZOMove(pos, p1);
				m.BoardObj = b;
				b.InvertColorAndUpdateLastMove(m);
				result.Add(m);
			}
		}
		return move_found;
	}

	/// <summary>
	/// Passes the turn: WHITE becomes BLACK and anything else becomes WHITE.
	/// </summary>
	private void InvertColorAndUpdateLastMove(ZENMEZOMove m)
	{
		this.color = this.color == WHITE ? BLACK : WHITE;
		last_move = m;
	}

	/// <summary>
	/// Only plain men can promote, so kings return false. Black crowns on row 0 and white on row 7,
	/// for example pos 5: 5/8 = 0 for black.
	/// </summary>
	static private bool CanPromote(int pos, byte pawn)
	{
		if (pawn == BLACK) {
			return  pos / BoardSize == 0;
		} else
		if (pawn == WHITE) {
			return pos / BoardSize == BoardSize-1;
		}
		return false;
	}

   /// <summary>
   /// Folds each dark-square cell into the key with multiplier 314159, relying on C#'s default
   /// unchecked ulong arithmetic to wrap. Color is folded in last, so the same layout with the
   /// other side to move gives a different key.
   /// </summary>
   public ulong GetHashKey() 
   {
   		ulong key = 0xcbf29ce484222325;
   		for (int i = 0; i < board.Length; ++i) {
			byte cell = board[i];
			if (cell == INVALID) continue;
			key = key*314159 + cell;
		}
		key = key*314159 + (uint)color;
   		return key;
   }

	/// <summary>
	/// Compares cells and side to move only. last_move and history are ignored.
	/// </summary>
	public bool Equals(ZENMEZOBoard b)
	{
		for (int i = 0; i < board.Length; ++i) {
			if (board[i] != b.board[i]) return false;
		}
		return color == b.color;
	}

	/// <summary>
	/// Returns the board's own list, so a caller's changes affect this board.
	/// </summary>
	public List<HistoryCode> GetHistoryCode()
	{
		return history;
	}

	public int GetColor()
	{
		return color;
	}

	public ZENMEZOMove GetLastMove()
	{
		return last_move;
	}

	public byte GetTile(int pos)
	{
		return board[pos];
	}

	/// <summary>
	/// Returns the live array, not a copy.
	/// </summary>
	public byte[] GetTiles()
	{
		return board;
	}

	/// <summary>
	/// Needs exactly three '|'-separated parts and returns null otherwise. Any color text other
	/// than "B" means WHITE.
	/// </summary>
	static public ZENMEZOBoard Load(string data)
	{
		string[] l = data.Split('|');
		if (l.Length != 3) return null;
		string board = l[0];
		int color = l[1].Equals("B") ? BLACK : WHITE;
		ZENMEZOMove last_move = ZENMEZOMove.Load(l[2]);
		return new ZENMEZOBoard(board, color, last_move);
	}

	/// <summary>
	/// Writes 64 cell characters, the side to move and the saved last move. Empty and light squares
	/// both become a space, which Load turns back into EMPTY or recomputes from parity.
	/// </summary>
	public string Save()
	{
		string s = string.Empty;
		for ( int i = 0; i < 64; ++i) {
			switch (board[i]) {
			case WHITE: s += 'w'; break;
			case BLACK: s += 'b'; break;
			case WHITE_KING: s += 'W'; break;
			case BLACK_KING: s += 'B'; break;
			default: s += ' '; break;
			}
		}
		return s + "|" + (color == BLACK ? "B" : "W") + "|" + (last_move != null ? last_move.Save() : string.Empty);
	}

	/// <summary>
	/// Replays a move list from the start position. Each entry is first matched against single hops
	/// of the piece at Src. If none matches, the entry is looked up in GetAllMove, and an entry
	/// that matches neither is skipped with the board unchanged.
	/// </summary>
	public static ZENMEZOBoard LoadFromHistory(List<ZENMEZOMove> l, int color)
	{
		ZENMEZOBoard board = new ZENMEZOBoard();
		board.color = color;
		for (int i = 0; i < l.Count; ++i) {
			ZENMEZOMove m = l[i];
			List<ZENMEZOMove> options = board.GetJump(m.Src, true);
			byte src_tile = board.GetTile(m.Src);
			bool move_found = false;
			for (int j = 0; j < options.Count; ++j) {
				ZENMEZOMove opt = options[j];
				if (opt.Src == m.Src && opt.Dst == m.Dst) {
					byte new_tile = opt.BoardObj.GetTile(m.Dst);
					// An unchanged tile means the piece was not crowned. If it can hop again from
					// Dst, the turn is kept so the next entry continues the chain with the same
					// color, and DoJump merges its history. A crowning hop always ends the turn.
					if (src_tile == new_tile) { // King Status not updated yet
						List<ZENMEZOMove> flee_by_self = opt.BoardObj.GetJump(m.Dst, true);
						if (flee_by_self.Count <= 0) {
							opt.BoardObj.InvertColorAndUpdateLastMove(opt);
						}
					} else { // King piece updated
						opt.BoardObj.InvertColorAndUpdateLastMove(opt);
					}
					board = opt.BoardObj;
					move_found = true;
					break;
				}
			}
			// Here the entry is a step, or a chain stored in one entry, and the matched move's
			// board already has the turn passed.
			if (!move_found) {
				List<ZENMEZOMove> options2 = board.GetAllMove();
				for (int j = 0; j < options2.Count; ++j) {
					if (options2[j].Src == m.Src && options2[j].Dst == m.Dst) {
						board = options2[j].BoardObj;
						break;
					}
				}
			}
		}
		return board;
	}

	/// <summary>
	/// Numbers the dark squares 1..32 in index order and gives light squares -1. For example, index
	/// 1 gets 1, index 7 gets 4 and index 8 gets 5.
	/// </summary>
	public static void NewMappingSlot()
	{
		maptable = new int[64];
		int number = 1;
		for (int i = 0; i < 64; ++i) {
			if (((i/BoardSize) + (i%2)) % 2 == 0) { // even, invalid
				maptable[i] = -1;
			} else {
				maptable[i] = number;
				++number;
			}
		}
	}
}

}
