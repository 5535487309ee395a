/// <summary>
/// Holds a single fixed 32-value score table; all three getters return that same array instance and
/// ignore level, so a write through any returned reference is seen by every caller.
/// </summary>
public class ZENMEZOPositionScoreDB {
	
	private static readonly int[] DEFAULT_POSITION_SCORE = new int[] {
		4, 4, 6, -1, -2, 0, 0, 0,
		0, 2, 2, -2, 0, 1, 5, 0,
		2, 3, 3, 2, -3, 4, 4, 2,
		0, 0, 0, -10, 0, 0, 0, 0
	};
	
	public static int[] GetDefaultPositionScore() {
		return DEFAULT_POSITION_SCORE;
	}
	
	public static int[] GetBeforeMovingPositionScore(int level) {
		return DEFAULT_POSITION_SCORE;
	}

	public static int[] GetAfterMovingPositionScore(int level) {
		return DEFAULT_POSITION_SCORE;
	}
	
}
