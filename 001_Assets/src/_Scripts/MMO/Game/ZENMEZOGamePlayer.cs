/// <summary>
/// A plain data holder for one player: login type, id and several names, a colour value, bot
/// settings, a float time, online, host and ready flags, two theme ids and a URL string, with no
/// behaviour of its own.
/// </summary>
public class ZENMEZOGamePlayer
{
    public class GamePlayerData
    {
        public string LoginType;
        public int UserID;
        public string UserName;
        public string DisplayName;
        public string FirstName;
        public string LastName;
        public string LadderName;
        public int Color;
        public bool Bot;
        public int BotIdx;
        public int BotTime;
        public int BotDepth;
        public bool BotEasyMode;
        public int BotRandom;
        public float CurTime;
        public bool Online;
        public bool Host;
        public bool Ready;
        public int MakThemeID;
        public int TableThemeID;
        public string LineUrl;
    }
}
