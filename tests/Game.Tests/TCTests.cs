/*
 * Builds the TC scenes in code and drives them as a player would. Boot resets the engine, prefs,
 * sound and console capture, and registers Build as the scene builder, so each
 * SceneManager.LoadScene constructs a canvas hierarchy. Fill then populates every unset serialized
 * reference of the root scripts with placeholder UI objects. The tests reach the game through menu
 * methods, tile taps and frame steps, then check PlayerPrefs, board save strings and which popup
 * canvases are enabled. Most tests end with AssertNoException, which scans the log captured since
 * Boot, so Boot must run before any Load.
 */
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
    /// <summary>
    /// Console output since the last Boot; Exceptions and Find read it.
    /// </summary>
    public static StringWriter Log;

    // A fresh player, prefs and sound, as after TCInit.
    public static void Boot()
    {
        Player.Reset();
        PlayerPrefs.DeleteAll();
        Log = new StringWriter();
        // Synchronized because the AI thinks on its own thread, and its writes could otherwise
        // interleave with the main thread's.
        Console.SetOut(TextWriter.Synchronized(Log));
        // A static flag that would otherwise keep the value left by the previous test.
        TCBGM._BGMAwake = false;
        var bgm = new GameObject("main_bgm");
        bgm.AddComponent<AudioSource>();
        // One empty clip slot per SoundType below MAX, so lookups by sound index stay in range.
        bgm.AddComponent<TCBGM>()._Sound = new AudioClip[(int)TCSoundManager.SoundType.MAX];
        TCGame.GetInstance().GetSoundManager().Init();
        Global.GetInstance().GameSelected = Global.ActiveGame.TC;
        // From here on, every LoadScene call runs Build with the scene name.
        SceneManager.sceneBuilder = Build;
        new GameObject("EventSystem").AddComponent<EventSystem>();
        var init = new GameObject("TCFacebook");
        init.AddComponent<TCFacebookListener>();
        // Kept across scene loads, as the init object is.
        UnityEngine.Object.DontDestroyOnLoad(init);
        Prefab("TC/Prefabs/StepAnimation", typeof(Animator));
        // Resources returns the same loaded object on every Boot, so the guard stops a second
        // TCMakTheme from being added.
        foreach (TCMakEntry mak in MakDB._DB)
            if (mak.Theme.GetComponent<TCMakTheme>() == null) mak.Theme.AddComponent<TCMakTheme>();
        UI("Image", Prefab("TC/Prefabs/FadeAnimation", typeof(Animator)).transform);
        GameObject star = Prefab("TC/Prefabs/Star");
        // Depth 2 is the deepest level at which Fill still creates references.
        Fill(star.AddComponent<TCTacticStar>(), star.transform, 2);
        // Every talk prefab named by any AI gets exactly one TCAITalkData; the guard again covers
        // later Boots.
        foreach (AIEntry ai in AIDB._DB)
            foreach (string path in ai.TalkDataPath.Values)
                if (Prefab(path).GetComponent<TCAITalkData>() == null) TalkData(Prefab(path).AddComponent<TCAITalkData>());
    }

    // A character's lines and faces: one of each.
    static void TalkData(TCAITalkData data)
    {
        // All public fields are covered. List<string> fields get one line, "baby_bored" for
        // _BoredTalk and "baby_happy" otherwise, and every other field receives a one-sprite
        // List<Sprite>. The AI talk test expects the bored line.
        foreach (FieldInfo f in typeof(TCAITalkData).GetFields())
            if (f.FieldType == typeof(List<string>)) f.SetValue(data, new List<string> { f.Name == "_BoredTalk" ? "baby_bored" : "baby_happy" });
            else f.SetValue(data, new List<Sprite> { Resources.Load<Sprite>("TCTests/face") });
    }

    // The art of a prefab the code loads from Resources: the placeholder with the components the prefab carries.
    public static GameObject Prefab(string path, params Type[] components)
    {
        // The RectTransform and the given components are added on each call.
        GameObject prefab = Resources.Load<GameObject>(path);
        prefab.AddComponent<RectTransform>();
        foreach (Type t in components) prefab.AddComponent(t);
        return prefab;
    }

    public static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        // Two frames let the newly built scene's scripts run their start-up before the caller
        // inspects it.
        Player.RunFrames(2);
    }

    public static void AssertNoException()
    {
        string e = Exceptions();
        // An empty string means no Exception or Error line was logged; the assertion message lists
        // any that were.
        Assert.True(e == "", e);
    }

    public static string Exceptions()
    {
        string[] lines = Log.ToString().Split('\n');
        return string.Join("\n", lines.Where((l, i) => l.StartsWith("Exception:") || l.StartsWith("Error:")
            || (l.StartsWith("   at ") && lines.Skip(Math.Max(0, i - 4)).Take(Math.Min(i, 4)).Any(p => p.StartsWith("Exception:")))));
    }

    static void Build(string scene)
    {
        // Names starting with TCGame, except TCGameSelect, build the game; TCMenu names build the
        // menu; any other scene gets only an EventSystem.
        if (scene.StartsWith("TCGame") && scene != "TCGameSelect") BuildGame();
        else if (scene.StartsWith("TCMenu")) BuildMenu();
        else if (scene == "TCEditMode") BuildEditMode();
        // Boot's EventSystem is not kept across loads, so a new scene may need its own.
        if (GameObject.Find("EventSystem") == null) new GameObject("EventSystem").AddComponent<EventSystem>();
    }

    // A scene's root canvas, inactive until the whole scene is built.
    static GameObject Root(string name)
    {
        var root = new GameObject(name);
        // Inactive so the scripts' start-up runs only after every reference is filled and
        // SetActive(true) is called.
        root.SetActive(false);
        root.AddComponent<Canvas>();
        // A 720 by 1280 portrait canvas.
        root.GetComponent<RectTransform>().sizeDelta = new Vector2(720, 1280);
        return root;
    }

    // Canvas / Game / Table / {Board, Mak}: the board and the maks find the scene three and four levels up.
    static void BuildGame()
    {
        var root = Root("Canvas");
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
        // Fill runs after the explicit assignments, because it only fills references that are
        // still null.
        Fill(sg, root.transform, 0);
        Fill(root.AddComponent<TCAITalk>(), root.transform, 0);
        Fill(root.AddComponent<TCPlayerPoints>(), root.transform, 0);
        root.SetActive(true);
    }

    // CanvasMain / TacticSelectLevel / LevelOption / MapScrollRect / {Beginner, Advanced, Expert}, each map a
    // group of five level buttons; "Options_mode" counts the new stages.
    static void BuildMenu()
    {
        GameObject root = Root("CanvasMain");
        Fill(root.AddComponent<TCSceneMenu>(), root.transform, 0);
        var select = UI("TacticSelectLevel", root.transform);
        var option = UI("LevelOption", select.transform);
        UI("Left", option.transform);
        UI("Right", option.transform);
        var scroll = UI("MapScrollRect", option.transform);
        scroll.AddComponent<ScrollRect>();
        var snap = scroll.AddComponent<TCScrollRectSnapMap>();
        var maps = new Dictionary<string, GameObject>();
        foreach (string name in new[] { "Beginner", "Advanced", "Expert" })
        {
            var map = UI(name, scroll.transform);
            // Each map starts hidden.
            map.SetActive(false);
            var ms = map.AddComponent<TCMapSetup>();
            ms._ScrollRectSnap = snap;
            // The same built prefab serves both odd and even map rows.
            ms.mapRectOdd = ms.mapRectEven = MapPrefab();
            Fill(ms, map.transform, 1);
            Fill(map.AddComponent<TCSwapBoards>(), map.transform, 1);
            maps[name] = map;
        }
        // Sets the snap script's private fields named Beginner, Advanced and Expert to the
        // matching map transforms.
        foreach (var map in maps) Set(snap, map.Key, map.Value.transform);
        Fill(snap, scroll.transform, 1);
        var difficulty = select.AddComponent<TCSelectDifficulty>();
        difficulty.Beginner = maps["Beginner"];
        difficulty.Advanced = maps["Advanced"];
        difficulty.Expert = maps["Expert"];
        Fill(difficulty, select.transform, 1);
        Fill(select.AddComponent<TCSwapBoardsESC>(), select.transform, 1);
        Fill(UI("Options_mode", root.transform).AddComponent<TCNewStageNotification>(), root.transform, 1);
        var shop = UI("Display", UI("ScrollRect", UI("BuyChecker", root.transform).transform).transform);
        // UI gives Display one placeholder child; destroying it leaves only the shop items the
        // display script adds.
        UnityEngine.Object.DestroyImmediate(shop.transform.GetChild(0).gameObject);
        shop.AddComponent<HorizontalLayoutGroup>();
        shop.AddComponent<ToggleGroup>();
        var display = shop.AddComponent<TCPurchaseCheckerDisplay>();
        display._Prefab = CheckerPrefab();
        // Filled with ScrollRect as parent, so the created holders sit beside Display instead of
        // inside its layout group.
        Fill(display, shop.transform.parent, 1);
        root.SetActive(true);
    }

    // A serialized private field, as the scene file sets it.
    public static void Set(object script, string field, object value) =>
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(script, value);

    // A skin of the shop: its toggle, pictures, name, price and status.
    static GameObject CheckerPrefab()
    {
        GameObject item = Resources.Load<GameObject>("TCTests/checker");
        // A component already present means an earlier Boot built this prefab.
        if (item.GetComponent<TCCheckerPurchaseInit>() != null) return item;
        item.AddComponent<RectTransform>();
        item.AddComponent<Toggle>();
        Fill(item.AddComponent<TCCheckerPurchaseInit>(), item.transform, 2);
        return item;
    }

    static RectTransform MapPrefab()
    {
        GameObject map = Resources.Load<GameObject>("TCTests/map");
        // Children mean the map was built earlier, because Resources returns the same object.
        if (map.transform.childCount > 0) return (RectTransform)map.transform;
        map.AddComponent<RectTransform>();
        map.AddComponent<Image>();
        // Five level buttons, Level1 to Level5, each with a filled TCSelectLevel.
        for (int i = 1; i <= 5; i++)
        {
            GameObject level = UI("Level" + i, map.transform);
            Fill(level.AddComponent<TCSelectLevel>(), level.transform, 2);
        }
        return (RectTransform)map.transform;
    }

    // CanvasEditMode with the 64 "tileEdit" tiles, each with its number.
    static void BuildEditMode()
    {
        var root = Root("CanvasEditMode");
        var edit = root.AddComponent<TCEditModeScenes>();
        Fill(edit, root.transform, 0);
        // Each side switch gets a "Mak" child.
        UI("Mak", edit._SwichMakBlack.transform);
        UI("Mak", edit._SwichMakWhite.transform);
        GameObject board = edit._BoardEdit;
        // 64 tiles, tileEdit0 to tileEdit63, each with a Number child; TapEdit finds them by these
        // names.
        for (int i = 0; i < 64; i++)
        {
            var tile = UI("tileEdit" + i, board.transform);
            UI("Number", tile.transform);
            tile.AddComponent<TCTileEditScript>();
        }
        root.SetActive(true);
    }

    static GameObject TilePrefab(string path)
    {
        GameObject tile = Resources.Load<GameObject>(path);
        if (tile.GetComponent<TCTileScript>() != null) return tile;
        tile.AddComponent<RectTransform>();
        tile.AddComponent<Image>();
        tile.AddComponent<Button>();
        var ts = tile.AddComponent<TCTileScript>();
        // The Number child is what the ShowNumber setting hides, as SettingsApplyAndPersist checks
        // on tile0.
        UI("Number", tile.transform);
        tile.AddComponent<TCShowNumber>();
        ts._SelectFilter = UI("SelectFilter", tile.transform);
        // The selection highlight starts hidden.
        ts._SelectFilter.SetActive(false);
        return tile;
    }

    static GameObject MakPrefab()
    {
        GameObject mak = Resources.Load<GameObject>("TCTests/mak");
        if (mak.GetComponent<TCMakScript>() != null) return mak;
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
        // Carries the components that scripts commonly fetch from a scene object, so GetComponent
        // calls on placeholders find them.
        var go = new GameObject(name, typeof(Image), typeof(Text), typeof(Animator), typeof(CanvasGroup), typeof(Button));
        go.transform.SetParent(parent, false);
        // The child means GetChild(0) and child lookups succeed on any placeholder.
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
        { "_ScrollRectSnap", new[] { typeof(ScrollRect) } },
        { "_BoardEdit", new[] { typeof(GridLayoutGroup) } },
        { "_CanvasTacticDialog", new[] { typeof(TCStartGameButton) } },
        { "_CanvasContinue", new[] { typeof(TCPopupSelected) } },
        { "_CanvasStampNotEnough", new[] { typeof(TCPopupSelected) } },
    };

    // Every null reference a scene would fill, each with its own object in its own holder; popups start hidden.
    public static void Fill(MonoBehaviour script, Transform parent, int depth)
    {
        // Walks the script's class and its bases down to MonoBehaviour, and reads only the fields
        // each class declares itself.
        for (Type t = script.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Only public fields or fields marked [SerializeField] are filled, as the scene
                // file would.
                if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                object value = f.GetValue(script);
                Type ft = f.FieldType;
                // A null array gets three placeholders, or zero for non-object types. A null List
                // gets an empty instance; since value stays null, the type check below skips it.
                if (ft.IsArray && value == null) f.SetValue(script, value = Elements(ft.GetElementType(), parent, f.Name));
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && value == null) f.SetValue(script, Activator.CreateInstance(ft));
                // Set references are kept; a destroyed Unity object compares equal to null through
                // its overloaded ==, so it is refilled.
                if (value != null && !(value is UnityEngine.Object o && o == null)) continue;
                // Only GameObject or concrete Component fields are filled, and nothing at depth 3
                // or deeper, which bounds the recursion.
                if ((ft != typeof(GameObject) && !typeof(Component).IsAssignableFrom(ft)) || ft.IsAbstract || depth > 2) continue;
                Component above = null;
                // For field types from the game's own assembly, the ancestors are searched first.
                // A child script's TCSceneGame field then gets the root's TCSceneGame instead of a
                // copy. Engine types like Image are never shared.
                for (Transform up = parent; up != null && above == null && ft.Assembly == script.GetType().Assembly; up = up.parent)
                    above = up.GetComponents<Component>().FirstOrDefault(ft.IsInstanceOfType);
                if (above != null) { f.SetValue(script, above); continue; }
                // Each created reference sits in its own "_holder" object, named after the field,
                // under parent.
                var holder = new GameObject(f.Name + "_holder", typeof(RectTransform));
                holder.transform.SetParent(parent, false);
                // Leading underscores are trimmed, so field _CanvasContinue yields an object named
                // "CanvasContinue".
                GameObject go = UI(f.Name.TrimStart('_'), holder.transform);
                if (Scripts.TryGetValue(f.Name, out Type[] scripts))
                    foreach (Type st in scripts)
                        if (go.AddComponent(st) is MonoBehaviour added && st.Assembly == script.GetType().Assembly) Fill(added, go.transform, depth + 1);
                if (ft == typeof(GameObject)) { f.SetValue(script, go); continue; }
                // An existing component of the field type, such as Image or Button from UI, is
                // reused before a new one is added.
                Component c = go.GetComponents<Component>().FirstOrDefault(ft.IsInstanceOfType) ?? go.AddComponent(ft);
                // Disabled canvases make popups start hidden; the tests read .enabled to see
                // whether a popup was shown.
                if (c is Canvas canvas) canvas.enabled = false;
                // Only the game's own scripts are filled recursively, one level deeper.
                if (c is MonoBehaviour mb && mb.GetType().Assembly == script.GetType().Assembly) Fill(mb, go.transform, depth + 1);
                f.SetValue(script, c);
            }
        }
    }

    // A touch on a tile of the board, as the event system sends it.
    public static void Tap(int pos)
    {
        // Finds the tile by its name "tile" plus its position and delivers a click, then runs one
        // frame.
        GameObject.Find("tile" + pos).GetComponent<TCTileScript>().OnPointerClick(new PointerEventData(EventSystem.current));
        Player.RunFrames(1);
    }

    // A serialized array of scene objects: three of them.
    static Array Elements(Type type, Transform parent, string name)
    {
        bool objects = type == typeof(GameObject) || (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract);
        // Only GameObject or concrete component element types with a parent get three elements.
        // Types such as string or int give an empty array.
        Array a = Array.CreateInstance(type, objects && parent != null ? 3 : 0);
        for (int i = 0; i < a.Length; i++)
        {
            GameObject go = UI(name.TrimStart('_') + i, parent);
            a.SetValue(type == typeof(GameObject) ? go : (go.GetComponents<Component>().FirstOrDefault(type.IsInstanceOfType) ?? go.AddComponent(type)), i);
        }
        return a;
    }

    public static T Find<T>() where T : Component
    {
        T found = UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault();
        // A missing object fails with the log attached, so the exceptions behind it are shown.
        Assert.True(found != null, typeof(T) + " not found\n" + Log);
        return found;
    }

    // Frames until the condition holds; the AI thinks on its own thread.
    public static void RunUntil(Func<bool> done, int frames = 600)
    {
        // Stops as soon as done() holds, or after 600 frames by default. The 1 ms sleep lets the
        // AI thread progress. A timeout returns silently, so callers assert afterwards.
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
        // Set after Boot, because Boot deletes all prefs.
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
        // The first turn can wait on the AI thread, so frames run until the board reports the game
        // started.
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
        // One more second lets move animations finish before the next action.
        Player.RunSeconds(1f);
    }

    [Fact]
    public void MatchAgainstTheAIPlaysAMoveAndTheAIAnswers()
    {
        StartMatch(0);
        Assert.Equal("TCGame", SceneManager.GetActiveScene().name);
        Assert.Equal(Board.BLACK, Game.current_board.GetColor());
        PlayFirstMove(2);
        // After the player's move and the AI's answer, black is to move again.
        Assert.Equal(Board.BLACK, Game.current_board.GetColor());
        TCScenes.AssertNoException();
    }

    [Fact]
    public void PlayingWhiteTheAIOpens()
    {
        StartMatch(2, 1);
        // With the player on white, the AI's opening move is the only entry in history.
        TCScenes.RunUntil(() => Game.GetHistory().Count == 1);
        Assert.Equal(Board.WHITE, Game.current_board.GetColor());
        TCScenes.AssertNoException();
    }

    [Fact]
    public void UndoAndHintArePaidInStampsAndAShortPlayerIsNotServed()
    {
        TCBoardScript board = StartMatch(2);
        // Set after StartMatch because Boot deletes prefs. Undo and hint each cost 2 here: 5 goes
        // to 3, then to 1.
        PlayerPrefs.SetInt("Point", 5);
        PlayFirstMove(2);
        TCScenes.RunUntil(() => board.GetCanHint());
        TCSceneGame scene = TCScenes.Find<TCSceneGame>();

        scene.UndoButton();
        Assert.Equal(3, PlayerPrefs.GetInt("Point"));
        // Undo takes back both the player's move and the AI's answer.
        Assert.Empty(Game.GetHistory());

        PlayFirstMove(2);
        TCScenes.RunUntil(() => board.GetCanHint());
        scene.HintButton();
        Assert.Equal(1, PlayerPrefs.GetInt("Point"));
        TCScenes.RunUntil(() => !board.GetWaitHint());
        Assert.True(scene._HintSrc.activeSelf);
        Assert.True(board.GetShowDst());

        // With 1 stamp left, undo is refused: the board save string is unchanged, no stamp is
        // taken, and the _CanvasInternetNotStable popup is enabled.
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
        // ContinuePlayer starts a two-player game, so each move is one ply and the side to move
        // alternates.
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
        // Losing focus makes the game scripts on Canvas write the match to the SaveGameAI key.
        GameObject.Find("Canvas").SendMessage("OnApplicationFocus", false);
        Assert.True(PlayerPrefs.HasKey("SaveGameAI"));
        SceneManager.LoadScene("TCMenu");
        // Replaces the board in memory, so the board checked later must come from the save.
        Game.NewGameBoard(Game.P1, Game.P2);
        Player.RunFrames(2);

        TCSceneMenu menu = TCScenes.Find<TCSceneMenu>();
        menu.ContinueAI();
        // With a save present, ContinueAI shows the continue popup; LoadGame then restores the
        // board and history and removes the key.
        Assert.True(menu._CanvasContinue.enabled);
        menu.LoadGame();
        WaitStart();
        Assert.Equal(board, Game.current_board.Save());
        Assert.Equal(2, Game.GetHistory().Count);
        Assert.False(PlayerPrefs.HasKey("SaveGameAI"));
        PlayFirstMove(2);
        TCScenes.AssertNoException();
    }

    // The map's beginner level 1 (one capture wins), from the menu down to the end of the level; a level already
    // played is first selected on the map, then played.
    static TCSceneGame PlayTacticLevelOne(int taps = 1)
    {
        TCScenes.Load("TCMenu");
        TCScenes.Find<TCSelectDifficulty>().SelectBeginner();
        Player.RunFrames(2);
        TCMapSetup map = TCScenes.Find<TCSelectDifficulty>().Beginner.GetComponent<TCMapSetup>();
        // AddMapSnapPoint and one frame run before the level buttons in _Button are read.
        map.AddMapSnapPoint();
        Player.RunFrames(1);
        TCSelectLevel level = map._Button[0].GetComponent<TCSelectLevel>();
        Assert.Equal(1, level._LevelID);
        for (int i = 0; i < taps; i++) level.OnSelected();
        Player.RunFrames(2);
        TCSceneGame scene = TCScenes.Find<TCSceneGame>();
        Assert.True(scene._CanvasTacticDialog.enabled);
        scene.HidePopup(scene._CanvasTacticDialog);
        scene._CanvasTacticDialog.GetComponent<TCStartGameButton>().DoStartGame();
        WaitStart();
        TCScenes.Tap(58);
        TCScenes.Tap(44);
        Player.RunSeconds(3f);
        return scene;
    }

    [Fact]
    public void ATacticLevelRecordsItsStarsAndPaysItsStampsOnce()
    {
        TCScenes.Boot();
        // Winning level 1 takes Point from 0 to 1, sets level 1 to status 2 and level 2 to 1, and
        // moves TacticCurrentLevel to 2 without giving the baby skin.
        PlayerPrefs.SetInt("Point", 0);
        TCSceneGame scene = PlayTacticLevelOne();
        Assert.True(scene._CanvasTacticEndComplete.enabled, TCScenes.Exceptions());
        Assert.Equal(3, TCHelper.GetLevelStar(1));
        Assert.Equal(1, PlayerPrefs.GetInt("Point"));
        Assert.Equal(2, Game.GetLevelStatus(1));
        Assert.Equal(1, Game.GetLevelStatus(2));
        Assert.Equal(2, PlayerPrefs.GetInt("TacticCurrentLevel"));
        Assert.Equal(0, PlayerPrefs.GetInt("MakOwn_baby"));

        // A replay of the same level pays nothing more and leaves level 2 at status 1.
        PlayTacticLevelOne(2);
        Assert.Equal(1, PlayerPrefs.GetInt("Point"));
        Assert.Equal(1, Game.GetLevelStatus(2));
        TCScenes.AssertNoException();
    }

    [Fact]
    public void FinishingTheFirstSetOfTacticsGivesItsSkin()
    {
        TCScenes.Boot();
        // Twenty characters: level 1 at status 1 and the other nineteen at 2. Winning level 1
        // completes the set, which gives the baby skin and its popup.
        PlayerPrefs.SetString("TacticNewLevelStatus", "1" + new string('2', 19));
        TCSceneGame scene = PlayTacticLevelOne();
        Assert.True(scene._CanvasRecieveMak.enabled, TCScenes.Exceptions());
        Assert.Equal(1, PlayerPrefs.GetInt("MakOwn_baby"));
        TCScenes.AssertNoException();
    }

    static void TapEdit(int pos)
    {
        GameObject.Find("tileEdit" + pos).GetComponent<TCTileEditScript>().OnPointerClick(new PointerEventData(EventSystem.current));
        Player.RunFrames(1);
    }

    [Fact]
    public void AnEditedPatternStartsAsAGame()
    {
        TCScenes.Boot();
        TCScenes.Load("TCMenu");
        TCScenes.Find<TCSceneMenu>().ContinuePlayer();
        WaitStart();
        TCScenes.Find<TCSceneGame>().LoadSceneEditMode(1);
        Player.RunFrames(2);
        TCEditModeScenes edit = TCScenes.Find<TCEditModeScenes>();
        edit.SetEndTutorialMode();

        // Side 1 places pieces on 58 and 60, and the second tap on 60 turns that piece into the
        // capital B in the pattern; side 2 places one on 51.
        edit.ClickSwitchMakP1();
        TapEdit(58);
        TapEdit(60);
        TapEdit(60);
        edit.ClickSwitchMakP2();
        TapEdit(51);
        edit.ClickNewEditGame();
        Assert.True(edit._CanvasSelectside.enabled);
        edit.SelectTurnStartBlack();
        edit.NewEditGame();
        WaitStart();

        // The save string holds one character per square, so index 51 holds 'w', 58 holds 'b' and
        // 60 holds 'B', followed by "|B|" with black to move.
        string pattern = new string(' ', 51) + "w      b B   |B|";
        Assert.Equal(pattern, TCDataEditBoard.GetInstance().BoardEditPattern);
        Assert.Equal(pattern, Game.current_board.Save());
        Assert.Equal(Board.BLACK, Game.current_board.GetColor());
        PlayFirstMove(1);
        // In this position the first legal move ends the game.
        Assert.True(TCScenes.Find<TCBoardScript>().GetEndGame());
        TCScenes.AssertNoException();
    }

    [Fact]
    public void SkinsAreBoughtWithStampsAndOnlyForSale()
    {
        TCScenes.Boot();
        PlayerPrefs.SetInt("Point", 1000);
        TCScenes.Load("TCMenu");
        TCSceneMenu menu = TCScenes.Find<TCSceneMenu>();
        TCPurchaseCheckerDisplay shop = TCScenes.Find<TCPurchaseCheckerDisplay>();
        // The shop shows one item per MakDB entry.
        Assert.Equal(MakDB.Count, shop._Checker.Count);
        TCConfirmBuyMak confirm = menu._CanvasConfirmBuyMak.GetComponent<TCConfirmBuyMak>();

        TCCheckerPurchaseInit wood = shop.GetMak(1);
        wood.GetComponent<Toggle>().isOn = true;
        wood.OnValueChange();
        Assert.True(menu._CanvasConfirmBuyMak.enabled);
        // Skin 1 costs 300, so 1000 points become 700, the skin is owned and selected as MakTheme
        // 1, and its status reads makActive.
        Assert.Equal("300", confirm._Price.text);
        confirm.BuyMak();
        Assert.Equal(700, PlayerPrefs.GetInt("Point"));
        Assert.Equal(1, PlayerPrefs.GetInt("MakOwn_wood"));
        Assert.Equal(1, PlayerPrefs.GetInt("MakTheme"));
        Assert.Equal(TCLangDB.Text("makActive"), wood._StatusObj.GetComponent<Text>().text);

        TCCheckerPurchaseInit jade = shop.GetMak(3);
        jade.GetComponent<Toggle>().isOn = true;
        jade.OnValueChange();
        // With 700 left, buying skin 3 shows the not-enough-stamps popup and changes nothing.
        confirm.BuyMak();
        Assert.True(menu._CanvasStampNotEnough.enabled);
        Assert.Equal(700, PlayerPrefs.GetInt("Point"));
        Assert.Equal(0, PlayerPrefs.GetInt("MakOwn_jade"));

        TCCheckerPurchaseInit baby = shop.GetMak(8);
        // Skin 8 shows the "cordition" status and cannot be bought; ownership and the chosen theme
        // stay as they were.
        Assert.Equal(TCLangDB.Text("cordition"), baby._StatusObj.GetComponent<Text>().text);
        baby.GetComponent<Toggle>().isOn = true;
        baby.OnValueChange();
        confirm.BuyMak();
        Assert.Equal(0, PlayerPrefs.GetInt("MakOwn_baby"));
        Assert.Equal(1, PlayerPrefs.GetInt("MakTheme"));

        PlayerPrefs.SetInt("MakOwn_baby", 1);
        // Once MakOwn_baby is set directly, CheckAllMakStatus refreshes the status text to
        // "owned".
        shop.CheckAllMakStatus();
        Assert.Equal(TCLangDB.Text("owned"), baby._StatusObj.GetComponent<Text>().text);
        TCScenes.AssertNoException();
    }

    [Fact]
    public void StampsAreNotSoldWhileBillingIsNotReady()
    {
        TCScenes.Boot();
        PlayerPrefs.SetInt("Point", 10);
        TCScenes.Load("TCMenu");
        var pack = new GameObject("Pack").AddComponent<TCBuyStampInit>();
        TCScenes.Fill(pack, pack.transform, 1);
        // BuyStamp is expected to leave Point at 10 and the BuyStamp flag false while billing is
        // not ready.
        pack.Init(0, "stamp_1", "10 stamps", "$1");
        pack.BuyStamp();
        Player.RunFrames(2);
        Assert.Equal(10, PlayerPrefs.GetInt("Point"));
        Assert.False(TCGame.GetInstance().BuyStamp);
        TCScenes.AssertNoException();
    }

    // A toggle of the settings popup (on by default) with the scripts it carries; a touch switches it and reaches every script.
    static GameObject SettingToggle(string pref, params Type[] scripts)
    {
        // Created under the settings canvas, starting on; one frame lets its scripts start.
        GameObject go = TCScenes.UI(pref, TCScenes.Find<TCSceneGame>()._CanvasSettings.transform);
        go.AddComponent<Toggle>();
        var setting = go.AddComponent<TCToggleSetting>();
        setting._PlayerPrefsName = pref;
        setting._On = true;
        foreach (Type t in scripts) go.AddComponent(t);
        Player.RunFrames(1);
        return go;
    }

    static void Switch(GameObject toggle)
    {
        Toggle t = toggle.GetComponent<Toggle>();
        t.isOn = !t.isOn;
        // The toggle is flipped first, then every click handler on it is called, as a touch would
        // reach all of them.
        foreach (IPointerClickHandler h in toggle.GetComponents<IPointerClickHandler>()) h.OnPointerClick(new PointerEventData(EventSystem.current));
    }

    [Fact]
    public void SettingsApplyAndPersist()
    {
        TCBoardScript board = StartMatch(0);
        GameObject number = SettingToggle("ShowNumber", typeof(TCShowNumberSettings));
        number.GetComponent<TCShowNumberSettings>()._Board = board.gameObject;
        GameObject music = SettingToggle("Music", typeof(TCSoundSetting));
        GameObject animation = SettingToggle("Animation", typeof(TCShowAnimationSetting));
        animation.GetComponent<TCShowAnimationSetting>()._EffectController = Global.GetInstance().GetEffectController();
        Assert.True(number.GetComponent<Toggle>().isOn);

        Switch(number);
        Switch(music);
        Switch(animation);
        // Each switched setting is stored as 0. ShowNumber hides tile0's Number child, and Music
        // turns the music volume off.
        Assert.Equal(0, PlayerPrefs.GetInt("ShowNumber"));
        Assert.False(GameObject.Find("tile0").transform.Find("Number").gameObject.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("Music"));
        Assert.False(TCGame.GetInstance().GetSoundManager().IsMusicVolumnOn());
        Assert.Equal(0, PlayerPrefs.GetInt("Animation"));

        PlayerPrefs.Save();
        // Reloading TCGame rebuilds the board, and the Number child stays hidden because the saved
        // pref is read again.
        SceneManager.LoadScene("TCGame");
        Player.RunFrames(2);
        Assert.False(GameObject.Find("tile0").transform.Find("Number").gameObject.activeSelf);
        TCScenes.AssertNoException();
    }

    [Fact]
    public void TheLanguageChangesTheShownTexts()
    {
        TCScenes.Boot();
        PlayerPrefs.SetString("CurrentLang", "th");
        // Set in both prefs and TCLangDB, so the menu is built in Thai.
        TCLangDB.ChangeLang("th");
        TCScenes.Load("TCMenu");
        TCSceneMenu menu = TCScenes.Find<TCSceneMenu>();
        Text status = TCScenes.Find<TCPurchaseCheckerDisplay>().GetMak(0)._StatusObj.GetComponent<Text>();
        Assert.Equal(TCLangDB.Text("makActive"), status.text);
        string thai = status.text;

        menu.OnShowUILanguage(menu._CanvasLanguage);
        Assert.True(menu._CanvasLanguage.enabled);
        menu.ChangeLang("en");
        menu.OnHideUILanguage(menu._CanvasLanguage);
        Assert.Equal("en", PlayerPrefs.GetString("CurrentLang"));
        Assert.Equal("en", TCLangDB.GetCurrentLang());
        // The same Text object now holds the English makActive string, so changing the language
        // refreshed the shown text.
        Assert.NotEqual(thai, status.text);
        Assert.Equal(TCLangDB.Text("makActive"), status.text);
        Assert.False(menu._CanvasLanguage.enabled);
        TCScenes.AssertNoException();
    }

    [Fact]
    public void TheAITalksWhenThePlayerIsSlowAndStopsTalking()
    {
        StartMatch(0);
        TCAITalk talk = TCScenes.Find<TCAITalk>();
        // 21 idle seconds make the AI show its bored line; 3 seconds later the face and the speech
        // bubble are hidden.
        Player.RunSeconds(21f);
        Assert.True(talk._AIImg.gameObject.activeSelf);
        Assert.Equal(TCLangDB.Text("baby_bored"), talk._AITalk.text);
        Player.RunSeconds(3f);
        Assert.False(talk._AIImg.gameObject.activeSelf);
        Assert.False(talk._AITalk.transform.parent.gameObject.activeSelf);
        TCScenes.AssertNoException();
    }

    [Fact]
    public void ProgressOnTheOldMapIsPaidInStampsOnce()
    {
        TCScenes.Boot();
        // On the first menu load, the old map status "2221" with 5 points gives 8 points, removes
        // the old key and sets FirstInitializedNewVersion to 1.
        PlayerPrefs.SetString("TacticLevelStatus", "2221");
        PlayerPrefs.SetInt("Point", 5);
        TCScenes.Load("TCMenu");
        Assert.Equal(8, PlayerPrefs.GetInt("Point"));
        Assert.False(PlayerPrefs.HasKey("TacticLevelStatus"));
        Assert.Equal(1, PlayerPrefs.GetInt("FirstInitializedNewVersion"));
        // A second load pays nothing again; Point stays at 8.
        TCScenes.Load("TCMenu");
        Assert.Equal(8, PlayerPrefs.GetInt("Point"));
        TCScenes.AssertNoException();
    }
}
