/*
 * Search plays random moves for the first RandomTurn calls, each after sleeping 60% of time
 * rounded, in seconds (time 5 sleeps 3000 ms). Every later call goes to the base SimpleSearch.
 */
using UnityEngine;
using System;
using System.Threading;

namespace checker
{
	public class TCSimpleNegamax
		: TCBaseNegamax, TCISearch
	{
		int _RandomTurn;
		int _Time;

		#region TCISearch implementation

		public TCSimpleNegamax (TCIEval e, int time, int ttl, int turn, bool random = true, bool fix_ttl = false) 
			: base (e, time, ttl, random, fix_ttl)
		{
			_RandomTurn = turn;
			_Time = (int)Math.Round(time * 0.6f);
		}

		public Move Search (Board root)
		{
			if (_RandomTurn > 0) {
				Thread.Sleep (_Time * 1000);
				_RandomTurn--;
				return TCAIRandom.AiRandomSearch (root);
			}
			return SimpleSearch (root);
		}

		#endregion
	}
}
