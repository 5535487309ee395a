// ZENMEZO server stand-in: rooms, ladder and sian matching, the bot offer, and the match itself
// (moves, turns, clocks, offers, end of round and of match).
using System;
using System.Collections.Generic;
using System.Linq;
using checker;

public partial class ZenmezoServer
{
    // round result flags as MHOUIEndRound/MHOUIEndGame read them: bits 0-1 winner seat+1 (0 draw)
    const int FLAG_RESIGN = 4, FLAG_EXIT = 8, FLAG_TIMEOUT = 16;
    const int ROOM_SLOTS = 30, FIRST_USER_SLOT = 3;
    const int BUY_TIME_CS = 6000;

    class Player
    {
        public User User;
        public bool Bot, BotEasy;
        public int BotTime, BotDepth, BotRandom;
        public int Color;
        public bool Host, Ready;
        public long Clock; // centiseconds left when the current turn started
    }

    class Room
    {
        public int Id, Mode, Slot = -1, Type, Rounds, Time, TimeAdd, Point, Bet, StackChip, FirstGameId;
        public bool Ladder, SpectatorAllow = true;
        public string Password;
        public Player[] Seats = new Player[2];
        public List<User> Spectators = new List<User>();
        public bool Running, RoundOn;
        public List<int> Results = new List<int>();
        public List<int[]> Moves = new List<int[]>();
        public int Turn;
        public long TurnStart;
        public MatchRecord Record;
        public User DrawAsker, UndoAsker;

        public int PlayerCount() { return Seats.Count(p => p != null); }

        public long TimeLeft(int seat, long now)
        {
            return Seats[seat].Clock - (RoundOn && seat == Turn ? (now - TurnStart) / 10 : 0);
        }

        public IEnumerable<User> Members()
        {
            foreach (Player p in Seats) if (p != null && !p.Bot) yield return p.User;
            foreach (User u in Spectators) yield return u;
        }

        public Player Host()
        {
            return Seats.FirstOrDefault(p => p != null && p.Host) ?? Seats.FirstOrDefault(p => p != null);
        }
    }

    readonly Room[][] _Slots = { new Room[ROOM_SLOTS], new Room[ROOM_SLOTS] };
    readonly List<Room> _MatchRooms = new List<Room>();
    int _NextRoomId = 1, _NextGameId = 1;
    readonly Random _Random = new Random();

    IEnumerable<Room> AllRooms() { return _MatchRooms; }

    void SendToRoom(Room r, PacketWriter pw, User except)
    {
        foreach (User u in r.Members().ToList()) if (u != except) Send(u, pw);
    }

    void SendDialog(User u, string text)
    {
        PacketWriter pw = new PacketWriter(SC_DIALOG);
        pw.WriteString(text);
        Send(u, pw);
    }

    // ---- packets about rooms ----

    void WriteRoom(PacketWriter pw, Room r)
    {
        User owner = r.Host().User;
        pw.WriteUInt32(r.Id);
        pw.WriteUInt8(r.Type);
        pw.WriteUInt8(r.Rounds);
        pw.WriteUInt32(r.Time);
        pw.WriteString(owner.LoginType);
        pw.WriteString(owner.UserName);
        pw.WriteString(owner.DisplayName);
        pw.WriteString(LadderName(owner.LadderPoint));
        pw.WriteUInt8((r.Running ? 1 : 0) + 1);
        pw.WriteUInt8(string.IsNullOrEmpty(r.Password) ? 0 : 1);
        pw.WriteUInt8(r.Spectators.Count);
        pw.WriteString(owner.LineUrl);
        if (r.Mode == 1) pw.WriteUInt32(r.Bet);
        pw.WriteUInt8(r.Results.Count);
        if (r.Mode == 1) pw.WriteUInt32(r.StackChip);
    }

    void SendRoomList(User u, int mode)
    {
        PacketWriter pw = new PacketWriter(mode == 0 ? SC_LOBBY_ROOM_LIST : SC_LOBBY_ROOM_SIAN_LIST);
        Room[] slots = _Slots[mode];
        pw.WriteUInt16(slots.Length);
        foreach (Room r in slots)
        {
            pw.WriteUInt8(r != null ? 1 : 0);
            if (r != null) WriteRoom(pw, r);
        }
        Send(u, pw);
    }

    // add, remove, status and spectator updates of a listed room: ids 64..67 normal, 68..71 sian
    void LobbyRoomAdd(Room r)
    {
        if (r.Slot < 0) return;
        PacketWriter pw = new PacketWriter(SC_LOBBY_ROOM_ADD + r.Mode * 4);
        pw.WriteUInt32(r.Slot + 1);
        WriteRoom(pw, r);
        SendToLobby(pw);
    }

    void LobbyRoomRemove(Room r)
    {
        if (r.Slot < 0) return;
        PacketWriter pw = new PacketWriter(SC_LOBBY_ROOM_REMOVE + r.Mode * 4);
        pw.WriteUInt32(r.Slot + 1);
        SendToLobby(pw);
    }

    void LobbyRoomStatus(Room r)
    {
        if (r.Slot < 0) return;
        PacketWriter pw = new PacketWriter(SC_LOBBY_ROOM_UPDATE + r.Mode * 4);
        pw.WriteUInt32(r.Slot + 1);
        pw.WriteUInt8((r.Running ? 1 : 0) + 1);
        SendToLobby(pw);
    }

    void SpectatorCount(Room r)
    {
        PacketWriter pw = new PacketWriter(SC_GAME_UPDATE_SPECTATORS);
        pw.WriteUInt16(r.Spectators.Count);
        SendToRoom(r, pw, null);
        if (r.Slot < 0) return;
        pw = new PacketWriter(SC_LOBBY_ROOM_UPDATE_SPECTATOR + r.Mode * 4);
        pw.WriteUInt32(r.Slot + 1);
        pw.WriteUInt16(r.Spectators.Count);
        SendToLobby(pw);
    }

    void LobbyBoardRound(Room r)
    {
        if (r.Slot < 0) return;
        PacketWriter pw = new PacketWriter(SC_LOBBY_ROOM_UPDATE_BOARD_ROUND);
        pw.WriteUInt32(r.Slot + 1);
        pw.WriteUInt8(r.Results.Count);
        pw.WriteUInt8(r.Mode);
        SendToLobby(pw);
    }

    void WritePlayer(PacketWriter pw, Room r, int seat)
    {
        Player p = r.Seats[seat];
        User u = p.User;
        WriteNames(pw, u);
        pw.WriteUInt8(p.Color);
        pw.WriteUInt8(p.Bot ? 1 : 0);
        if (p.Bot)
        {
            pw.WriteUInt8(u.BotIdx);
            pw.WriteUInt8(p.BotTime);
            pw.WriteUInt8(p.BotDepth);
            pw.WriteUInt8(p.BotEasy ? 1 : 0);
            pw.WriteUInt16(p.BotRandom);
        }
        pw.WriteUInt32((int)Math.Max(0, r.TimeLeft(seat, Now)));
        pw.WriteUInt8(p.Bot || u.Session != null ? 1 : 0);
        pw.WriteUInt8(p.Host ? 1 : 0);
        pw.WriteUInt8(p.Ready ? 1 : 0);
        pw.WriteUInt16(u.Equ[0].ItemID);
        pw.WriteUInt16(u.Equ[1].ItemID);
        pw.WriteString(u.LineUrl);
    }

    // read by Remote.DoTableData as: rounds, round time (s), time add (s), waiting, seated players, sian
    PacketWriter EnterRoomPacket(Room r)
    {
        PacketWriter pw = new PacketWriter(SC_USER_ENTER_ROOM);
        pw.WriteUInt8(r.Rounds);
        pw.WriteUInt32(r.Time);
        pw.WriteUInt8(r.TimeAdd);
        pw.WriteUInt8(r.Running || r.Slot < 0 ? 0 : 1);
        pw.WriteInt8(r.PlayerCount());
        for (int seat = 0; seat < 2; seat++)
        {
            if (r.Seats[seat] == null) continue;
            pw.WriteUInt8(seat + 1);
            WritePlayer(pw, r, seat);
        }
        pw.WriteUInt8(r.Mode);
        return pw;
    }

    // read by Remote.DoGameData as: (own seat), round results, moves so far, start colour, step, extra, pot
    PacketWriter GameDataPacket(Room r, int seat)
    {
        PacketWriter pw = new PacketWriter(SC_GAME_DATA);
        pw.WriteUInt8(seat + 1);
        pw.WriteUInt8(r.Results.Count);
        foreach (int f in r.Results) pw.WriteUInt8(f);
        pw.WriteUInt8(r.Moves.Count);
        foreach (int[] m in r.Moves) { pw.WriteUInt8(m[0] + 1); pw.WriteUInt8(m[1] + 1); }
        pw.WriteUInt8(ZENMEZOBoard.BLACK);
        pw.WriteUInt8(1);
        pw.WriteUInt8(0);
        pw.WriteUInt32(r.StackChip);
        return pw;
    }

    PacketWriter SitPacket(Room r, int seat)
    {
        PacketWriter pw = new PacketWriter(SC_PLAYER_SIT);
        pw.WriteUInt8(seat + 1);
        WritePlayer(pw, r, seat);
        return pw;
    }

    // ---- entering and leaving ----

    Player Sit(Room r, User u, int seat, bool host)
    {
        Player p = new Player { User = u, Host = host, Color = seat == 0 ? ZENMEZOBoard.BLACK : ZENMEZOBoard.WHITE, Clock = r.Time * 100L };
        r.Seats[seat] = p;
        u.Room = r;
        u.Seat = seat;
        return p;
    }

    static int Pick(int[] list, int index)
    {
        return list[Math.Max(0, Math.Min(list.Length - 1, index))];
    }

    void CreateRoom(User u, PacketReader pr)
    {
        int slot = pr.ReadInt32() - 1;
        pr.ReadUInt8();
        int time = pr.ReadUInt8() - 1, time_add = pr.ReadUInt8() - 1, round = pr.ReadUInt8() - 1, point = pr.ReadUInt8() - 1;
        int spectator = pr.ReadUInt8();
        int color = pr.ReadUInt8() - 1;
        int type = pr.ReadUInt8();
        string password = pr.ReadString();
        int mode = pr.ReadUInt8() == 1 ? 1 : 0;
        pr.VerifyReadEnd();
        if (u.Room != null) return;

        int bet = mode == 1 ? Pick(SianBets, point) : 0;
        int cost = (string.IsNullOrEmpty(password) ? 0 : PAID_ACTION_CHIP) + (spectator == 0 ? PAID_ACTION_CHIP : 0);
        if (mode == 1 && u.Level < 4) { Send(u, W(SC_DIALOG_CODE, CODE_SIAN_LEVEL)); return; }
        if (u.Chip < bet + cost) { Send(u, W(SC_DIALOG_CODE, CODE_NO_CHIP)); return; }
        Room[] slots = _Slots[mode];
        if (slot < FIRST_USER_SLOT || slot >= slots.Length || slots[slot] != null)
        {
            slot = Array.FindIndex(slots, FIRST_USER_SLOT, x => x == null);
        }
        if (slot < 0) { Send(u, W(SC_DIALOG_CODE, CODE_ROOM_FULL)); return; }
        if (cost > 0) PayChip(u, cost);

        Room r = new Room
        {
            Id = _NextRoomId++, Mode = mode, Slot = slot, Type = type, Rounds = Pick(RoomRounds, round),
            Time = Pick(RoomTimes, time) * 60, TimeAdd = Pick(RoomTimeAdds, time_add),
            Point = mode == 0 ? Pick(RoomPoints, point) : 0, Bet = bet, SpectatorAllow = spectator == 1, Password = password,
        };
        slots[slot] = r;
        _MatchRooms.Add(r);
        StopMatching(u);
        Sit(r, u, color == 1 ? 1 : 0, true);
        Send(u, EnterRoomPacket(r));
        LobbyRoomAdd(r);
    }

    void JoinRoom(User u, PacketReader pr)
    {
        int key = pr.ReadUInt32() - 1;
        string password = pr.ReadString();
        int color = pr.ReadUInt8() - 1;
        int accept = pr.ReadUInt8();
        int mode = pr.ReadUInt8() == 1 ? 1 : 0;
        pr.VerifyReadEnd();
        if (u.Room != null) return;

        // a listed room by slot, or (sian lobby, whatever the mode) the running sian room of its first player
        Room r = key >= 0 && key < ROOM_SLOTS ? _Slots[mode][key] : null;
        if (r == null) r = _MatchRooms.FirstOrDefault(x => x.Mode == 1 && x.Seats[0] != null && x.Seats[0].User.UserID == key);
        if (r == null) { SendDialog(u, "ไม่พบห้องนี้"); return; }
        if (!string.IsNullOrEmpty(r.Password) && password != r.Password) { SendDialog(u, "รหัสผ่านไม่ถูกต้อง"); return; }

        if (!r.Running && r.PlayerCount() < 2)
        {
            if (r.Mode == 1 && u.Level < 4) { Send(u, W(SC_DIALOG_CODE, CODE_SIAN_LEVEL)); return; }
            if (u.Chip < r.Bet) { Send(u, W(SC_DIALOG_CODE, CODE_NO_CHIP)); return; }
            int seat = r.Seats[0] == null ? 0 : 1;
            if (color == 0 || color == 1) seat = r.Seats[color] == null ? color : 1 - color;
            StopMatching(u);
            Sit(r, u, seat, r.PlayerCount() == 0);
            SendToRoom(r, SitPacket(r, seat), u);
            Send(u, EnterRoomPacket(r));
            LobbyRoomAdd(r);
            return;
        }

        if (!r.SpectatorAllow || r.Seats.Any(p => p != null && !p.Bot && !p.User.SpectatorAllow))
        {
            SendDialog(u, "ห้องนี้ปิดการเข้าชม");
            return;
        }
        if (accept == 0) { Send(u, W(SC_DIALOG_CODE, CODE_SPECTATE_COST)); return; }
        if (!PayChip(u, PAID_ACTION_CHIP)) return;
        StopMatching(u);
        u.Room = r;
        u.Seat = -1;
        r.Spectators.Add(u);
        Send(u, EnterRoomPacket(r));
        if (r.Running)
        {
            Send(u, GameDataPacket(r, -1));
            Send(u, W(SC_GAME_START));
            Send(u, W(SC_GAME_TURN, r.Turn + 1));
        }
        SpectatorCount(r);
        Progress(u, 21, 204, 304);
    }

    void QuickJoin(User u)
    {
        Room r = _Slots[0].FirstOrDefault(x => x != null && !x.Running && x.PlayerCount() == 1 && string.IsNullOrEmpty(x.Password));
        if (r == null || u.Room != null) { Send(u, W(SC_LADDER_CANT_MATCHING)); return; }
        int seat = r.Seats[0] == null ? 0 : 1;
        Sit(r, u, seat, false);
        SendToRoom(r, SitPacket(r, seat), u);
        Send(u, EnterRoomPacket(r));
    }

    void LeaveRoom(User u, bool to_lobby)
    {
        Room r = u.Room;
        if (r != null)
        {
            if (u.Seat < 0)
            {
                r.Spectators.Remove(u);
                u.Room = null;
                SpectatorCount(r);
            }
            else
            {
                int seat = u.Seat;
                if (r.Running)
                {
                    r.RoundOn = true;
                    EndRound(r, (1 - seat) + 1 | FLAG_EXIT);
                }
                r.Seats[seat] = null;
                u.Room = null;
                u.Seat = -1;
                SendToRoom(r, W(SC_PLAYER_STAND, seat + 1), null);
                Player other = r.Seats[1 - seat];
                if (other != null) { other.Host = true; other.Ready = false; }
                if (other == null || other.Bot)
                {
                    CloseRoom(r);
                }
                else
                {
                    LobbyRoomAdd(r);
                }
            }
        }
        if (to_lobby) EnterLobby(u);
    }

    void CloseRoom(Room r)
    {
        _MatchRooms.Remove(r);
        if (r.Slot >= 0)
        {
            LobbyRoomRemove(r);
            _Slots[r.Mode][r.Slot] = null;
        }
        foreach (User s in r.Spectators.ToList())
        {
            s.Room = null;
            if (s.Session != null) EnterLobby(s);
        }
        r.Spectators.Clear();
        foreach (Player p in r.Seats) if (p != null) { p.User.Room = null; p.User.Seat = -1; }
    }

    void PlayerReady(User u)
    {
        Room r = u.Room;
        if (r == null || u.Seat < 0 || r.Running) return;
        r.Seats[u.Seat].Ready = true;
        SendToRoom(r, W(SC_PLAYER_READY, u.Seat + 1), null);
    }

    void PlayerStart(User u)
    {
        Room r = u.Room;
        if (r == null || u.Seat < 0 || r.Running || !r.Seats[u.Seat].Host) return;
        Player other = r.Seats[1 - u.Seat];
        if (other == null || !(other.Ready || other.Bot)) return;
        StartMatch(r);
    }

    // ---- ladder, sian matching, bot, challenge ----

    void StartMatching(User u, int bet)
    {
        if (u.Room != null || u.MatchingSince >= 0) return;
        RegenEnergy(u);
        if (bet == 0 && u.Energy <= 0) { Send(u, W(SC_DIALOG_CODE, CODE_NO_ENERGY)); return; }
        u.MatchingSince = Now;
        u.MatchingBet = bet;
        u.BotOffered = false;
        PacketWriter pw = new PacketWriter(SC_LADDER_START_MATCHING);
        pw.WriteUInt32((int)((Now - _StartTick) / 10));
        Send(u, pw);

        User other = _Users.Values.FirstOrDefault(x => x != u && x.MatchingSince >= 0 && x.MatchingBet == bet && x.Session != null);
        if (other == null) return;
        other.MatchingSince = u.MatchingSince = -1;
        Send(other, W(SC_LADDER_FOUND_MATCHING));
        Send(u, W(SC_LADDER_FOUND_MATCHING));
        Room r = new Room { Id = _NextRoomId++, Ladder = bet == 0, Mode = bet > 0 ? 1 : 0, Bet = bet, Rounds = 2, Time = 300, TimeAdd = 5 };
        _MatchRooms.Add(r);
        Sit(r, other, 0, true);
        Sit(r, u, 1, false);
        SendToRoom(r, EnterRoomPacket(r), null);
        StartMatch(r);
    }

    void StartSianMatching(User u, int choice)
    {
        if (u.Level < 4) { Send(u, W(SC_DIALOG_CODE, CODE_SIAN_LEVEL)); return; }
        int bet = Pick(SianBets, choice);
        if (u.Chip < bet) { Send(u, W(SC_DIALOG_CODE, CODE_NO_CHIP)); return; }
        StartMatching(u, bet);
    }

    void StopMatching(User u)
    {
        if (u.MatchingSince < 0) return;
        u.MatchingSince = -1;
        Send(u, W(SC_LADDER_STOP_MATCHING));
    }

    void PlayWithBot(User u)
    {
        if (u.Room != null) return;
        u.MatchingSince = -1;
        List<ZENMEZOBotEntry> bots = ZENMEZOBotDB.db.Where(b => b.ID > 0).ToList();
        ZENMEZOBotEntry e = bots[_Random.Next(bots.Count)];
        User bot = new User
        {
            UserID = 0, LoginType = "bot", UserName = "bot" + e.ID, DisplayName = e.Name, FirstName = e.Name,
            LastName = e.LastName, BotIdx = e.ID, LadderPoint = u.LadderPoint, Level = u.Level,
        };
        Room r = new Room { Id = _NextRoomId++, Rounds = 2, Time = 300, TimeAdd = 5 };
        _MatchRooms.Add(r);
        Sit(r, u, 0, true);
        Player p = Sit(r, bot, 1, false);
        // the trainer grows with the player's level
        p.Bot = true;
        p.BotTime = 1;
        p.BotDepth = Math.Min(2 + u.Level, 8);
        p.BotEasy = u.Level < 3;
        p.BotRandom = Math.Max(0, 30 - 5 * u.Level);
        Send(u, W(SC_LADDER_FOUND_MATCHING));
        Send(u, EnterRoomPacket(r));
        StartMatch(r);
    }

    void WriteSianRoom(PacketWriter pw, Room r)
    {
        User p1 = r.Seats[0].User, p2 = r.Seats[1].User;
        pw.WriteUInt32(p1.UserID);
        pw.WriteUInt32(r.Bet);
        pw.WriteUInt8(r.Rounds);
        pw.WriteUInt32(r.Time);
        foreach (User x in new[] { p1, p2 })
        {
            pw.WriteString(x.LoginType);
            pw.WriteString(x.UserName);
            pw.WriteString(x.DisplayName);
            pw.WriteString(LadderName(x.LadderPoint));
        }
        pw.WriteString(p1.LineUrl);
        pw.WriteString(p2.LineUrl);
    }

    void SendToSianLobby(PacketWriter pw, User except)
    {
        foreach (User x in _Users.Values) if (x.InSianLobby && x != except) Send(x, pw);
    }

    void JoinSianLobby(User u)
    {
        if (u.Level < 4) { Send(u, W(SC_DIALOG_CODE, CODE_SIAN_LEVEL)); return; }
        u.InSianLobby = true;
        List<User> users = _Users.Values.Where(x => x.InSianLobby).ToList();
        List<Room> rooms = _MatchRooms.Where(x => x.Mode == 1 && x.Running && x.PlayerCount() == 2).ToList();
        PacketWriter pw = new PacketWriter(SC_SIAN_LOBBY_ENTER);
        pw.WriteUInt16(users.Count);
        foreach (User x in users) WriteObject(pw, x);
        pw.WriteUInt16(rooms.Count);
        foreach (Room r in rooms) WriteSianRoom(pw, r);
        Send(u, pw);
        pw = new PacketWriter(SC_SIAN_LOBBY_USER_ADD);
        WriteObject(pw, u);
        SendToSianLobby(pw, u);
    }

    void LeaveSianLobby(User u)
    {
        if (!u.InSianLobby) return;
        PacketWriter pw = new PacketWriter(SC_SIAN_LOBBY_USER_REMOVE);
        pw.WriteUInt32(u.UserID);
        SendToSianLobby(pw, null);
        u.InSianLobby = false;
    }

    void ChallengeSian(User u, int target_id, int chip)
    {
        if (u.Level < 4) { Send(u, W(SC_DIALOG_CODE, CODE_CHALLENGE_LEVEL)); return; }
        User t = FindUser(target_id);
        if (t == null || !t.InSianLobby || t.Room != null || t.Session == null)
        {
            PacketWriter rej = new PacketWriter(SC_SIAN_LOBBY_REJECT_CHALLENGE);
            rej.WriteUInt32(target_id);
            rej.WriteUInt8(4);
            Send(u, rej);
            return;
        }
        if (t.Chip < chip) { Send(u, W(SC_DIALOG_CODE, CODE_TARGET_NO_CHIP)); return; }
        if (u.Chip < chip) { Send(u, W(SC_DIALOG_CODE, CODE_NO_CHIP)); return; }
        u.ChallengeTo = t.UserID;
        u.ChallengeBet = chip;
        PacketWriter pw = new PacketWriter(SC_SIAN_LOBBY_ASK_CHALLENGE);
        pw.WriteUInt8(1);
        pw.WriteUInt32(t.UserID);
        Send(u, pw);
        pw = new PacketWriter(SC_SIAN_LOBBY_ASK_CHALLENGE);
        pw.WriteUInt8(0);
        pw.WriteUInt32(u.UserID);
        pw.WriteUInt32(chip);
        Send(t, pw);
        Progress(u, 41);
    }

    void AcceptChallengeSian(User t, int result, int challenger_id)
    {
        User c = FindUser(challenger_id);
        if (c == null || c.ChallengeTo != t.UserID) return;
        c.ChallengeTo = 0;
        if (result != 1 || c.Room != null || t.Room != null || c.Chip < c.ChallengeBet || t.Chip < c.ChallengeBet)
        {
            PacketWriter rej = new PacketWriter(SC_SIAN_LOBBY_REJECT_CHALLENGE);
            rej.WriteUInt32(t.UserID);
            // the client's reasons: 1 refused, 3 short of chips, 4 not ready
            rej.WriteUInt8(result != 1 ? 1 : c.Chip < c.ChallengeBet || t.Chip < c.ChallengeBet ? 3 : 4);
            Send(c, rej);
            return;
        }
        LeaveSianLobby(c);
        LeaveSianLobby(t);
        Room r = new Room { Id = _NextRoomId++, Mode = 1, Bet = c.ChallengeBet, Rounds = 2, Time = 300, TimeAdd = 5 };
        _MatchRooms.Add(r);
        Sit(r, c, 0, true);
        Sit(r, t, 1, false);
        SendToRoom(r, EnterRoomPacket(r), null);
        StartMatch(r);
    }

    // ---- the match ----

    void StartMatch(Room r)
    {
        r.Running = true;
        r.Results.Clear();
        User u1 = r.Seats[0].User, u2 = r.Seats[1].User;
        r.Record = new MatchRecord
        {
            GameId = _NextGameId++, Rounds = r.Rounds, Time = r.Time, TimeAdd = r.TimeAdd, User1 = u1.UserID,
            User2 = u2.UserID, Name1 = u1.DisplayName, Name2 = u2.DisplayName,
            Start = DateTime.Now.ToString("dd/MM/yyyy HH:mm"), Users = new[] { u1, u2 },
        };
        if (r.FirstGameId == 0) r.FirstGameId = r.Record.GameId;
        foreach (Player p in r.Seats)
        {
            if (p.Bot) continue;
            if (r.Ladder && r.Seats.All(x => !x.Bot))
            {
                RegenEnergy(p.User);
                p.User.Energy = Math.Max(0, p.User.Energy - 1);
                SendEnergy(p.User, p.User.Energy == 0 ? 1 : 0);
            }
            if (r.Bet > 0)
            {
                p.User.Chip -= Math.Min(p.User.Chip, r.Bet);
                SendChip(p.User);
                r.StackChip += r.Bet;
            }
        }
        LobbyRoomStatus(r);
        if (r.Mode == 1)
        {
            PacketWriter pw = new PacketWriter(SC_SIAN_LOBBY_ROOM_ADD);
            WriteSianRoom(pw, r);
            SendToSianLobby(pw, null);
        }
        StartRound(r);
    }

    void StartRound(Room r)
    {
        // colours swap every round (odd rounds: seat 0 black), black starts, clocks are full again
        int round = r.Results.Count + 1;
        for (int seat = 0; seat < 2; seat++)
        {
            Player p = r.Seats[seat];
            int color = (round % 2 == 1) == (seat == 0) ? ZENMEZOBoard.BLACK : ZENMEZOBoard.WHITE;
            if (color != p.Color) SendToRoom(r, W(SC_PLAYER_UPDATE_COLOR, seat + 1, color), null);
            p.Color = color;
            p.Clock = r.Time * 100L;
            if (round > 1 || r.Record.GameId != r.FirstGameId)
            {
                PacketWriter t = new PacketWriter(SC_PLAYER_UPDATE_TIME);
                t.WriteUInt8(seat + 1);
                t.WriteUInt32((int)p.Clock);
                t.WriteUInt16(0);
                SendToRoom(r, t, null);
            }
        }
        r.Moves = new List<int[]>();
        r.Record.Moves.Add(r.Moves);
        r.Turn = SeatOfColor(r, ZENMEZOBoard.BLACK);
        r.TurnStart = Now;
        r.RoundOn = true;
        r.DrawAsker = r.UndoAsker = null;
        foreach (User u in r.Members().ToList())
        {
            Send(u, GameDataPacket(r, u.Seat));
            Send(u, W(SC_GAME_START));
            Send(u, W(SC_GAME_TURN, r.Turn + 1));
        }
    }

    static int SeatOfColor(Room r, int color)
    {
        return r.Seats[0].Color == (color & 3) ? 0 : 1;
    }

    static ZENMEZOBoard Board(List<int[]> moves)
    {
        return ZENMEZOBoard.LoadFromHistory(moves.Select(m => new ZENMEZOMove(m[0], m[1])).ToList(), ZENMEZOBoard.BLACK);
    }

    // one king each and nothing to take: the game's own draw (ZENMEZOBoardScript.checkDrawHos)
    static bool KingAgainstKing(ZENMEZOBoard b)
    {
        if (b.GetAllJump().Count > 0) return false;
        int black = 0, white = 0;
        for (int i = 0; i < 64; i++)
        {
            byte t = b.GetTile(i);
            if (!ZENMEZOBoard.IsOccupied(t) || t == ZENMEZOBoard.INVALID) continue;
            if (!ZENMEZOBoard.IsKing(t)) return false;
            if (ZENMEZOBoard.IsBlack(t)) black++; else white++;
        }
        return black == 1 && white == 1;
    }

    void PlayerMove(User u, int src, int dst, int seat)
    {
        Room r = u.Room;
        if (r == null || !r.RoundOn || seat != r.Turn || src < 0 || src > 63 || dst < 0 || dst > 63) return;
        Player p = r.Seats[seat];
        if (p.User != u && !(p.Bot && r.Seats[1 - seat].User == u)) return;
        ZENMEZOBoard before = Board(r.Moves);
        r.Moves.Add(new[] { src, dst });
        ZENMEZOBoard after = Board(r.Moves);
        if (after.Equals(before))
        {
            r.Moves.RemoveAt(r.Moves.Count - 1);
            return;
        }
        long now = Now;
        SendToRoom(r, W(SC_GAME_MAK_MOVE, src + 1, dst + 1), null);
        if (after.GetColor() == before.GetColor()) return; // the same player jumps on

        p.Clock = r.TimeLeft(seat, now) + r.TimeAdd * 100L;
        r.Turn = 1 - seat;
        r.TurnStart = now;
        r.UndoAsker = r.DrawAsker = null;
        if (after.GetAllMove().Count == 0) { EndRound(r, seat + 1); return; }
        if (KingAgainstKing(after)) { EndRound(r, 0); return; }
        PacketWriter t = new PacketWriter(SC_PLAYER_UPDATE_TIME);
        t.WriteUInt8(seat + 1);
        t.WriteUInt32((int)p.Clock);
        t.WriteUInt16(r.TimeAdd * 100);
        SendToRoom(r, t, null);
        SendToRoom(r, W(SC_GAME_TURN, r.Turn + 1), null);
    }

    void EndRound(Room r, int flag)
    {
        if (!r.RoundOn) return;
        r.RoundOn = false;
        r.Results.Add(flag);
        SendToRoom(r, W(SC_GAME_END_ROUND, flag), null);
        LobbyBoardRound(r);
        int w1 = r.Results.Count(f => (f & 3) == 1), w2 = r.Results.Count(f => (f & 3) == 2);
        if ((flag & FLAG_EXIT) != 0 || r.Results.Count >= r.Rounds || w1 * 2 > r.Rounds || w2 * 2 > r.Rounds)
        {
            EndMatch(r);
            return;
        }
        Schedule(RoundPauseSeconds, () =>
        {
            if (r.Running && !r.RoundOn && r.PlayerCount() == 2) StartRound(r);
        });
    }

    void EndMatch(Room r)
    {
        int exit = r.Results.FindIndex(f => (f & FLAG_EXIT) != 0);
        int w1 = r.Results.Count(f => (f & 3) == 1), w2 = r.Results.Count(f => (f & 3) == 2);
        int winner = exit >= 0 ? r.Results[exit] & 3 : w1 > w2 ? 1 : w2 > w1 ? 2 : 0;
        bool vs_bot = r.Seats.Any(p => p.Bot);
        int[][] reward = { new int[4], new int[4] }; // ladder, energy, chip, gold per seat

        for (int seat = 0; seat < 2; seat++)
        {
            Player p = r.Seats[seat];
            if (p.Bot) continue;
            User u = p.User, o = r.Seats[1 - seat].User;
            int outcome = winner == 0 ? 1 : winner == seat + 1 ? 0 : 2; // win, draw, lose
            if (outcome == 0) u.Win++; else if (outcome == 1) u.Draw++; else u.Lose++;
            if (outcome == 2 && exit >= 0) u.Leave++;
            if (!vs_bot) Versus(u, o.UserID)[outcome]++;
            if (r.Ladder && !vs_bot)
            {
                int delta = outcome == 0 ? 20 : outcome == 2 ? -Math.Min(20, u.LadderPoint) : 0;
                u.LadderPoint += delta;
                reward[seat][0] = delta;
                reward[seat][1] = -1;
            }
            int chip = 0;
            if (r.Bet > 0) chip = outcome == 0 ? r.StackChip : outcome == 1 ? r.StackChip / 2 : 0;
            else if (r.Point > 0) chip = outcome == 0 ? r.Point : outcome == 2 ? -Math.Min(r.Point, u.Chip) : 0;
            u.Chip += chip;
            reward[seat][2] = r.Bet > 0 ? chip - r.Bet : chip;
            u.History.Add(r.Record);
        }
        r.Record.Results = new List<int>(r.Results);

        foreach (User u in r.Members().ToList())
        {
            PacketWriter pw = new PacketWriter(SC_GAME_END_MATCH);
            pw.WriteUInt8(r.Results.Count);
            foreach (int f in r.Results) pw.WriteUInt8(f);
            foreach (int[] rw in reward) foreach (int v in rw) pw.WriteUInt32(v);
            // the head-to-head record is the first seat's; the client turns it for the second seat
            int[] vs = Versus(r.Seats[0].User, r.Seats[1].User.UserID);
            pw.WriteUInt32(vs[0]); pw.WriteUInt32(vs[1]); pw.WriteUInt32(vs[2]);
            Send(u, pw);
        }

        for (int seat = 0; seat < 2; seat++)
        {
            Player p = r.Seats[seat];
            if (p.Bot) continue;
            User u = p.User;
            SendChip(u);
            SendUserInfo(u);
            AddExp(u, vs_bot ? 5 : winner == seat + 1 ? 30 : winner == 0 ? 15 : 10);
            if (r.Ladder) SendLadder(u);
            if (u.StarterQuest)
            {
                // the newcomer's first finished match ends the starter test with a ladder rank
                u.StarterQuest = false;
                PacketWriter sq = new PacketWriter(SC_USER_UPDATE_STARTER_QUEST);
                sq.WriteString(LadderName(u.LadderPoint));
                sq.WriteUInt16(u.LadderPoint);
                Send(u, sq);
            }
            Progress(u, 1, 201, 301);
            if (winner == seat + 1) Progress(u, 11, 202, 302);
            if (r.Mode == 1) Progress(u, 31, 205, 305);
            if (r.Slot >= 0 && p.Host) Progress(u, 203, 303);
        }

        r.Running = false;
        r.RoundOn = false;
        r.StackChip = 0;
        foreach (Player p in r.Seats) if (!p.Bot) p.Ready = false;
        if (r.Mode == 1)
        {
            PacketWriter pw = new PacketWriter(SC_SIAN_LOBBY_ROOM_REMOVE);
            pw.WriteUInt32(r.Seats[0].User.UserID);
            SendToSianLobby(pw, null);
        }
        LobbyRoomStatus(r);
        r.Results.Clear();
        LobbyBoardRound(r);
        // a player who dropped out during the match leaves the room now
        foreach (Player p in r.Seats.ToList()) if (p != null && !p.Bot && p.User.Session == null) LeaveRoom(p.User, false);
    }

    // ---- offers and requests during the match ----

    Player Opponent(User u)
    {
        Room r = u.Room;
        return r == null || u.Seat < 0 ? null : r.Seats[1 - u.Seat];
    }

    void GiveUp(User u, bool match)
    {
        Room r = u.Room;
        if (r == null || u.Seat < 0 || !r.RoundOn) return;
        EndRound(r, (1 - u.Seat) + 1 | (match ? FLAG_EXIT : FLAG_RESIGN));
    }

    void RequestDraw(User u)
    {
        Room r = u.Room;
        Player o = Opponent(u);
        if (o == null || !r.RoundOn) return;
        if (o.Bot || o.User.Session == null) { Send(u, W(SC_GAME_REJECT_DRAW, 1)); return; }
        if (!PayChip(u, PAID_ACTION_CHIP)) return;
        r.DrawAsker = u;
        Send(o.User, W(SC_GAME_ASK_DRAW));
    }

    void AcceptDraw(User u, int result)
    {
        Room r = u.Room;
        if (r == null || !r.RoundOn || r.DrawAsker == null || r.DrawAsker == u) return;
        User asker = r.DrawAsker;
        r.DrawAsker = null;
        if (result == 1) EndRound(r, 0);
        else Send(asker, W(SC_GAME_REJECT_DRAW, 2));
    }

    // where the seat's last turn began in the move list, or -1
    int UndoIndex(Room r, int seat)
    {
        int color = r.Seats[seat].Color;
        int found = -1, prev = 0;
        for (int k = 0; k < r.Moves.Count; k++)
        {
            int before = Board(r.Moves.Take(k).ToList()).GetColor();
            if (before == color && prev != color) found = k;
            prev = before;
        }
        return found;
    }

    void RequestUndo(User u)
    {
        Room r = u.Room;
        Player o = Opponent(u);
        if (o == null || !r.RoundOn) return;
        if (UndoIndex(r, u.Seat) < 0) { Send(u, W(SC_GAME_REJECT_UNDO, 0)); return; }
        if (o.Bot) { DoUndo(r, u); return; }
        if (o.User.Session == null) { Send(u, W(SC_GAME_REJECT_UNDO, 2)); return; }
        r.UndoAsker = u;
        Send(o.User, W(SC_GAME_ASK_UNDO));
    }

    void AcceptUndo(User u, int result)
    {
        Room r = u.Room;
        if (r == null || !r.RoundOn || r.UndoAsker == null || r.UndoAsker == u) return;
        User asker = r.UndoAsker;
        r.UndoAsker = null;
        if (result == 1) DoUndo(r, asker);
        else Send(asker, W(SC_GAME_REJECT_UNDO, 1));
    }

    void DoUndo(Room r, User asker)
    {
        int index = UndoIndex(r, asker.Seat);
        if (index < 0 || !PayChip(asker, PAID_ACTION_CHIP)) return;
        long now = Now;
        r.Moves.RemoveRange(index, r.Moves.Count - index);
        int turn = SeatOfColor(r, Board(r.Moves).GetColor());
        if (turn != r.Turn)
        {
            r.Seats[r.Turn].Clock = r.TimeLeft(r.Turn, now);
            r.Turn = turn;
            r.TurnStart = now;
        }
        PacketWriter pw = new PacketWriter(SC_GAME_UNDO);
        pw.WriteUInt16(index);
        SendToRoom(r, pw, null);
        SendToRoom(r, W(SC_GAME_TURN, r.Turn + 1), null);
    }

    void RelayClick(User u, int type, int pos)
    {
        if (u.Room == null || u.Seat < 0) return;
        SendToRoom(u.Room, W(SC_GAME_MAK_CLICK, type, pos), u);
    }

    void ShowEmotion(User u, int emotion)
    {
        if (u.Room == null || u.Seat < 0) return;
        SendToRoom(u.Room, W(SC_SHOW_EMOTION, u.Seat + 1, emotion), null);
        Progress(u, 207);
    }

    void PlayerInfoBySeat(User u, int seat)
    {
        Room r = u.Room;
        if (r == null || seat < 0 || seat > 1 || r.Seats[seat] == null) return;
        SendPlayerInfo(u, r.Seats[seat].User);
    }

    void MakHistory(User u, int accept)
    {
        if (u.Room == null || !u.Room.Running) return;
        if (accept == 0) { Send(u, W(SC_DIALOG_CODE, CODE_MAK_HISTORY_COST)); return; }
        if (PayChip(u, PAID_ACTION_CHIP)) Send(u, W(SC_GAME_MAK_HISTORY));
    }

    void BuyTime(User u)
    {
        Room r = u.Room;
        if (r == null || u.Seat < 0 || !r.RoundOn) return;
        if (u.Gold < 1) { Send(u, W(SC_DIALOG_CODE, CODE_NO_STAMP)); return; }
        u.Gold--;
        SendGold(u);
        r.Seats[u.Seat].Clock += BUY_TIME_CS;
        PacketWriter t = new PacketWriter(SC_PLAYER_UPDATE_TIME);
        t.WriteUInt8(u.Seat + 1);
        t.WriteUInt32((int)r.TimeLeft(u.Seat, Now));
        t.WriteUInt16(BUY_TIME_CS);
        SendToRoom(r, t, null);
    }

    // read by Packet.RecvOpponentStats in the order elo, win, draw, lose, chip
    void OpponentStats(User u)
    {
        Player o = Opponent(u);
        if (o == null) return;
        int[] vs = Versus(u, o.User.UserID);
        PacketWriter pw = new PacketWriter(SC_OPPONENT_STATS);
        pw.WriteUInt32(o.User.LadderPoint);
        pw.WriteUInt32(vs[0]); pw.WriteUInt32(vs[1]); pw.WriteUInt32(vs[2]);
        pw.WriteUInt32(o.User.Chip);
        Send(u, pw);
    }
}
