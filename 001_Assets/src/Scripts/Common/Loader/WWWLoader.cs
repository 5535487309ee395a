/*
 * Runs url downloads as coroutines on a hidden MonoBehaviour. When each finishes, it calls either
 * the success or the failed handlers with the WWW and each handler's own args. IMMEDIATELY
 * requests start at once. QUEUE requests wait in one static queue, which a single RunQueue
 * coroutine, guarded by _QueueRunning, works through one at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// url loader : IMMEDIATELY starts the request now, QUEUE waits for the requests queued before it
public class WWWLoader
{
    public enum Flag
    {
        IMMEDIATELY,
        QUEUE
    }

    public class LoadURLData
    {
        public Action<WWW, object[]> action;
        public object[] args;
    }

    private class Worker : MonoBehaviour { }

    private static MonoBehaviour _Worker = null;
    private static readonly Queue<IEnumerator> _Queue = new Queue<IEnumerator>();
    private static bool _QueueRunning = false;

    public static void CoInit(MonoBehaviour worker)
    {
        // Resetting the flag lets the next queued request start a fresh RunQueue on this host.
        _Worker = worker;
        _QueueRunning = false;
    }

    private static MonoBehaviour GetWorker()
    {
        if (_Worker == null)
        {
            // Made on demand and kept across scene loads.
            GameObject obj = new GameObject("WWWLoader");
            GameObject.DontDestroyOnLoad(obj);
            _Worker = obj.AddComponent<Worker>();
            _QueueRunning = false;
        }
        return _Worker;
    }

    public static void LoadURLDynamic(string url, LoadURLData[] success, Flag flag)
    {
        LoadURLDynamic(url, success, null, flag);
    }

    public static void LoadURLDynamic(string url, LoadURLData[] success, LoadURLData[] failed, Flag flag)
    {
        IEnumerator load = Load(url, success, failed);
        if (flag == Flag.IMMEDIATELY)
        {
            GetWorker().StartCoroutine(load);
        }
        else
        {
            _Queue.Enqueue(load);
            // Fetching the worker before the flag check means a newly created worker has already
            // reset _QueueRunning, so RunQueue restarts on it.
            GetWorker();
            if (!_QueueRunning)
            {
                _QueueRunning = true;
                GetWorker().StartCoroutine(RunQueue());
            }
        }
    }

    private static IEnumerator RunQueue()
    {
        while (_Queue.Count > 0)
        {
            // Waits for each load to finish before taking the next. Requests queued while the loop
            // runs join the same loop.
            yield return GetWorker().StartCoroutine(_Queue.Dequeue());
        }
        _QueueRunning = false;
    }

    private static IEnumerator Load(string url, LoadURLData[] success, LoadURLData[] failed)
    {
        WWW www = new WWW(url);
        yield return www;

        // Any non-empty error picks the failed list. A null list runs nothing, and handlers with a
        // null action are skipped.
        LoadURLData[] result = string.IsNullOrEmpty(www.error) ? success : failed;
        if (result != null)
        {
            for (int i = 0; i < result.Length; i++)
            {
                if (result[i].action != null)
                {
                    result[i].action(www, result[i].args);
                }
            }
        }
    }
}

// TC's name of the url loader
public class WWWHelper : WWWLoader
{
}
