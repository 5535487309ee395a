/*
 * Defines a board move that can be compared and written to or read from comma-separated text, plus
 * a shared random-number helper. A move holds its source and destination squares and an optional
 * list of intermediate squares. It also has Board and Score slots that this code only stores. Save
 * writes the text that Load parses.
 */
using System;
using System.Collections.Generic;

namespace checker {
	public class ZENMEZOMove {
		private int					_Src;
		private int					_Dst;
		private List<int>			_Middle;
		private ZENMEZOBoard			_Board;

		private int					_Score;

		public			ZENMEZOMove(int src_pos, int dst_pos) {
			_Src		= src_pos;
			_Dst		= dst_pos;
			_Middle		= null;
			_Board		= null;
		}

		public			int		Src => _Src;
		public			int		Dst => _Dst;

		public			List<int>	Middle {
			get { return this._Middle; }
			set { this._Middle = value; }
		}

		public			ZENMEZOBoard	BoardObj {
			get { return this._Board; }
			set { this._Board = value; }
		}

		public			int		Score {
			get { return this._Score; }
			set { this._Score = value; }
		}

		public override string	ToString() {
			return "[" + ZENMEZOPosition.ToString(_Src) + " - " + ZENMEZOPosition.ToString(_Dst) + "]";
		}

		/// <summary>
		/// Moves match only with equal Src and Dst and the same Middle squares in the same order; a
		/// null Middle matches only another null, not an empty list.
		/// </summary>
		public			bool	Equals(ZENMEZOMove move) {
			if (_Src != move._Src || _Dst != move._Dst)
				return		(false);

			if (_Middle == null)
				return move._Middle == null;
			else if (move._Middle == null)
				return		(false);

			if (_Middle.Count != move._Middle.Count)
				return		(false);

			for (int i = 0; i < _Middle.Count; ++i) {
				if (_Middle[i] != move._Middle[i])
					return	(false);
			}

			return			(true);
		}


		// ---------------------------------------------------------------
		// Save & Load
		// ---------------------------------------------------------------

		public static ZENMEZOMove	Load(string data) {
			// The format is src,dst followed by any middle squares, so "9,27,18" gives Src 9, Dst
			// 27 and Middle [18]. Fewer than two fields, or any non-integer field, returns null.
			var chunks = data.Split(new char[]{','});
			int count = chunks.Length;

			if (count < 2)
				return		null;

			var values = new int[count];
			for (int i = 0; i < count; ++i) {
				if (!int.TryParse(chunks[i], out values[i]))
					return	(null);
			}

			var move = new ZENMEZOMove(values[0], values[1]);
			if (count > 2) {
				var middle = new List<int>();
				for (int i = 2; i < count; ++i) {
					middle.Add(values[i]);
				}
				move._Middle	= middle;
			}

			return			(move);
		}

		/// <summary>
		/// Inverse of Load. An empty Middle writes the same text as a null one, so loading that
		/// text back yields a null Middle.
		/// </summary>
		public	string	Save() {
			var data		= string.Empty;
			data			+= _Src + "," + _Dst;

			if (_Middle != null) {
				foreach (var t in _Middle) {
					data	+= ",";
					data	+= t;
				}
			}

			return			(data);
		}
	}
}

public class ZENMEZORandom
{
    /// <summary>
    /// One generator shared by all callers, seeded from the millisecond part of the current time.
    /// </summary>
    static System.Random rng = new System.Random(System.DateTime.Now.Millisecond);

    public ZENMEZORandom() // Unity 必ずデフォルトコンストラクタを用意する必要がある。
    {

    }

    public static int NextInt(int max)
    {
        return rng.Next(max);
    }

    public static int NextInt(int min, int max)
    {
        return rng.Next(min, max);
    }
}
