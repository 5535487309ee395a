// Stands in for the ZENMEZO game server: the online makhos (Thai checkers) server that the client's
// Packet.cs / Remote.cs talk to at ZENMEZOGame's "local" entry 127.0.0.1:12000 (PlayerPrefs SeverSelect = 0).
// It speaks the client's own wire format (PacketReader/PacketWriter of the game assembly), keeps users,
// rooms and matches in memory only (no persistence, no anti-cheat), and computes every answer from that state.
// Start: dotnet run --project stubs/ZenmezoServer [port]
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public partial class ZenmezoServer
{
    // client -> server packet ids (Packet.PacketId CS_*; the enum is private to Packet)
    const int CS_LOGIN = 0, CS_PING_TIME = 1, CS_COME_FROM_FB_INVITE = 2;
    const int CS_USER_QUICK_JOIN_ROOM = 16, CS_USER_LEAVE_ROOM = 17, CS_USER_QUICK_JOIN_ROOM_LADDER = 18,
        CS_USER_JOIN_ROOM = 19, CS_USER_CREATE_ROOM = 20, CS_USER_PLAY_WITH_BOT = 21,
        CS_USER_START_MATCHING_LADDER = 22, CS_USER_STOP_MATCHING_LADDER = 23, CS_USER_BUY_ITEM = 24,
        CS_USER_REQUEST_FREE_ENERGY_TIME = 29, CS_USER_CLAIM_QUEST_REWARD = 30, CS_USER_CHANGE_NAME = 32,
        CS_USER_STARTER_ANSWER = 33, CS_USER_RESET_STATS = 34, CS_USER_UPDATE_QUEST = 35;
    const int CS_REQUEST_ROOM_LIST = 48, CS_REQUEST_HISTORY_INFO = 49, CS_REQUEST_JOIN_SIAN_LOBBY = 50,
        CS_REQUEST_LEAVE_SIAN_LOBBY = 51, CS_REQUEST_CHALLENGE_SIAN = 52, CS_ACCEPT_CHALLENGE_SIAN = 53,
        CS_REQUEST_RANKING_INFO = 54, CS_REQUEST_USER_INFO = 55, CS_REQUEST_RANKING_STATUS = 56,
        CS_USER_START_MATCHING_SIANMODE = 57, CS_USER_STOP_MATCHING_SIANMODE = 58, CS_REQUEST_ROOM_SIAN_LIST = 59;
    const int CS_USER_SPECTATOR_CONFIG = 64, CS_USER_SPECTATOR_CONFIRM = 65;
    const int CS_PLAYER_MOVE = 80, CS_REQUEST_GIVE_UP = 81, CS_REQUEST_DRAW = 82, CS_ACCEPT_DRAW = 83,
        CS_PLAYER_CLICK = 84, CS_REQUEST_UNDO = 85, CS_ACCEPT_UNDO = 86, CS_PLAYER_INFO = 87,
        CS_REQUEST_GIVE_UP_MATCH = 88, CS_PLAYER_READY = 89, CS_PLAYER_START = 90, CS_REQUEST_MAK_HISTORY = 91,
        CS_REQUEST_BUY_TIME = 92, CS_OPPONENT_STATS = 93;
    const int CS_FB_INVITE = 128, CS_FB_SHARE_GET_TOKEN = 129, CS_ITEM_USE = 144, CS_SHOW_EMOTION = 256,
        CS_REQUEST_MATCH_DATA = 288;

    // server -> client packet ids (Packet.PacketId SC_*)
    const int SC_DIALOG = 0, SC_DIALOG_CODE = 1, SC_PING_CONFIG = 9, SC_PING_TIME = 10, SC_AUTOSHARE_CONFIG = 11,
        SC_PERM = 13;
    const int SC_USER_DATA = 16, SC_USER_ENTER_LOBBY = 17, SC_USER_ENTER_ROOM = 18, SC_USER_HISTORY_INFO = 20,
        SC_USER_FREE_ENERGY_TIME = 21, SC_USER_SPECTATOR_ALLOW = 22, SC_USER_SPECTATOR_ASK = 23, SC_USER_UPDATE_CHIP = 32,
        SC_USER_UPDATE_GOLD = 33, SC_USER_UPDATE_INFO = 34, SC_USER_UPDATE_ENERGY = 36, SC_USER_UPDATE_EXP = 37,
        SC_USER_UPDATE_EXP_MAX = 38, SC_USER_UPDATE_LEVEL = 39, SC_USER_UPDATE_DISPLAY_NAME = 40,
        SC_USER_UPDATE_LADDER_POINT = 41, SC_USER_UPDATE_STARTER_QUEST = 42;
    const int SC_LOBBY_ROOM_LIST = 48, SC_SIAN_LOBBY_ENTER = 49, SC_SIAN_LOBBY_USER_ADD = 50,
        SC_SIAN_LOBBY_USER_REMOVE = 51, SC_SIAN_LOBBY_ASK_CHALLENGE = 52, SC_SIAN_LOBBY_REJECT_CHALLENGE = 53,
        SC_SIAN_LOBBY_ROOM_ADD = 54, SC_SIAN_LOBBY_ROOM_REMOVE = 55, SC_LOBBY_RANKING_INFO = 56,
        SC_LOBBY_RANKING_STATUS = 57, SC_LOBBY_ROOM_SIAN_LIST = 58;
    const int SC_LOBBY_ROOM_ADD = 64, SC_LOBBY_ROOM_REMOVE = 65, SC_LOBBY_ROOM_UPDATE = 66,
        SC_LOBBY_ROOM_UPDATE_SPECTATOR = 67, SC_LOBBY_ROOM_UPDATE_BOARD_ROUND = 72;
    const int SC_GAME_DATA = 80, SC_GAME_START = 81, SC_GAME_TURN = 82, SC_GAME_END_ROUND = 83,
        SC_GAME_END_MATCH = 84, SC_GAME_MAK_MOVE = 85, SC_GAME_ASK_DRAW = 86, SC_GAME_MAK_CLICK = 87,
        SC_GAME_ASK_UNDO = 88, SC_GAME_UNDO = 89, SC_GAME_REJECT_DRAW = 90, SC_GAME_REJECT_UNDO = 91,
        SC_GAME_MAK_HISTORY = 92, SC_GAME_UPDATE_SPECTATORS = 96;
    const int SC_PLAYER_SIT = 112, SC_PLAYER_STAND = 114, SC_PLAYER_INFO = 115, SC_PLAYER_READY = 116,
        SC_OPPONENT_STATS = 117, SC_PLAYER_UPDATE_TIME = 128, SC_PLAYER_ONLINE_STATUS = 129,
        SC_PLAYER_UPDATE_COLOR = 130;
    const int SC_SHOP_DATA = 144, SC_SIANBET_DATA = 147, SC_CREATEROOM_DATA = 148, SC_INVENTORY_UPDATE = 160,
        SC_EQUIPMENT_UPDATE = 161, SC_QUEST_UPDATE = 162, SC_FB_INVITE_NOTIFY = 176, SC_FB_SHARE_TOKEN = 177,
        SC_SHOW_EMOTION = 208;
    const int SC_LADDER_START_MATCHING = 240, SC_LADDER_STOP_MATCHING = 241, SC_LADDER_FOUND_MATCHING = 242,
        SC_LADDER_ASK_FOR_BOT = 243, SC_LADDER_CANT_MATCHING = 244, SC_MATCH_DATA = 288;

    // SC_DIALOG_CODE codes as Remote.DoDialogCode shows them
    const int CODE_NO_STAMP = 1, CODE_NO_CHIP = 2, CODE_NO_ENERGY = 4, CODE_SPECTATE_COST = 5,
        CODE_MAK_HISTORY_COST = 6, CODE_SIAN_LEVEL = 7, CODE_TARGET_NO_CHIP = 8, CODE_ROOM_FULL = 10,
        CODE_CHALLENGE_LEVEL = 11;

    class Session
    {
        public TcpClient Client;
        public NetworkStream Stream;
        public User User;
    }

    readonly object _Lock = new object();
    readonly int _RequestedPort;
    TcpListener _Listener;
    Timer _Timer;
    bool _Running;
    readonly List<Session> _Sessions = new List<Session>();
    readonly Dictionary<string, User> _Users = new Dictionary<string, User>();
    int _NextUserId = 1001;
    readonly long _StartTick = Environment.TickCount64;

    // seconds a lone ladder player waits before the bot is offered
    public double BotOfferSeconds = 20;
    // pause between the end of a round and the next one, for the end-round screen
    public double RoundPauseSeconds = 3;

    public int Port { get; private set; }

    public ZenmezoServer(int port)
    {
        _RequestedPort = port;
    }

    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 12000;
        ZenmezoServer server = new ZenmezoServer(port);
        server.Start();
        Console.WriteLine("ZENMEZO server stand-in listening on 127.0.0.1:" + server.Port + " (Ctrl+C to stop)");
        ManualResetEvent quit = new ManualResetEvent(false);
        Console.CancelKeyPress += (s, e) => { e.Cancel = true; quit.Set(); };
        quit.WaitOne();
        server.Stop();
    }

    public void Start()
    {
        checker.ZENMEZOBoard.NewMappingSlot();
        // started again after Stop, it keeps its port and its users
        _Listener = new TcpListener(IPAddress.Loopback, Port != 0 ? Port : _RequestedPort);
        _Listener.Start();
        Port = ((IPEndPoint)_Listener.LocalEndpoint).Port;
        _Running = true;
        new Thread(AcceptLoop) { IsBackground = true, Name = "ZenmezoServer accept" }.Start();
        _Timer = new Timer(_ => { lock (_Lock) { Guard("timer", Tick); } }, null, 100, 100);
    }

    public void Stop()
    {
        _Running = false;
        if (_Timer != null) _Timer.Dispose();
        _Listener.Stop();
        lock (_Lock)
        {
            foreach (Session s in _Sessions.ToArray())
            {
                s.Client.Close();
            }
        }
    }

    long Now { get { return Environment.TickCount64; } }

    void AcceptLoop()
    {
        while (_Running)
        {
            TcpClient client;
            try { client = _Listener.AcceptTcpClient(); }
            catch (Exception) { return; }
            client.NoDelay = true;
            Session s = new Session { Client = client, Stream = client.GetStream() };
            lock (_Lock) { _Sessions.Add(s); }
            new Thread(() => ReadLoop(s)) { IsBackground = true, Name = "ZenmezoServer client" }.Start();
        }
    }

    void ReadLoop(Session s)
    {
        List<byte> buffer = new List<byte>();
        byte[] chunk = new byte[8192];
        try
        {
            while (true)
            {
                int n = s.Stream.Read(chunk, 0, chunk.Length);
                if (n <= 0) break;
                for (int i = 0; i < n; i++) buffer.Add(chunk[i]);
                PacketReader pr;
                while ((pr = PacketReader.ReadFrame(buffer)) != null)
                {
                    lock (_Lock)
                    {
                        Guard("packet " + pr.PacketId, () => Dispatch(s, pr));
                    }
                }
            }
        }
        catch (Exception) { }
        lock (_Lock) { Guard("disconnect", () => Disconnected(s)); }
    }

    // a failing request is logged and the server goes on
    static void Guard(string what, Action a)
    {
        try { a(); }
        catch (Exception e) { Console.WriteLine(what + ": " + e); }
    }

    void Send(Session s, PacketWriter pw)
    {
        if (s == null) return;
        try { s.Stream.Write(pw.ToFrame()); }
        catch (Exception) { }
    }

    void Send(User u, PacketWriter pw)
    {
        if (u != null) Send(u.Session, pw);
    }

    static PacketWriter W(int id, params int[] u8)
    {
        PacketWriter pw = new PacketWriter(id);
        foreach (int v in u8) pw.WriteUInt8(v);
        return pw;
    }

    void Dispatch(Session s, PacketReader pr)
    {
        int id = pr.PacketId;
        if (id == CS_LOGIN) { Login(s, pr); return; }
        User u = s.User;
        if (u == null) return;
        switch (id)
        {
            case CS_PING_TIME: pr.VerifyReadEnd(); Send(s, W(SC_PING_TIME)); break;
            case CS_COME_FROM_FB_INVITE: pr.VerifyReadEnd(); break;
            case CS_USER_QUICK_JOIN_ROOM: pr.ReadUInt8(); pr.ReadUInt8(); pr.VerifyReadEnd(); QuickJoin(u); break;
            case CS_USER_LEAVE_ROOM: pr.VerifyReadEnd(); LeaveRoom(u, true); break;
            case CS_USER_QUICK_JOIN_ROOM_LADDER:
            case CS_USER_START_MATCHING_LADDER: pr.VerifyReadEnd(); StartMatching(u, 0); break;
            case CS_USER_JOIN_ROOM: JoinRoom(u, pr); break;
            case CS_USER_CREATE_ROOM: CreateRoom(u, pr); break;
            case CS_USER_PLAY_WITH_BOT: pr.VerifyReadEnd(); PlayWithBot(u); break;
            case CS_USER_STOP_MATCHING_LADDER:
            case CS_USER_STOP_MATCHING_SIANMODE: pr.VerifyReadEnd(); StopMatching(u); break;
            case CS_USER_START_MATCHING_SIANMODE: { int bet = pr.ReadUInt8() - 1; pr.VerifyReadEnd(); StartSianMatching(u, bet); break; }
            case CS_USER_BUY_ITEM: { int tab = pr.ReadUInt8() - 1, index = pr.ReadUInt8() - 1; pr.VerifyReadEnd(); BuyItem(u, tab, index); break; }
            case CS_USER_REQUEST_FREE_ENERGY_TIME: pr.VerifyReadEnd(); SendFreeEnergyTime(u); break;
            case CS_USER_CLAIM_QUEST_REWARD: { int q = pr.ReadUInt16(); pr.VerifyReadEnd(); ClaimQuest(u, q); break; }
            case CS_USER_CHANGE_NAME: { string name = pr.ReadString(); pr.VerifyReadEnd(); ChangeName(u, name); break; }
            case CS_USER_STARTER_ANSWER: { u.StarterAnswer = pr.ReadInt8() - 1; pr.VerifyReadEnd(); u.StarterQuest = true; break; }
            case CS_USER_RESET_STATS: pr.VerifyReadEnd(); ResetStats(u); break;
            case CS_USER_UPDATE_QUEST: { int code = pr.ReadInt8(); pr.VerifyReadEnd(); if (code == 0) Progress(u, 61); else if (code == 2) Progress(u, 51); break; }
            case CS_REQUEST_ROOM_LIST: pr.VerifyReadEnd(); SendRoomList(u, 0); break;
            case CS_REQUEST_ROOM_SIAN_LIST: pr.VerifyReadEnd(); SendRoomList(u, 1); break;
            case CS_REQUEST_HISTORY_INFO: { int more = pr.ReadUInt8(); pr.VerifyReadEnd(); SendHistory(u, more); break; }
            case CS_REQUEST_JOIN_SIAN_LOBBY: pr.VerifyReadEnd(); JoinSianLobby(u); break;
            case CS_REQUEST_LEAVE_SIAN_LOBBY: pr.VerifyReadEnd(); LeaveSianLobby(u); break;
            case CS_REQUEST_CHALLENGE_SIAN: { int target = pr.ReadUInt32(), chip = pr.ReadUInt32(); pr.VerifyReadEnd(); ChallengeSian(u, target, chip); break; }
            case CS_ACCEPT_CHALLENGE_SIAN: { int result = pr.ReadUInt8(), challenger = pr.ReadUInt32(); pr.VerifyReadEnd(); AcceptChallengeSian(u, result, challenger); break; }
            case CS_REQUEST_RANKING_INFO: { int type = pr.ReadUInt8(); pr.VerifyReadEnd(); SendRanking(u, type); break; }
            case CS_REQUEST_USER_INFO: { int uid = pr.ReadUInt32(); pr.VerifyReadEnd(); SendPlayerInfo(u, FindUser(uid)); break; }
            case CS_REQUEST_RANKING_STATUS: RankingStatus(u, pr); break;
            case CS_USER_SPECTATOR_CONFIG: pr.VerifyReadEnd(); SpectatorConfig(u); break;
            case CS_USER_SPECTATOR_CONFIRM: { int mode = pr.ReadUInt8(); pr.VerifyReadEnd(); SpectatorConfirm(u, mode); break; }
            case CS_PLAYER_MOVE: { int src = pr.ReadUInt8() - 1, dst = pr.ReadUInt8() - 1, seat = pr.ReadUInt8() - 1; pr.VerifyReadEnd(); PlayerMove(u, src, dst, seat); break; }
            case CS_REQUEST_GIVE_UP: pr.VerifyReadEnd(); GiveUp(u, false); break;
            case CS_REQUEST_GIVE_UP_MATCH: pr.VerifyReadEnd(); GiveUp(u, true); break;
            case CS_REQUEST_DRAW: pr.VerifyReadEnd(); RequestDraw(u); break;
            case CS_ACCEPT_DRAW: { int r = pr.ReadUInt8(); pr.VerifyReadEnd(); AcceptDraw(u, r); break; }
            case CS_PLAYER_CLICK: { int type = pr.ReadUInt8(), pos = pr.ReadUInt8(); pr.VerifyReadEnd(); RelayClick(u, type, pos); break; }
            case CS_REQUEST_UNDO: pr.VerifyReadEnd(); RequestUndo(u); break;
            case CS_ACCEPT_UNDO: { int r = pr.ReadUInt8(); pr.VerifyReadEnd(); AcceptUndo(u, r); break; }
            case CS_PLAYER_INFO: { int seat = pr.ReadUInt8() - 1; pr.VerifyReadEnd(); PlayerInfoBySeat(u, seat); break; }
            case CS_PLAYER_READY: pr.VerifyReadEnd(); PlayerReady(u); break;
            case CS_PLAYER_START: pr.VerifyReadEnd(); PlayerStart(u); break;
            case CS_REQUEST_MAK_HISTORY: { int accept = pr.ReadUInt8(); pr.VerifyReadEnd(); MakHistory(u, accept); break; }
            case CS_REQUEST_BUY_TIME: pr.VerifyReadEnd(); BuyTime(u); break;
            case CS_OPPONENT_STATS: pr.VerifyReadEnd(); OpponentStats(u); break;
            case CS_FB_INVITE: pr.VerifyReadEnd(); FBInvite(u); break;
            case CS_FB_SHARE_GET_TOKEN: pr.VerifyReadEnd(); FBShareToken(u); break;
            case CS_ITEM_USE: { int slot = pr.ReadUInt16() - 1; pr.ReadUInt8(); pr.VerifyReadEnd(); ItemUse(u, slot); break; }
            case CS_SHOW_EMOTION: { int emotion = pr.ReadUInt8(); pr.VerifyReadEnd(); ShowEmotion(u, emotion); break; }
            case CS_REQUEST_MATCH_DATA: { int game = pr.ReadUInt32(), round = pr.ReadUInt8(); pr.VerifyReadEnd(); SendMatchData(u, game, round); break; }
        }
    }

    // ---- login and lobby ----

    void Login(Session s, PacketReader pr)
    {
        pr.ReadUInt8();
        string login_type = pr.ReadString();
        string platform = pr.ReadString();
        string id = pr.ReadString();
        pr.ReadString(); // token: a stand-in cannot check it with Facebook/LINE
        string first = pr.ReadString(), middle = pr.ReadString(), last = pr.ReadString();
        pr.ReadUInt8(); // connect / reconnect: the user's state tells which
        pr.ReadString(); // app version
        pr.ReadString(); // gender
        string line_url = pr.ReadString();
        string client_id = pr.ReadString();
        pr.VerifyReadEnd();

        if (string.IsNullOrEmpty(login_type)) login_type = "gt";
        if (string.IsNullOrEmpty(id)) id = client_id ?? "guest";
        string key = login_type + "@" + id;
        User u;
        if (!_Users.TryGetValue(key, out u))
        {
            u = NewUser(_NextUserId++, login_type, id, first, middle, last, line_url);
            _Users.Add(key, u);
        }
        if (u.Session != null && u.Session != s)
        {
            Session old = u.Session;
            old.User = null;
            old.Client.Close();
        }
        u.Session = s;
        u.Platform = platform;
        s.User = u;

        PacketWriter pw = new PacketWriter(SC_PING_CONFIG);
        pw.WriteUInt16(5); pw.WriteUInt16(3); pw.WriteInt16(30);
        Send(s, pw);
        Send(s, W(SC_AUTOSHARE_CONFIG, 0, 0, 0));
        Send(s, W(SC_PERM, 0));
        SendShopData(u);
        pw = new PacketWriter(SC_SIANBET_DATA);
        pw.WriteUInt8(SianBets.Length);
        foreach (int b in SianBets) pw.WriteUInt32(b);
        Send(s, pw);
        SendCreateRoomData(u);
        SendUserData(u);
        SendEnergy(u, 0);

        if (u.Room != null && u.Room.Running && u.Seat >= 0)
        {
            // back into the running match after a dropped connection
            Room r = u.Room;
            Send(u, EnterRoomPacket(r));
            Send(u, GameDataPacket(r, u.Seat));
            Send(u, W(SC_GAME_START));
            Send(u, W(SC_GAME_TURN, r.Turn + 1));
            SendToRoom(r, W(SC_PLAYER_ONLINE_STATUS, u.Seat + 1, 1), u);
        }
        else
        {
            if (u.Room != null) LeaveRoom(u, false);
            EnterLobby(u);
        }
    }

    void Disconnected(Session s)
    {
        _Sessions.Remove(s);
        s.Client.Close();
        User u = s.User;
        if (u == null || u.Session != s) return;
        u.Session = null;
        StopMatching(u);
        if (u.InSianLobby) LeaveSianLobby(u);
        Room r = u.Room;
        if (r == null) return;
        if (r.Running && u.Seat >= 0)
        {
            SendToRoom(r, W(SC_PLAYER_ONLINE_STATUS, u.Seat + 1, 0), u);
        }
        else
        {
            LeaveRoom(u, false);
        }
    }

    int CountInLobby()
    {
        int n = 0;
        foreach (User u in _Users.Values) if (u.Session != null) n++;
        return n;
    }

    void EnterLobby(User u)
    {
        // one entry per sian bet: the bet and how many players are in sian rooms of that bet
        PacketWriter pw = new PacketWriter(SC_USER_ENTER_LOBBY);
        pw.WriteUInt8(SianBets.Length);
        int sian_count = 0;
        foreach (int bet in SianBets)
        {
            int players = 0;
            foreach (Room r in AllRooms()) if (r.Mode == 1 && r.Bet == bet) players += r.PlayerCount();
            sian_count += players;
            pw.WriteUInt32(bet);
            pw.WriteInt32(players);
        }
        pw.WriteInt32(CountInLobby());
        pw.WriteInt32(sian_count);
        Send(u, pw);
        SendRoomList(u, 0);
        SendRoomList(u, 1);
    }

    bool InLobby(User u)
    {
        return u.Session != null && u.Room == null;
    }

    void SendToLobby(PacketWriter pw)
    {
        foreach (User u in _Users.Values) if (InLobby(u)) Send(u, pw);
    }

    User FindUser(int user_id)
    {
        foreach (User u in _Users.Values) if (u.UserID == user_id) return u;
        return null;
    }

    void Tick()
    {
        long now = Now;
        foreach (User u in new List<User>(_Users.Values))
        {
            if (u.MatchingSince >= 0 && u.MatchingBet == 0 && !u.BotOffered && now - u.MatchingSince >= BotOfferSeconds * 1000)
            {
                u.BotOffered = true;
                Send(u, W(SC_LADDER_ASK_FOR_BOT));
            }
        }
        foreach (Room r in new List<Room>(_MatchRooms))
        {
            if (r.Running && r.RoundOn && r.TimeLeft(r.Turn, now) <= 0)
            {
                EndRound(r, (1 - r.Turn) + 1 | FLAG_TIMEOUT);
            }
        }
        for (int i = _Scheduled.Count - 1; i >= 0; i--)
        {
            if (_Scheduled[i].Key <= now)
            {
                Action a = _Scheduled[i].Value;
                _Scheduled.RemoveAt(i);
                a();
            }
        }
    }

    readonly List<KeyValuePair<long, Action>> _Scheduled = new List<KeyValuePair<long, Action>>();

    void Schedule(double seconds, Action a)
    {
        _Scheduled.Add(new KeyValuePair<long, Action>(Now + (long)(seconds * 1000), a));
    }
}
