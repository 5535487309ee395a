/*
 * Holds the fixed tactic puzzle definitions for three tiers (beginner, advanced and expert) as
 * public lists, and answers lookups by puzzle ID. The static constructor turns each list into a
 * dictionary keyed by ID once, before any member is first used, so each getter does a hash lookup
 * and never scans a list. Every getter reads the "TacticDifficulty" player preference again on
 * each call, so the tier it searches is whatever that preference holds at that moment, and
 * changing it between calls redirects later lookups. Image builds a sprite resource path from
 * language, difficulty and ordering, and tries fallback paths; it does not use the entry data at
 * all.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Every member is static, so the three tier tables exist once per process and are filled by the
/// type initializer before the first property, method or field access.
/// </summary>
public class TCTacticDB
{
	#region Logic Database
	/// <summary>
	/// Lookup table built from _DBBeginner in the static constructor; it has no initializer of its
	/// own and is filled before any member can read it. Its keys are the beginner IDs 1 through 60.
	/// </summary>
	private static Dictionary<int, TCTacticEntry> _DBTacticBeginner;
	/// <summary>
	/// Keys 1001 through 1025, so a beginner or expert ID never matches here even when the advanced
	/// tier is selected.
	/// </summary>
	private static Dictionary<int, TCTacticEntry> _DBTacticAdvanced;
	/// <summary>
	/// Keys 2001 through 2011, built from _DBExpert.
	/// </summary>
	private static Dictionary<int, TCTacticEntry> _DBTacticExpert;
	#endregion

	/// <summary>
	/// Beginner puzzles, IDs 1 to 60 in ascending order. In these entries AI climbs from 200 to
	/// 202, Turn ranges from 10 to 28, StampReceive from 1 to 4, Condition is either "Win" or
	/// "Draw", each BoardPattern ends in "|B|", and TurnStar holds three ascending numbers. The
	/// readonly modifier only stops the field from being reassigned; items added to or removed from
	/// the list later are not seen by the dictionary, which is built once. Index 0 is also the
	/// fallback result of GetTactic.
	/// </summary>
	public static readonly List<TCTacticEntry> _DBBeginner = new List<TCTacticEntry>
	{
		new TCTacticEntry() {ID = 1, BoardPattern = "                                                   w      b     |B|", AI = 200, Condition = "Win", Turn = 10, StampReceive = 1, TurnStar = new int[]{1,2,3}},
		new TCTacticEntry() {ID = 2, BoardPattern = "                                     w             w      b     |B|", AI = 200, Condition = "Win", Turn = 10, StampReceive = 1, TurnStar = new int[]{1,2,3}},
		new TCTacticEntry() {ID = 3, BoardPattern = "                     w               w             w      b     |B|", AI = 200, Condition = "Win", Turn = 10, StampReceive = 1, TurnStar = new int[]{1,2,3}},
		new TCTacticEntry() {ID = 4, BoardPattern = "              w               w                    w      B     |B|", AI = 200, Condition = "Win", Turn = 10, StampReceive = 1, TurnStar = new int[]{1,2,3}},
		new TCTacticEntry() {ID = 5, BoardPattern = "     B        w               w                  w w            |B|", AI = 200, Condition = "Win", Turn = 10, StampReceive = 1, TurnStar = new int[]{1,2,3}},
		new TCTacticEntry() {ID = 6, BoardPattern = "                   w w    w      w        w w w         B       |B|", AI = 200, Condition = "Win", Turn = 10, StampReceive = 1, TurnStar = new int[]{1,2,3}},
		new TCTacticEntry() {ID = 7, BoardPattern = "        b          w               w w             b        b   |B|", AI = 200, Condition = "Win", Turn = 10, StampReceive = 1, TurnStar = new int[]{2,10,20}},
		new TCTacticEntry() {ID = 8, BoardPattern = "        b          w w             b w             b        b   |B|", AI = 200, Condition = "Win", Turn = 10, StampReceive = 1, TurnStar = new int[]{3,10,20}},
		new TCTacticEntry() {ID = 9, BoardPattern = "            w      w          b    w w             b b    b     |B|", AI = 200, Condition = "Win", Turn = 10, StampReceive = 1, TurnStar = new int[]{5,10,20}},
		new TCTacticEntry() {ID = 10, BoardPattern = "                 w               w   w             b      b b   |B|", AI = 200, Condition = "Win", Turn = 15, StampReceive = 1, TurnStar = new int[]{2,10,20}},
		new TCTacticEntry() {ID = 11, BoardPattern = "          B      w      w     w         b                 b     |B|", AI = 200, Condition = "Win", Turn = 10, StampReceive = 1, TurnStar = new int[]{2,10,20}},
		new TCTacticEntry() {ID = 12, BoardPattern = "     B  w               b                 w                     |B|", AI = 200, Condition = "Win", Turn = 10, StampReceive = 1, TurnStar = new int[]{2,10,20}},
		new TCTacticEntry() {ID = 13, BoardPattern = "              w      w      w      b   b  b                     |B|", AI = 200, Condition = "Win", Turn = 10, StampReceive = 1, TurnStar = new int[]{4,10,20}},
		new TCTacticEntry() {ID = 14, BoardPattern = "            w w      w w    w      b   b  b b      b b          |B|", AI = 200, Condition = "Win", Turn = 10, StampReceive = 1, TurnStar = new int[]{6,10,20}},
		new TCTacticEntry() {ID = 15, BoardPattern = "          w   w             b      b      w               b     |B|", AI = 200, Condition = "Win", Turn = 15, StampReceive = 1, TurnStar = new int[]{3,10,20}},
		new TCTacticEntry() {ID = 16, BoardPattern = " W B             w      w          b   wb                       |B|", AI = 200, Condition = "Win", Turn = 10, StampReceive = 1, TurnStar = new int[]{5,10,20}},
		new TCTacticEntry() {ID = 17, BoardPattern = "          w            b    w                          bb   W b |B|", AI = 200, Condition = "Win", Turn = 10, StampReceive = 2, TurnStar = new int[]{2,10,20}},
		new TCTacticEntry() {ID = 18, BoardPattern = "   w      w            b    w             w            b    b b |B|", AI = 200, Condition = "Win", Turn = 10, StampReceive = 2, TurnStar = new int[]{5,10,20}},
		new TCTacticEntry() {ID = 19, BoardPattern = "                     w w         w   b b           b      b     |B|", AI = 200, Condition = "Win", Turn = 10, StampReceive = 2, TurnStar = new int[]{3,10,20}},
		new TCTacticEntry() {ID = 20, BoardPattern = "   w   w             b w         w   b             b      b     |B|", AI = 200, Condition = "Win", Turn = 10, StampReceive = 2, TurnStar = new int[]{7,10,20}},
		new TCTacticEntry() {ID = 21, BoardPattern = "              w      w    w w          b  b b        b        b |B|", AI = 201, Condition = "Win", Turn = 10, StampReceive = 2, TurnStar = new int[]{5,10,20}},
		new TCTacticEntry() {ID = 22, BoardPattern = "                 w w             w   b      b             b b   |B|", AI = 201, Condition = "Win", Turn = 10, StampReceive = 2, TurnStar = new int[]{2,10,20}},
		new TCTacticEntry() {ID = 23, BoardPattern = "     w           w   b        b  w          b               b   |B|", AI = 201, Condition = "Win", Turn = 10, StampReceive = 2, TurnStar = new int[]{2,10,20}},
		new TCTacticEntry() {ID = 24, BoardPattern = "          w   w             b           w          b      b b b |B|", AI = 201, Condition = "Win", Turn = 10, StampReceive = 2, TurnStar = new int[]{4,10,20}},
		new TCTacticEntry() {ID = 25, BoardPattern = "                 w w w             b b             b b      b   |B|", AI = 201, Condition = "Win", Turn = 10, StampReceive = 2, TurnStar = new int[]{4,10,20}},
		new TCTacticEntry() {ID = 26, BoardPattern = "          w w             w b        b               b        b |B|", AI = 201, Condition = "Win", Turn = 10, StampReceive = 2, TurnStar = new int[]{2,10,20}},
		new TCTacticEntry() {ID = 27, BoardPattern = "        w     w      w    b   w    b               b      b   b |B|", AI = 201, Condition = "Win", Turn = 10, StampReceive = 3, TurnStar = new int[]{5,10,20}},
		new TCTacticEntry() {ID = 28, BoardPattern = "       w      w             b w    b        b b        bW       |B|", AI = 201, Condition = "Win", Turn = 10, StampReceive = 3, TurnStar = new int[]{4,10,20}},
		new TCTacticEntry() {ID = 29, BoardPattern = "              w             w w           b        b   bb     b |B|", AI = 201, Condition = "Win", Turn = 10, StampReceive = 3, TurnStar = new int[]{3,10,20}},
		new TCTacticEntry() {ID = 30, BoardPattern = "   w             w   b  w                 b w w         B     b |B|", AI = 201, Condition = "Win", Turn = 10, StampReceive = 3, TurnStar = new int[]{3,10,16}},
		new TCTacticEntry() {ID = 31, BoardPattern = "   B                    w              w  b   b        b  W     |B|", AI = 201, Condition = "Win", Turn = 10, StampReceive = 3, TurnStar = new int[]{4,10,20}},
		new TCTacticEntry() {ID = 32, BoardPattern = "     B                               w                          |B|", AI = 201, Condition = "Win", Turn = 15, StampReceive = 3, TurnStar = new int[]{3,10,20}},
		new TCTacticEntry() {ID = 33, BoardPattern = "            w             w                            B        |B|", AI = 201, Condition = "Win", Turn = 15, StampReceive = 3, TurnStar = new int[]{9,10,20}},
		new TCTacticEntry() {ID = 34, BoardPattern = " w   B w                                                        |B|", AI = 201, Condition = "Win", Turn = 15, StampReceive = 3, TurnStar = new int[]{7,10,20}},
		new TCTacticEntry() {ID = 35, BoardPattern = "     B B               W                                        |B|", AI = 201, Condition = "Win", Turn = 15, StampReceive = 3, TurnStar = new int[]{6,10,20}},
		new TCTacticEntry() {ID = 36, BoardPattern = "        W          B    b     w               b        w      b |B|", AI = 201, Condition = "Win", Turn = 15, StampReceive = 3, TurnStar = new int[]{4,10,20}},
		new TCTacticEntry() {ID = 37, BoardPattern = "        W     B    w    w        b        b                     |B|", AI = 201, Condition = "Win", Turn = 12, StampReceive = 4, TurnStar = new int[]{4,8,12}},
		new TCTacticEntry() {ID = 38, BoardPattern = "          w             w        b        b   w           b   b |B|", AI = 201, Condition = "Win", Turn = 12, StampReceive = 4, TurnStar = new int[]{4,8,12}},
		new TCTacticEntry() {ID = 39, BoardPattern = "     w             b b                                        W |B|", AI = 201, Condition = "Draw", Turn = 16, StampReceive = 4, TurnStar = new int[]{8,12,16}},
		new TCTacticEntry() {ID = 40, BoardPattern = "   w w                        w         b     b               b |B|", AI = 201, Condition = "Draw", Turn = 24, StampReceive = 4, TurnStar = new int[]{16,20,24}},
		new TCTacticEntry() {ID = 41, BoardPattern = "     w           w   b bw                 b                     |B|", AI = 202, Condition = "Win", Turn = 24, StampReceive = 4, TurnStar = new int[]{16,20,24}},
		new TCTacticEntry() {ID = 42, BoardPattern = "                 w            w  B                              |B|", AI = 202, Condition = "Draw", Turn = 16, StampReceive = 4, TurnStar = new int[]{8,12,16}},
		new TCTacticEntry() {ID = 43, BoardPattern = "                              w             w          b    b   |B|", AI = 202, Condition = "Draw", Turn = 20, StampReceive = 4, TurnStar = new int[]{12,16,20}},
		new TCTacticEntry() {ID = 44, BoardPattern = "              w  w               b     b                        |B|", AI = 202, Condition = "Win", Turn = 24, StampReceive = 4, TurnStar = new int[]{12,16,20}},
		new TCTacticEntry() {ID = 45, BoardPattern = " B                     w    b                                 W |B|", AI = 202, Condition = "Win", Turn = 16, StampReceive = 4, TurnStar = new int[]{8,12,16}},
		new TCTacticEntry() {ID = 46, BoardPattern = "     w  b   w      w w                 b                  b     |B|", AI = 202, Condition = "Draw", Turn = 24, StampReceive = 4, TurnStar = new int[]{16,20,24}},
		new TCTacticEntry() {ID = 47, BoardPattern = " W                      B              wB              w    b   |B|", AI = 202, Condition = "Win", Turn = 24, StampReceive = 4, TurnStar = new int[]{4,12,24}},
		new TCTacticEntry() {ID = 48, BoardPattern = "              w                      b  w     b           b     |B|", AI = 202, Condition = "Win", Turn = 24, StampReceive = 4, TurnStar = new int[]{3,12,24}},
		new TCTacticEntry() {ID = 49, BoardPattern = "          w w      w    w     w    b      b   b           b b b |B|", AI = 202, Condition = "Win", Turn = 24, StampReceive = 4, TurnStar = new int[]{9,12,24}},
		new TCTacticEntry() {ID = 50, BoardPattern = "        w w w w    w w      w w    b   b  b b      b b b  b     |B|", AI = 202, Condition = "Win", Turn = 24, StampReceive = 4, TurnStar = new int[]{15,20,24}},
		new TCTacticEntry() {ID = 51, BoardPattern = "            w          ww b   w    b      b w        b b  b b   |B|", AI = 202, Condition = "Draw", Turn = 24, StampReceive = 4, TurnStar = new int[]{10,16,24}},
		new TCTacticEntry() {ID = 52, BoardPattern = "              b                           w w             b   b |B|", AI = 202, Condition = "Win", Turn = 16, StampReceive = 4, TurnStar = new int[]{8,12,16}},
		new TCTacticEntry() {ID = 53, BoardPattern = "          b                                 w w           b   b |B|", AI = 202, Condition = "Win", Turn = 12, StampReceive = 4, TurnStar = new int[]{4,8,12}},
		new TCTacticEntry() {ID = 54, BoardPattern = "     w  b                                   w w           b   b |B|", AI = 202, Condition = "Win", Turn = 12, StampReceive = 4, TurnStar = new int[]{8,12,16}},
		new TCTacticEntry() {ID = 55, BoardPattern = " w               b b                        w w           b   b |B|", AI = 202, Condition = "Win", Turn = 16, StampReceive = 4, TurnStar = new int[]{8,12,16}},
		new TCTacticEntry() {ID = 56, BoardPattern = "                       w                  w b             b     |B|", AI = 202, Condition = "Win", Turn = 12, StampReceive = 4, TurnStar = new int[]{4,8,12}},
		new TCTacticEntry() {ID = 57, BoardPattern = "     W                                  B        w        b     |B|", AI = 202, Condition = "Win", Turn = 12, StampReceive = 4, TurnStar = new int[]{4,8,12}},
		new TCTacticEntry() {ID = 58, BoardPattern = " w                   W    b      w      b              B        |B|", AI = 202, Condition = "Win", Turn = 16, StampReceive = 4, TurnStar = new int[]{8,12,16}},
		new TCTacticEntry() {ID = 59, BoardPattern = "     w    w            w             b  b   B      w      b     |B|", AI = 202, Condition = "Win", Turn = 28, StampReceive = 4, TurnStar = new int[]{20,24,28}},
		new TCTacticEntry() {ID = 60, BoardPattern = "     w  w               w                 b   B      w    b b   |B|", AI = 202, Condition = "Win", Turn = 24, StampReceive = 4, TurnStar = new int[]{16,20,24}},
	};

	/// <summary>
	/// Advanced puzzles, IDs 1001 to 1025. Every entry here gives StampReceive 5 and uses AI 203 or
	/// 204, with Turn between 11 and 24. The IDs start at 1001 so they cannot collide with beginner
	/// IDs, although collisions across tiers would still be harmless because each tier gets its own
	/// dictionary.
	/// </summary>
	public static readonly List<TCTacticEntry> _DBAdvanced = new List<TCTacticEntry>
	{
		new TCTacticEntry() {ID = 1001, BoardPattern = "            b                 w         w b   w    b      b W   |B|", AI = 203, Condition = "Win", Turn = 12, StampReceive = 5, TurnStar = new int[]{4,8,12}},
		new TCTacticEntry() {ID = 1002, BoardPattern = "                   w    w     w         b B   b        b    W   |B|", AI = 203, Condition = "Win", Turn = 12, StampReceive = 5, TurnStar = new int[]{4,8,12}},
		new TCTacticEntry() {ID = 1003, BoardPattern = "                        w B   w  b        b                   W |B|", AI = 203, Condition = "Win", Turn = 12, StampReceive = 5, TurnStar = new int[]{4,8,12}},
		new TCTacticEntry() {ID = 1004, BoardPattern = " W W               b B      b                        w          |B|", AI = 203, Condition = "Win", Turn = 12, StampReceive = 5, TurnStar = new int[]{4,8,12}},
		new TCTacticEntry() {ID = 1005, BoardPattern = "                            B b             b    w      W       |B|", AI = 203, Condition = "Win", Turn = 12, StampReceive = 5, TurnStar = new int[]{4,8,12}},
		new TCTacticEntry() {ID = 1006, BoardPattern = "          b        w   w      b      b             b w          |B|", AI = 203, Condition = "Win", Turn = 12, StampReceive = 5, TurnStar = new int[]{4,8,12}},
		new TCTacticEntry() {ID = 1007, BoardPattern = "     W    w            w             b  w   b             b B   |B|", AI = 203, Condition = "Win", Turn = 16, StampReceive = 5, TurnStar = new int[]{8,12,16}},
		new TCTacticEntry() {ID = 1008, BoardPattern = "              b                  w     B         w              |B|", AI = 203, Condition = "Win", Turn = 20, StampReceive = 5, TurnStar = new int[]{12,16,20}},
		new TCTacticEntry() {ID = 1009, BoardPattern = "            b          w           b                 w          |B|", AI = 203, Condition = "Win", Turn = 20, StampReceive = 5, TurnStar = new int[]{12,16,20}},
		new TCTacticEntry() {ID = 1010, BoardPattern = "                                 w   B B               w        |B|", AI = 203, Condition = "Win", Turn = 20, StampReceive = 5, TurnStar = new int[]{12,16,20}},
		new TCTacticEntry() {ID = 1011, BoardPattern = "          w          w             w                        B   |B|", AI = 204, Condition = "Draw", Turn = 16, StampReceive = 5, TurnStar = new int[]{8,12,16}},
		new TCTacticEntry() {ID = 1012, BoardPattern = "            w b                    w          b  b w            |B|", AI = 204, Condition = "Draw", Turn = 16, StampReceive = 5, TurnStar = new int[]{8,12,16}},
		new TCTacticEntry() {ID = 1013, BoardPattern = "          b b        w                                    W     |B|", AI = 204, Condition = "Win", Turn = 20, StampReceive = 5, TurnStar = new int[]{12,16,20}},
		new TCTacticEntry() {ID = 1014, BoardPattern = "     B  w              wB                            w          |B|", AI = 204, Condition = "Win", Turn = 20, StampReceive = 5, TurnStar = new int[]{12,16,20}},
		new TCTacticEntry() {ID = 1015, BoardPattern = "        w            b  b              w    B               W   |B|", AI = 204, Condition = "Draw", Turn = 16, StampReceive = 5, TurnStar = new int[]{8,12,16}},
		new TCTacticEntry() {ID = 1016, BoardPattern = "   B W                 w             b                          |B|", AI = 204, Condition = "Win", Turn = 20, StampReceive = 5, TurnStar = new int[]{12,16,20}},
		new TCTacticEntry() {ID = 1017, BoardPattern = "   w               b    b   w           b            w          |B|", AI = 204, Condition = "Draw", Turn = 20, StampReceive = 5, TurnStar = new int[]{12,16,20}},
		new TCTacticEntry() {ID = 1018, BoardPattern = "   w               b w  b               b                   W   |B|", AI = 204, Condition = "Draw", Turn = 20, StampReceive = 5, TurnStar = new int[]{12,16,20}},
		new TCTacticEntry() {ID = 1019, BoardPattern = "                     w ww              b    B                  |B|", AI = 204, Condition = "Win", Turn = 24, StampReceive = 5, TurnStar = new int[]{16,20,24}},
		new TCTacticEntry() {ID = 1020, BoardPattern = "       WB              w      w                        B        |B|", AI = 204, Condition = "Win", Turn = 16, StampReceive = 5, TurnStar = new int[]{8,12,16}},
		new TCTacticEntry() {ID = 1021, BoardPattern = "       B               W                w     w           b   B |B|", AI = 204, Condition = "Win", Turn = 11, StampReceive = 5, TurnStar = new int[]{6,10,11}},
		new TCTacticEntry() {ID = 1022, BoardPattern = "          b w    w      w                 b                     |B|", AI = 204, Condition = "Win", Turn = 11, StampReceive = 5, TurnStar = new int[]{6,10,11}},
		new TCTacticEntry() {ID = 1023, BoardPattern = "          w   w             w                      B            |B|", AI = 204, Condition = "Draw", Turn = 15, StampReceive = 5, TurnStar = new int[]{10,14,15}},
		new TCTacticEntry() {ID = 1024, BoardPattern = "                              w             w          b    b   |B|", AI = 204, Condition = "Draw", Turn = 15, StampReceive = 5, TurnStar = new int[]{10,14,15}},
		new TCTacticEntry() {ID = 1025, BoardPattern = "   B          w             b          W                        |B|", AI = 204, Condition = "Win", Turn = 21, StampReceive = 5, TurnStar = new int[]{16,20,21}},
	};

	/// <summary>
	/// Expert puzzles, IDs 2001 to 2011, all with AI 205. StampReceive is 10 for 2001 through 2010
	/// and 5 for 2011; Turn runs from 12 to 28.
	/// </summary>
	public static readonly List<TCTacticEntry> _DBExpert = new List<TCTacticEntry>
	{
		new TCTacticEntry() {ID = 2001, BoardPattern = "            W                             w   B      w    b b   |B|", AI = 205, Condition = "Win", Turn = 12, StampReceive = 10, TurnStar = new int[]{4,8,12}},
		new TCTacticEntry() {ID = 2002, BoardPattern = "        w            b wb B          b                  W W     |B|", AI = 205, Condition = "Draw", Turn = 12, StampReceive = 10, TurnStar = new int[]{4,8,12}},
		new TCTacticEntry() {ID = 2003, BoardPattern = "     w                 w               b      b  w        W B   |B|", AI = 205, Condition = "Draw", Turn = 16, StampReceive = 10, TurnStar = new int[]{8,12,16}},
		new TCTacticEntry() {ID = 2004, BoardPattern = "        w   b    w w                    b b          w    b     |B|", AI = 205, Condition = "Win", Turn = 20, StampReceive = 10, TurnStar = new int[]{12,16,20}},
		new TCTacticEntry() {ID = 2005, BoardPattern = "     B           w   b W                                        |B|", AI = 205, Condition = "Win", Turn = 24, StampReceive = 10, TurnStar = new int[]{16,20,24}},
		new TCTacticEntry() {ID = 2006, BoardPattern = " w                                     b         w B            |B|", AI = 205, Condition = "Win", Turn = 20, StampReceive = 10, TurnStar = new int[]{12,16,20}},
		new TCTacticEntry() {ID = 2007, BoardPattern = " w   W B               B                                        |B|", AI = 205, Condition = "Win", Turn = 20, StampReceive = 10, TurnStar = new int[]{12,16,20}},
		new TCTacticEntry() {ID = 2008, BoardPattern = "          b                          w             b w          |B|", AI = 205, Condition = "Draw", Turn = 16, StampReceive = 10, TurnStar = new int[]{8,12,16}},
		new TCTacticEntry() {ID = 2009, BoardPattern = "                       w             b                 B      W |B|", AI = 205, Condition = "Win", Turn = 20, StampReceive = 10, TurnStar = new int[]{12,16,20}},
		new TCTacticEntry() {ID = 2010, BoardPattern = "                       ww B          b      b W           b     |B|", AI = 205, Condition = "Win", Turn = 28, StampReceive = 10, TurnStar = new int[]{20,24,28}},
		new TCTacticEntry() {ID = 2011, BoardPattern = "                       w         w   B w    b                   |B|", AI = 205, Condition = "Draw", Turn = 15, StampReceive = 5, TurnStar = new int[]{10,14,15}},
	};
	#region Logic database2

	/// <summary>
	/// Runs once, after all static field initializers have run (C# guarantees that order), so the
	/// three lists are already populated here. ToDictionary throws ArgumentException when two
	/// entries in one list share an ID, which would surface as a TypeInitializationException and
	/// leave every member of this class unusable for the rest of the run, so IDs must stay unique
	/// within each list.
	/// </summary>
	static TCTacticDB()
	{
		// The key selector uses each entry's ID and the value is the entry itself, so lookups by
		// ID return the same entries the list holds at this point.
		_DBTacticBeginner = _DBBeginner.ToDictionary(v => v.ID);
		_DBTacticAdvanced = _DBAdvanced.ToDictionary(v => v.ID);
		_DBTacticExpert = _DBExpert.ToDictionary(v => v.ID);
	}

	#endregion

	/// <summary>
	/// Counts the beginner dictionary; it always equals the beginner list's length after
	/// construction, because a duplicate ID would have thrown rather than been dropped. With the
	/// data shown this is 60.
	/// </summary>
	public static int BeginnerCount
	{
		get { return _DBTacticBeginner.Count; }
	}

	/// <summary>
	/// Counts the advanced dictionary, 25 with the data shown.
	/// </summary>
	public static int AdvancedCount
	{
		get { return _DBTacticAdvanced.Count; }
	}

	/// <summary>
	/// Reads the expert list rather than its dictionary; after construction both hold the same
	/// number of entries (11 with the data shown), since duplicates would have stopped the
	/// constructor.
	/// </summary>
	public static int ExpertCount
	{
		get { return _DBExpert.Count; }
	}

	/// <summary>
	/// Loads a puzzle illustration from Resources under
	/// TC/_ui/_tactic_play/&lt;language&gt;/&lt;difficulty&gt;/&lt;ordering&gt;, trying up to three
	/// paths and keeping the first that loads. The difficulty string is inserted exactly as passed,
	/// so it must match the folder name, case included. The result is null when all three loads
	/// fail.
	/// </summary>
	public static Sprite Image(string difficulty, int ordering)
	{
		// First attempt: the folder for the language that TCLangDB reports as current, with the
		// exact difficulty and ordering.
		Sprite img = Resources.Load<Sprite>(string.Format("TC/_ui/_tactic_play/{0}/{1}/{2}", TCLangDB.GetCurrentLang(), difficulty, ordering));
		if (img == null)
		{
			// Second attempt, only when the first found nothing: the same difficulty and ordering
			// under the "th" language folder.
			img = Resources.Load<Sprite>(string.Format("TC/_ui/_tactic_play/{0}/{1}/{2}", "th", difficulty, ordering));
		}
		// Last resort picks a generic image by parity of ordering. For example, ordering 8 gives 8
		// % 2 == 0 and loads "th/<difficulty>/2", while ordering 7 loads "th/<difficulty>/1". A
		// negative odd ordering gives a remainder of -1 in C#, which is not 0, so it also lands on
		// "1".
		if (img == null)
		{
			if (ordering % 2 == 0)
			{
				img = Resources.Load<Sprite>(string.Format("TC/_ui/_tactic_play/{0}/{1}/{2}", "th", difficulty, "2"));
			}
			else
			{
				img = Resources.Load<Sprite>(string.Format("TC/_ui/_tactic_play/{0}/{1}/{2}", "th", difficulty, "1"));
			}
		}
		// A null result here means that none of the three paths held a Sprite resource.
		return img;
	}

	/// <summary>
	/// Returns the whole entry for id in the tier named by the preference. Unlike the other getters
	/// it never returns null. Any miss returns the first beginner entry (ID 1): an unknown id, an
	/// id from another tier, or a preference that is missing or unrecognised. PlayerPrefs.GetString
	/// returns an empty string for a missing key. For example, with "advanced" selected and id
	/// 2001, the advanced lookup fails and the ID 1 entry comes back. A caller can only tell this
	/// fallback apart from a real hit by comparing the returned ID with the one it asked for.
	/// </summary>
	public static TCTacticEntry GetTactic(int id)
	{
		// The match is exact and case-sensitive, so a stored value such as "Beginner" falls
		// through all three branches to the fallback.
		if (PlayerPrefs.GetString("TacticDifficulty") == "beginner")
		{
			TCTacticEntry entry;
			// TryGetValue avoids a KeyNotFoundException. On a miss, control leaves the whole
			// if-chain and goes to the fallback; the other tiers are never searched.
			if (_DBTacticBeginner.TryGetValue(id, out entry)) return entry;
		}
		else if (PlayerPrefs.GetString("TacticDifficulty") == "advanced")
		{
			TCTacticEntry entry;
			if (_DBTacticAdvanced.TryGetValue(id, out entry)) return entry;
		}
		else if (PlayerPrefs.GetString("TacticDifficulty") == "expert")
		{
			TCTacticEntry entry;
			if (_DBTacticExpert.TryGetValue(id, out entry)) return entry;
		}

		// This throws ArgumentOutOfRangeException if the beginner list is ever emptied, because it
		// indexes the list directly instead of going through a dictionary.
		return _DBBeginner[0];
	}

	/// <summary>
	/// Uses the same tier selection and matching rules as GetTactic, but returns null on any miss
	/// instead of falling back to a beginner entry.
	/// </summary>
	public static string GetBoardPattern(int id)
	{
		if (PlayerPrefs.GetString("TacticDifficulty") == "beginner")
		{
			TCTacticEntry entry;
			if (_DBTacticBeginner.TryGetValue(id, out entry)) return entry.BoardPattern;
		}
		else if (PlayerPrefs.GetString("TacticDifficulty") == "advanced")
		{
			TCTacticEntry entry;
			if (_DBTacticAdvanced.TryGetValue(id, out entry)) return entry.BoardPattern;
		}
		else if (PlayerPrefs.GetString("TacticDifficulty") == "expert")
		{
			TCTacticEntry entry;
			if (_DBTacticExpert.TryGetValue(id, out entry)) return entry.BoardPattern;
		}

		// Also reached when the preference names no known tier, so null does not tell a caller
		// which of the two cases occurred.
		return null;
	}

	/// <summary>
	/// Returns the AI value of the matching entry. The shown entries use 200 to 205, so the 0
	/// returned on a miss cannot be confused with a real entry.
	/// </summary>
	public static int GetAI(int id)
	{
		if (PlayerPrefs.GetString("TacticDifficulty") == "beginner")
		{
			TCTacticEntry entry;
			if (_DBTacticBeginner.TryGetValue(id, out entry)) return entry.AI;
		}
		else if (PlayerPrefs.GetString("TacticDifficulty") == "advanced")
		{
			TCTacticEntry entry;
			if (_DBTacticAdvanced.TryGetValue(id, out entry)) return entry.AI;
		}
		else if (PlayerPrefs.GetString("TacticDifficulty") == "expert")
		{
			TCTacticEntry entry;
			if (_DBTacticExpert.TryGetValue(id, out entry)) return entry.AI;
		}

		// Zero covers an unknown id, an id from another tier, and an unrecognised preference
		// alike.
		return 0;
	}

	/// <summary>
	/// For a found entry this is one of the two strings the tables use, "Win" or "Draw"; it is null
	/// on a miss, so a direct string comparison against the result stays exception-free but an
	/// instance method call on it does not.
	/// </summary>
	public static string GetCondition(int id)
	{
		if (PlayerPrefs.GetString("TacticDifficulty") == "beginner")
		{
			TCTacticEntry entry;
			if (_DBTacticBeginner.TryGetValue(id, out entry)) return entry.Condition;
		}
		else if (PlayerPrefs.GetString("TacticDifficulty") == "advanced")
		{
			TCTacticEntry entry;
			if (_DBTacticAdvanced.TryGetValue(id, out entry)) return entry.Condition;
		}
		else if (PlayerPrefs.GetString("TacticDifficulty") == "expert")
		{
			TCTacticEntry entry;
			if (_DBTacticExpert.TryGetValue(id, out entry)) return entry.Condition;
		}

		return null;
	}

	/// <summary>
	/// Returns the entry's Turn value. Every shown entry has Turn of at least 10, so the 0 returned
	/// on a miss marks a failed lookup.
	/// </summary>
	public static int GetTurn(int id)
	{
		if (PlayerPrefs.GetString("TacticDifficulty") == "beginner")
		{
			TCTacticEntry entry;
			if (_DBTacticBeginner.TryGetValue(id, out entry)) return entry.Turn;
		}
		else if (PlayerPrefs.GetString("TacticDifficulty") == "advanced")
		{
			TCTacticEntry entry;
			if (_DBTacticAdvanced.TryGetValue(id, out entry)) return entry.Turn;
		}
		else if (PlayerPrefs.GetString("TacticDifficulty") == "expert")
		{
			TCTacticEntry entry;
			if (_DBTacticExpert.TryGetValue(id, out entry)) return entry.Turn;
		}

		return 0;
	}

	/// <summary>
	/// Returns StampReceive, which is between 1 and 10 in the shown entries; a miss gives 0,
	/// indistinguishable from an entry that awards nothing.
	/// </summary>
	public static int GetStampReceive(int id)
	{
		if (PlayerPrefs.GetString("TacticDifficulty") == "beginner")
		{
			TCTacticEntry entry;
			if (_DBTacticBeginner.TryGetValue(id, out entry)) return entry.StampReceive;
		}
		else if (PlayerPrefs.GetString("TacticDifficulty") == "advanced")
		{
			TCTacticEntry entry;
			if (_DBTacticAdvanced.TryGetValue(id, out entry)) return entry.StampReceive;
		}
		else if (PlayerPrefs.GetString("TacticDifficulty") == "expert")
		{
			TCTacticEntry entry;
			if (_DBTacticExpert.TryGetValue(id, out entry)) return entry.StampReceive;
		}

		return 0;
	}

	/// <summary>
	/// Returns the entry's three-number TurnStar array, ascending in every shown entry; for example
	/// ID 7 yields {2,10,20} and ID 1021 yields {6,10,11}. It follows the same tier and miss rules
	/// as the other getters.
	/// </summary>
	public static int[] GetTurnStar(int id)
	{
		if (PlayerPrefs.GetString("TacticDifficulty") == "beginner")
		{
			TCTacticEntry entry;
			if (_DBTacticBeginner.TryGetValue(id, out entry)) return entry.TurnStar;
		}
		else if (PlayerPrefs.GetString("TacticDifficulty") == "advanced")
		{
			TCTacticEntry entry;
			if (_DBTacticAdvanced.TryGetValue(id, out entry)) return entry.TurnStar;
		}
		else if (PlayerPrefs.GetString("TacticDifficulty") == "expert")
		{
			TCTacticEntry entry;
			if (_DBTacticExpert.TryGetValue(id, out entry)) return entry.TurnStar;
		}

		// A miss yields null rather than an empty array, so indexing the result without a null
		// check throws NullReferenceException.
		return null;
	}
}
