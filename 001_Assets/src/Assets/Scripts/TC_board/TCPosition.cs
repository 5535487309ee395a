/*
 * Converts board coordinates to indices 0 to 63 as y * 8 + x and back; for example, (3, 2) encodes
 * to 19.
 */
using UnityEngine;

namespace checker
{
	public class TCPosition
	{
		public const int NONE = -1;

		public static bool IsValid (int pos)
		{ 
			return 0 <= pos && pos < 64; 
		}

		public static int Encode (int x, int y)
		{
			return y * 8 + x;
		}

		public static void Decode (int pos, out int x, out int y)
		{
			x = pos % 8;
			y = pos / 8;
		}

		public static string ToString (int pos)
		{
			int x, y;
			Decode (pos, out x, out y);
			return "(" + x + ", " + y + ")";
		}
	}
}
