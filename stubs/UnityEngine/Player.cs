// Stands in for the Unity player: the frame loop, messages, coroutines, destruction and simulated time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Player
    {
        /// <summary>
        /// Each frame moves time on by a fixed 1/30 s; Unity's deltaTime follows real elapsed time
        /// and Time.timeScale, and this stub has neither.
        /// </summary>
        const float Step = 1f / 30f;
        const float Eps = 1e-4f;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(float time, Object obj)> destroyQueue = new List<(float, Object)>();
        internal static readonly List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly Dictionary<(Type, string, bool), MethodInfo> _Methods = new Dictionary<(Type, string, bool), MethodInfo>();

        public static bool quitRequested { get; private set; }

        /// <summary>Runs n frames: scene loads, Start, Update, invokes, coroutines, LateUpdate, OnGUI, end of frame, destroys.</summary>
        public static void RunFrames(int n)
        {
            for (int i = 0; i < n && !quitRequested; i++) Frame();
        }

        /// <summary>Runs frames until the simulated time has advanced by the given seconds.</summary>
        public static void RunSeconds(float seconds)
        {
            float end = Time.time + seconds;
            while (Time.time + Eps < end && !quitRequested) Frame();
        }

        /// <summary>Destroys every object at once and resets time, coroutines, invokes and the active scene.</summary>
        public static void Reset()
        {
            foreach (GameObject go in roots.ToArray()) DestroyNow(go);
            roots.Clear();
            behaviours.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            invokes.Clear();
            SceneManager._pending.Clear();
            SceneManager._active = "";
            Resources._cache.Clear();
            Time.time = 0;
            Time.deltaTime = 0;
            Time.frameCount = 0;
            quitRequested = false;
        }

        internal static void Quit()
        {
            // Quitting here only stops the frame loop; Unity goes on to unload the scenes, so
            // OnDisable and OnDestroy follow OnApplicationQuit.
            quitRequested = true;
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb._destroyed) Send(mb, "OnApplicationQuit");
            PlayerPrefs.Save();
        }

        static void Frame()
        {
            Time.frameCount++;
            Time.deltaTime = Step;
            Time.time += Step;
            SceneManager.ProcessPending();
            MonoBehaviour[] all = behaviours.ToArray();
            foreach (MonoBehaviour mb in all)
                if (mb._onEnabled && !mb._started && !mb._destroyed)
                {
                    mb._started = true;
                    Send(mb, "Start");
                }
            if (Time.frameCount == 1)
                foreach (MonoBehaviour mb in all)
                    if (mb._onEnabled && !mb._destroyed) Send(mb, "OnApplicationFocus", true);
            // No FixedUpdate or physics step runs in this stub; Unity calls FixedUpdate zero or
            // more times per frame before Update.
            Call(all, "Update");
            RunInvokes();
            RunCoroutines(false);
            Call(all, "LateUpdate");
            // OnGUI is sent once per frame here; Unity sends it at least twice, for the layout and
            // repaint events, and again for each input event.
            Call(all, "OnGUI");
            RunCoroutines(true);
            var due = destroyQueue.FindAll(d => d.time <= Time.time + Eps);
            destroyQueue.RemoveAll(d => d.time <= Time.time + Eps);
            foreach (var d in due) DestroyNow(d.obj);
        }

        static void Call(MonoBehaviour[] all, string message)
        {
            foreach (MonoBehaviour mb in all)
                if (mb._started && mb._onEnabled && !mb._destroyed) Send(mb, message);
        }

        static void RunInvokes()
        {
            var due = invokes.FindAll(i => i.time <= Time.time + Eps);
            invokes.RemoveAll(i => i.time <= Time.time + Eps);
            foreach (var inv in due)
                if (!Object.IsNull(inv.owner)) Send(inv.owner, inv.method);
        }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name, bool withArg)
        {
            if (_Methods.TryGetValue((type, name, withArg), out MethodInfo found)) return found;
            MethodInfo best = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n > 1) continue;
                    if (best == null || (n == 1) == withArg) best = m;
                }
                if (best != null) break;
            }
            _Methods[(type, name, withArg)] = best;
            return best;
        }

        internal static bool Send(MonoBehaviour mb, string name) => Send(mb, name, null, false);

        internal static bool Send(MonoBehaviour mb, string name, object arg) => Send(mb, name, arg, true);

        static bool Send(MonoBehaviour mb, string name, object arg, bool hasArg)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, hasArg);
            if (m == null) return false;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
                args = new[] { hasArg || !ps[0].ParameterType.IsValueType ? arg : Activator.CreateInstance(ps[0].ParameterType) };
            try
            {
                m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return true;
        }

        internal static void SendMessage(GameObject go, string name, object arg, bool hasArg)
        {
            bool any = false;
            if (go.activeInHierarchy)
                foreach (Component c in go._components.ToArray())
                    if (c is MonoBehaviour mb && !mb._destroyed) any |= Send(mb, name, arg, hasArg);
            if (!any) Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        internal static void Broadcast(GameObject go, string name, object arg, ref bool any)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go._components.ToArray())
                if (c is MonoBehaviour mb && !mb._destroyed) any |= Send(mb, name, arg, true);
            foreach (Transform child in go.transform._children.ToArray()) Broadcast(child.gameObject, name, arg, ref any);
        }

        // ---- activation ----

        internal static void AwakeAndEnable(MonoBehaviour mb)
        {
            if (!mb._awoken)
            {
                mb._awoken = true;
                Send(mb, "Awake");
            }
            if (mb._enabled && !mb._onEnabled && !mb._destroyed && mb.gameObject.activeInHierarchy)
            {
                mb._onEnabled = true;
                Send(mb, "OnEnable");
            }
        }

        internal static void Disable(MonoBehaviour mb)
        {
            if (!mb._onEnabled) return;
            mb._onEnabled = false;
            Send(mb, "OnDisable");
        }

        internal static void Activate(GameObject go)
        {
            foreach (Component c in go._components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (c is MonoBehaviour mb && !mb._destroyed) AwakeAndEnable(mb);
            }
            foreach (Transform child in go.transform._children.ToArray())
                if (child.gameObject._activeSelf && go.activeInHierarchy) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go._components.ToArray())
                if (c is MonoBehaviour mb)
                {
                    Disable(mb);
                    StopAll(mb);
                }
            foreach (Transform child in go.transform._children.ToArray())
                if (child.gameObject._activeSelf) Deactivate(child.gameObject);
        }

        // ---- destruction ----

        internal static void DestroyNow(Object o)
        {
            if (Object.IsNull(o)) return;
            if (o is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                DestroyTree(go);
                Transform t = go.transform;
                if (t._parent != null) t._parent._children.RemoveRef(t);
                else roots.RemoveRef(go);
            }
            else if (o is Transform)
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (o is Component c)
            {
                DestroyComponent(c);
                c.gameObject?._components.RemoveRef(c);
            }
            else o._destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go._components.ToArray()) DestroyComponent(c);
            foreach (Transform child in go.transform._children.ToArray()) DestroyTree(child.gameObject);
            go._destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c._destroyed) return;
            if (c is MonoBehaviour mb)
            {
                Disable(mb);
                if (mb._awoken) Send(mb, "OnDestroy");
                behaviours.RemoveRef(mb);
                StopAll(mb);
                invokes.RemoveAll(i => ReferenceEquals(i.owner, mb));
            }
            c._destroyed = true;
        }

        // Removes by identity: Object.Equals holds two destroyed objects equal, as Unity's does.
        internal static void RemoveRef<T>(this List<T> list, T item) where T : class
        {
            int i = list.FindIndex(x => ReferenceEquals(x, item));
            if (i >= 0) list.RemoveAt(i);
        }

        internal static IEnumerable<GameObject> AllGameObjects()
        {
            var stack = new Stack<Transform>();
            for (int i = roots.Count - 1; i >= 0; i--) stack.Push(roots[i].transform);
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                yield return t.gameObject;
                for (int i = t._children.Count - 1; i >= 0; i--) stack.Push(t._children[i]);
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { routine = routine, owner = owner };
            coroutines.Add(c);
            Resume(c);
            return c;
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (ReferenceEquals(c.routine, routine) && ReferenceEquals(c.owner, owner)) Finish(c);
        }

        static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (ReferenceEquals(c.owner, owner)) Finish(c);
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            coroutines.Remove(c);
        }

        static void Resume(Coroutine c)
        {
            c.frame = Time.frameCount;
            c.wait = null;
            c.until = 0;
            c.endOfFrame = false;
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                Finish(c);
                return;
            }
            switch (c.routine.Current)
            {
                case WaitForSeconds w: c.until = Time.time + w.m_Seconds; break;
                case WaitForEndOfFrame _: c.endOfFrame = true; break;
                case Coroutine child: c.wait = child; break;
                case IEnumerator nested: c.wait = StartCoroutine(c.owner, nested); break;
                case IWait w: c.wait = w; break;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (Object.IsNull(c.owner) || !c.owner.gameObject.activeInHierarchy)
                {
                    Finish(c);
                    continue;
                }
                if (c.endOfFrame != endOfFrame || (!endOfFrame && c.frame == Time.frameCount)) continue;
                bool ready = c.wait switch
                {
                    Coroutine child => child.done,
                    IWait w => !w.keepWaiting,
                    _ => c.until <= Time.time + Eps,
                };
                if (ready) Resume(c);
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        internal static int frameCount;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal object wait;
        internal float until;
        internal int frame;
        internal bool endOfFrame, done;
    }

    internal interface IWait
    {
        bool keepWaiting { get; }
    }

    public class AsyncOperation : YieldInstruction, IWait
    {
        internal string _scene;
        internal bool _done;
        public bool isDone => _done;
        /// <summary>
        /// Progress jumps straight to 0.9 here; Unity's climbs from 0 toward 0.9 while the scene
        /// loads.
        /// </summary>
        public float progress => _done ? 1f : 0.9f;
        public bool allowSceneActivation { get; set; } = true;
        bool IWait.keepWaiting => !_done;
    }
}
