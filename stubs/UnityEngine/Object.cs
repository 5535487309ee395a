// Stands in for the Unity engine: Object, GameObject and the component base classes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver,
    }

    public class Object
    {
        internal bool _destroyed;
        internal string _name = "";

        public string name
        {
            get { return this is Component c && c.gameObject is GameObject g ? g._name : _name; }
            set { if (this is Component c && c.gameObject is GameObject g) g._name = value; else _name = value; }
        }

        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o._destroyed;

        public static implicit operator bool(Object exists) => !IsNull(exists);

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            return xn || yn ? xn && yn : ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);

        public override int GetHashCode() => base.GetHashCode();

        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static Object Instantiate(Object original) => Cloner.Clone(original, null, Quaternion.identity);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Clone(original, position, rotation);

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, Quaternion.identity);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Clone(original, position, rotation);

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t)
        {
            if (!IsNull(obj)) Player.destroyQueue.Add((Time.time + t, obj));
        }

        public static void DestroyObject(Object obj) => Destroy(obj, 0f);

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (GameObject go in Player.AllGameObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (go is T g) found.Add(g);
                foreach (Component c in go._components) if (c is T t && !c._destroyed) found.Add(t);
            }
            return found.ToArray();
        }

        /// <summary>
        /// Assets from Resources are destroyed as well in this stub; Unity refuses to destroy an
        /// asset unless allowDestroyingAssets is passed.
        /// </summary>
        public static void DestroyImmediate(Object obj) => Player.DestroyNow(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (IsNull(go)) return;
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            // This stub only sets a flag; Unity also moves the object into a separate
            // DontDestroyOnLoad scene, so its scene changes.
            go._dontDestroy = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal Transform _transform;
        internal bool _activeSelf = true;
        internal bool _dontDestroy;
        internal bool _isAsset;
        string _tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, bool asset)
        {
            _name = name;
            _isAsset = asset;
            _transform = new Transform { gameObject = this };
            _components.Add(_transform);
            if (!asset) Player.roots.Add(this);
        }

        public Transform transform => _transform;
        public GameObject gameObject => this;
        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy
        {
            get
            {
                if (_destroyed) return false;
                Transform t = _transform;
                for (; t._parent != null; t = t._parent)
                    if (!t.gameObject._activeSelf) return false;
                return t.gameObject._activeSelf && !t.gameObject._isAsset;
            }
        }

        /// <summary>
        /// Any string is accepted here; Unity throws for a tag that is not defined in the project's
        /// tag list.
        /// </summary>
        public string tag { get => _tag; set => _tag = value; }

        public void SetActive(bool value)
        {
            // A destroyed GameObject ignores SetActive here; Unity throws
            // MissingReferenceException when the members of a destroyed object are used.
            if (_activeSelf == value || _destroyed) return;
            bool was = activeInHierarchy;
            _activeSelf = value;
            bool now = activeInHierarchy;
            if (!was && now) Player.Activate(this);
            else if (was && !now) Player.Deactivate(this);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in _components)
                if (c is T t) return t;
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in _components)
                if (c is T t) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default(T);
            T t = GetComponent<T>();
            if (t != null) return t;
            foreach (Transform child in _transform._children)
            {
                t = child.gameObject.GetComponentInChildren<T>();
                if (t != null) return t;
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            CollectInChildren(list);
            return list.ToArray();
        }

        void CollectInChildren<T>(List<T> list)
        {
            if (!activeInHierarchy) return;
            list.AddRange(GetComponents<T>());
            foreach (Transform child in _transform._children) child.gameObject.CollectInChildren(list);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = _transform; t != null; t = t._parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (rc.m_Type0 != null && GetComponentOfType(rc.m_Type0) == null) AddComponent(rc.m_Type0);
            if (type == typeof(RectTransform) || type.Namespace == "UnityEngine.UI" || type == typeof(Canvas)) EnsureRectTransform();
            if (typeof(Transform).IsAssignableFrom(type)) return _transform;
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            _components.Add(c);
            if (c is MonoBehaviour mb)
            {
                Player.behaviours.Add(mb);
                if (activeInHierarchy) Player.AwakeAndEnable(mb);
            }
            return c;
        }

        internal Component GetComponentOfType(Type type)
        {
            foreach (Component c in _components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        // A UI object's transform is a RectTransform: the plain one is swapped, keeping its place in the hierarchy.
        internal void EnsureRectTransform()
        {
            if (_transform is RectTransform) return;
            Transform old = _transform;
            var r = new RectTransform { gameObject = this };
            r._parent = old._parent;
            r._children.AddRange(old._children);
            foreach (Transform child in r._children) child._parent = r;
            if (old._parent != null) old._parent._children[old._parent._children.FindIndex(x => ReferenceEquals(x, old))] = r;
            r._localPosition = old._localPosition;
            r._localScale = old._localScale;
            r._rotation = old._rotation;
            _components[0] = r;
            _transform = r;
            old._destroyed = true;
        }

        public void SendMessage(string methodName) => Player.SendMessage(this, methodName, null, false);

        public void SendMessage(string methodName, object value) => Player.SendMessage(this, methodName, value, true);

        public void BroadcastMessage(string methodName, object parameter)
        {
            bool any = false;
            Player.Broadcast(this, methodName, parameter, ref any);
            if (!any) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool any = false;
            Player.Broadcast(this, methodName, parameter, ref any);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            bool rooted = name.StartsWith("/");
            foreach (GameObject go in Player.AllGameObjects())
            {
                if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
                Transform t = go._transform;
                int i = parts.Length - 2;
                for (; i >= 0 && parts[i] != ""; i--)
                {
                    t = t._parent;
                    if (t == null || t.name != parts[i]) break;
                }
                if (i >= 0 && parts[i] != "") continue;
                if (rooted && t._parent != null) continue;
                return go;
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject _gameObject;

        public GameObject gameObject { get => _gameObject; internal set => _gameObject = value; }
        public Transform transform => _gameObject.transform;

        public T GetComponent<T>() => _gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => _gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => _gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => _gameObject.GetComponentsInChildren<T>();
        public void SendMessage(string methodName) => _gameObject.SendMessage(methodName);
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (this is MonoBehaviour mb && _gameObject != null && _gameObject.activeInHierarchy)
                {
                    if (value) Player.AwakeAndEnable(mb);
                    else Player.Disable(mb);
                }
            }
        }

        public bool isActiveAndEnabled => _enabled && _gameObject != null && _gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken, _onEnabled, _started;

        public Coroutine StartCoroutine(IEnumerator routine) => Player.StartCoroutine(this, routine);

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Player.FindMethod(GetType(), methodName, value != null);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object[] args = m.GetParameters().Length == 1 ? new[] { value } : null;
            return StartCoroutine((IEnumerator)m.Invoke(this, args));
        }

        public void StopCoroutine(IEnumerator routine) => Player.StopCoroutine(this, routine);

        public void Invoke(string methodName, float time) => Player.invokes.Add((this, methodName, Time.time + time));

        public static void print(object message) => Debug.Log(message);
    }
}
