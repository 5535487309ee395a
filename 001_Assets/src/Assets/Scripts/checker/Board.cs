/*
 * Holds a checkers position as 64 byte tiles, the side to move and the move that produced it, and
 * generates legal moves from it. Move generation always works on copies: each candidate move
 * clones the board, applies the step, flips the side to move and stores the resulting board in the
 * Move's BoardObj. GetAllMove and GetAllJump select black or white helpers through delegates and
 * scan every tile, and captures take precedence over plain moves. Jump search recurses on the
 * cloned boards so that only maximal capture chains are reported, except in the single-step mode
 * used by GetJump and GetMoveStep. Positions round-trip through Save and Load as a pipe-separated
 * string.
 */
using System.Collections.Generic;
using System;

namespace checker
{
	public class Board
	{
		public const int BoardSize = 8;
		
		/// <summary>
		/// Tile codes are bit sets: EMPTY is 0x8, and INVALID adds 0x10 on top of it, so the colour
		/// tests below can reject both with a single mask.
		/// </summary>
		public const int EMPTY = 0x8;
		public const int INVALID = 0x18;

		/// <summary>
		/// A piece is a colour bit (BLACK 0x1 or WHITE 0x2) plus KING_BIT 0x4 for kings, so
		/// BLACK_KING is 0x5 and WHITE_KING is 0x6.
		/// </summary>
		public const int BLACK = 0x1;
		public const int WHITE = 0x2;
		public const int BLACK_KING = (BLACK | 0x4);
		public const int WHITE_KING = (WHITE | 0x4);
		public const int KING_BIT = 0x4;
		/// <summary>
		/// These lines only give extra names to the same four piece codes and add no new values.
		/// </summary>
		public const int BLUE_NORMAL = BLACK, BLUE_KING = BLACK_KING, RED_NORMAL = WHITE, RED_KING = WHITE_KING;
		public const int B_MAN = BLACK, B_KING = BLACK_KING, W_MAN = WHITE, W_KING = WHITE_KING;
		public const int WHITE_STONE = BLACK, WHITE_QUEEN = BLACK_KING, BLACK_STONE = WHITE, BLACK_QUEEN = WHITE_KING;
		
		private class MoveDirection
		{
			public int x;
			public int y;
			public int d;
		}
		/// <summary>
		/// The four diagonals as unit steps, with d as the matching index offset y*BoardSize+x; for
		/// example, x=-1 and y=-1 give d=-9, one row up and one column left.
		/// </summary>
		private static readonly MoveDirection[] MOVE_DIR = new MoveDirection[] {
			new MoveDirection() { x = -1, y = -1, d = -BoardSize-1 },
			new MoveDirection() { x =  1, y = -1, d = -BoardSize+1 },
			new MoveDirection() { x = -1, y =  1, d =  BoardSize-1 },
			new MoveDirection() { x =  1, y =  1, d =  BoardSize+1 },
		};

		/// <summary>
		/// These delegate types let one loop body serve both colours: the caller binds the black or
		/// white variant once and then calls it for every tile.
		/// </summary>
		private delegate bool CheckMethod(byte cell);
		private delegate bool TryJumpMethod(int pos, int org_pos, List<Move> result, List<int> intermediate, bool step);
		private delegate bool CanMoveMethod(int pos, ref int dst);
		private delegate bool CanJumpMethod(int pos, ref int p1, ref int p2);
		private delegate bool CanKingJumpMethod(int pos);

		/// <summary>
		/// The side to move, BLACK or WHITE; it is flipped on every generated child board and also
		/// goes into the hash and equality.
		/// </summary>
		private int color;
		private byte[] board;
		/// <summary>
		/// The move that led to this position, or null; ToString marks its source square, and Save
		/// writes it out.
		/// </summary>
		private Move last_move;
		
		public Board()
		{
			board = new byte[BoardSize * BoardSize];
			for (int i = 0; i < 64; i++)
			{
				// Only squares where row plus column is odd are playable. For example, i=1 (row 0,
				// col 1) is playable, while i=9 (row 1, col 1) is INVALID. White men start on rows
				// 0–1 and black men on rows 6–7.
				if ((i / BoardSize + i % 2) % 2 == 0)
					board[i] = INVALID;
				else if (i < 16)
					board[i] = WHITE;
				else if (i >= 48)
					board[i] = BLACK;
				else
					board[i] = EMPTY;
			}
			color = BLACK;
		}
		
		/// <summary>
		/// The copy constructor copies the tiles and the side to move but leaves last_move null;
		/// generators set it afterwards through InvertColorAndUpdateLastMove.
		/// </summary>
		public Board(Board from)
		{
			board = new byte[64];
			for (int i = 0; i < board.Length; i++)
				board[i] = from.board[i];
			color = from.color;
		}
		
		public Board(string from, int c)
		{
			board = new byte[64];
			LoadBoardFromString(from);
			color = c;
		}
		
		public Board(string from, int c, int pos_src, int pos_dst)
		{
			board = new byte[64];
			LoadBoardFromString(from);
			color = c;
			last_move = new Move(pos_src, pos_dst);
			// The move points back to this board, which matches how generated moves carry the
			// board they produce.
			last_move.BoardObj = this;
		}
		
		public Board(string from, int c, Move move)
		{
			board = new byte[64];
			LoadBoardFromString(from);
			color = c;
			last_move = move;
			if (last_move != null)
				last_move.BoardObj = this;
		}
		
		/// <summary>
		/// Reads one character per index, so from must be at least 64 characters long. Characters
		/// on unplayable squares are ignored because those tiles are rebuilt from the square
		/// parity.
		/// </summary>
		private void LoadBoardFromString(string from)
		{
			for (int i = 0; i < board.Length; i++)
			{
				if ((i / BoardSize + i % 2) % 2 == 0)
					board[i] = INVALID;
				else
					board[i] = CharToTile(from[i]);
			}
		}
		
		/// <summary>
		/// Any character other than b, B, w or W becomes EMPTY, which is how the spaces written by
		/// Save load back.
		/// </summary>
		private static byte CharToTile(char c)
		{
			switch (c)
			{
				case 'b':
					return BLACK;
				case 'B':
					return BLACK_KING;
				case 'w':
					return WHITE;
				case 'W':
					return WHITE_KING;
				default:
					return EMPTY;
			}
		}
		
		/// <summary>
		/// Returns every legal move for the side to move. Each Move holds the board after the move,
		/// with the turn already passed to the opponent.
		/// </summary>
		public List<Move> GetAllMove()
		{
			List<Move> moves = new List<Move>();
			
			CheckMethod _check;
			TryJumpMethod _jump;
			TryJumpMethod _king_jump;
			CanMoveMethod _can_move_left;
			CanMoveMethod _can_move_right;
			
			if (color == BLACK)
			{
				_check = IsBlack;
				_jump = TryBlackJump;
				_king_jump = TryBlackKingJump;
				_can_move_left = CanBlackMoveLeft;
				_can_move_right = CanBlackMoveRight;
			}
			else
			{
				_check = IsWhite;
				_jump = TryWhiteJump;
				_king_jump = TryWhiteKingJump;
				_can_move_left = CanWhiteMoveLeft;
				_can_move_right = CanWhiteMoveRight;
			}
			
			//find jump
			for (int i = 0; i < board.Length; i++)
			{
				byte cell = board[i];
				if (!_check(cell))
					continue;
				
				// Kings use the flying diagonal scan, while men only jump forward; both add
				// finished capture chains straight into moves.
				if (IsKing(cell))
					_king_jump(i, i, moves, null, false);
				else
					_jump(i, i, moves, null, false);
			}
			
			//if there is, just return it.
			if (moves.Count > 0)
				return moves;
			
			//find normal move
			for (int i = 0; i < board.Length; i++)
			{
				// This point is reached only when no piece of the side to move can capture, so
				// plain moves are offered only when capturing is impossible.
				byte cell = board[i];
				if (!_check(cell))
					continue;
				
				if (IsKing(cell))
					TryKingMove(i, moves);
				else
				{
					//left move
					int dst = 0;
					// dst is reused for the right move; each CanMove call overwrites it before it
					// is read.
					if (_can_move_left(i, ref dst))
					{
						// The move is applied to a clone so that this board stays unchanged and
						// every Move owns its own resulting position.
						Board t = new Board(this);
						t.DoMove(i, dst);
						Move m = new Move(i, dst);
						m.BoardObj = t;
						t.InvertColorAndUpdateLastMove(m);
						
						moves.Add(m);
					}
					//right move
					if (_can_move_right(i, ref dst))
					{
						Board t = new Board(this);
						t.DoMove(i, dst);
						Move m = new Move(i, dst);
						m.BoardObj = t;
						t.InvertColorAndUpdateLastMove(m);
						
						moves.Add(m);
					}
				}
			}
			return moves;
		}
		
		/// <summary>
		/// Same capture scan as the first half of GetAllMove, but it never falls back to plain
		/// moves and returns an empty list when nothing can be captured.
		/// </summary>
		public List<Move> GetAllJump()
		{
			List<Move> moves = new List<Move>();
			
			CheckMethod _check;
			TryJumpMethod _jump;
			TryJumpMethod _king_jump;
			
			if (color == BLACK)
			{
				_check = IsBlack;
				_jump = TryBlackJump;
				_king_jump = TryBlackKingJump;
			}
			else
			{
				_check = IsWhite;
				_jump = TryWhiteJump;
				_king_jump = TryWhiteKingJump;
			}
			
			//find jump
			for (int i = 0; i < board.Length; i++)
			{
				byte cell = board[i];
				if (!_check(cell))
					continue;
				
				if (IsKing(cell))
					_king_jump(i, i, moves, null, false);
				else
					_jump(i, i, moves, null, false);
			}
			return moves;
		}
		
		/// <summary>
		/// Move options for the single piece at pos, using the colour of that piece rather than the
		/// side to move. Single-step jumps come first; when there are none, plain steps are
		/// returned, with fully applied and turn-flipped boards.
		/// </summary>
		public List<Move> GetMoveStep(int pos)
		{
			List<Move> moves = GetJump(pos, true);
			if (moves.Count > 0)
				return moves;
			
			CanMoveMethod _can_move_left;
			CanMoveMethod _can_move_right;
			
			byte cell = board[pos];
			if (IsBlack(cell))
			{
				_can_move_left  = CanBlackMoveLeft;
				_can_move_right = CanBlackMoveRight;
			}
			else if (IsWhite(cell))
			{
				_can_move_left  = CanWhiteMoveLeft;
				_can_move_right = CanWhiteMoveRight;
			}
			else
				return moves; //empty cell or invalid tile
			
			if (IsKing(cell))
				TryKingMove(pos, moves);
			else
			{
				//left move
				int dst = 0;
				if (_can_move_left(pos, ref dst))
				{
					Board t = new Board(this);
					t.DoMove(pos, dst);
					Move m = new Move(pos, dst);
					m.BoardObj = t;
					t.InvertColorAndUpdateLastMove(m);
					
					moves.Add(m);
				}
				//right move
				if (_can_move_right(pos, ref dst))
				{
					Board t = new Board(this);
					t.DoMove(pos, dst);
					Move m = new Move(pos, dst);
					m.BoardObj = t;
					t.InvertColorAndUpdateLastMove(m);
					
					moves.Add(m);
				}
			}
			return moves;
		}
		
		//step : true, single jumps only and no turn change, for gui
		public List<Move> GetJump(int pos, bool step = false)
		{
			// With step true, only one hop is recorded per direction: the resulting board keeps
			// the same side to move and no last_move, so a multi-jump can be taken one hop at a
			// time.
			List<Move> moves = new List<Move>();
			TryJumpMethod _jump;
			TryJumpMethod _king_jump;
			
			byte cell = board[pos];
			if (IsBlack(cell))
			{
				_jump = TryBlackJump;
				_king_jump = TryBlackKingJump;
			}
			else if (IsWhite(cell))
			{
				_jump = TryWhiteJump;
				_king_jump = TryWhiteKingJump;
			}
			else
				return moves; //empty cell or invalid tile

			if (IsKing(cell))
				_king_jump(pos, pos, moves, null, step);
			else
				_jump(pos, pos, moves, null, step);
			return moves;
		}
		
		/// <summary>
		/// A yes/no version of the capture search. It uses the Can* checks only and builds no
		/// boards, so it is cheaper than GetAllJump when only the existence of a capture matters.
		/// </summary>
		public bool CanJump()
		{
			CheckMethod _check;
			CanJumpMethod _jump_left;
			CanJumpMethod _jump_right;
			CanKingJumpMethod _king_jump;
			
			if(color == BLACK)
			{
				_check = IsBlack;
				_jump_left = CanBlackJumpLeft;
				_jump_right = CanBlackJumpRight;
				_king_jump = CanBlackKingJump;
			}
			else
			{
				_check = IsWhite;
				_jump_left = CanWhiteJumpLeft;
				_jump_right = CanWhiteJumpRight;
				_king_jump = CanWhiteKingJump;
			}
			
			for(int i = 0; i < board.Length; i++)
			{
				byte cell = board[i];
				if (!_check(cell))
					continue;
				
				if (IsKing(cell))
				{
					if(_king_jump(i))
						return true;
				}
				else
				{
					// mid and dst are throwaway outputs here; only the boolean result is used.
					int mid = 0, dst = 0;
					if(_jump_left(i, ref mid, ref dst) || _jump_right(i, ref mid, ref dst))
						return true;
				}
			}
			
			return false;
		}
		
		public override string ToString()
		{
			// The source square of the last move is drawn as 'x' in place of its tile, and -1
			// marks nothing when there is no last move.
			int last = (last_move != null) ? last_move.Src : -1;
			string res = String.Empty;
			for (int i = 0; i < 64; i++)
			{
				if (i == last)
					res += "x";
				else
					switch (board[i])
					{
						case INVALID:
							res += ".";
							break;
						case EMPTY:
							res += "#";
							break;
						case WHITE:
							res += "w";
							break;
						case BLACK:
							res += "b";
							break;
						case WHITE_KING:
							res += "W";
							break;
						case BLACK_KING:
							res += "B";
							break;
					}
				if (i % 8 == 7)
					res += "\n";
			}
			res += "Player = " + ((color == BLACK) ? "BLACK" : "WHITE") + "\n";
			return res;
		}
		
		public static bool IsOccupied(byte cell)
		{
			return ((cell & (BLACK | WHITE)) != 0);
		}
		
		public static bool IsBlack(byte cell)
		{
			// The mask 0x19 keeps the black bit plus both EMPTY/INVALID bits, so the result equals
			// BLACK only for a black man or king: 0x5 & 0x19 gives 0x1, while 0x18 & 0x19 gives
			// 0x18.
			return ((cell & 0x19) == BLACK);
		}
		
		public static bool IsWhite(byte cell)
		{
			// Same idea for white with mask 0x1A: 0x6 & 0x1A gives 0x2.
			return ((cell & 0x1A) == WHITE);
		}
		
		public static bool IsKing(byte cell)
		{
			// INVALID (0x18) and EMPTY (0x8) lack bit 0x4, so they never count as kings.
			return ((cell & KING_BIT) != 0);
		}
		
		public static bool IsEmpty(byte cell)
		{
			return (cell == EMPTY);
		}
		
		//p1 is the captured cell, p2 is the landing cell
		private bool CanBlackJumpLeft(int pos, ref int p1, ref int p2)
		{
			int x, y;
			TCPosition.Decode(pos, out x, out y);
			
			// Both the captured square and the landing square must stay on the board, hence the
			// margin of two. From pos 45 (x 5, y 5) this gives p1=36 and p2=27.
			if (y <= 1)
				return false;
			if (x <= 1)
				return false;
			
			int d = -BoardSize - 1;
			p1 = pos + d;
			p2 = p1 + d;
			return IsWhite(board[p1]) && IsEmpty(board[p2]);
		}
		
		private bool CanBlackJumpRight(int pos, ref int p1, ref int p2)
		{
			int x, y;
			TCPosition.Decode(pos, out x, out y);
			
			if (y <= 1)
				return false;
			// The right jump needs x at most 5 so that the landing column x+2 stays within 0..7.
			if (x >= BoardSize - 2)
				return false;
			
			int d = -BoardSize + 1;
			p1 = pos + d;
			p2 = p1 + d;
			return IsWhite(board[p1]) && IsEmpty(board[p2]);
		}
		
		private bool CanWhiteJumpLeft(int pos, ref int p1, ref int p2)
		{
			int x, y;
			TCPosition.Decode(pos, out x, out y);
			
			// White men move toward higher rows, so the margin is checked at the bottom edge
			// instead.
			if (y >= BoardSize - 2)
				return false;
			if (x <= 1)
				return false;
			
			int d = BoardSize - 1;
			p1 = pos + d;
			p2 = p1 + d;
			return IsBlack(board[p1]) && IsEmpty(board[p2]);
		}
		
		private bool CanWhiteJumpRight(int pos, ref int p1, ref int p2)
		{
			int x, y;
			TCPosition.Decode(pos, out x, out y);
			
			if (y >= BoardSize - 2)
				return false;
			if (x >= BoardSize - 2)
				return false;
			
			int d = BoardSize + 1;
			p1 = pos + d;
			p2 = p1 + d;
			return IsBlack(board[p1]) && IsEmpty(board[p2]);
		}
		
		/// <summary>
		/// The piece goes to p2 (promoted there if it is a man reaching the far row), and then both
		/// the captured square p1 and the origin are cleared.
		/// </summary>
		private void DoJump(int pos, int p1, int p2)
		{
			byte t = board[pos];
			if (CanPromote(p2, t))
				t |= KING_BIT;
			board[p2] = t;
			board[p1] = EMPTY;
			board[pos] = EMPTY;
		}
		
		/// <summary>
		/// A plain man step is one diagonal forward onto an EMPTY tile; black moves toward row 0.
		/// </summary>
		private bool CanBlackMoveLeft(int pos, ref int dst)
		{
			int x, y;
			TCPosition.Decode(pos, out x, out y);
			
			if (y <= 0)
				return false;
			if (x <= 0)
				return false;
			// For example, pos 45 gives dst 36.
			dst = pos - BoardSize - 1;
			return IsEmpty(board[dst]);
		}
		
		private bool CanBlackMoveRight(int pos, ref int dst)
		{
			int x, y;
			TCPosition.Decode(pos, out x, out y);
			
			if (y <= 0)
				return false;
			if (x >= BoardSize - 1)
				return false;
			dst = pos - BoardSize + 1;
			return IsEmpty(board[dst]);
		}
		
		private bool CanWhiteMoveLeft(int pos, ref int dst)
		{
			int x, y;
			TCPosition.Decode(pos, out x, out y);
			
			if (y >= BoardSize - 1)
				return false;
			if (x <= 0)
				return false;
			dst = pos + BoardSize - 1;
			return IsEmpty(board[dst]);
		}
		
		private bool CanWhiteMoveRight(int pos, ref int dst)
		{
			int x, y;
			TCPosition.Decode(pos, out x, out y);
			
			if (y >= BoardSize - 1)
				return false;
			if (x >= BoardSize - 1)
				return false;
			dst = pos + BoardSize + 1;
			return IsEmpty(board[dst]);
		}
		
		/// <summary>
		/// Same as DoJump without a captured square; the promotion check uses the destination.
		/// </summary>
		private void DoMove(int pos, int dst)
		{
			byte t = board[pos];
			if (CanPromote(dst, t))
				t |= KING_BIT;
			board[dst] = t;
			board[pos] = EMPTY;
		}
		
		/// <summary>
		/// Recursive search for black man captures. Each hop clones the board and removes the
		/// captured piece, then tries to continue from the landing square. A Move from org_pos is
		/// added only when the chain cannot go further or step is set, so shorter prefixes of a
		/// longer chain are not reported. Returns whether any hop was possible from pos.
		/// </summary>
		private bool TryBlackJump(int pos, int org_pos, List<Move> result, List<int> intermidiate, bool step)
		{
			bool found = false;
			int mid = 0;
			int jump = 0;
			
			if (CanBlackJumpLeft(pos, ref mid, ref jump))
			{
				found = true;
				Board s = new Board(this);
				s.DoJump(pos, mid, jump);
				
				List<int> newlist = null;
				// Middle collects the landing squares of earlier hops; the first call has pos
				// equal to org_pos and adds nothing. For example, a chain 45→27→9 yields Move(45,
				// 9) with Middle [27].
				if (pos != org_pos)
				{
					if (intermidiate == null)
						newlist = new List<int>();
					else
						newlist = new List<int>(intermidiate);
					newlist.Add(pos);
				}
				
				// The recursive call writes any longer chains straight into result; only when it
				// finds nothing does this hop end the move.
				if (step || !s.TryBlackJump(jump, org_pos, result, newlist, false))
				{
					Move m = new Move(org_pos, jump);
					m.Middle = newlist;
					m.BoardObj = s;
					// In step mode the board is left with the same side to move, because the same
					// piece may still have to continue jumping.
					if(!step) s.InvertColorAndUpdateLastMove(m);
					result.Add(m);
				}
			}

			if (CanBlackJumpRight(pos, ref mid, ref jump))
			{
				found = true;
				Board s = new Board(this);
				s.DoJump(pos, mid, jump);
				
				List<int> newlist = null;
				if (pos != org_pos)
				{
					if (intermidiate == null)
						newlist = new List<int>();
					else
						newlist = new List<int>(intermidiate);
					newlist.Add(pos);
				}
				
				if (step || !s.TryBlackJump(jump, org_pos, result, newlist, false))
				{
					Move m = new Move(org_pos, jump);
					m.Middle = newlist;
					m.BoardObj = s;
					if(!step) s.InvertColorAndUpdateLastMove(m);
					result.Add(m);
				}
			}
			
			return found;
		}

		/// <summary>
		/// Mirror of TryBlackJump for white men, which jump toward higher rows.
		/// </summary>
		private bool TryWhiteJump(int pos, int org_pos, List<Move> result, List<int> intermidiate, bool step)
		{
			bool found = false;
			int mid = 0;
			int jump = 0;
			
			if (CanWhiteJumpLeft(pos, ref mid, ref jump))
			{
				found = true;
				Board s = new Board(this);
				s.DoJump(pos, mid, jump);
				
				List<int> newlist = null;
				if (pos != org_pos)
				{
					if (intermidiate == null)
						newlist = new List<int>();
					else
						newlist = new List<int>(intermidiate);
					newlist.Add(pos);
				}
				
				if (step || !s.TryWhiteJump(jump, org_pos, result, newlist, false))
				{
					Move m = new Move(org_pos, jump);
					m.Middle = newlist;
					m.BoardObj = s;
					if(!step) s.InvertColorAndUpdateLastMove(m);
					result.Add(m);
				}
			}

			if (CanWhiteJumpRight(pos, ref mid, ref jump))
			{
				found = true;
				Board s = new Board(this);
				s.DoJump(pos, mid, jump);
				
				List<int> newlist = null;
				if (pos != org_pos)
				{
					if (intermidiate == null)
						newlist = new List<int>();
					else
						newlist = new List<int>(intermidiate);
					newlist.Add(pos);
				}
				
				if (step || !s.TryWhiteJump(jump, org_pos, result, newlist, false))
				{
					Move m = new Move(org_pos, jump);
					m.Middle = newlist;
					m.BoardObj = s;
					if(!step) s.InvertColorAndUpdateLastMove(m);
					result.Add(m);
				}
			}
			
			return found;
		}
		
		/// <summary>
		/// Flying-king capture for black: walks each diagonal over EMPTY tiles to the first
		/// occupied one. If that tile is white and the next tile beyond it is EMPTY, the king lands
		/// right behind it, and the search then recurses from there exactly as for men.
		/// </summary>
		private bool TryBlackKingJump(int pos, int org_pos, List<Move> result, List<int> intermidiate, bool step)
		{
			bool found = false;
			for (int i = 0; i < MOVE_DIR.Length; i++)
			{
				int cx, cy;
				TCPosition.Decode(pos, out cx, out cy);
				int x = MOVE_DIR[i].x;
				int y = MOVE_DIR[i].y;
				for (;;)
				{
					cx += x;
					cy += y;
					// The scanned square is kept within 1..6, so the landing square one step
					// further always stays inside the 0..7 board.
					if (cx < 1 || cx >= BoardSize-1
					    || cy < 1 || cy >= BoardSize-1)
						break;
					int checker = TCPosition.Encode(cx, cy);
					byte d = board[checker];
					if (d == EMPTY)
						continue;
					// An own piece, or an unplayable tile, blocks this diagonal.
					if (!IsWhite(d))
						break;
					int jump = TCPosition.Encode(cx+x, cy+y);
					if (board[jump] != EMPTY)
						break;

					found = true;
					Board s = new Board(this);
					// The captured piece is removed on the clone before recursing, so the same
					// piece cannot be captured twice in one chain.
					s.DoJump(pos, checker, jump);
					
					List<int> newlist = null;
					if (pos != org_pos)
					{
						if (intermidiate == null)
							newlist = new List<int>();
						else
							newlist = new List<int>(intermidiate);
						newlist.Add(pos);
					}
					
					if (step || !s.TryBlackKingJump(jump, org_pos, result, newlist, false))
					{
						Move m = new Move(org_pos, jump);
						m.Middle = newlist;
						m.BoardObj = s;
						if(!step) s.InvertColorAndUpdateLastMove(m);
						result.Add(m);
					}
					
					// At most one capture is tried per diagonal per hop; other landing squares
					// further along are not considered.
					break;
				}
			}
			return found;
		}
		
		/// <summary>
		/// Mirror of TryBlackKingJump, capturing black pieces.
		/// </summary>
		private bool TryWhiteKingJump(int pos, int org_pos, List<Move> result, List<int> intermidiate, bool step)
		{
			bool found = false;
			for (int i = 0; i < MOVE_DIR.Length; i++)
			{
				int cx, cy;
				TCPosition.Decode(pos, out cx, out cy);
				int x = MOVE_DIR[i].x;
				int y = MOVE_DIR[i].y;
				for (;;)
				{
					cx += x;
					cy += y;
					if (cx < 1 || cx >= BoardSize-1
					    || cy < 1 || cy >= BoardSize-1)
						break;
					int checker = TCPosition.Encode(cx, cy);
					byte d = board[checker];
					if (d == EMPTY)
						continue;
					if (!IsBlack(d))
						break;
					int jump = TCPosition.Encode(cx+x, cy+y);
					if (board[jump] != EMPTY)
						break;

					found = true;
					Board s = new Board(this);
					s.DoJump(pos, checker, jump);
					
					List<int> newlist = null;
					if (pos != org_pos)
					{
						if (intermidiate == null)
							newlist = new List<int>();
						else
							newlist = new List<int>(intermidiate);
						newlist.Add(pos);
					}
					
					if (step || !s.TryWhiteKingJump(jump, org_pos, result, newlist, false))
					{
						Move m = new Move(org_pos, jump);
						m.Middle = newlist;
						m.BoardObj = s;
						if(!step) s.InvertColorAndUpdateLastMove(m);
						result.Add(m);
					}
					break;
				}
			}
			return found;
		}
		
		/// <summary>
		/// Same scan as TryBlackKingJump, but it returns at the first possible capture without
		/// building boards.
		/// </summary>
		private bool CanBlackKingJump(int pos)
		{
			for (int i = 0; i < MOVE_DIR.Length; i++)
			{
				int cx, cy;
				TCPosition.Decode(pos, out cx, out cy);
				int x = MOVE_DIR[i].x;
				int y = MOVE_DIR[i].y;

				for (;;)
				{
					cx += x;
					cy += y;
					if (cx < 1 || cx >= BoardSize-1
					    || cy < 1 || cy >= BoardSize-1)
						break;
					int checker = TCPosition.Encode(cx, cy);
					byte d = board[checker];
					if (d == EMPTY)
						continue;
					if (!IsWhite(d))
						break;
					int jump = TCPosition.Encode(cx + x, cy + y);
					if (board[jump] != EMPTY)
						break;
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// White counterpart of CanBlackKingJump.
		/// </summary>
		private bool CanWhiteKingJump(int pos)
		{
			for (int i = 0; i < MOVE_DIR.Length; i++)
			{
				int cx, cy;
				TCPosition.Decode(pos, out cx, out cy);
				int x = MOVE_DIR[i].x;
				int y = MOVE_DIR[i].y;

				for (;;)
				{
					cx += x;
					cy += y;
					if (cx < 1 || cx >= BoardSize-1
					    || cy < 1 || cy >= BoardSize-1)
						break;
					int checker = TCPosition.Encode(cx, cy);
					byte d = board[checker];
					if (d == EMPTY)
						continue;
					if (!IsBlack(d))
						break;
					int jump = TCPosition.Encode(cx + x, cy + y);
					if (board[jump] != EMPTY)
						break;
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// A king slides along each diagonal, and every EMPTY square reached before the first
		/// non-empty tile or the board edge is a separate move.
		/// </summary>
		private bool TryKingMove(int pos, List<Move> result)
		{
			bool found = false;
			for (int i = 0; i < MOVE_DIR.Length; i++)
			{
				int cx, cy;
				TCPosition.Decode(pos, out cx, out cy);
				int x = MOVE_DIR[i].x;
				int y = MOVE_DIR[i].y;

				for (;;)
				{
					cx += x;
					cy += y;
					// Unlike the jump scans, the full 0..7 range is allowed here because no square
					// beyond dst is needed.
					if (cx < 0 || cx >= BoardSize
					    || cy < 0 || cy >= BoardSize)
						break;
					int dst = TCPosition.Encode(cx, cy);
					byte c = board[dst];
					if (c != EMPTY)
						break;
					found = true;
					Board s = new Board(this);
					s.DoMove(pos, dst);

					Move m = new Move(pos, dst);
					m.BoardObj = s;
					s.InvertColorAndUpdateLastMove(m);
					
					result.Add(m);
				}
			}
			return found;
		}
		
		/// <summary>
		/// Turns a copied board into the position after m: the opponent is to move and m is
		/// recorded as the move that led here.
		/// </summary>
		private void InvertColorAndUpdateLastMove(Move m)
		{
			color = (color == BLACK) ? WHITE : BLACK;
			last_move = m;
		}
		
		/// <summary>
		/// Only plain men promote, since a king code never equals BLACK or WHITE. Black promotes on
		/// row 0 (for example pos 5, since 5/8 is 0) and white on row 7.
		/// </summary>
		private static bool CanPromote(int pos, byte pawn)
		{
			if (pawn == BLACK)
				return (pos/BoardSize == 0);
			if (pawn == WHITE)
				return (pos/BoardSize == BoardSize-1);
			return false;
		}
		
		/// <summary>
		/// A multiply-and-add hash over the playable tiles and the side to move, seeded with the
		/// named 64-bit constant. ulong arithmetic wraps in the default unchecked context.
		/// </summary>
		public ulong GetHashKey()
		{
			const ulong FNV1A_BASIS_64 = 14695981039346656037UL;

			const ulong c = 314159;

			ulong x = FNV1A_BASIS_64;
			for (int i = 0; i < board.Length; i++)
			{
				byte d = board[i];
				// INVALID tiles are the same in every position, so they are skipped and add
				// nothing to the key.
				if (d == INVALID)
					continue;
				x = x * c + d;
			}
			x = x * c + (uint)color;
			return x;
		}

		/// <summary>
		/// Compares tiles and side to move only, so boards reached by different last moves count as
		/// equal, consistent with GetHashKey.
		/// </summary>
		public bool Equals(Board b)
		{
			for (int i = 0; i < board.Length; i++)
				if (board[i] != b.board[i])
					return false;
			return color == b.color;
		}
		
		public int GetColor()
		{
			return color;
		}

		public Move GetLastMove()
		{
			return last_move;
		}

		public byte GetTile(int pos)
		{
			return board[pos];
		}

		/// <summary>
		/// Returns the internal array itself, so writes by the caller change this board.
		/// </summary>
		public byte[] GetTiles()
		{
			return board;
		}
		
		/// <summary>
		/// Expects exactly three '|'-separated fields: tiles, side to move, and last move. Any
		/// other field count returns null, and any side other than "B" is read as white.
		/// </summary>
		public static Board Load(string data)
		{
			string[] d = data.Split('|');
			if (d.Length != 3)
				return null;
			string bd = d[0];
			int c = (d[1].Equals("B")) ? BLACK : WHITE;
			Move m = Move.Load(d[2]);
			return new Board(bd, c, m);
		}
		
		/// <summary>
		/// Writes 64 tile characters, the side to move and the saved last move (empty when there is
		/// none), in the format that Load reads.
		/// </summary>
		public string Save()
		{
			string data = String.Empty;
			for (int i = 0; i < 64; i++)
			{
				switch(board[i])
				{
				case WHITE:
					data += "w";
					break;
				case BLACK:
					data += "b";
					break;
				case WHITE_KING:
					data += "W";
					break;
				case BLACK_KING:
					data += "B";
					break;
				default:
					// Both EMPTY and INVALID are written as a space; Load rebuilds INVALID squares
					// from the square parity.
					data += " ";
					break;
				}
			}
			return data + "|" + ((color == BLACK) ? "B" : "W") + "|" + ((last_move != null) ? last_move.Save() : String.Empty);
		}
	}
}
