// Stands in for the Unity engine: Instantiate's copy of a hierarchy, as Unity's serializer does it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static Object Clone(Object original, Vector3? position, Quaternion rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                // A copy of an object that is neither a GameObject nor a component is a shallow
                // MemberwiseClone here, so its arrays, lists and nested objects stay shared with
                // the original; Unity copies such an object through its serializer, which gives
                // the copy its own collections.
                var copy = (Object)Copy(original);
                copy._name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            GameObject root = CopyTree(src, map, pairs);
            root._name = src._name + "(Clone)";
            foreach (var (from, to) in pairs) CopyFields(from, to, map);
            root.transform.position = position ?? src.transform.position;
            if (position.HasValue) root.transform.rotation = rotation;
            if (src._activeSelf)
            {
                root._activeSelf = true;
                Player.Activate(root);
            }
            return original is Component ? (Object)map[original] : root;
        }

        static object Copy(object o) => typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, null);

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src._name, false) { tag = src.tag };
            go._activeSelf = false;
            if (src.transform is RectTransform) go.EnsureRectTransform();
            map[src] = go;
            map[src.transform] = go.transform;
            pairs.Add((src.transform, go.transform));
            for (int i = 1; i < src._components.Count; i++)
            {
                Component from = src._components[i];
                var to = (Component)Activator.CreateInstance(from.GetType(), true);
                to.gameObject = go;
                go._components.Add(to);
                if (to is MonoBehaviour mb) Player.behaviours.Add(mb);
                map[from] = to;
                pairs.Add((from, to));
            }
            foreach (Transform child in src.transform._children)
            {
                GameObject c = CopyTree(child.gameObject, map, pairs);
                c._activeSelf = child.gameObject._activeSelf;
                Player.roots.RemoveRef(c);
                c.transform._parent = go.transform;
                go.transform._children.Add(c.transform);
            }
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            if (from is Behaviour b) ((Behaviour)to)._enabled = b._enabled;
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (engine)
                    {
                        // Event fields of engine components are skipped here, so the clone keeps
                        // the empty event its constructor made; Unity copies the listeners set in
                        // the inspector and drops only those added at run time.
                        if (f.Name == "_parent" || f.Name == "_children" || typeof(UnityEventBase).IsAssignableFrom(f.FieldType)
                            || typeof(IDictionary).IsAssignableFrom(f.FieldType)) continue;
                    }
                    else if (!IsSerialized(f)) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map, 0));
                }
            }
        }

        static bool IsSerialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0 && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
            && IsSerializableType(f.FieldType);

        static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && IsSerializableType(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && IsSerializableType(t.GetGenericArguments()[0]);
            if (t.Assembly == typeof(Object).Assembly) return t.IsValueType;
            return t.Assembly != typeof(object).Assembly && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object Remap(object v, Dictionary<object, object> map, int depth)
        {
            // A null field stays null in this stub; Unity's serializer gives a null field of a
            // serializable class a new default instance in the copy.
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
            Type t = v.GetType();
            if (v is Array a)
            {
                var copy = (Array)a.Clone();
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v) copy.Add(Remap(item, map, depth + 1));
                return copy;
            }
            if (t.IsClass && t != typeof(string) && depth < 7 && t.Assembly != typeof(object).Assembly && t.IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = RuntimeHelpers.GetUninitializedObject(t);
                for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                    foreach (FieldInfo f in bt.GetFields(Fields))
                        f.SetValue(copy, IsSerialized(f) ? Remap(f.GetValue(v), map, depth + 1) : f.GetValue(v));
                return copy;
            }
            return v;
        }
    }
}
