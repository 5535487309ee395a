/// <summary>
/// Plain data record for one tactic challenge, with public fields and no behavior.
/// </summary>
public class TCTacticEntry
{
	public int ID;
	public string BoardPattern;
	public int AI;
	public string Condition;
	public int Turn;
	public int StampReceive;
    public int[] TurnStar;
}
