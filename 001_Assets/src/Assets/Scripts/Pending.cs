/*
 * Queues method calls by key and replays them by reflection once a target object is passed to
 * Call, in the order they were added.
 */
using System.Collections.Generic;
using System.Reflection;

// Calls kept back until their target (a scene script or the remote) is ready.
public static class Pending
{
    private class Entry
    {
        public string Method;
        public object[] Args;
    }

    private static readonly Dictionary<string, List<Entry>> _Entries = new Dictionary<string, List<Entry>>();

    public static void Add(string key, string method, params object[] args)
    {
        List<Entry> list;
        if (!_Entries.TryGetValue(key, out list))
        {
            list = new List<Entry>();
            _Entries[key] = list;
        }
        // A null args array is stored as empty.
        list.Add(new Entry { Method = method, Args = args ?? new object[0] });
    }

    public static bool HasKey(string key)
    {
        return _Entries.ContainsKey(key);
    }

    public static void Call(string key, object target)
    {
        List<Entry> list;
        if (!_Entries.TryGetValue(key, out list))
        {
            return;
        }
        // The key is removed before invoking, so calls added during the replay are kept for a
        // later Call.
        _Entries.Remove(key);

        foreach (Entry entry in list)
        {
            foreach (MethodInfo method in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                // Methods are matched by name and parameter count only. The first such method
                // runs, and an entry with no match is dropped without error.
                if (method.Name == entry.Method && method.GetParameters().Length == entry.Args.Length)
                {
                    method.Invoke(target, entry.Args);
                    break;
                }
            }
        }
    }
}
