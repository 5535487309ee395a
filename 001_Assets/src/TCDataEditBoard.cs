/* Edit mode data, kept between the game and the edit mode scenes */
public class TCDataEditBoard
{
    static private TCDataEditBoard _Instance = null;

    private char _TurnStart = 'B';
    private string _SwitchMak = "black";
    /// <summary>
    /// 64 blank cells, followed by the side to move between bars, as in |B|.
    /// </summary>
    private string _BoardEditPattern = new string(' ', 64) + "|B|";

    /// <summary>
    /// Returns the instance of this singleton.
    /// </summary>
    public static TCDataEditBoard GetInstance() {
        if (_Instance == null) {
            _Instance = new TCDataEditBoard();
        }
        return _Instance;
    }

    public char TurnStart {
        get { return _TurnStart; }
        set { _TurnStart = value; }
    }

    public string SwitchMak {
        get { return _SwitchMak; }
        set { _SwitchMak = value; }
    }

    public string BoardEditPattern {
        get { return _BoardEditPattern; }
        set { _BoardEditPattern = value; }
    }

    public void ClearBoard() {
        // This uses the same layout as the initial pattern but keeps the current TurnStart instead
        // of B.
        _BoardEditPattern = "                                                                |" + _TurnStart + "|";
    }
}
