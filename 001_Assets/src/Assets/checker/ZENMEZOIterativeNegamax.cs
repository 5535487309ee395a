namespace checker {
public class ZENMEZOIterativeNegamax : ZENMEZOBaseNegamax, MHOISearch {

	/// <summary>
	/// Forwards every argument to the base constructor and adds a fixed false as the last one.
	/// </summary>
	public ZENMEZOIterativeNegamax( MHOIEval e, int time, int ttl, bool fix_ttl = false)
		: base (e, time, ttl, fix_ttl, false)
	{
	}

	public ZENMEZOMove Search(ZENMEZOBoard root)
	{
		// Relies entirely on the inherited IterativeSearch.
		return IterativeSearch(root);
	}

}
}
