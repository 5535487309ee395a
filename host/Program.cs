// Plays the Unity player's part: builds each scene's root scripts, loads TCGameSelect, runs the frames and
// reads typed lines, each standing in for a touch on a wired button (see README.md).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    // Scene name -> its root objects, each with the scripts it carries.
    public static readonly Dictionary<string, string[][]> Scenes = new Dictionary<string, string[][]>
    {
        { "TCGameSelect", new[] { new[] { "Canvas", "SceneGameSelect" } } },
        { "TCInit", new[] { new[] { "TCFacebook", "TCGameInit", "TCFacebookListener" }, new[] { "main_bgm", "TCBGM", "UnityEngine.AudioSource" } } },
        { "TCFacebook", new[] { new[] { "Canvas", "TCSceneFacebook" } } },
        { "TCMenu", new[] { new[] { "CanvasMain", "TCSceneMenu" } } },
        { "TCMenuLandscape", new[] { new[] { "CanvasMain", "TCSceneMenu" } } },
        { "TCGame", new[] { new[] { "Canvas", "TCSceneGame", "TCAITalk", "TCPlayerPoints" } } },
        { "TCGameLandscape", new[] { new[] { "Canvas", "TCSceneGame", "TCAITalk", "TCPlayerPoints" } } },
        { "TCGameLandscape2", new[] { new[] { "Canvas", "TCSceneGame", "TCAITalk", "TCPlayerPoints" } } },
        { "TCEditMode", new[] { new[] { "CanvasEditMode", "TCEditModeScenes" } } },
        { "ZENMEZOInit", new[] { new[] { "Canvas", "ZENMEZOSceneInit" } } },
        { "ZENMEZOLogin", new[] { new[] { "CanvasMain", "ZENMEZOSceneLogin" } } },
        { "ZENMEZOLobby", new[] { new[] { "CanvasMain", "ZENMEZOSceneLobby" } } },
        { "ZENMEZOGame", new[] { new[] { "CanvasMain", "ZENMEZOSceneGame" } } },
    };

    // Prefabs the code loads from Resources on a job's path -> the script at their root, whose serialized
    // children the prefab carries.
    public static readonly Dictionary<string, string> Prefabs = new Dictionary<string, string>
    {
        { "ZENMEZO/Prefabs/CanvasNotifyMsg", "MHOUINotifyMsg" },
    };

    static readonly Assembly _Game = Assembly.Load("Assembly-CSharp");
    static readonly List<Component> _Live = new List<Component>();

    public static void Main(string[] args)
    {
        Start();
        string line;
        while (!Player.quitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Execute(line);
        }
    }

    public static void Start()
    {
        SceneManager.sceneBuilder = Build;
        foreach (KeyValuePair<string, string> prefab in Prefabs)
        {
            Type type = FindType(prefab.Value);
            if (type != null) Wire(Resources.Load<GameObject>(prefab.Key).AddComponent(type));
        }
        SceneManager.LoadScene("TCGameSelect");
        Player.RunSeconds(1f);
    }

    // As a scene load would: every root is made first, then they wake together.
    public static void Build(string scene)
    {
        Console.WriteLine("[scene] " + scene);
        string[][] roots;
        if (!Scenes.TryGetValue(scene, out roots)) return;
        var made = new List<GameObject>();
        foreach (string[] root in roots)
        {
            var go = new GameObject(root[0]);
            go.SetActive(false);
            foreach (string name in root.Skip(1))
            {
                Type type = FindType(name);
                if (type == null) Debug.LogWarning("The script " + name + " of " + scene + " is not in the build");
                else _Live.Add(go.AddComponent(type));
            }
            made.Add(go);
        }
        // The TC music object holds a clip for each sound; no art ships, so each is a blank placeholder.
        TCBGM bgm = made[made.Count - 1].GetComponent<TCBGM>();
        if (bgm != null) bgm._Sound = Enumerable.Range(0, (int)TCSoundManager.SoundType.MAX).Select(i => Resources.Load<AudioClip>("Sound/" + (TCSoundManager.SoundType)i)).ToArray();
        foreach (GameObject go in made) go.SetActive(true);
    }

    // "Type.Method [args]", "load Scene" or "wait S"; a touch takes a frame.
    public static void Execute(string line)
    {
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        try
        {
            if (words[0] == "load") SceneManager.LoadScene(words[1]);
            else if (words[0] == "wait") { Wait(float.Parse(words[1])); return; }
            else Call(words[0], words.Skip(1).ToArray());
        }
        catch (Exception e)
        {
            Debug.LogException(e is TargetInvocationException ? e.InnerException : e);
        }
        Player.RunFrames(1);
    }

    // As on a device, the frames of a wait take their time, so that the server's answers arrive within it.
    static void Wait(float seconds)
    {
        float end = Time.time + seconds;
        while (Time.time < end && !Player.quitRequested)
        {
            Player.RunFrames(1);
            Thread.Sleep((int)(Time.deltaTime * 1000));
        }
    }

    static void Call(string target, string[] args)
    {
        int dot = target.LastIndexOf('.');
        Type type = FindType(target.Substring(0, dot));
        if (type == null) throw new ArgumentException("No script named " + target.Substring(0, dot));
        MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
            .First(m => m.Name == target.Substring(dot + 1) && m.GetParameters().Length == args.Length);
        object instance = method.IsStatic ? null : Live(type);
        if (!method.IsStatic && instance == null) throw new ArgumentException("No live " + type.Name);
        object[] values = method.GetParameters().Select((p, i) => p.ParameterType.IsEnum
            ? Enum.Parse(p.ParameterType, args[i]) : Convert.ChangeType(args[i], p.ParameterType)).ToArray();
        method.Invoke(instance, values);
    }

    // The live script of that type, or its singleton.
    static object Live(Type type)
    {
        _Live.RemoveAll(c => c == null);
        object live = _Live.FirstOrDefault(c => type.IsInstanceOfType(c));
        MethodInfo getInstance = type.GetMethod("GetInstance", BindingFlags.Public | BindingFlags.Static, Type.EmptyTypes);
        return live ?? getInstance?.Invoke(null, null);
    }

    static void Wire(Component component)
    {
        for (Type t = component.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                if (f.FieldType != typeof(GameObject) && !typeof(Component).IsAssignableFrom(f.FieldType)) continue;
                var child = new GameObject(f.Name, typeof(RectTransform));
                child.transform.SetParent(component.transform, false);
                f.SetValue(component, f.FieldType == typeof(GameObject) ? child : (object)child.AddComponent(f.FieldType));
            }
        }
    }

    static Type FindType(string name)
    {
        return _Game.GetType(name) ?? typeof(GameObject).Assembly.GetType(name);
    }
}
