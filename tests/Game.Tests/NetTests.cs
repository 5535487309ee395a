using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Xunit;

public class NetFramingTests
{
    [Fact]
    public void FramesSurviveSplitsJoinsAndNullStrings()
    {
        PacketWriter a = new PacketWriter(288);
        // Each value must read back as it was written, here −1 and −2.
        a.WriteUInt32(-1);
        a.WriteInt8(-2);
        a.WriteString(null);
        a.WriteString("ไทย");
        PacketWriter b = new PacketWriter(10);
        byte[] fa = a.ToFrame(), fb = b.ToFrame();
        // An empty frame is six bytes: length 2 as four little-endian bytes, then id 10 as two.
        Assert.Equal(new byte[] { 2, 0, 0, 0, 10, 0 }, fb);

        // a split frame: nothing until its last byte arrives
        List<byte> buffer = new List<byte>(fa[..5]);
        Assert.Null(PacketReader.ReadFrame(buffer));
        // Everything but the last byte is still not a whole frame.
        buffer.AddRange(fa[5..^1]);
        Assert.Null(PacketReader.ReadFrame(buffer));
        // the rest, with a whole second frame in the same read
        buffer.Add(fa[^1]);
        buffer.AddRange(fb);

        // ReadFrame removes each frame's bytes from the buffer, so the second frame is read next
        // and the buffer ends up empty.
        PacketReader pr = PacketReader.ReadFrame(buffer);
        Assert.Equal(288, pr.PacketId);
        Assert.Equal(-1, pr.ReadUInt32());
        Assert.Equal(-2, pr.ReadInt8());
        // A null string must come back as null, not as empty.
        Assert.Null(pr.ReadString());
        Assert.Equal("ไทย", pr.ReadString());
        pr.VerifyReadEnd();
        // Reading past the end of the packet throws.
        Assert.ThrowsAny<System.Exception>(() => pr.ReadUInt8());

        PacketReader pr2 = PacketReader.ReadFrame(buffer);
        Assert.Equal(10, pr2.PacketId);
        pr2.VerifyReadEnd();
        Assert.Empty(buffer);
        Assert.Null(PacketReader.ReadFrame(buffer));
    }
}

// The game's own client (ZENMEZOGame, Remote, Packet, GameNetwork) against the server stand-in on loopback,
// at the code's "local" entry 127.0.0.1.
[Collection("Engine")]
public class NetJobTests
{
    // frames until the condition holds (at most 10 s); the server answers on its own threads, so each frame gives it a moment
    static void Until(System.Func<bool> condition)
    {
        var clock = System.Diagnostics.Stopwatch.StartNew();
        bool done = condition();
        while (!done && clock.Elapsed.TotalSeconds < 10)
        {
            // Each round waits 5 ms and runs one frame. After 10 s the assertion fails.
            System.Threading.Thread.Sleep(5);
            UnityEngine.Player.RunFrames(1);
            done = condition();
        }
        Assert.True(done);
    }

    static ZenmezoServer Begin()
    {
        UnityEngine.Player.Reset();
        UnityEngine.PlayerPrefs.DeleteAll();
        UnityEngine.SceneManagement.SceneManager.sceneBuilder = null;
        ZenmezoTests.Wire(UnityEngine.Resources.Load<UnityEngine.GameObject>("ZENMEZO/Prefabs/CanvasNotifyMsg").AddComponent<MHOUINotifyMsg>());
        // Drops any connection left by an earlier test before the new server starts.
        GameNetwork.GetInstance().ClearRemote();
        // calls an earlier test left waiting find no method on a bare object, and are dropped
        foreach (string key in new[] { "ZENMEZOLobby", "ZENMEZOGame", "GameMove", "Anim", "ZENMEZOLobbyReverse" })
        {
            Pending.Call(key, new object());
        }
        ZENMEZOGame.GetInstance().ResetLoginData();   // as a logout leaves it
        ZENMEZOGame.GetInstance().ServerSelect = 0;
        ZenmezoServer server = new ZenmezoServer(0);
        server.Start();
        ZENMEZOGame.GetInstance().GetServerConfig(0).Port = server.Port;   // the local entry, on a free port
        return server;
    }

    static ZENMEZOGame Login(string id)
    {
        ZENMEZOGame game = ZENMEZOGame.GetInstance();
        game.Id = id;
        game.DoLogin("gt");
        // Waits for both the lobby scene and the user data; the scene alone may load first.
        Until(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "ZENMEZOLobby" && game.GetUser() != null);
        return game;
    }

    [Fact]
    public void GuestLoginReachesTheLobbyWithTheUsersData()
    {
        ZenmezoServer server = Begin();
        try
        {
            ZENMEZOGame game = Login("guest-net");
            Assert.True(GameNetwork.GetInstance().GetRemote<IRemote>().Connected());
            ZENMEZOUser.UserEntry data = game.GetUser().Data;
            Assert.Equal(new[] { "gt", "guest-net" }, new[] { data.LoginType, data.UserName });
            // The display name is "Guest" followed by the user's id.
            Assert.Equal("Guest" + data.UserID, data.DisplayName);
            Assert.Equal("guest-net", UnityEngine.PlayerPrefs.GetString("LoggedInUserName"));
            // both room lists wait for the lobby, which replays them as its Start does
            Until(() => Pending.HasKey("ZENMEZOLobby"));
            Pending.Call("ZENMEZOLobby", GameNetwork.GetInstance().GetRemote<IRemote>());
            Assert.NotNull(game.Rooms[0]);
            Assert.NotNull(game.Rooms[1]);

            // the next start of the login scene puts the player's picture on the play button
            UnityEngine.SceneManagement.SceneManager.LoadScene("ZENMEZOLogin");
            UnityEngine.Player.RunFrames(1);
            var login = ZenmezoTests.Wire(new UnityEngine.GameObject("CanvasMain", typeof(UnityEngine.RectTransform)).AddComponent<ZENMEZOSceneLogin>());
            foreach (string b in new[] { "_BtnPlay", "_BtnLogout" }) ZenmezoTests.Get<UnityEngine.UI.Button>(login, b).gameObject.AddComponent<UnityEngine.UI.Image>();
            ZenmezoTests.Get<UnityEngine.GameObject>(login, "_ButtonSocialRecord").AddComponent<UnityEngine.UI.Image>();
            UnityEngine.Player.RunFrames(1);
            // −1 is the default for an unset key, so 0 shows that the scene stored it.
            Assert.Equal(0, UnityEngine.PlayerPrefs.GetInt("LoginType", -1));
            // The play button no longer shows the default sprite.
            Assert.NotSame(ZenmezoTests.Get<UnityEngine.Sprite>(login, "_ImgAOSPlay"), ZenmezoTests.Get<UnityEngine.UI.Button>(login, "_BtnPlay").image.sprite);
        }
        finally
        {
            // Without this, the client would keep reconnecting to a server port the next test no
            // longer uses.
            GameNetwork.GetInstance().ClearRemote();
            server.Stop();
        }
    }

    [Fact]
    public void ADroppedConnectionIsNoticedAndTheClientReconnects()
    {
        ZenmezoServer server = Begin();
        try
        {
            ZENMEZOGame game = Login("drop-net");
            ZENMEZOUser user = game.GetUser();
            IRemote first = GameNetwork.GetInstance().GetRemote<IRemote>();
            Pending.Call("ZENMEZOLobby", first);
            ZENMEZORoom.RoomData_[] rooms = game.Rooms[0];

            // the server goes down and comes back on the same port, the client's socket is cut
            server.Stop();
            // The server restarts on the port the client already knows.
            server.Start();
            Until(() => !first.Connected());
            // A new remote object must appear; the old one is never reused.
            Until(() => GameNetwork.GetInstance().GetRemote<IRemote>() != null && GameNetwork.GetInstance().GetRemote<IRemote>() != first);
            // logged in again: the user's data and the room lists come anew
            Until(() => game.GetUser() != user && game.Rooms[0] != rooms);
            Assert.True(GameNetwork.GetInstance().GetRemote<IRemote>().Connected());
            // The new login must be the same account.
            Assert.Equal(user.Data.UserID, game.GetUser().Data.UserID);
        }
        finally
        {
            GameNetwork.GetInstance().ClearRemote();
            server.Stop();
        }
    }

    // a second player on a bare socket, sending the packets Packet.cs sends; it reads only what has arrived,
    // so the frames of the game's own client keep running while it waits
    class WireClient
    {
        readonly System.Net.Sockets.TcpClient _Tcp;
        readonly List<byte> _Buffer = new List<byte>();
        readonly List<PacketReader> _Received = new List<PacketReader>();

        public WireClient(int port, string id)
        {
            _Tcp = new System.Net.Sockets.TcpClient("127.0.0.1", port);
            PacketWriter pw = new PacketWriter(0);   // CS_LOGIN
            pw.WriteUInt8(1);
            foreach (string v in new[] { "gt", null, id, "token", id, "", "" }) pw.WriteString(v);
            pw.WriteUInt8(0);
            foreach (string v in new[] { "1.0", "", null, "device-" + id }) pw.WriteString(v);
            _Tcp.GetStream().Write(pw.ToFrame());
        }

        public void Send(int id, params int[] u8)
        {
            PacketWriter pw = new PacketWriter(id);
            foreach (int v in u8) pw.WriteUInt8(v);
            Send(pw);
        }

        public void Send(PacketWriter pw)
        {
            _Tcp.GetStream().Write(pw.ToFrame());
        }

        // CS_USER_JOIN_ROOM: a listed room, no password, any colour, accepting the spectator's fee or not
        public void Join(int slot, int accept)
        {
            PacketWriter pw = new PacketWriter(19);
            // On the wire a room slot is counted from 1, so slot 0 is sent as 1.
            pw.WriteUInt32(slot + 1);
            pw.WriteString("");
            foreach (int v in new[] { 0, accept, 0 }) pw.WriteUInt8(v);
            Send(pw);
        }

        // the first packet with this id received so far (and drops those before it), or null
        public PacketReader Take(int id)
        {
            byte[] chunk = new byte[8192];
            // Reads only bytes already arrived, so it never blocks the client's frames.
            while (_Tcp.Available > 0)
            {
                int n = _Tcp.GetStream().Read(chunk, 0, chunk.Length);
                for (int i = 0; i < n; i++) _Buffer.Add(chunk[i]);
            }
            // Every complete frame is parsed now; a partial frame stays in _Buffer for a later
            // call.
            for (PacketReader pr; (pr = PacketReader.ReadFrame(_Buffer)) != null; ) _Received.Add(pr);
            int at = _Received.FindIndex(pr => pr.PacketId == id);
            if (at < 0) return null;
            PacketReader found = _Received[at];
            // Packets received before the match are dropped along with it, so a later Take never
            // sees them.
            _Received.RemoveRange(0, at + 1);
            return found;
        }

        public void Close()
        {
            _Tcp.Close();
        }
    }

    [Fact]
    public void ASpectatorCountReachesTheRoomListWithoutTouchingTheRounds()
    {
        ZenmezoServer server = Begin();
        var players = new List<WireClient>();
        try
        {
            ZENMEZOGame game = Login("lobby-net");
            Pending.Call("ZENMEZOLobby", GameNetwork.GetInstance().GetRemote<IRemote>());
            foreach (string id in new[] { "owner-net", "guest-net", "watcher-net" }) players.Add(new WireClient(server.Port, id));

            PacketWriter create = new PacketWriter(20);   // CS_USER_CREATE_ROOM: any slot, first options, spectators open
            create.WriteInt32(0);
            foreach (int v in new[] { 1, 1, 1, 1, 1, 1, 1, 0 }) create.WriteUInt8(v);
            create.WriteString("");
            create.WriteUInt8(0);
            players[0].Send(create);
            int slot = -1;
            // The room's slot is its index in the client's list.
            Until(() => (slot = System.Array.FindIndex(game.Rooms[0], r => r != null)) >= 0);
            // The round count before anyone joins, compared after the spectator arrives.
            int rounds = game.Rooms[0][slot].round;
            players[1].Join(slot, 0);
            // The second player must be in before the spectator joins, so the spectator's entry is
            // the only change the list shows.
            Until(() => players[1].Take(18) != null);   // SC_USER_ENTER_ROOM: the room is full
            players[2].Join(slot, 1);

            Until(() => game.Rooms[0][slot].spect == 1);
            Assert.Equal(rounds, game.Rooms[0][slot].round);
        }
        finally
        {
            foreach (WireClient c in players) c.Close();
            GameNetwork.GetInstance().ClearRemote();
            server.Stop();
        }
    }

    [Fact]
    public void AServerThatCannotBeReachedEndsTheLoginWithADialog()
    {
        ZenmezoServer server = Begin();
        // Nothing listens on the configured port, so the connection attempt fails.
        server.Stop();
        ZenmezoTests.Wire(UnityEngine.Resources.Load<UnityEngine.GameObject>("ZENMEZO/Prefabs/CanvasDialog").AddComponent<MHOUIDialog>());
        UnityEngine.SceneManagement.SceneManager.LoadScene("ZENMEZOLogin");
        UnityEngine.Player.RunFrames(1);

        ZENMEZOGame.GetInstance().Id = "nobody-net";
        ZENMEZOGame.GetInstance().DoLogin("gt");
        UnityEngine.Player.RunFrames(2);
        // A failed connection leaves no remote.
        Assert.Null(GameNetwork.GetInstance().GetRemote<IRemote>());
        Assert.Equal("ไม่สามารถเชื่อมต่อกับเซิร์ฟเวอร์ได้", UnityEngine.GameObject.Find("CanvasDialog/_Text").GetComponent<UnityEngine.UI.Text>().text);
    }

    [Fact]
    public void AServerThatStopsAnsweringThePingsIsLeftForANewConnection()
    {
        // Begin resets the client state; its server is stopped at once so only the listener
        // answers.
        Begin().Stop();
        // a server that sets the keep-alive (a ping a second, unstable after one unanswered, gone after two), then falls silent
        var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        listener.Start();
        // The listener took a free port, and the local entry points the client at it.
        ZENMEZOGame.GetInstance().GetServerConfig(0).Port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
        try
        {
            ZENMEZOGame.GetInstance().Id = "silent-net";
            ZENMEZOGame.GetInstance().DoLogin("gt");
            System.Net.Sockets.TcpClient first = listener.AcceptTcpClient();
            PacketWriter config = new PacketWriter(9);   // SC_PING_CONFIG
            config.WriteUInt16(1);
            config.WriteUInt16(1);
            config.WriteInt16(2);
            first.GetStream().Write(config.ToFrame());
            IRemote remote = null;
            // Full signal strength means the config has arrived and no ping is overdue yet.
            Until(() => (remote = GameNetwork.GetInstance().GetRemote<IRemote>()) != null && GameNetwork.GetInstance().GetPing().GetSignalStrange() == 1f);

            // Two pings go unanswered, so the strength falls to 0 while no new connection has been
            // made yet.
            UnityEngine.Player.RunSeconds(2.5f);
            Assert.Equal(0f, GameNetwork.GetInstance().GetPing().GetSignalStrange());
            Assert.False(listener.Pending());
            var sent = new List<byte>();
            var ids = new List<int>();
            Until(() =>
            {
                byte[] chunk = new byte[4096];
                while (first.Available > 0) sent.AddRange(chunk.Take(first.GetStream().Read(chunk, 0, chunk.Length)));
                for (PacketReader frame; (frame = PacketReader.ReadFrame(sent)) != null; ) ids.Add(frame.PacketId);
                return ids.Count == 3;
            });
            Assert.Equal(new[] { 0, 1, 1 }, ids);   // CS_LOGIN, then two CS_PING_TIME
            // One more second brings the third ping, which starts the reconnect.
            UnityEngine.Player.RunSeconds(1f);
            // the third ping finds the line gone: the client connects again
            Until(() => listener.Pending() && GameNetwork.GetInstance().GetRemote<IRemote>() != remote);
            first.Close();
        }
        finally
        {
            GameNetwork.GetInstance().ClearRemote();
            listener.Stop();
        }
    }

    [Fact]
    public void TwoPlayersMeetInTheLadderPlayMovesEachWayChatAndTheResignEndsTheMatch()
    {
        WireClient rival = null;
        PacketReader pr = null;
        // the lobby and the game scene as ZenmezoTests builds them
        ZenmezoServer server = ZenmezoTests.LoginToLobby("host-net", srv =>
        {
            rival = new WireClient(srv.Port, "rival-net");
            rival.Send(22);   // CS_USER_START_MATCHING_LADDER: the rival waits in the ladder
        });
        try
        {
            ZENMEZOGame game = ZENMEZOGame.GetInstance();
            Until(() => rival.Take(240) != null);   // SC_LADDER_START_MATCHING
            ZenmezoTests.Popup<MHOUIMatching>("ZENMEZO/Prefabs/CanvasMatching");
            ZENMEZOSceneLobby lobby = UnityEngine.GameObject.Find("CanvasMain").GetComponent<ZENMEZOSceneLobby>();
            lobby.ButtonEnable = true;
            lobby.StartMatchingButton();
            Until(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "ZENMEZOGame"
                && UnityEngine.GameObject.Find("CanvasMain") != null && UnityEngine.GameObject.Find("CanvasMain").GetComponent<ZENMEZOSceneGame>() != null);
            ZENMEZOSceneGame sg = UnityEngine.GameObject.Find("CanvasMain").GetComponent<ZENMEZOSceneGame>();
            ZENMEZOBoardScript board = sg.Board.GetComponent<ZENMEZOBoardScript>();
            Until(() => board.GameStart);
            // Seats are 0 and 1.
            int rival_seat = 1 - game.Seat;

            // two moves each way: the client's through its board, the rival's relayed to the client's board
            var history = new List<checker.ZENMEZOMove>();
            for (int ply = 0; ply < 4; ply++)
            {
                int mover = game.Turn;
                // The position is rebuilt from the moves so far and its first legal move is
                // played, so both sides play the same line.
                checker.ZENMEZOMove move = checker.ZENMEZOBoard.LoadFromHistory(history, checker.ZENMEZOBoard.BLACK).GetAllMove()[0];
                if (game.IsMyTurn())
                {
                    UnityEngine.Player.RunSeconds(1.5f);
                    board.Click(1, move.Src);
                    board.Click(2, move.Dst);
                    Until(() => (pr = rival.Take(85)) != null);   // SC_GAME_MAK_MOVE
                    // The server sends squares counted from 1.
                    Assert.Equal(new[] { move.Src, move.Dst }, new[] { pr.ReadUInt8() - 1, pr.ReadUInt8() - 1 });
                }
                else
                {
                    Assert.Equal(rival_seat, game.Turn);
                    // Squares and seat are sent counted from 1.
                    rival.Send(80, move.Src + 1, move.Dst + 1, rival_seat + 1);   // CS_PLAYER_MOVE
                    // Waiting for the echo too keeps it out of the rival's queue. Otherwise the
                    // next Take(85) could return this stale echo.
                    Until(() => game.GetMoveHistory().Count == ply + 1 && rival.Take(85) != null);   // the server echoes the move to both
                    Assert.True(game.GetMoveHistory()[ply].Equals(move));
                }
                history.Add(move);
                // The next ply reads IsMyTurn only after the turn has passed.
                Until(() => game.Turn != mover);
            }
            // The client's board must match the board rebuilt from the same moves.
            Assert.Equal(checker.ZENMEZOBoard.LoadFromHistory(history, checker.ZENMEZOBoard.BLACK).ToString(), game.current_board.ToString());

            // the opponent's stats: the rival's ladder points (1000 for a new player), no game between them yet
            var stats = (UnityEngine.GameObject)typeof(ZENMEZOSceneGame).GetField("_OpponentStats", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(sg);
            foreach (string data in new[] { "P1Data", "P2Data" })
            {
                var row = new UnityEngine.GameObject(data, typeof(UnityEngine.RectTransform));
                row.transform.SetParent(stats.transform, false);
                new UnityEngine.GameObject("Image", typeof(UnityEngine.UI.Image)).transform.SetParent(row.transform, false);
                foreach (string f in new[] { "elo", "chip", "play", "win", "draw", "lose" })
                    new UnityEngine.GameObject(f, typeof(UnityEngine.UI.Text)).transform.SetParent(row.transform, false);
            }
            sg.RequestOppoStats();
            // The elo text stays "-" until the stats arrive.
            Until(() => stats.transform.Find("P1Data/elo").GetComponent<UnityEngine.UI.Text>().text != "-");
            Assert.Equal(new[] { "1000", "0", "0" }, new[] { "elo", "win", "play" }.Select(f => stats.transform.Find("P1Data/" + f).GetComponent<UnityEngine.UI.Text>().text));

            // chat: the emotions reach the other player
            sg.SendEmotion(1);
            Until(() => (pr = rival.Take(208)) != null);   // SC_SHOW_EMOTION
            // Seat counted from 1, then the emotion number.
            Assert.Equal(new[] { game.Seat + 1, 1 }, new[] { pr.ReadUInt8(), pr.ReadUInt8() });
            rival.Send(256, 2);   // CS_SHOW_EMOTION
            Until(() => sg.IsShowingEmotion(false));

            // the rival resigns the match: the client has won
            int win = game.GetUser().Data.GameWin;
            rival.Send(88);   // CS_REQUEST_GIVE_UP_MATCH
            // Ending the game and counting the win can come in separate frames, so both are
            // awaited.
            Until(() => game.IsGameEnding && game.GetUser().Data.GameWin == win + 1);

            // the end-round animation opens the match result: the second seat reads the head-to-head as its own win
            Assert.Equal(1, game.Seat);
            new UnityEngine.GameObject("Anim").AddComponent<ZENMEZOAnimEvent>().DoEndMatchEvent();
            var endGame = ((UnityEngine.Canvas)typeof(ZENMEZOSceneGame).GetField("_CanvasEndgame", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(sg)).GetComponent<MHOUIEndGame>();
            var oppoStats = (UnityEngine.UI.Text)typeof(MHOUIEndGame).GetField("_OppoStats", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(endGame);
            Assert.Equal("สถิติตัวต่อตัว : ชนะ 1 /เสมอ 0/แพ้ 0 : แข่ง 1 เกม", oppoStats.text);
        }
        finally
        {
            rival.Close();
            GameNetwork.GetInstance().ClearRemote();
            server.Stop();
        }
    }
}
