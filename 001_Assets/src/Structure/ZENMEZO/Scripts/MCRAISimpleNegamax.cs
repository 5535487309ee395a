/*
 * Exposes the base negamax SimpleSearch through MHOISearch, passing false as the base
 * constructor's fifth argument.
 */
namespace checker {
	public class ZENMEZOSimpleNegamax : ZENMEZOBaseNegamax, MHOISearch {
		public							ZENMEZOSimpleNegamax(MHOIEval e, int time, int ttl, bool fix_ttl = false)
										: base(e, time, ttl, fix_ttl, false) {
		}

		public		ZENMEZOMove				Search(ZENMEZOBoard root) {
			return						SimpleSearch(root);
		}
	}
}
