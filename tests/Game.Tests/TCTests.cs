using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using checker;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The TC scenes as their scene files would hold them: the root script with every serialized reference filled.
static class TCScenes
{
    public static StringWriter Log;

    // A fresh player, prefs and sound, as after TCInit.
    public static void Boot()
    {
        Player.Reset();
        PlayerPrefs.DeleteAll();
        Log = new StringWriter();
        Console.SetOut(TextWriter.Synchronized(Log));
        TCBGM._BGMAwake = false;
        var bgm = new GameObject("main_bgm");
        bgm.AddComponent<AudioSource>();
        bgm.AddComponent<TCBGM>()._Sound = new AudioClip[(int)TCSoundManager.SoundType.MAX];
        TCGame.GetInstance().GetSoundManager().Init();
        Global.GetInstance().GameSelected = Global.ActiveGame.TC;
        SceneManager.sceneBuilder = Build;
        new GameObject("EventSystem").AddComponent<EventSystem>();
        Prefab("TC/Prefabs/StepAnimation", typeof(Animator));
        foreach (TCMakEntry mak in MakDB._DB)
            if (mak.Theme.GetComponent<TCMakTheme>() == null) mak.Theme.AddComponent<TCMakTheme>();
        UI("Image", Prefab("TC/Prefabs/FadeAnimation", typeof(Animator)).transform);
        foreach (AIEntry ai in AIDB._DB)
            foreach (string path in ai.TalkDataPath.Values)
                if (Prefab(path).GetComponent<TCAITalkData>() == null) Fill(Prefab(path).AddComponent<TCAITalkData>(), null, 2);
    }

    // The art of a prefab the code loads from Resources: the placeholder with the components the prefab carries.
    public static GameObject Prefab(string path, params Type[] components)
    {
        GameObject prefab = Resources.Load<GameObject>(path);
        prefab.AddComponent<RectTransform>();
        foreach (Type t in components) prefab.AddComponent(t);
        return prefab;
    }

    public static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Player.RunFrames(2);
    }

    public static void AssertNoException()
    {
        string e = Exceptions();
        Assert.True(e == "", e);
    }

    public static string Exceptions()
    {
        string[] lines = Log.ToString().Split('\n');
        return string.Join("\n", lines.Where((l, i) => l.StartsWith("Exception:") || l.StartsWith("Error:") || (i > 0 && lines[i - 1].StartsWith("Exception:"))));
    }

    static void Build(string scene)
    {
        if (scene.StartsWith("TCGame") && scene != "TCGameSelect") BuildGame();
        else if (scene.StartsWith("TCMenu")) Root("CanvasMain", typeof(TCSceneMenu));
        else if (scene == "TCEditMode") BuildEditMode();
        if (GameObject.Find("EventSystem") == null) new GameObject("EventSystem").AddComponent<EventSystem>();
    }

    public static GameObject Root(string name, params Type[] scripts)
    {
        var root = new GameObject(name);
        root.SetActive(false);
        root.AddComponent<Canvas>();
        root.GetComponent<RectTransform>().sizeDelta = new Vector2(720, 1280);
        foreach (Type t in scripts) Fill((MonoBehaviour)root.AddComponent(t), root.transform, 0);
        root.SetActive(true);
        return root;
    }

    // Canvas / Game / Table / {Board, Mak}: the board and the maks find the scene three and four levels up.
    static void BuildGame()
    {
        var root = new GameObject("Canvas");
        root.SetActive(false);
        root.AddComponent<Canvas>();
        root.GetComponent<RectTransform>().sizeDelta = new Vector2(720, 1280);
        var table = UI("Table", UI("Game", root.transform).transform);
        var board = UI("Board", table.transform);
        board.AddComponent<GridLayoutGroup>();
        var mak = UI("Mak", table.transform);
        var bs = board.AddComponent<TCBoardScript>();
        bs._BlackTile = TilePrefab("TCTests/black_tile");
        bs._WhiteTile = TilePrefab("TCTests/white_tile");
        bs._MakParent = mak;
        bs._MakTile = MakPrefab();
        var sg = root.AddComponent<TCSceneGame>();
        sg._Board = board;
        sg._Mak = mak;
        var tutorials = UI("Tutorials", root.transform);
        var th = tutorials.AddComponent<TCTutorialHandler>();
        th._Tutorials = new[] { UI("SameTricks", tutorials.transform), UI("EatItAll", tutorials.transform), UI("WhoPlayFirst", tutorials.transform) };
        sg._Tutorials = tutorials;
        Fill(sg, root.transform, 0);
        Fill(root.AddComponent<TCAITalk>(), root.transform, 0);
        Fill(root.AddComponent<TCPlayerPoints>(), root.transform, 0);
        root.SetActive(true);
    }

    static void BuildEditMode()
    {
        var root = Root("CanvasEditMode");
        root.SetActive(false);
        for (int i = 0; i < 64; i++)
        {
            var tile = UI("tileEdit" + i, root.transform);
            Fill(tile.AddComponent<TCTileEditScript>(), tile.transform, 1);
        }
        Fill(root.AddComponent<TCEditModeScenes>(), root.transform, 0);
        root.SetActive(true);
    }

    static GameObject TilePrefab(string path)
    {
        GameObject tile = Resources.Load<GameObject>(path);
        tile.AddComponent<RectTransform>();
        tile.AddComponent<Image>();
        tile.AddComponent<Button>();
        var ts = tile.AddComponent<TCTileScript>();
        ts._SelectFilter = UI("SelectFilter", tile.transform);
        ts._SelectFilter.SetActive(false);
        return tile;
    }

    static GameObject MakPrefab()
    {
        GameObject mak = Resources.Load<GameObject>("TCTests/mak");
        mak.AddComponent<RectTransform>();
        var ms = mak.AddComponent<TCMakScript>();
        ms._Pic = UI("Pic", mak.transform).GetComponent<Image>();
        ms._King = UI("King", mak.transform).GetComponent<Image>();
        ms._Anim = mak.AddComponent<Animator>();
        return mak;
    }

    // A UI object carrying what the scripts ask of a plain scene object, with one child.
    public static GameObject UI(string name, Transform parent)
    {
        var go = new GameObject(name, typeof(Image), typeof(Text), typeof(Animator), typeof(CanvasGroup), typeof(Button));
        go.transform.SetParent(parent, false);
        new GameObject(name + "_child", typeof(RectTransform)).transform.SetParent(go.transform, false);
        return go;
    }

    // The scripts a scene object carries, by the name of the field that points at it.
    static readonly Dictionary<string, Type[]> Scripts = new Dictionary<string, Type[]>
    {
        { "_P1", new[] { typeof(TCPlayerLayout) } },
        { "_P2", new[] { typeof(TCPlayerLayout) } },
        { "_BTNAI", new[] { typeof(TCSwapBoards) } },
        { "_BTNTWO", new[] { typeof(TCSwapBoards) } },
        { "_MainMenu", new[] { typeof(TCSwapBoards) } },
        { "_BuyChecker", new[] { typeof(TCSwapBoardsESC) } },
        { "_MoreSettings", new[] { typeof(TCSwapBoardsESC) } },
        { "_BtnTactic", new[] { typeof(TCCursorHandler) } },
        { "_CanvasConfirmBuyMak", new[] { typeof(TCConfirmBuyMak) } },
        { "_SelectedEnable", new[] { typeof(TCSelectedAnimHandler), typeof(TCSelectedSpriteHandler), typeof(TCCursorHandler) } },
        { "_CanvasContinue", new[] { typeof(TCPopupSelected) } },
        { "_CanvasStampNotEnough", new[] { typeof(TCPopupSelected) } },
    };

    // Every null reference a scene would fill, each with its own object in its own holder; popups start hidden.
    public static void Fill(MonoBehaviour script, Transform parent, int depth)
    {
        for (Type t = script.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                object value = f.GetValue(script);
                Type ft = f.FieldType;
                if (ft.IsArray && value == null) f.SetValue(script, Array.CreateInstance(ft.GetElementType(), 0));
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && value == null) f.SetValue(script, Activator.CreateInstance(ft));
                if (value != null && !(value is UnityEngine.Object o && o == null)) continue;
                if (!typeof(UnityEngine.Object).IsAssignableFrom(ft) || ft == typeof(Sprite) || ft.IsAbstract || depth > 2) continue;
                Component above = null;
                for (Transform up = parent; up != null && above == null; up = up.parent)
                    above = up.GetComponents<Component>().FirstOrDefault(ft.IsInstanceOfType);
                if (above is MonoBehaviour) { f.SetValue(script, above); continue; }
                var holder = new GameObject(f.Name + "_holder", typeof(RectTransform));
                holder.transform.SetParent(parent, false);
                GameObject go = UI(f.Name.TrimStart('_'), holder.transform);
                if (Scripts.TryGetValue(f.Name, out Type[] scripts))
                    foreach (Type st in scripts) Fill((MonoBehaviour)go.AddComponent(st), go.transform, depth + 1);
                if (ft == typeof(GameObject)) { f.SetValue(script, go); continue; }
                Component c = go.GetComponents<Component>().FirstOrDefault(ft.IsInstanceOfType) ?? go.AddComponent(ft);
                if (c is Canvas canvas) canvas.enabled = false;
                if (c is MonoBehaviour mb && mb.GetType().Assembly == script.GetType().Assembly) Fill(mb, go.transform, depth + 1);
                f.SetValue(script, c);
            }
        }
    }

    // A touch on a tile of the board, as the event system sends it.
    public static void Tap(int pos)
    {
        GameObject.Find("tile" + pos).GetComponent<TCTileScript>().OnPointerClick(new PointerEventData(EventSystem.current));
        Player.RunFrames(1);
    }

    public static T Find<T>() where T : Component => UnityEngine.Object.FindObjectsOfType<T>().First();

    // Frames until the condition holds; the AI thinks on its own thread.
    public static void RunUntil(Func<bool> done, int frames = 600)
    {
        for (int i = 0; i < frames && !done(); i++)
        {
            Player.RunFrames(1);
            System.Threading.Thread.Sleep(1);
        }
    }
}

[Collection("Engine")]
public class TCTests
{
    static TCGame Game => TCGame.GetInstance();

    // The menu's "play" with the chosen AI level and side, down to the first turn of the match.
    static TCBoardScript StartMatch(int aiLevel, int checker = 0)
    {
        TCScenes.Boot();
        PlayerPrefs.SetInt("AILevel", aiLevel);
        PlayerPrefs.SetInt("Checker", checker);
        TCScenes.Load("TCMenu");
        TCScenes.Find<TCSceneMenu>().StartGame();
        return WaitStart();
    }

    static TCBoardScript WaitStart()
    {
        Player.RunFrames(2);
        TCBoardScript board = TCScenes.Find<TCBoardScript>();
        TCScenes.RunUntil(() => board.GetGameStart());
        Assert.True(board.GetGameStart(), TCScenes.Exceptions());
        return board;
    }

    // The player drags nothing: taps a mak, then its destination, and the turn passes.
    static void PlayFirstMove(int plies)
    {
        int before = Game.GetHistory().Count;
        Move move = Game.current_board.GetAllMove()[0];
        TCScenes.Tap(move.Src);
        TCScenes.Tap(move.Dst);
        TCScenes.RunUntil(() => Game.GetHistory().Count == before + plies);
        Assert.Equal(before + plies, Game.GetHistory().Count);
        Player.RunSeconds(1f);
    }

    [Fact]
    public void MatchAgainstTheAIPlaysAMoveAndTheAIAnswers()
    {
        StartMatch(0);
        Assert.Equal("TCGame", SceneManager.GetActiveScene().name);
        Assert.Equal(Board.BLACK, Game.current_board.GetColor());
        PlayFirstMove(2);
        Assert.Equal(Board.BLACK, Game.current_board.GetColor());
        TCScenes.AssertNoException();
    }

    [Fact]
    public void PlayingWhiteTheAIOpens()
    {
        StartMatch(2, 1);
        TCScenes.RunUntil(() => Game.GetHistory().Count == 1);
        Assert.Equal(Board.WHITE, Game.current_board.GetColor());
        TCScenes.AssertNoException();
    }

    [Fact]
    public void UndoAndHintArePaidInStampsAndAShortPlayerIsNotServed()
    {
        TCBoardScript board = StartMatch(2);
        PlayerPrefs.SetInt("Point", 5);
        PlayFirstMove(2);
        TCScenes.RunUntil(() => board.GetCanHint());
        TCSceneGame scene = TCScenes.Find<TCSceneGame>();

        scene.UndoButton();
        Assert.Equal(3, PlayerPrefs.GetInt("Point"));
        Assert.Empty(Game.GetHistory());

        PlayFirstMove(2);
        TCScenes.RunUntil(() => board.GetCanHint());
        scene.HintButton();
        Assert.Equal(1, PlayerPrefs.GetInt("Point"));
        TCScenes.RunUntil(() => !board.GetWaitHint());
        Assert.True(scene._HintSrc.activeSelf);
        Assert.True(board.GetShowDst());

        string saved = Game.current_board.Save();
        scene.UndoButton();
        Assert.Equal(1, PlayerPrefs.GetInt("Point"));
        Assert.Equal(saved, Game.current_board.Save());
        Assert.True(scene._CanvasInternetNotStable.enabled);
        TCScenes.AssertNoException();
    }

    [Fact]
    public void TwoPlayersTakeTurnsOnOneDevice()
    {
        TCScenes.Boot();
        TCScenes.Load("TCMenu");
        TCScenes.Find<TCSceneMenu>().ContinuePlayer();
        WaitStart();
        Assert.True(Game.IsPlayWithPlayer());
        Assert.True(TCScenes.Find<TCSceneGame>()._EditButton.activeSelf);
        PlayFirstMove(1);
        Assert.Equal(Board.WHITE, Game.current_board.GetColor());
        PlayFirstMove(1);
        Assert.Equal(Board.BLACK, Game.current_board.GetColor());
        TCScenes.AssertNoException();
    }

    [Fact]
    public void ASavedGameContinuesFromTheSameBoard()
    {
        StartMatch(0);
        PlayFirstMove(2);
        string board = Game.current_board.Save();
        GameObject.Find("Canvas").SendMessage("OnApplicationFocus", false);
        Assert.True(PlayerPrefs.HasKey("SaveGameAI"));
        SceneManager.LoadScene("TCMenu");
        Game.NewGameBoard(Game.P1, Game.P2);
        Player.RunFrames(2);

        TCSceneMenu menu = TCScenes.Find<TCSceneMenu>();
        menu.ContinueAI();
        Assert.True(menu._CanvasContinue.enabled);
        menu.LoadGame();
        WaitStart();
        Assert.Equal(board, Game.current_board.Save());
        Assert.Equal(2, Game.GetHistory().Count);
        Assert.False(PlayerPrefs.HasKey("SaveGameAI"));
        PlayFirstMove(2);
        TCScenes.AssertNoException();
    }
}
