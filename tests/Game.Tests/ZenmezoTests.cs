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

    static T Get<T>(object target, string field)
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
    static T Wire<T>(T component) where T : Component
    {
        for (Type t = component.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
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
    }

    // CanvasMain(ZENMEZOSceneGame)/Shake/Screen1/{Board, Mak}, with the tile and piece prefabs the board lays out
    static ZENMEZOSceneGame BuildGameScene(out ZENMEZOBoardScript board)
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

        var main = new GameObject("CanvasMain", typeof(RectTransform));
        ZENMEZOSceneGame scene = main.AddComponent<ZENMEZOSceneGame>();
        scene.enabled = false;
        GameObject screen = Child(Child(main, "Shake", typeof(RectTransform)), "Screen1", typeof(RectTransform));
        GameObject boardObj = Child(screen, "Board", typeof(GridLayoutGroup));
        GameObject makParent = Child(screen, "Mak", typeof(RectTransform));
        board = boardObj.AddComponent<ZENMEZOBoardScript>();
        boardObj.AddComponent<ZENMEZOGameAI>();
        board._BlackTile = tile;
        board._WhiteTile = tile;
        board._MakTile = Prefab("test/mak");
        board._MakParent = makParent;
        board.SetPixel(80);
        Set(scene, "_Board", boardObj);
        Set(scene, "_BtnFullTableSwitch", Child(main, "BtnFullTable", typeof(Button)).GetComponent<Button>());
        return scene;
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
        ZENMEZOBoard before = game.current_board;
        while (!board.GetEndGame() && plies < 150)
        {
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
        ZENMEZOSceneLobby lobby = Wire(main.AddComponent<ZENMEZOSceneLobby>());
        Path(main, "lobby", typeof(Animator));
        Path(main, "lobby/BUI/BtnInviteFriend", typeof(Button));
        Path(main, "lobby/BtnUI/BtnPlay", typeof(Button));
        GameObject freeChip = Get<Canvas>(lobby, "_CanvasFreeChip").gameObject;
        Path(freeChip, "Background/BtnInvite", typeof(Button));
        Path(freeChip, "Background/BtnShare", typeof(Button));
        Get<Button>(lobby, "_ButtonEnergy").gameObject.AddComponent<Animator>();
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

    static ZenmezoServer LoginToLobby(string name)
    {
        Fresh("ZENMEZOLogin");
        var server = new ZenmezoServer(12000);
        server.Start();
        SceneManager.sceneBuilder = scene => { if (scene == "ZENMEZOLobby") BuildLobby(); };
        ZENMEZOGame game = ZENMEZOGame.GetInstance();
        game.ServerSelect = 0;
        game.AlreadyShowNews = true;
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

    static ZENMEZOSceneLobby Lobby()
    {
        return GameObject.Find("CanvasMain").GetComponent<ZENMEZOSceneLobby>();
    }
}
