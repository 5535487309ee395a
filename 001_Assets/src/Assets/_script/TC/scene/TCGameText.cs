/* Texts of the game */
public static class TCGameText
{
    public static string TXT_PLAYER {
        get { return TCLangDB.Text("player"); }
    }
}
