/*
 * Picks a checkers move: for the configured number of turns it waits and returns a random move,
 * then uses the base class's iterative search.
 */
using System;
using System.Threading;
namespace checker
{
	public class IterativeNegamax :TCBaseNegamax,TCISearch
	{
		private int _RandomTurn;
		private int _Time;
		
		public IterativeNegamax(TCIEval e,int time,int ttl,int turn,bool random=true,bool fix_ttl=false):base(e,time,ttl,random,fix_ttl)
		{
			_RandomTurn=turn;
			// Waits 60% of the given time, rounded, so a time of 5 becomes 3 and is later slept as
			// 3000 ms.
			_Time=(int)Math.Round(time*0.6f);
		}
		
		public Move Search(Board root)
		{
			//この関数ではランダム移動を設定した数で見てそれ以降はIterative Deepenを使用する
			if(_RandomTurn>0)
			{
				Thread.Sleep(_Time*1000);
				_RandomTurn-=1;
				return TCAIRandom.AiRandomSearch(root);
			}
			else
			{
				return IterativeSearch(root);
			}
		}
	}
}
