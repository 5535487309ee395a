// ZENMEZO server stand-in: the user's record (stats, chips, energy, inventory, quests, history) and the
// requests answered from it: user data, shop, inventory, quests, profile, history, ranking.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

public partial class ZenmezoServer
{
    class InvSlot
    {
        public int ItemID;
        public long Expire; // tick ms, 0 = never
        public int Quantity;
    }

    class QuestState
    {
        public int State;
        public bool Reward; // done and not claimed yet
    }

    class MatchRecord
    {
        public int GameId, Rounds, Time, TimeAdd, User1, User2;
        public string Name1, Name2, Start;
        public User[] Users = new User[2];
        public List<int> Results = new List<int>();
        public List<List<int[]>> Moves = new List<List<int[]>>();
    }

    class User
    {
        public int UserID;
        public string LoginType, UserName, DisplayName, FirstName, MiddleName, LastName, LineUrl, Platform;
        public int Chip = 5000, Gold = 5, Level = 1, Exp, Win, Draw, Lose, Leave, LadderPoint = 1000;
        public int ChangeNameCount, StarterAnswer = -1, Energy = 5, EnergyMax = 5;
        public long EnergyNext;
        public bool StarterQuest, SpectatorAllow = true;
        public List<InvSlot> Inv = new List<InvSlot>();
        public InvSlot[] Equ = { new InvSlot { ItemID = 1001 }, new InvSlot { ItemID = 1101 } };
        public Dictionary<int, QuestState> Quests = new Dictionary<int, QuestState>();
        public List<MatchRecord> History = new List<MatchRecord>();
        public Dictionary<int, int[]> Versus = new Dictionary<int, int[]>(); // opponent id -> win, draw, lose
        public Session Session;
        public Room Room;
        public int Seat = -1;
        public long MatchingSince = -1;
        public int MatchingBet; // 0 = ladder, else the sian bet
        public bool BotOffered, InSianLobby;
        public int ChallengeTo, ChallengeBet, BotIdx;
        public long SpectatorClosedUntil; // tick ms up to which closing to spectators is paid
        public bool SpectatorChipMode;
        public long LastInvite = long.MinValue, LastShare = long.MinValue;

        public int ExpMax { get { return Level * 100; } }
    }

    static readonly int[] SianBets = { 500, 1000, 5000, 10000, 50000 };
    static readonly int[] RoomTimes = { 3, 5, 10, 15, 30 };      // minutes
    static readonly int[] RoomTimeAdds = { 0, 3, 5, 10, 20 };    // seconds per move
    static readonly int[] RoomRounds = { 1, 2, 3, 5 };
    static readonly int[] RoomPoints = { 0, 100, 200, 500 };     // chips to the winner of a normal room
    const int ENERGY_REGEN_SECONDS = 1800;
    const int PAID_ACTION_CHIP = 250, RECORD_CHIP = 1500, RESET_STATS_GOLD = 40, CLOSE_SPECTATOR_GOLD = 10;

    User NewUser(int user_id, string login_type, string id, string first, string middle, string last, string line_url)
    {
        User u = new User
        {
            UserID = user_id, LoginType = login_type, UserName = id, FirstName = first, MiddleName = middle,
            LastName = last, LineUrl = line_url,
            DisplayName = string.IsNullOrEmpty(first) ? "Guest" + user_id : first,
        };
        u.Inv.Add(new InvSlot { ItemID = 401, Quantity = 1 });
        foreach (ZENMEZOQuestEntry q in ZENMEZOQuestsDB._DB)
        {
            if (q.PreviousQuest == 0) u.Quests[q.ID] = new QuestState();
        }
        return u;
    }

    static string LadderName(int point)
    {
        return point < 1100 ? "Bronze" : point < 1300 ? "Silver" : point < 1500 ? "Gold" : point < 1800 ? "Platinum" : "Master";
    }

    int SecondsLeft(InvSlot s)
    {
        return s.Expire == 0 ? 0 : (int)Math.Max(1, (s.Expire - Now) / 1000);
    }

    void WriteItem(PacketWriter pw, InvSlot s)
    {
        pw.WriteUInt32(s.ItemID);
        if (s.ItemID > 0) pw.WriteUInt32(SecondsLeft(s));
    }

    void DropExpired(User u)
    {
        u.Inv.RemoveAll(s => s.Expire != 0 && s.Expire <= Now);
        if (u.Equ[0].Expire != 0 && u.Equ[0].Expire <= Now) u.Equ[0] = new InvSlot { ItemID = 1001 };
        if (u.Equ[1].Expire != 0 && u.Equ[1].Expire <= Now) u.Equ[1] = new InvSlot { ItemID = 1101 };
    }

    void SendUserData(User u)
    {
        DropExpired(u);
        RegenEnergy(u);
        PacketWriter pw = new PacketWriter(SC_USER_DATA);
        WriteRecord(pw, u);
        pw.WriteUInt8(u.ChangeNameCount);
        pw.WriteUInt8(u.StarterAnswer + 1);
        pw.WriteUInt8(u.StarterQuest ? 1 : 0);
        pw.WriteUInt16(u.Energy);
        pw.WriteUInt16(u.LadderPoint);
        pw.WriteString(LadderName(u.LadderPoint));
        pw.WriteUInt16(u.Inv.Count);
        foreach (InvSlot s in u.Inv) { WriteItem(pw, s); pw.WriteUInt32(s.Quantity); }
        WriteItem(pw, u.Equ[0]);
        WriteItem(pw, u.Equ[1]);
        pw.WriteString(u.LineUrl);
        pw.WriteUInt16(u.Quests.Count);
        foreach (KeyValuePair<int, QuestState> q in u.Quests)
        {
            pw.WriteUInt16(q.Key);
            pw.WriteUInt16(q.Value.State);
            pw.WriteUInt8(q.Value.Reward ? 1 : 0);
        }
        pw.WriteUInt8(u.SpectatorAllow ? 1 : 0);
        Send(u, pw);
    }

    void RegenEnergy(User u)
    {
        if (u.Energy >= u.EnergyMax) { u.EnergyNext = 0; return; }
        if (u.EnergyNext == 0) u.EnergyNext = Now + ENERGY_REGEN_SECONDS * 1000L;
        while (u.Energy < u.EnergyMax && Now >= u.EnergyNext)
        {
            u.Energy++;
            u.EnergyNext += ENERGY_REGEN_SECONDS * 1000L;
        }
        if (u.Energy >= u.EnergyMax) u.EnergyNext = 0;
    }

    void SendEnergy(User u, int notify)
    {
        RegenEnergy(u);
        PacketWriter pw = new PacketWriter(SC_USER_UPDATE_ENERGY);
        pw.WriteUInt16(u.Energy);
        pw.WriteInt8(u.EnergyMax);
        pw.WriteInt16(u.EnergyNext == 0 ? 0 : (int)((u.EnergyNext - Now) / 1000));
        pw.WriteInt8(notify);
        Send(u, pw);
    }

    void SendChip(User u)
    {
        PacketWriter pw = new PacketWriter(SC_USER_UPDATE_CHIP);
        pw.WriteUInt32(u.Chip);
        Send(u, pw);
    }

    void SendGold(User u)
    {
        PacketWriter pw = new PacketWriter(SC_USER_UPDATE_GOLD);
        pw.WriteUInt32(u.Gold);
        Send(u, pw);
    }

    void SendUserInfo(User u)
    {
        PacketWriter pw = new PacketWriter(SC_USER_UPDATE_INFO);
        pw.WriteUInt32(u.Win); pw.WriteUInt32(u.Draw); pw.WriteUInt32(u.Lose); pw.WriteUInt32(u.Leave);
        Send(u, pw);
    }

    void SendLadder(User u)
    {
        PacketWriter pw = new PacketWriter(SC_USER_UPDATE_LADDER_POINT);
        pw.WriteString(LadderName(u.LadderPoint));
        pw.WriteUInt16(u.LadderPoint);
        pw.WriteString(LadderName(u.LadderPoint));
        Send(u, pw);
    }

    void AddExp(User u, int gained)
    {
        u.Exp += gained;
        bool level_up = false;
        while (u.Exp >= u.ExpMax) { u.Exp -= u.ExpMax; u.Level++; level_up = true; }
        if (level_up)
        {
            Send(u, W(SC_USER_UPDATE_LEVEL, u.Level));
            PacketWriter max = new PacketWriter(SC_USER_UPDATE_EXP_MAX);
            max.WriteUInt32(u.ExpMax);
            Send(u, max);
        }
        PacketWriter pw = new PacketWriter(SC_USER_UPDATE_EXP);
        pw.WriteUInt32(u.Exp);
        pw.WriteUInt8(gained);
        Send(u, pw);
    }

    bool PayChip(User u, int chip)
    {
        if (u.Chip < chip) { Send(u, W(SC_DIALOG_CODE, CODE_NO_CHIP)); return false; }
        u.Chip -= chip;
        SendChip(u);
        return true;
    }

    void ResetStats(User u)
    {
        if (u.Gold < RESET_STATS_GOLD) { Send(u, W(SC_DIALOG_CODE, CODE_NO_STAMP)); return; }
        u.Gold -= RESET_STATS_GOLD;
        SendGold(u);
        u.Win = u.Draw = u.Lose = u.Leave = 0;
        SendUserInfo(u);
    }

    // opening to spectators is free; closing asks how to pay (10 stamps for 30 days, or chips)
    void SpectatorConfig(User u)
    {
        if (u.SpectatorAllow && u.SpectatorClosedUntil <= Now && !u.SpectatorChipMode)
        {
            Send(u, W(SC_USER_SPECTATOR_ASK));
            return;
        }
        u.SpectatorAllow = !u.SpectatorAllow;
        Send(u, W(SC_USER_SPECTATOR_ALLOW));
    }

    void SpectatorConfirm(User u, int mode)
    {
        if (!u.SpectatorAllow) return;
        if (mode == 1)
        {
            if (u.Gold < CLOSE_SPECTATOR_GOLD) { Send(u, W(SC_DIALOG_CODE, CODE_NO_STAMP)); return; }
            u.Gold -= CLOSE_SPECTATOR_GOLD;
            SendGold(u);
            u.SpectatorClosedUntil = Now + 30 * 86400000L;
        }
        else
        {
            u.SpectatorChipMode = true;
        }
        u.SpectatorAllow = false;
        Send(u, W(SC_USER_SPECTATOR_ALLOW));
    }

    void ChangeName(User u, string name)
    {
        if (string.IsNullOrEmpty(name)) return;
        u.DisplayName = name;
        u.ChangeNameCount++;
        PacketWriter pw = new PacketWriter(SC_USER_UPDATE_DISPLAY_NAME);
        pw.WriteString(name);
        Send(u, pw);
        Progress(u, 58);
    }

    // ---- shop and inventory ----

    class Product
    {
        public int ItemID, Quantity, Gold, Chip, Rent;
    }

    static int NumberIn(string text)
    {
        Match m = Regex.Match(text ?? string.Empty, "[0-9][0-9,]*");
        return m.Success ? int.Parse(m.Value.Replace(",", "")) : 0;
    }

    // tabs as MHOUIShop/MHOUIChat/MHOUIInventoryChild read them: 0 chip packs, 1 energy, 2 mak themes,
    // 3 emotion packs, 4 table themes; built from the game's item table
    static List<Product>[] _Shop;

    static List<Product>[] Shop()
    {
        if (_Shop != null) return _Shop;
        List<Product>[] tabs = new List<Product>[5];
        for (int i = 0; i < 5; i++) tabs[i] = new List<Product>();
        foreach (ZENMEZOItemEntry e in ZENMEZOItemsDB.db)
        {
            int qty = NumberIn(e.Name);
            if (e.Type == 1 && e.SubType == 3 && e.Icon.StartsWith("energy_ball"))
                tabs[1].Add(new Product { ItemID = e.ID, Quantity = qty, Chip = qty * 300 });
            else if (e.Type == 1 && e.SubType == 3)
                tabs[0].Add(new Product { ItemID = e.ID, Quantity = qty, Gold = Math.Max(1, qty / 1000) });
            else if (e.Type == 2 && e.Slot == 1 && e.ID != 1001)
                tabs[2].Add(new Product { ItemID = e.ID, Quantity = 1, Chip = 3000, Rent = 7 });
            else if (e.Type == 4)
                tabs[3].Add(new Product { ItemID = e.ID, Quantity = 1, Gold = 2 });
            else if (e.Type == 2 && e.Slot == 2 && e.ID != 1101)
                tabs[4].Add(new Product { ItemID = e.ID, Quantity = 1, Chip = 3000, Rent = 7 });
        }
        return _Shop = tabs;
    }

    void SendShopData(User u)
    {
        PacketWriter pw = new PacketWriter(SC_SHOP_DATA);
        List<Product>[] tabs = Shop();
        pw.WriteUInt8(tabs.Length);
        foreach (List<Product> tab in tabs)
        {
            pw.WriteUInt8(tab.Count);
            foreach (Product p in tab)
            {
                pw.WriteUInt16(p.ItemID);
                pw.WriteUInt32(p.Quantity);
                pw.WriteUInt32(p.Gold);
                pw.WriteUInt32(p.Chip);
                pw.WriteUInt32(0);
                pw.WriteUInt8(0); pw.WriteUInt8(0); pw.WriteUInt8(0);
                pw.WriteUInt16(0);
                pw.WriteUInt8(0);
                pw.WriteUInt8(0);
                pw.WriteUInt8(p.Rent > 0 ? 1 : 0);
                if (p.Rent > 0) pw.WriteUInt8(p.Rent);
            }
        }
        pw.WriteString(string.Empty);
        Send(u, pw);
    }

    void SendCreateRoomData(User u)
    {
        // the lists in the order Remote.DoCreateRoomData reads them: time, time add, round, point, bet, chip charge
        PacketWriter pw = new PacketWriter(SC_CREATEROOM_DATA);
        pw.WriteUInt8(RoomTimes.Length); foreach (int v in RoomTimes) pw.WriteUInt8(v);
        pw.WriteUInt8(RoomTimeAdds.Length); foreach (int v in RoomTimeAdds) pw.WriteUInt8(v);
        pw.WriteUInt8(RoomRounds.Length); foreach (int v in RoomRounds) pw.WriteUInt8(v);
        pw.WriteUInt8(RoomPoints.Length); foreach (int v in RoomPoints) pw.WriteUInt16(v);
        pw.WriteUInt8(SianBets.Length); foreach (int v in SianBets) pw.WriteUInt32(v);
        pw.WriteUInt8(RoomRounds.Length); foreach (int v in RoomRounds) pw.WriteUInt16(v * 200);
        Send(u, pw);
    }

    void SendInvSlot(User u, int slot, InvSlot s)
    {
        PacketWriter pw = new PacketWriter(SC_INVENTORY_UPDATE);
        pw.WriteUInt16(slot + 1);
        WriteItem(pw, s);
        pw.WriteUInt32(s.Quantity);
        Send(u, pw);
    }

    void AddItem(User u, int item_id, int quantity, int rent_days, long expire = 0)
    {
        int slot = u.Inv.FindIndex(s => s.ItemID == item_id);
        if (slot < 0)
        {
            u.Inv.Add(new InvSlot { ItemID = item_id });
            slot = u.Inv.Count - 1;
        }
        InvSlot inv = u.Inv[slot];
        inv.Quantity += quantity;
        if (rent_days > 0) inv.Expire = Math.Max(inv.Expire, Now) + rent_days * 86400000L;
        if (expire != 0) inv.Expire = expire;
        SendInvSlot(u, slot, inv);
    }

    void BuyItem(User u, int tab, int index)
    {
        List<Product>[] tabs = Shop();
        if (tab < 0 || tab >= tabs.Length || index < 0 || index >= tabs[tab].Count) return;
        Product p = tabs[tab][index];
        if (u.Gold < p.Gold) { Send(u, W(SC_DIALOG_CODE, CODE_NO_STAMP)); return; }
        if (u.Chip < p.Chip) { Send(u, W(SC_DIALOG_CODE, CODE_NO_CHIP)); return; }
        if (p.Gold > 0) { u.Gold -= p.Gold; SendGold(u); Progress(u, 55); }
        if (p.Chip > 0) { u.Chip -= p.Chip; SendChip(u); Progress(u, 54); }
        if (tab == 0) { u.Chip += p.Quantity; SendChip(u); }
        else if (tab == 1) { u.Energy += p.Quantity; SendEnergy(u, 0); }
        else
        {
            AddItem(u, p.ItemID, p.Quantity, p.Rent);
            if (tab == 3) Progress(u, 59);
        }
    }

    void ItemUse(User u, int slot)
    {
        DropExpired(u);
        if (slot < 0 || slot >= u.Inv.Count) return;
        InvSlot inv = u.Inv[slot];
        ZENMEZOItemEntry e = ZENMEZOItemsDB.db.FirstOrDefault(x => x.ID == inv.ItemID);
        if (e == null || e.Type != 2) return;
        // a theme: put it on, the one it replaces goes back into the inventory slot
        int es = e.Slot - 1;
        InvSlot old = u.Equ[es];
        u.Equ[es] = new InvSlot { ItemID = inv.ItemID, Expire = inv.Expire };
        if (--inv.Quantity <= 0) u.Inv.RemoveAt(slot);
        SendInvSlot(u, slot, inv);
        if (old.ItemID != 1001 && old.ItemID != 1101) AddItem(u, old.ItemID, 1, 0, old.Expire);
        PacketWriter pw = new PacketWriter(SC_EQUIPMENT_UPDATE);
        pw.WriteUInt32(u.UserID);
        pw.WriteUInt8(es + 1);
        WriteItem(pw, u.Equ[es]);
        if (u.Room != null) SendToRoom(u.Room, pw, null); else Send(u, pw);
        Progress(u, es == 0 ? 56 : 57);
    }

    void SendFreeEnergyTime(User u)
    {
        PacketWriter pw = new PacketWriter(SC_USER_FREE_ENERGY_TIME);
        pw.WriteUInt16(Cooldown(u.LastShare));
        pw.WriteUInt16(Cooldown(u.LastInvite));
        Send(u, pw);
    }

    int Cooldown(long last)
    {
        return last == long.MinValue ? 0 : (int)Math.Max(0, (last + 86400000L - Now) / 1000);
    }

    void FBInvite(User u)
    {
        if (Cooldown(u.LastInvite) == 0)
        {
            u.LastInvite = Now;
            u.Energy++;
            SendEnergy(u, 0);
            Progress(u, 63);
        }
        PacketWriter pw = new PacketWriter(SC_FB_INVITE_NOTIFY);
        pw.WriteUInt16(Cooldown(u.LastInvite));
        Send(u, pw);
    }

    void FBShareToken(User u)
    {
        int reward = Cooldown(u.LastShare) == 0 ? 1 : 0;
        if (reward > 0)
        {
            u.LastShare = Now;
            u.Energy += reward;
            SendEnergy(u, 0);
            Progress(u, 62);
        }
        PacketWriter pw = new PacketWriter(SC_FB_SHARE_TOKEN);
        pw.WriteString(Guid.NewGuid().ToString("N"));
        pw.WriteUInt16(reward);
        Send(u, pw);
    }

    // ---- quests ----

    static List<int> Chain(int first)
    {
        List<int> ids = new List<int>();
        for (ZENMEZOQuestEntry q = ZENMEZOQuestsDB._DB.FirstOrDefault(x => x.ID == first); q != null && !ids.Contains(q.ID);
             q = ZENMEZOQuestsDB._DB.FirstOrDefault(x => x.ID == q.NextQuest))
        {
            ids.Add(q.ID);
        }
        return ids;
    }

    static int Condition(int quest_id)
    {
        ZENMEZOQuestEntry q = ZENMEZOQuestsDB._DB.FirstOrDefault(x => x.ID == quest_id);
        return q == null ? int.MaxValue : q.Cond;
    }

    void SendQuest(User u, int id, QuestState q)
    {
        PacketWriter pw = new PacketWriter(SC_QUEST_UPDATE);
        pw.WriteUInt16(id);
        pw.WriteUInt16(q.State);
        pw.WriteUInt8(q.Reward ? 1 : 0);
        Send(u, pw);
    }

    // adds one to the open quest of each chain that starts with one of the ids
    void Progress(User u, params int[] firsts)
    {
        if (u == null) return;
        foreach (int first in firsts)
        {
            foreach (int id in Chain(first))
            {
                QuestState q;
                if (!u.Quests.TryGetValue(id, out q)) continue;
                if (q.State < Condition(id))
                {
                    q.State++;
                    q.Reward = q.State >= Condition(id);
                    SendQuest(u, id, q);
                }
                break;
            }
        }
    }

    void ClaimQuest(User u, int id)
    {
        QuestState q;
        if (!u.Quests.TryGetValue(id, out q) || !q.Reward) return;
        ZENMEZOQuestEntry e = ZENMEZOQuestsDB._DB.First(x => x.ID == id);
        // the reward as its text names it: stamps, silver coins, or an item for some days
        string desc = e.RewardDesc ?? string.Empty;
        if (e.RewardIcon == "icon_stamp") { u.Gold += Math.Max(1, NumberIn(desc)); SendGold(u); }
        else if (e.RewardIcon == "icon_coin") { u.Chip += NumberIn(desc); SendChip(u); }
        else
        {
            ZENMEZOItemEntry item = ZENMEZOItemsDB.db.Where(x => x.ID > 0 && x.Name != null && desc.StartsWith(x.Name))
                .OrderByDescending(x => x.Name.Length).FirstOrDefault();
            if (item != null) AddItem(u, item.ID, 1, NumberIn(desc));
        }
        u.Quests.Remove(id);
        SendQuest(u, id, new QuestState());
        if (e.NextQuest > 0)
        {
            QuestState next = new QuestState { State = q.State };
            next.Reward = next.State >= Condition(e.NextQuest);
            u.Quests[e.NextQuest] = next;
            SendQuest(u, e.NextQuest, next);
        }
    }

    // ---- profile, history, ranking ----

    void WriteMatchInfo(PacketWriter pw, MatchRecord m)
    {
        pw.WriteUInt32(m.GameId);
        pw.WriteUInt8(m.Rounds);
        pw.WriteUInt32(m.Time);
        pw.WriteUInt32(m.TimeAdd);
        pw.WriteUInt32(m.User1);
        pw.WriteUInt32(m.User2);
        pw.WriteString(m.Name1);
        pw.WriteString(m.Name2);
        pw.WriteString(m.Start);
    }

    void WriteHistory(PacketWriter pw, List<MatchRecord> list)
    {
        pw.WriteUInt16(list.Count);
        foreach (MatchRecord m in list)
        {
            WriteMatchInfo(pw, m);
            pw.WriteUInt8(m.Results.Count);
            for (int i = 0; i < m.Results.Count; i++)
            {
                pw.WriteUInt8(i + 1);
                pw.WriteUInt32(m.Results[i]);
            }
        }
    }

    const int HISTORY_PAGE = 10;

    // newest first; the first page is free, the rest costs as the profile says
    void SendHistory(User u, int loadmore)
    {
        if (loadmore == 1 && !PayChip(u, RECORD_CHIP)) return;
        List<MatchRecord> list = Enumerable.Reverse(u.History).Take(loadmore == 1 ? u.History.Count : HISTORY_PAGE).ToList();
        PacketWriter pw = new PacketWriter(SC_USER_HISTORY_INFO);
        WriteHistory(pw, list);
        Send(u, pw);
    }

    int[] Versus(User u, int other_id)
    {
        int[] v;
        if (!u.Versus.TryGetValue(other_id, out v)) u.Versus[other_id] = v = new int[3];
        return v;
    }

    void SendPlayerInfo(User to, User u)
    {
        if (u == null) return;
        if (u != to) Progress(to, 52);
        PacketWriter pw = new PacketWriter(SC_PLAYER_INFO);
        WriteRecord(pw, u);
        pw.WriteUInt16(u.Energy);
        pw.WriteUInt8(u.EnergyMax);
        pw.WriteUInt16(u.EnergyNext == 0 ? 0 : (int)((u.EnergyNext - Now) / 1000));
        pw.WriteUInt16(u.LadderPoint);
        pw.WriteUInt8(u.BotIdx);
        WriteHistory(pw, Enumerable.Reverse(u.History).Take(HISTORY_PAGE).ToList());
        pw.WriteString(LadderName(u.LadderPoint));
        int[] v = Versus(to, u.UserID);
        pw.WriteUInt32(v[0]); pw.WriteUInt32(v[1]); pw.WriteUInt32(v[2]);
        pw.WriteUInt32(u.LadderPoint);
        pw.WriteUInt32(u.Chip);
        pw.WriteString(u.LineUrl);
        Send(to, pw);
    }

    // the head that the user data and the player info share
    void WriteRecord(PacketWriter pw, User u)
    {
        pw.WriteString(u.LoginType);
        pw.WriteUInt32(u.UserID);
        pw.WriteString(u.UserName);
        pw.WriteString(u.DisplayName);
        pw.WriteString(u.FirstName);
        pw.WriteString(u.MiddleName);
        pw.WriteString(u.LastName);
        pw.WriteUInt32(u.Chip);
        pw.WriteUInt32(u.Gold);
        pw.WriteUInt8(u.Level);
        pw.WriteUInt32(u.Exp);
        pw.WriteUInt32(u.ExpMax);
        pw.WriteUInt32(u.Win);
        pw.WriteUInt32(u.Draw);
        pw.WriteUInt32(u.Lose);
        pw.WriteUInt32(u.Leave);
        pw.WriteString(LadderName(u.LadderPoint));
    }

    void WriteObject(PacketWriter pw, User u)
    {
        WriteNames(pw, u);
        pw.WriteString(u.LineUrl);
    }

    // the names a player shows by, as the room seats and the object lists both begin
    void WriteNames(PacketWriter pw, User u)
    {
        pw.WriteString(u.LoginType);
        pw.WriteUInt32(u.UserID);
        pw.WriteString(u.UserName);
        pw.WriteString(u.DisplayName);
        pw.WriteString(u.FirstName);
        pw.WriteString(u.LastName);
        pw.WriteString(LadderName(u.LadderPoint));
    }

    // type 0/1: monthly/lifetime ladder; 2/3: top chips (no months kept, so both read the same record)
    void SendRanking(User u, int type)
    {
        List<User> top = (type < 2 ? _Users.Values.OrderByDescending(x => x.LadderPoint)
                                   : _Users.Values.OrderByDescending(x => x.Chip)).Take(50).ToList();
        PacketWriter pw = new PacketWriter(SC_LOBBY_RANKING_INFO);
        pw.WriteUInt16(top.Count);
        foreach (User x in top)
        {
            pw.WriteString(x.LoginType);
            pw.WriteUInt32(x.UserID);
            pw.WriteString(x.UserName);
            pw.WriteString(x.DisplayName);
            pw.WriteString(x.FirstName);
            pw.WriteString(x.LastName);
            pw.WriteString(LadderName(x.LadderPoint));
            pw.WriteUInt32(type < 2 ? x.LadderPoint : x.Chip);
            pw.WriteUInt8(x.Session != null ? 1 : 0);
            pw.WriteString(x.LineUrl);
        }
        pw.WriteString(string.Empty);
        pw.WriteUInt16(0);
        Send(u, pw);
    }

    void RankingStatus(User u, PacketReader pr)
    {
        int n = pr.ReadUInt8();
        PacketWriter pw = new PacketWriter(SC_LOBBY_RANKING_STATUS);
        pw.WriteUInt8(n);
        for (int i = 0; i < n; i++)
        {
            User x = FindUser(pr.ReadUInt32());
            pw.WriteUInt8(x != null && x.Session != null ? 1 : 0);
        }
        pr.VerifyReadEnd();
        Send(u, pw);
    }

    void SendMatchData(User u, int game_id, int round)
    {
        MatchRecord m = u.History.FirstOrDefault(x => x.GameId == game_id);
        if (m == null || round < 1 || round > m.Moves.Count || !PayChip(u, RECORD_CHIP)) return;
        Progress(u, 53);
        PacketWriter pw = new PacketWriter(SC_MATCH_DATA);
        WriteMatchInfo(pw, m);
        pw.WriteUInt8(round);
        List<int[]> moves = m.Moves[round - 1];
        pw.WriteUInt8(moves.Count);
        foreach (int[] mv in moves) { pw.WriteUInt8(mv[0] + 1); pw.WriteUInt8(mv[1] + 1); }
        int winner = m.Results[round - 1] & 3;
        pw.WriteUInt32(winner == 0 ? 0 : (winner == 1 ? m.User1 : m.User2));
        pw.WriteUInt8(2);
        WriteObject(pw, m.Users[0]);
        WriteObject(pw, m.Users[1]);
        pw.WriteUInt8(round);
        Send(u, pw);
    }
}
