/*
 * Represents one checkers move as source and destination positions plus optional intermediate jump
 * positions, with a score and a resulting board that callers attach. Equals compares positions
 * only, and Save and Load round-trip a comma-separated list of integers.
 */
using System;
using System.Collections.Generic;

namespace checker
{
	public class Move
	{
		private int _Src;
		private int _Dst;
		private List<int> _Middle; //only for Jump
		private Board _Board; //Next Board
		private int _Score;
		
		public Move(int src_pos, int dst_pos)
		{
			_Src = src_pos;
			_Dst = dst_pos;
			_Middle = null;
			_Board = null;
		}
		
		public int Src{get{return _Src;}}
		public int Dst{get{return _Dst;}}
		
		public List<int> Middle
		{
			get
			{
				return _Middle;
			}
			
			set
			{
				_Middle = value;
			}
		}
		
		public Board BoardObj
		{
			get
			{
				return _Board;
			}
			
			set
			{
				_Board = value;
			}
		}
		
		public int Score
		{
			get
			{
				return _Score;
			}
			
			set
			{
				_Score = value;
			}
		}
		
		public override string ToString()
		{
			return "[" + TCPosition.ToString(_Src) + " - " + TCPosition.ToString(_Dst) + "]";
		}
		
		public bool Equals(Move move)
		{
			// Score and BoardObj are ignored here; a null Middle matches only another null Middle,
			// and otherwise both lists must match element by element in order.
			if(_Src != move._Src || _Dst != move._Dst)
				return false;
			
			if(_Middle == null)
			{
				if(move._Middle == null)
					return true;
				return false;
			}
			
			if(move._Middle == null)
				return false;
			if(_Middle.Count != move._Middle.Count)
				return false;
			
			for (int i = 0; i < _Middle.Count; i++)
			{
				if (_Middle[i] != move._Middle[i])
					return false;
			}
			
			return true;
		}
		
		public static Move Load(string data)
		{
			// The format is src,dst followed by any middle positions, so "9,27,18" gives Src 9,
			// Dst 27 and Middle [18]; any field that fails to parse returns null.
			string[] d = data.Split(',');
			int len = d.Length;
			if (len < 2)
				return null;
			int[] num = new int[len];
			for (int i = 0; i < len; i++)
			{
				if (!Int32.TryParse(d[i], out num[i]))
					return null;
			}
			Move m = new Move(num[0], num[1]);
			if (len > 2)
			{
				List<int> l = new List<int>();
				for (int i = 2; i < len; i++)
				{
					l.Add(num[i]);
				}
				m._Middle = l;
			}
			return m;
		}
		
		public string Save()
		{
			string data = String.Empty;
			data += _Src + "," + _Dst;
			// An empty Middle list writes nothing extra, so Load reads it back with a null Middle.
			if (_Middle != null)
			{
				foreach (int i in _Middle)
				{
					data += ",";
					data += i;
				}
			}
			return data;
		}
	}
}
