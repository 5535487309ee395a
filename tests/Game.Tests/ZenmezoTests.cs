using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using checker;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[Collection("Engine")]
public class ZenmezoTests
{
    static void Set(object target, string field, object value)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (f != null) { f.SetValue(target, value); return; }
        }
        throw new ArgumentException(field);
    }

    internal static T Get<T>(object target, string field)
    {
        return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
    }

    // a prefab as an asset: Resources hands back the same inactive-in-scene template for a path
    static GameObject Prefab(string path)
    {
        return Resources.Load<GameObject>(path);
    }

    static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        var go = new GameObject(name, components);
        go.transform.SetParent(parent.transform, false);
        return go;
    }


    // what a scene or prefab would have filled: every empty serialized reference gets a child object carrying it
    internal static T Wire<T>(T component) where T : Component
    {
        for (Type t = component.GetType(); t.Assembly != typeof(GameObject).Assembly; t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                if (f.GetValue(component) as UnityEngine.Object != null) continue;
                if (f.FieldType == typeof(GameObject))
                    f.SetValue(component, Child(component.gameObject, f.Name, typeof(RectTransform)));
                else if (typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract)
                    f.SetValue(component, Child(component.gameObject, f.Name, typeof(RectTransform)).AddComponent(f.FieldType));
                else if (f.FieldType == typeof(Sprite))
                    f.SetValue(component, Resources.Load<Sprite>("test/" + f.Name));
                else if (f.FieldType.IsArray && f.GetValue(component) == null)
                {
                    Type e = f.FieldType.GetElementType();
                    Array a = Array.CreateInstance(e, 4);
                    for (int i = 0; i < 4; i++)
                    {
                        if (e == typeof(Sprite)) a.SetValue(Resources.Load<Sprite>("test/" + f.Name + i), i);
                        else if (e == typeof(GameObject)) a.SetValue(Child(component.gameObject, f.Name + i, typeof(RectTransform)), i);
                        else if (typeof(Component).IsAssignableFrom(e) && !e.IsAbstract) a.SetValue(Child(component.gameObject, f.Name + i, typeof(RectTransform)).AddComponent(e), i);
                    }
                    f.SetValue(component, a);
                }
            }
        }
        return component;
    }

    static GameObject Path(GameObject root, string path, params Type[] components)
    {
        GameObject at = root;
        foreach (string name in path.Split('/'))
        {
            Transform next = at.transform.Find(name);
            at = next != null ? next.gameObject : Child(at, name, typeof(RectTransform));
        }
        foreach (Type c in components) if (!at.GetComponents<Component>().Any(x => x.GetType() == c)) at.AddComponent(c);
        return at;
    }

    static void RunUntil(Func<bool> done, double seconds = 20)
    {
        var sw = Stopwatch.StartNew();
        while (!done())
        {
            Assert.True(sw.Elapsed.TotalSeconds < seconds, "timed out");
            Player.RunFrames(1);
        }
    }

    static void Fresh(string scene)
    {
        Player.Reset();
        PlayerPrefs.DeleteAll();
        SceneManager.sceneBuilder = null;
        SceneManager.LoadScene(scene);
        Player.RunFrames(1);
        ZENMEZOBoard.NewMappingSlot();
        Popup<MHOUINotifyMsg>("ZENMEZO/Prefabs/CanvasNotifyMsg");
        Popup<MHOUIDialog>("ZENMEZO/Prefabs/CanvasDialog");
        Popup<MHOUIGameDialog>("ZENMEZO/Prefabs/CanvasGameDialog");
        Popup<MHOUISianDialog>("ZENMEZO/Prefabs/CanvasSianDialog");
    }

    internal static T Popup<T>(string path) where T : Component
    {
        GameObject prefab = Prefab(path);
        T c = prefab.GetComponent<T>();
        return c != null ? c : Wire(prefab.AddComponent<T>());
    }

    // the tile and piece prefabs the board lays out, and the animations it plays
    static GameObject BoardPrefabs()
    {
        GameObject tile = Prefab("test/tile");
        if (tile.GetComponent<ZENMEZOTileScript>() == null)
        {
            tile.AddComponent<Image>();
            tile.AddComponent<Button>();
            tile.AddComponent<ZENMEZOShowNumber>();
            ZENMEZOTileScript ts = tile.AddComponent<ZENMEZOTileScript>();
            ts._SelectFilter = Child(tile, "SelectFilter", typeof(Image));
            Child(tile, "Number", typeof(Text));
            GameObject mak = Prefab("test/mak");
            mak.AddComponent<Image>();
            ZENMEZOMakScript ms = mak.AddComponent<ZENMEZOMakScript>();
            ms._Anim = mak.AddComponent<Animator>();
            ms._Pic = Child(mak, "Pic", typeof(Image), typeof(Animator)).GetComponent<Image>();
            ms._King = Child(mak, "King", typeof(Image)).GetComponent<Image>();
            GameObject step = Prefab("ZENMEZO/Prefabs/StepAnimation");
            step.AddComponent<Image>();
            step.AddComponent<Animator>();
            GameObject fade = Prefab("ZENMEZO/Prefabs/FadeAnimation");
            fade.AddComponent<Image>();
            fade.AddComponent<Animator>();
            Child(fade, "Image", typeof(Image));
        }
        return tile;
    }

    // CanvasMain(ZENMEZOSceneGame)/Shake/Screen1/{Board, Mak}, the game scene's script left off
    static ZENMEZOSceneGame BuildGameScene(out ZENMEZOBoardScript board)
    {
        var main = new GameObject("CanvasMain", typeof(RectTransform));
        ZENMEZOSceneGame scene = main.AddComponent<ZENMEZOSceneGame>();
        scene.enabled = false;
        BoardInto(main, scene);
        board = Get<GameObject>(scene, "_Board").GetComponent<ZENMEZOBoardScript>();
        Set(scene, "_BtnFullTableSwitch", Child(main, "BtnFullTable", typeof(Button)).GetComponent<Button>());
        return scene;
    }

    static void BoardInto(GameObject main, ZENMEZOSceneGame scene)
    {
        GameObject screen = Child(Child(main, "Shake", typeof(RectTransform)), "Screen1", typeof(RectTransform));
        GameObject boardObj = Child(screen, "Board", typeof(GridLayoutGroup));
        GameObject makParent = Child(screen, "Mak", typeof(RectTransform));
        ZENMEZOBoardScript board = boardObj.AddComponent<ZENMEZOBoardScript>();
        boardObj.AddComponent<ZENMEZOGameAI>();
        board._BlackTile = BoardPrefabs();
        board._WhiteTile = BoardPrefabs();
        board._MakTile = Prefab("test/mak");
        board._MakParent = makParent;
        board.SetPixel(80);
        Set(scene, "_Board", boardObj);
        Set(scene, "_Mak", makParent);
    }

    // the ZENMEZOGame scene: CanvasMain with the game script, the board, the two player panels and the popups it opens
    static void BuildGame()
    {
        var main = new GameObject("CanvasMain", typeof(RectTransform));
        main.SetActive(false);
        ZENMEZOSceneGame scene = main.AddComponent<ZENMEZOSceneGame>();
        BoardInto(main, scene);
        GameObject players = Child(main, "Players", typeof(RectTransform));
        foreach (string side in new[] { "_Self", "_Opponent" })
        {
            GameObject panel = Child(players, side, typeof(RectTransform));
            ZENMEZOPlayerLayout layout = Wire(panel.AddComponent<ZENMEZOPlayerLayout>());
            Text clock = Get<Text>(layout, "_DisplayTime");
            clock.gameObject.AddComponent<Animator>();
            ZENMEZOTimer timer = clock.gameObject.AddComponent<ZENMEZOTimer>();
            Set(timer, "_Time", clock);
            Set(timer, "_Self", side == "_Self");
            Wire(timer);
            Wire(Get<GameObject>(layout, "_EffectTimeAdd").AddComponent<MHOUITimeAddEffect>());
            Wire(Get<GameObject>(layout, "_EffectStackCombo").AddComponent<MHOUIStackComboAddEffect>());
            Wire(Get<GameObject>(layout, "_EffectExp").AddComponent<MHOUIExpEffect>());
            Path(Get<GameObject>(layout, "_EffectBubble"), "Emotion", typeof(Image));
            Path(panel, "Board/Time");
            Set(scene, side, panel);
        }
        Set(scene, "_EventSystem", new GameObject("EventSystem").AddComponent<EventSystem>());
        Wire(scene);
        Get<Button>(scene, "_BtnFullTableSwitch").gameObject.AddComponent<Image>();
        Get<GameObject>(scene, "_BtnOpponentStats").AddComponent<Button>();
        Get<Button>(scene, "_BtnCapture").gameObject.AddComponent<ZENMEZOCaptureScreen>();
        Wire(Get<Canvas>(scene, "_CanvasEndRound").gameObject.AddComponent<MHOUIEndRound>());
        Wire(Get<Canvas>(scene, "_CanvasEndgame").gameObject.AddComponent<MHOUIEndGame>());
        GameObject waitPrefab = Prefab("ZENMEZO/Prefabs/CanvasWaitStart");
        MHOUIWaitStart wait = waitPrefab.AddComponent<MHOUIWaitStart>();
        Set(wait, "_TxtCountDown", Child(Child(waitPrefab, "CountDown", typeof(RectTransform)), "_TxtCountDown", typeof(Text)).GetComponent<Text>());
        Wire(wait);
        foreach (string b in new[] { "_ButtonStart", "_ButtonReady" }) Get<GameObject>(wait, b).AddComponent<Button>();
        main.SetActive(true);
    }

    [Fact]
    public void TheOnDeviceBotAnswersEveryMoveLegallyToTheEndOfTheGame()
    {
        Fresh("ZENMEZOGame");
        ZENMEZOGame game = ZENMEZOGame.GetInstance();
        game.P1 = new ZENMEZOGamePlayer.GamePlayerData { UserID = 1, DisplayName = "me", Color = ZENMEZOBoard.BLACK, MakThemeID = 1001, TableThemeID = 1101, CurTime = 300 };
        game.P2 = new ZENMEZOGamePlayer.GamePlayerData { UserID = 0, DisplayName = "bot", Color = ZENMEZOBoard.WHITE, Bot = true, BotIdx = 1,
            BotTime = 1, BotDepth = 3, BotEasyMode = true, MakThemeID = 1001, TableThemeID = 1101, CurTime = 300 };
        game.Seat = 0;
        game.StartGameBoard(new List<ZENMEZOMove>(), ZENMEZOBoard.BLACK, 1);
        ZENMEZOSceneGame scene = BuildGameScene(out ZENMEZOBoardScript board);
        board.Init(new GameObject("EventSystem").AddComponent<EventSystem>());
        Player.RunSeconds(1f);
        Assert.True(board.GameStart);
        Assert.Equal(16, board.GetListMak().Count);

        var rand = new System.Random(7);
        int plies = 0, botPlies = 0;
        var clock = Stopwatch.StartNew();
        ZENMEZOBoard before = game.current_board;
        while (!board.GetEndGame() && plies < 150)
        {
            Assert.True(clock.Elapsed.TotalSeconds < 60, "the game stalled after " + plies + " plies");
            int toMove = game.GetSeatFromColor(game.current_board.GetColor());
            if (toMove != game.Turn)
            {
                // the server: the move is complete, the turn passes
                ZENMEZOBoard after = game.current_board;
                Assert.Contains(before.GetAllMove(), m => m.BoardObj.Equals(after));
                if (game.Turn == 1) botPlies++;
                before = after;
                plies++;
                Player.RunSeconds(1.5f);
                game.Turn = toMove;
                scene.DoGameTurn();
            }
            else if (game.Turn == 0)
            {
                // the player: a piece, then its destination, one jump at a time
                int last = game.GetLastMoveStep();
                ZENMEZOMove move = last != 0 ? game.current_board.GetJump(last, true)[0]
                    : game.current_board.GetAllMove()[rand.Next(game.current_board.GetAllMove().Count)];
                int dst = move.Middle != null ? move.Middle[0] : move.Dst;
                board.Click(1, move.Src);
                board.Click(2, dst);
                Player.RunSeconds(1.5f);
            }
            else
            {
                RunUntil(() => game.current_board != before || board.GetEndGame());
                Player.RunSeconds(1.5f);
            }
        }
        Assert.True(board.GetEndGame(), "the game did not end in " + plies + " plies");
        Assert.True(botPlies > 3);
        // the pieces shown are the pieces on the board
        int pieces = Enumerable.Range(0, 64).Count(i => ZENMEZOHelper.BoardToMakType(game.current_board.GetTile(i)) != -1);
        Assert.Equal(pieces, board.GetListMak().Count);
    }

    // the ZENMEZOLobby scene: CanvasMain with the lobby script and what its Start reaches
    static void BuildLobby()
    {
        var main = new GameObject("CanvasMain", typeof(RectTransform));
        main.SetActive(false);
        Path(main, "lobby", typeof(Animator));   // the lobby's first child, its animated body
        ZENMEZOSceneLobby lobby = Wire(main.AddComponent<ZENMEZOSceneLobby>());
        Path(main, "lobby/BUI/BtnInviteFriend", typeof(Button));
        Path(main, "lobby/BtnUI/BtnPlay", typeof(Button));
        GameObject freeChip = Get<Canvas>(lobby, "_CanvasFreeChip").gameObject;
        Path(freeChip, "Background", typeof(Animator));
        Path(freeChip, "Background/BtnInvite", typeof(Button));
        Path(freeChip, "Background/BtnShare", typeof(Button));
        foreach (string n in new[] { "energy", "free_energy", "light" }) Path(freeChip, "Background/BtnVideo/free/" + n);
        foreach (string n in new[] { "aura", "wing", "wing2", "wing3", "wing4", "wing5", "wing6", "wing7" }) Path(main, "lobby/HUD/BtnWatchVideo/" + n);
        Path(main, "lobby/HUD/BtnWatchVideo/icon", typeof(Image));
        Path(main, "lobby/HUD/BtnWatchVideo/TxtVideoCount", typeof(Text));
        Get<Button>(lobby, "_ButtonEnergy").gameObject.AddComponent<Animator>();
        Get<Canvas>(lobby, "_CanvasRoom").gameObject.AddComponent<MHOUIRoomParent>();
        Get<Canvas>(lobby, "_CanvasRoom").gameObject.SetActive(false);
        Get<Canvas>(lobby, "_CanvasFreeChip").gameObject.SetActive(false);
        MHOUIRanking ranking = Wire(Get<GameObject>(lobby, "_UIRanking").AddComponent<MHOUIRanking>());
        GameObject row = Path(Get<GameObject>(ranking, "_RankParent"), "row", typeof(Button));
        foreach (string t in new[] { "Rank", "Name", "Point" }) Path(row, t, typeof(Text));
        Path(row, "Online");
        Get<GameObject>(lobby, "_UIRanking").SetActive(false);

        GameObject newbie = Prefab("ZENMEZO/Prefabs/CanvasNewbieQuestion");
        if (newbie.GetComponent<MHOUINewbieQuestion>() == null)
        {
            MHOUINewbieQuestion q = Wire(newbie.AddComponent<MHOUINewbieQuestion>());
            for (int i = 0; i < 3; i++) Path(Get<GameObject>(q, "_AnswerChoice"), "c" + i, typeof(Toggle));
            Path(Prefab("ZENMEZO/Prefabs/CanvasTutorial"), "lobby/BtnUI/BtnPlay", typeof(Button));
            Prefab("ZENMEZO/Prefabs/CanvasTutorial").AddComponent<Canvas>();
        }
        main.SetActive(true);
    }

    internal static ZenmezoServer LoginToLobby(string name, Action<ZenmezoServer> before = null)
    {
        Fresh("ZENMEZOLogin");
        var server = new ZenmezoServer(0);
        server.Start();
        ZENMEZOGame.GetInstance().GetServerConfig(0).Port = server.Port;   // the local entry, on a free port
        if (before != null) before(server);
        SceneManager.sceneBuilder = scene => { if (scene == "ZENMEZOLobby") BuildLobby(); else if (scene == "ZENMEZOGame") BuildGame(); };
        ZENMEZOGame game = ZENMEZOGame.GetInstance();
        game.ServerSelect = 0;
        game.AlreadyShowNews = true;
        game.RoomListed = -1;   // as the login scene starts
        game.MonthlyRankingLoadTime = game.MonthlyTopChipLoadTime = -1;   // a new process has no ranking yet
        game.Id = name;
        game.Pwd = "token-" + name;
        game.FirstName = name;
        game.LastName = "Tester";
        game.DoLogin("gt");
        RunUntil(() => SceneManager.GetActiveScene().name == "ZENMEZOLobby" && game.GetUser() != null
            && GameObject.Find("CanvasMain") != null && !Pending.HasKey("ZENMEZOLobby"));
        Player.RunFrames(5);
        return server;
    }

    // what a test leaves in the app's singletons does not reach the next one
    static void End(ZenmezoServer server)
    {
        GameNetwork.GetInstance().ClearRemote();
        ZENMEZOGame.GetInstance().Rooms = null;
        server.Stop();
    }

    static ZENMEZOSceneLobby Lobby()
    {
        return GameObject.Find("CanvasMain").GetComponent<ZENMEZOSceneLobby>();
    }

    [Fact]
    public void ANewPlayerAnswersTheQuestionnaireAndTheTutorialLeadsToAMatch()
    {
        ZenmezoServer server = LoginToLobby("newbie", srv => srv.BotOfferSeconds = 0);
        try
        {
            ZENMEZOUser user = ZENMEZOGame.GetInstance().GetUser();
            Assert.True(user.Data.StarterAnswer < 0);
            GameObject canvas = GameObject.Find("CanvasNewbieQuestion");
            Assert.NotNull(canvas);
            MHOUINewbieQuestion question = canvas.GetComponent<MHOUINewbieQuestion>();
            canvas.transform.Find("_AnswerChoice/c1").GetComponent<Toggle>().isOn = true;
            question.SelectAnswer(1);
            question.SendStarterAnswer();
            Player.RunFrames(2);
            Assert.Equal(1, user.Data.StarterAnswer);
            Assert.Null(GameObject.Find("CanvasNewbieQuestion"));
            Assert.NotNull(GameObject.Find("CanvasTutorial/lobby/BtnUI/BtnPlay"));

            // the tutorial's play button starts the ladder matching
            Popup<MHOUIMatching>("ZENMEZO/Prefabs/CanvasMatching");
            Lobby().ButtonEnable = true;
            GameObject.Find("CanvasTutorial/lobby/BtnUI/BtnPlay").GetComponent<Button>().onClick.Invoke();
            Assert.NotNull(GameObject.Find("UIMatching"));
            RunUntil(() => GameObject.Find("CanvasDialog") != null);   // no one else is looking: a trainer is offered
        }
        finally { End(server); }
    }

    [Fact]
    public void NineTapsOnTheLogoOpenTheAdminConsoleWhichSwitchesTheServer()
    {
        Fresh("ZENMEZOLogin");
        ZENMEZOGame.GetInstance().ServerSelect = 3;
        GameObject logo = Path(new GameObject("CanvasMain", typeof(RectTransform)), "Login/LogoMakhos", typeof(Image));
        Wire(Prefab("ZENMEZO/Prefabs/AdminConsole").AddComponent<AdminConsoleController>());
        ZENMEZOGame.GetInstance().GetAdminCMD().Do();
        var tap = logo.GetComponent<ZENMEZOAdminCommand.LoginLogo>();
        for (int i = 0; i < 8; i++) tap.OnPointerClick(null);
        Assert.Null(GameObject.Find("AdminConsole"));
        tap.OnPointerClick(null);
        Player.RunFrames(1);
        AdminConsoleController console = GameObject.Find("AdminConsole").GetComponent<AdminConsoleController>();
        Assert.True(ZENMEZOStorage.GetInstance().AdminConsole);
        Assert.Equal("Server: release", Get<Text>(console, "_Text").text);

        console.Next();
        Assert.Equal(0, ZENMEZOGame.GetInstance().ServerSelect);
        Assert.Equal(0, PlayerPrefs.GetInt("SeverSelect", 3));
        Assert.Equal("Server: local", Get<Text>(console, "_Text").text);
        console.ShowOrHideVideoAds();
        Assert.True(VideoAdsController.GetInstance().DevMode);
        console.ShowOrHideVideoAds();

        console.Exit();
        Player.RunFrames(1);
        Assert.Equal(3, ZENMEZOGame.GetInstance().ServerSelect);
        Assert.Null(GameObject.Find("AdminConsole"));
        Assert.False(ZENMEZOStorage.GetInstance().AdminConsole);
    }

    [Fact]
    public void SettingsAreKeptAndReachTheBoardAndTheMusic()
    {
        Fresh("ZENMEZOGame");
        var bgm = new GameObject("SoundManager", typeof(AudioSource), typeof(MHOUISoundManager));
        ZENMEZOGame.GetInstance().GetSoundManager().Init();
        var board = new GameObject("Board", typeof(RectTransform));
        GameObject tile = Child(board, "tile0", typeof(ZENMEZOShowNumber));
        GameObject number = Child(tile, "Number", typeof(Text));
        Player.RunFrames(1);
        Assert.True(number.activeSelf);

        var settings = new GameObject("CanvasSettings", typeof(RectTransform));
        settings.SetActive(false);
        MHOUISettings ui = Wire(settings.AddComponent<MHOUISettings>());
        foreach (string b in new[] { "_BtnShadowMak", "_BtnNumber", "_BtnVibration", "_BtnBackground", "_BtnAnimation", "_BtnSpectator" })
            Get<GameObject>(ui, b).AddComponent<Animator>();
        Path(Get<GameObject>(ui, "_BtnMusic"), "Background", typeof(Animator));
        Path(Get<GameObject>(ui, "_BtnSFX"), "Background", typeof(Animator));
        Get<GameObject>(ui, "_BtnNumber").AddComponent<ZENMEZOShowNumberSettings>().Board = board;
        settings.SetActive(true);
        Player.RunFrames(1);

        ui.NumberOnOff();
        Assert.False(number.activeSelf);
        Assert.False(ZENMEZOStorage.GetInstance().Number);
        Assert.Equal(1, Get<GameObject>(ui, "_BtnNumber").GetComponent<Animator>().GetInteger("On"));

        ui.AnimationOnOff();
        Assert.Equal(0, PlayerPrefs.GetInt("Animation", 1));

        ui.MusicOnOff();
        Assert.False(ZENMEZOStorage.GetInstance().SoundMusic);
        Assert.Equal(0f, bgm.GetComponent<AudioSource>().volume);
        ui.VolumeUp(1);
        Assert.True(ZENMEZOStorage.GetInstance().SoundMusic);
        Assert.Equal(0.7f, bgm.GetComponent<AudioSource>().volume, 3);
        for (int i = 0; i < 7; i++) ui.VolumeDown(1);
        Assert.False(ZENMEZOStorage.GetInstance().SoundMusic);
        Assert.Equal(0f, PlayerPrefs.GetFloat("sound_bgm", 1f));
    }

    [Fact]
    public void AQuestIsProgressedByTheServerAndItsRewardClaimed()
    {
        ZenmezoServer server = LoginToLobby("quester");
        try
        {
            ZENMEZOSceneLobby lobby = Lobby();
            lobby.ButtonEnable = true;   // as the lobby animation's last event does
            Popup<Canvas>("ZENMEZO/Prefabs/CanvasOthers");
            Popup<MHOUIOthers>("ZENMEZO/Prefabs/CanvasOthers");
            MHOUIQuest questUI = Popup<MHOUIQuest>("ZENMEZO/Prefabs/CanvasQuest");
            GameObject row = Path(Get<GameObject>(questUI, "_QuestParent"), "row");
            foreach (string t in new[] { "Name", "Desc", "Progress", "RewardDesc" }) Path(row, t, typeof(Text));
            Path(row, "Reward", typeof(Image));
            Path(row, "BtnClaim", typeof(Button));

            ZENMEZOUser user = ZENMEZOGame.GetInstance().GetUser();
            Assert.Equal(0, user.Data.Quest[61].QuestState);
            lobby.OthersButton();
            GameObject.Find("CanvasOthers").GetComponent<MHOUIOthers>().MoreGameButton();
            RunUntil(() => user.Data.Quest[61].QuestState == 1);
            Assert.True(PlayerPrefs.HasKey("new_quest"));
            Assert.True(Get<GameObject>(lobby, "_QuestNewIcon").activeSelf);

            lobby.OpenQuestButton();
            Player.RunFrames(1);
            Assert.False(PlayerPrefs.HasKey("new_quest"));
            Transform quest = GameObject.Find("UIQuest").transform.Find("_QuestParent/quest61");
            Assert.Equal("1/1", quest.Find("Progress").GetComponent<Text>().text);
            Button claim = quest.Find("BtnClaim").GetComponent<Button>();
            Assert.True(claim.interactable);
            int items = user.Data.Inv.Count;
            claim.onClick.Invoke();
            RunUntil(() => !user.Data.Quest.ContainsKey(61) && user.Data.Inv.Count > items);
            Player.RunFrames(2);
            Assert.Null(GameObject.Find("UIQuest").transform.Find("_QuestParent/quest61"));
        }
        finally { End(server); }
    }

    [Fact]
    public void TheRankingListsThePlayersFromTheServer()
    {
        ZenmezoServer server = LoginToLobby("ranker");
        try
        {
            ZENMEZOSceneLobby lobby = Lobby();
            lobby.ButtonEnable = true;
            GameObject ui = Get<GameObject>(lobby, "_UIRanking");
            ui.SetActive(false);
            lobby.RequestRankingButton();
            RunUntil(() => ui.activeSelf);
            Transform list = ui.transform.Find("_RankParent");
            Assert.Equal("1", list.Find("rank1/Rank").GetComponent<Text>().text);
            Assert.Contains(Enumerable.Range(0, list.childCount), i => list.GetChild(i).Find("Name").GetComponent<Text>().text.StartsWith("ranker"));
            Assert.True(list.Find("rank1/Online").gameObject.activeSelf || list.childCount > 1);

            // within the hour only the online flags are asked again
            lobby.CloseRankingInfo();
            Player.RunFrames(1);
            Assert.False(ui.activeSelf);
            lobby.RequestRankingButton();
            RunUntil(() => ui.activeSelf);
            Assert.NotNull(ui.transform.Find("_RankParent/rank1"));
        }
        finally { End(server); }
    }

    // a second player, on a bare socket speaking the packets Packet.cs sends
    static System.Net.Sockets.TcpClient SocketLogin(ZenmezoServer server, string id)
    {
        var tcp = new System.Net.Sockets.TcpClient("127.0.0.1", server.Port);
        PacketWriter pw = new PacketWriter(0);
        pw.WriteUInt8(1);
        foreach (string v in new[] { "gt", null, id, "token", id, "", "" }) pw.WriteString(v);
        pw.WriteUInt8(0);
        foreach (string v in new[] { "1.0", "", null, "device-" + id }) pw.WriteString(v);
        tcp.GetStream().Write(pw.ToFrame());
        var buffer = new List<byte>();
        byte[] chunk = new byte[4096];
        for (PacketReader pr = null; pr == null || pr.PacketId != 16; )   // SC_USER_DATA
        {
            while ((pr = PacketReader.ReadFrame(buffer)) == null)
                buffer.AddRange(chunk.Take(tcp.GetStream().Read(chunk, 0, chunk.Length)));
        }
        return tcp;
    }

    [Fact]
    public void AThemeBoughtWithChipsInTheShopIsEquippedFromTheInventory()
    {
        ZenmezoServer server = LoginToLobby("shopper");
        try
        {
            ZENMEZOSceneLobby lobby = Lobby();
            lobby.ButtonEnable = true;
            GameObject shopPrefab = Prefab("ZENMEZO/Prefabs/CanvasShop");
            GameObject content = Path(shopPrefab, "Background/Rect/Content");
            MHOUIShop shop = shopPrefab.AddComponent<MHOUIShop>();
            Set(shop, "_ProductPrefab", Child(content, "product", typeof(RectTransform)));
            Set(shop, "_FreeChipPrefab", Child(content, "free", typeof(RectTransform)));
            Set(shop, "_FBInvitePrefab", Child(content, "invite", typeof(RectTransform)));
            Wire(shop);
            MHOUIProduct productPrefab = Wire(Get<GameObject>(shop, "_ProductPrefab").AddComponent<MHOUIProduct>());
            Get<GameObject>(productPrefab, "_Price").AddComponent<Text>();

            ZENMEZOUser user = ZENMEZOGame.GetInstance().GetUser();
            int chip = user.Data.Chip, items = user.Data.Inv.Count;
            lobby.ShopChip();
            Player.RunSeconds(1f);
            GameObject.Find("UIShop").GetComponent<MHOUIShop>().SetShopMode((int)MHOUIShop.ShopMode.MODE_MAK);
            Player.RunFrames(1);
            Transform list = GameObject.Find("UIShop/Background/Rect/Content").transform;
            ZENMEZOShop.ShopData theme = ZENMEZOGame.GetInstance().GetShopData()[2][0];
            Assert.True(theme.Chip > 0 && theme.Chip <= chip);
            list.GetChild(3).GetComponent<MHOUIProduct>().Purchase();
            Player.RunFrames(1);
            GameObject.Find("CanvasDialog").GetComponent<MHOUIDialog>().OkButton();
            RunUntil(() => user.Data.Chip == chip - theme.Chip && user.Data.Inv.Count > items);
            Player.RunFrames(2);
            Assert.Equal((chip - theme.Chip).ToString("n0"), Get<Text>(lobby, "_UserChip").text);
            GameObject.Find("UIShop").GetComponent<MHOUIShop>().Close();

            GameObject invPrefab = Prefab("ZENMEZO/Prefabs/CanvasInventory");
            MHOUIInventory inv = invPrefab.AddComponent<MHOUIInventory>();
            Set(inv, "_RoomPerPage", 6);
            GameObject slots = Child(invPrefab, "List", typeof(RectTransform));
            for (int i = 0; i < 6; i++)
            {
                MHOUIInventoryChild item = Wire(Child(slots, "item" + i, typeof(Image)).AddComponent<MHOUIInventoryChild>());
                Path(Get<Text>(item, "_Desc").gameObject, "Icon", typeof(Image));
                Button buy = Get<Button>(item, "_Button");
                buy.gameObject.AddComponent<Image>();
                Path(buy.gameObject, "Text", typeof(Text));
            }
            Set(inv, "_InvParent", slots);
            Set(inv, "_PageChild", Child(Child(invPrefab, "Pages", typeof(RectTransform)), "page", typeof(Image)));
            Wire(inv);
            foreach (Button tab in Get<Button[]>(inv, "_TabList")) Path(tab.gameObject, "selected");

            lobby.OpenInventoryButton();
            Player.RunFrames(2);
            MHOUIInventoryChild owned = GameObject.Find("UIInventory/List/item0").GetComponent<MHOUIInventoryChild>();
            Assert.Equal(1, Get<int>(owned, "_Type"));
            owned.PressButton();
            RunUntil(() => user.Data.Equ.Any(e => e.ItemID == theme.ItemID));
            Player.RunFrames(2);
            Assert.Equal(2, Get<int>(owned, "_Type"));
        }
        finally { End(server); }
    }

    [Fact]
    public void AnotherPlayersInfoOpensFromTheRankingAndTheFriendListOpens()
    {
        System.Net.Sockets.TcpClient rival = null;
        ZenmezoServer server = LoginToLobby("viewer", srv => rival = SocketLogin(srv, "rival"));
        try
        {
            ZENMEZOSceneLobby lobby = Lobby();
            lobby.ButtonEnable = true;
            GameObject infoPrefab = Prefab("ZENMEZO/Prefabs/CanvasPlayerInfo");
            infoPrefab.AddComponent<Canvas>();
            MHOUIPlayerInfo info = infoPrefab.AddComponent<MHOUIPlayerInfo>();
            GameObject historyRow = Child(Child(infoPrefab, "History", typeof(GridLayoutGroup)), "row", typeof(Image));
            Wire(historyRow.AddComponent<MHOUIHistoryChild>());
            Set(info, "_HistoryChild", historyRow);
            foreach (string f in new[] { "_ResetStatsButton", "_ResetOppoStatsButton" })
                Set(info, f, Child(Child(infoPrefab, f + "Row", typeof(RectTransform)), f, typeof(Button)).GetComponent<Button>());
            Set(info, "_EnergyTime", Child(Child(infoPrefab, "Energy", typeof(RectTransform)), "_EnergyTime", typeof(Text)).GetComponent<Text>());
            Wire(info);
            GameObject ui = Get<GameObject>(lobby, "_UIRanking");
            RunUntil(() =>
            {
                if (!ui.activeSelf) lobby.RequestRankingButton();
                Player.RunFrames(5);
                return GameObject.Find("CanvasMain/_UIRanking/_RankParent") != null
                    && Enumerable.Range(0, ui.transform.Find("_RankParent").childCount).Any(i =>
                        ui.transform.Find("_RankParent").GetChild(i).Find("Name").GetComponent<Text>().text.StartsWith("rival"));
            });
            Transform list = ui.transform.Find("_RankParent");
            Assert.All(Enumerable.Range(0, list.childCount), i => Assert.True(list.GetChild(i).gameObject.activeSelf));
            Transform row = Enumerable.Range(0, list.childCount).Select(i => list.GetChild(i))
                .First(r => r.Find("Name").GetComponent<Text>().text.StartsWith("rival"));
            row.GetComponent<Button>().onClick.Invoke();
            GameObject canvas = null;
            RunUntil(() => (canvas = GameObject.Find("CanvasPlayerInfo")) != null
                && canvas.GetComponent<MHOUIPlayerInfo>().transform.Find("_Name").GetComponent<Text>().text.StartsWith("rival"));

            Popup<MHOUIFriend>("ZENMEZO/Prefabs/CanvasFriend");
            lobby.FriendButton();
            Player.RunFrames(2);
            Assert.NotNull(GameObject.Find("UIFriend"));
            GameObject.Find("UIFriend").GetComponent<MHOUIFriend>().Close();
            Player.RunFrames(1);
            ZENMEZOFriend friends = ZENMEZOGame.GetInstance().GetUser().Friend;
            friends.OnFriendAdd(new ZENMEZOFriend.Data { user_id = 7, username = "rival" });
            friends.OnFriendUpdate(7, ZENMEZOFriend.Status.ONLINE);   // the closed window is not drawn
        }
        finally { rival.Close(); End(server); }
    }

    [Fact]
    public void ATrainerMatchThroughTheServerIsPlayedWithTheDeviceAIResignedAndReplayedFromTheHistory()
    {
        ZenmezoServer server = LoginToLobby("trainee", srv => srv.BotOfferSeconds = 0);
        try
        {
            ZENMEZOGame game = ZENMEZOGame.GetInstance();
            Popup<MHOUIMatching>("ZENMEZO/Prefabs/CanvasMatching");
            ZENMEZOSceneLobby lobby = Lobby();
            lobby.ButtonEnable = true;
            lobby.StartMatchingButton();
            // no one else is looking: the offer of a trainer, accepted
            RunUntil(() => GameObject.Find("CanvasDialog") != null);
            GameObject.Find("CanvasDialog").GetComponent<MHOUIDialog>().OkButton();
            Player.RunFrames(2);
            GameObject.Find("CanvasDialog").GetComponent<MHOUIDialog>().OkButton();
            RunUntil(() => SceneManager.GetActiveScene().name == "ZENMEZOGame" && game.IsPlayWithAI());
            ZENMEZOBoardScript board = GameObject.Find("CanvasMain").GetComponent<ZENMEZOSceneGame>().Board.GetComponent<ZENMEZOBoardScript>();
            RunUntil(() => board.GameStart);
            // a few moves each; the trainer's come from the on-device AI through the server
            var rand = new System.Random(3);
            int moves = 0;
            while (moves < 6)
            {
                RunUntil(() => game.IsMyTurn() && game.current_board.GetColor() == ZENMEZOBoard.BLACK);

                Player.RunSeconds(1.5f);
                int last = game.GetLastMoveStep();
                ZENMEZOMove move = last != 0 ? game.current_board.GetJump(last, true)[0]
                    : game.current_board.GetAllMove()[rand.Next(game.current_board.GetAllMove().Count)];
                board.Click(1, move.Src);
                board.Click(2, move.Middle != null ? move.Middle[0] : move.Dst);
                Player.RunSeconds(1.5f);
                moves++;
            }
            // the player resigns the match; the end screens, then back to the lobby
            ZENMEZOSceneGame sg = GameObject.Find("CanvasMain").GetComponent<ZENMEZOSceneGame>();
            RunUntil(() => game.IsMyTurn() && game.current_board.GetColor() == ZENMEZOBoard.BLACK);
            Player.RunSeconds(1.5f);
            Assert.True(game.GetMoveHistory().Count >= 12);
            ZENMEZOBoard resigned = game.current_board;
            int played = game.GetMoveHistory().Count;
            sg.ConcedeAllButton();
            Player.RunFrames(1);
            GameObject.Find("CanvasDialog").GetComponent<MHOUIDialog>().OkButton();
            RunUntil(() => game.IsGameEnding);
            Player.RunFrames(5);
            sg.OpenGameEndMatch();   // the end-of-round animation's event
            Assert.True(Get<Canvas>(sg, "_CanvasEndgame").gameObject.activeSelf);
            sg.LeaveRoom();
            RunUntil(() => SceneManager.GetActiveScene().name == "ZENMEZOLobby" && GameObject.Find("CanvasMain") != null
                && GameObject.Find("CanvasMain").GetComponent<ZENMEZOSceneLobby>() != null);
            Player.RunFrames(5);
            Assert.Equal(1, game.GetUser().Data.GameLose);

            // the match from the profile's history, replayed move by move to the position it was resigned in
            GameObject profilePrefab = Prefab("ZENMEZO/Prefabs/CanvasProfile");
            profilePrefab.AddComponent<Canvas>();
            Child(profilePrefab, "BtnChangeName", typeof(Button));
            MHOUIUserProfile profile = profilePrefab.AddComponent<MHOUIUserProfile>();
            GameObject historyRow = Child(Child(profilePrefab, "List", typeof(GridLayoutGroup)), "row", typeof(Image));
            Wire(historyRow.AddComponent<MHOUIHistoryChild>());
            Set(profile, "_HistoryChild", historyRow);
            Wire(profile);
            GameObject historyPrefab = Prefab("ZENMEZO/Prefabs/CanvasHistory");
            historyPrefab.AddComponent<Canvas>();
            MHOUIHistory history = historyPrefab.AddComponent<MHOUIHistory>();
            foreach (string column in new[] { "_NumChild", "_BlackChild", "_WhiteChild" })
            {
                GameObject parent = Child(historyPrefab, column + "s", typeof(GridLayoutGroup));
                Child(parent, "head", typeof(Text));
                Set(history, column, Child(parent, column, typeof(Text)));
            }
            Wire(history);

            Lobby().ButtonEnable = true;
            Lobby().ProfileButton();
            GameObject.Find("CanvasProfile").GetComponent<MHOUIUserProfile>().HistoryButton();
            Transform rows = null;
            RunUntil(() => (rows = GameObject.Find("CanvasProfile/List").transform).childCount > 1);
            rows.GetChild(1).GetComponent<MHOUIHistoryChild>().PlayButton();
            Player.RunFrames(1);
            GameObject.Find("CanvasDialog").GetComponent<MHOUIDialog>().OkButton();
            RunUntil(() => SceneManager.GetActiveScene().name == "ZENMEZOGame" && ZENMEZOMatchReplay.IsWorking() && GameObject.Find("CanvasHistory") != null);
            Player.RunFrames(30);
            MHOUIHistory replay = GameObject.Find("CanvasHistory").GetComponent<MHOUIHistory>();
            int start = game.GetMoveHistory().Count;
            replay.DoReplayPlay();
            Player.RunSeconds(1.5f);
            replay.DoReplayPause();
            replay.DoReplayPlay();   // resumed within the second: still a move a second
            Player.RunSeconds(1.8f);
            Assert.Equal(start + 2, game.GetMoveHistory().Count);
            RunUntil(() => game.current_board.Equals(resigned), 30);
            Assert.Equal(played, game.GetMoveHistory().Count);
            GameObject.Find("CanvasMain").GetComponent<ZENMEZOSceneGame>().DoMatchReplayClose();
            Assert.False(ZENMEZOMatchReplay.IsWorking());
        }
        finally { End(server); }
    }

    static void Send(System.Net.Sockets.TcpClient tcp, int id, params int[] u8)
    {
        PacketWriter pw = new PacketWriter(id);
        foreach (int v in u8) pw.WriteUInt8(v);
        tcp.GetStream().Write(pw.ToFrame());
    }

    // the server's record of every user, as its own test would set it
    static void SetLevel(ZenmezoServer server, int level)
    {
        var users = (System.Collections.IDictionary)typeof(ZenmezoServer).GetField("_Users", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(server);
        foreach (object u in users.Values) u.GetType().GetField("Level").SetValue(u, level);
    }

    [Fact]
    public void ASianBetIsChosenMatchedAndPaidOutToTheWinner()
    {
        System.Net.Sockets.TcpClient rival = null;
        ZenmezoServer server = LoginToLobby("bettor", srv => rival = SocketLogin(srv, "rival-sian"));
        try
        {
            SetLevel(server, 4);
            ZENMEZOGame game = ZENMEZOGame.GetInstance();
            ZENMEZOUser user = game.GetUser();
            Assert.Equal(new List<int> { 500, 1000, 5000, 10000, 50000 }, game.SianBetData);
            Popup<MHOUIMatching>("ZENMEZO/Prefabs/CanvasMatching");
            MHOUISianBet sian = Popup<MHOUISianBet>("ZENMEZO/Prefabs/CanvasSianBet");
            GameObject list = Get<GameObject>(sian, "_SianBetScrollRectSnap");
            list.AddComponent<ScrollRect>();
            ZENMEZOSianBetScrollRectSnap snap = list.AddComponent<ZENMEZOSianBetScrollRectSnap>();
            GameObject content = Child(list, "Content", typeof(RectTransform));
            Set(snap, "_Content", content);
            Path(Child(content, "bet", typeof(Button)), "Text", typeof(Text));

            ZENMEZOSceneLobby lobby = Lobby();
            lobby.ButtonEnable = true;
            lobby.SianModeButton();
            Player.RunFrames(1);
            Transform bets = GameObject.Find("CanvasSianBet").transform.Find("_SianBetScrollRectSnap/Content");
            Assert.Equal(5, bets.childCount);
            Assert.Equal("1,000", bets.Find("bet1/Text").GetComponent<Text>().text);
            Assert.False(bets.Find("bet3").GetComponent<Button>().interactable);   // 10,000 is more than the 5,000 chips held
            bets.parent.GetComponent<ScrollRect>().horizontalNormalizedPosition = 1.5f;   // dragged on past the last bet
            bets.parent.GetComponent<ZENMEZOSianBetScrollRectSnap>().OnEndDrag(null);
            Assert.Equal(2, PlayerPrefs.GetInt(ZENMEZOSianBetScrollRectSnap.KEY_BET_INDEX));   // the dearest bet the chips pay
            bets.Find("bet1").GetComponent<Button>().onClick.Invoke();

            Send(rival, 57, 2);   // the rival looks for a 1,000 chip game too
            Player.RunFrames(1);
            GameObject.Find("CanvasSianBet").GetComponent<MHOUISianBet>().OkButton();
            RunUntil(() => user.Data.Chip == 4000);   // the stake is taken
            RunUntil(() => SceneManager.GetActiveScene().name == "ZENMEZOGame" && GameObject.Find("CanvasMain") != null
                && GameObject.Find("CanvasMain").GetComponent<ZENMEZOSceneGame>().Board.GetComponent<ZENMEZOBoardScript>().GameStart);
            Send(rival, 88);   // the rival gives up the match
            RunUntil(() => user.Data.Chip == 6000);   // both stakes to the winner
            Assert.True(game.IsGameEnding);
        }
        finally { rival.Close(); End(server); }
    }

    [Fact]
    public void ARoomIsCreatedWithTheOptionsChosenOnItsToggles()
    {
        ZenmezoServer server = LoginToLobby("host");
        try
        {
            ZENMEZOGame game = ZENMEZOGame.GetInstance();
            GameObject prefab = Prefab("ZENMEZO/Prefabs/CanvasCreateRoom");
            MHOUICreateRoom create = prefab.AddComponent<MHOUICreateRoom>();
            foreach (string f in new[] { "_TimeChoice", "_AdditionalTimeChoice", "_RoundChoice", "_PointChoice" })
            {
                GameObject choice = Child(prefab, f, typeof(ToggleGroup));
                Set(choice.AddComponent<ZENMEZOCreateRoomOptionSetup>(), "_DefaultValue", f == "_TimeChoice" ? 1 : f == "_AdditionalTimeChoice" ? 3 : 0);
                Path(Child(choice, "option", typeof(Toggle)), "Label", typeof(Text));
                Set(create, f, choice);
            }
            GameObject colors = Child(prefab, "_ColorChoice", typeof(RectTransform));
            for (int i = 0; i < 3; i++) Child(colors, "c" + i, typeof(Toggle), typeof(Animator));
            Set(create, "_ColorChoice", colors);
            Wire(create);
            Get<GameObject>(create, "_SpectatorToggle").AddComponent<Toggle>();
            foreach (string t in new[] { "_BlackToggle", "_WhiteToggle", "_PasswordToggle" }) Get<Toggle>(create, t).gameObject.AddComponent<Animator>();

            MHOUICreateRoom.Open(-1, 0);   // the room list's create button
            Player.RunFrames(1);
            Transform times = GameObject.Find("UICreateRoom/_TimeChoice").transform, rounds = GameObject.Find("UICreateRoom/_RoundChoice").transform;
            Assert.Equal(game.CreateRoomData.Time.Count, times.childCount);
            Assert.Equal(game.CreateRoomData.Time[2] + " นาที", times.Find("option2/Label").GetComponent<Text>().text);
            Assert.True(times.Find("option1").GetComponent<Toggle>().isOn);   // no choice made yet: the prefab's default
            times.Find("option2").GetComponent<Toggle>().isOn = true;
            rounds.Find("option2").GetComponent<Toggle>().isOn = true;
            Player.RunFrames(1);
            Assert.Equal(2, PlayerPrefs.GetInt("RoomTime"));
            Assert.Equal(2, PlayerPrefs.GetInt("RoomRound"));

            GameObject.Find("UICreateRoom").GetComponent<MHOUICreateRoom>().SendCreateRoom();
            RunUntil(() => SceneManager.GetActiveScene().name == "ZENMEZOGame" && GameObject.Find("CanvasMain") != null
                && GameObject.Find("CanvasMain").GetComponent<ZENMEZOSceneGame>() != null && game.P1 != null);
            Player.RunFrames(5);
            Text info = Get<Text>(GameObject.Find("CanvasMain").GetComponent<ZENMEZOSceneGame>(), "_RoomInfo");
            Assert.Equal(ZENMEZOHelper.TimeText(game.CreateRoomData.Time[2] * 60, 0) + " นาที/" + game.CreateRoomData.Round[2] + " เกม", info.text);
        }
        finally { End(server); }
    }

    [Fact]
    public void AGuestWhoIsReadyIsNotCountedDownAgainWhenASeatChanges()
    {
        Fresh("ZENMEZOGame");
        ZENMEZOGame game = ZENMEZOGame.GetInstance();
        game.P1 = new ZENMEZOGamePlayer.GamePlayerData { UserID = 2, DisplayName = "host", Host = true };
        game.P2 = new ZENMEZOGamePlayer.GamePlayerData { UserID = 1, DisplayName = "me" };
        game.Seat = 1;
        BuildGame();
        MHOUIWaitStart.Open(1, 300, 10, false);
        MHOUIWaitStart wait = GameObject.Find("UIWaitStart").GetComponent<MHOUIWaitStart>();
        GameObject countDown = wait.transform.Find("CountDown").gameObject;
        Assert.True(countDown.activeSelf);   // ten seconds to press ready

        // the server's answers, as Remote applies them: the guest is ready, then the host's seat is sent again
        game.P2.Ready = true;
        wait.UpdatePlayerReady(1);
        wait.UpdatePlayerInfo(0);
        Assert.False(countDown.activeSelf);
    }

    [Fact]
    public void ARedeemCodeIsCheckedBeforeItIsSent()
    {
        Fresh("ZENMEZOLobby");
        var canvas = new GameObject("CanvasRedeem", typeof(RectTransform));
        canvas.SetActive(false);
        MHOUIRedeem redeem = Wire(canvas.AddComponent<MHOUIRedeem>());
        foreach (Text field in Get<Text[]>(redeem, "_TextField"))
        {
            GameObject input = Child(canvas, field.name + "Input", typeof(InputField));
            field.transform.SetParent(input.transform, false);
        }
        Text[] fields = Get<Text[]>(redeem, "_TextField");
        InputField codeInput = fields[1].transform.parent.GetComponent<InputField>();
        codeInput.text = "0003387613";
        canvas.SetActive(true);   // no code came with the start: the code fields open empty
        Assert.Equal(string.Empty, codeInput.text);
        Button claim = Get<Button[]>(redeem, "_ClaimButton")[1];

        fields[1].text = "0003387613";
        fields[2].text = "3278B9F1";
        redeem.Verify(1);
        Player.RunFrames(1);
        Assert.True(Get<GameObject[]>(redeem, "_MarkVerify")[1].activeSelf);
        Assert.True(claim.interactable);

        fields[2].text = "3278B9G1";   // not a hex digit
        redeem.Verify(2);
        Player.RunFrames(1);
        Assert.False(claim.interactable);

        fields[2].text = "3278B9F1";
        redeem.Verify(2);
        Player.RunFrames(1);
        Assert.True(claim.interactable);
        redeem.RewardCodeButton();
        Assert.Equal(string.Empty, ZENMEZOGame.GetInstance().RewardCode);
    }

    [Fact]
    public void FreeEnergyOffersStayClosedWithoutAReadyAdOrAFacebookLogin()
    {
        ZenmezoServer server = LoginToLobby("saver");
        try
        {
            ZENMEZOSceneLobby lobby = Lobby();
            lobby.ButtonEnable = true;
            Canvas freeChip = Get<Canvas>(lobby, "_CanvasFreeChip");
            int energy = ZENMEZOGame.GetInstance().GetUser().Data.Energy;
            Player.RunSeconds(1f);   // the lobby's own update has switched the video icon off
            lobby.FreeChipButton();
            Assert.False(freeChip.gameObject.activeSelf);
            Path(GameObject.Find("CanvasMain"), "lobby").AddComponent<ZENMEZOAnimEvent>().PlayLobbyAnim();   // the lobby's closing animation's event
            Assert.True(freeChip.gameObject.activeSelf);
            Assert.False(Get<Button>(lobby, "_IconVideo").interactable);
            Assert.False(freeChip.transform.Find("Background/BtnShare").GetComponent<Button>().interactable);
            Assert.False(freeChip.transform.Find("Background/BtnInvite").GetComponent<Button>().interactable);
            lobby.ButtonEnable = true;
            lobby.WatchVideoButton();
            lobby.ShareGameButton();
            Player.RunSeconds(1f);
            Assert.False(ZENMEZOGame.GetInstance().IsPlayingVdoAds);
            Assert.Equal(energy, ZENMEZOGame.GetInstance().GetUser().Data.Energy);
        }
        finally { End(server); }
    }

    [Fact]
    public void AnEmotionIsDraggedAlongTheShortcutBarAndOffIt()
    {
        Fresh("ZENMEZOGame");
        ZENMEZOSceneGame scene = BuildGameScene(out ZENMEZOBoardScript board);
        GameObject bar = Child(scene.gameObject, "StickersShortcut", typeof(RectTransform));
        GameObject slots = Child(bar, "childparent", typeof(RectTransform));
        var emo = new GameObject[4];
        for (int i = 0; i < 4; i++)
            emo[i] = Child(Child(slots, "slot" + i, typeof(RectTransform)), "emo", typeof(Image), typeof(Button),
                typeof(ZENMEZODragInfo), typeof(ZENMEZOShortcutDrop), typeof(ZENMEZOShortcutDrag));
        Set(scene, "_EmotionsShortcut", bar);
        ZENMEZOGame.GetInstance().ShortcutPage = 0;
        scene.UpdateShortcut(0, 12, true);
        var pointer = new PointerEventData(null) { pointerId = 1 };

        // slot 0 onto slot 2: both hold it
        emo[0].GetComponent<ZENMEZOShortcutDrag>().OnBeginDrag(pointer);
        emo[2].GetComponent<ZENMEZOShortcutDrop>().OnDrop(pointer);
        emo[0].GetComponent<ZENMEZOShortcutDrag>().OnEndDrag(pointer);
        Player.RunFrames(1);
        Assert.Equal(12, emo[2].GetComponent<ZENMEZODragInfo>().ID);
        Assert.Equal(12, PlayerPrefs.GetInt("EmotionsShortcutSlot2"));
        Assert.Equal(12, emo[0].GetComponent<ZENMEZODragInfo>().ID);

        // slot 0 dropped off the bar: emptied
        emo[0].GetComponent<ZENMEZOShortcutDrag>().OnBeginDrag(pointer);
        emo[0].GetComponent<ZENMEZOShortcutDrag>().OnEndDrag(pointer);
        Player.RunFrames(1);
        Assert.Equal(-1, emo[0].GetComponent<ZENMEZODragInfo>().ID);
        Assert.Equal(0, PlayerPrefs.GetInt("EmotionsShortcutSlot0", -1));
        Assert.Equal(12, emo[2].GetComponent<ZENMEZODragInfo>().ID);

        // the chat's emotion list stays when another pack's stock changes
        ZENMEZOGame.GetInstance().NewUser(new ZENMEZOUser.UserEntry());
        foreach (int id in new[] { 401, 402 })
            ZENMEZOGame.GetInstance().GetUser().Data.Inv.Add(new ZENMEZOUser.InventoryData { Item = new ZENMEZOItemData { ItemID = id }, Quantity = 1 });
        GameObject chatPrefab = Prefab("ZENMEZO/Prefabs/CanvasChat");
        chatPrefab.AddComponent<Canvas>();
        MHOUIChat chat = chatPrefab.AddComponent<MHOUIChat>();
        Set(chat, "_EmotionChild", Path(chatPrefab, "List/emotion", typeof(Button)));
        Path(chatPrefab, "List/emotion/Image", typeof(Image), typeof(ZENMEZODragInfo));
        Set(chat, "_ItemIDEmotionList", new[] { 401, 402, 403, 404 });
        foreach (Button tab in Get<Button[]>(Wire(chat), "_TabList")) Path(tab.gameObject, "selected");
        scene.OpenChatCanvas();
        Transform list = GameObject.Find("CanvasChat").transform.Find("List");
        Assert.Equal(10, list.childCount);
        scene.UpdateEmotionPage(new ZENMEZOUser.InventoryData { Item = new ZENMEZOItemData { ItemID = 402 }, Quantity = 2 });
        Player.RunFrames(1);
        Assert.Equal(10, list.childCount);
    }
}
