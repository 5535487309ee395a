/*
 * Keeps one persistent ZENMEZOMain object that passes Unity's Awake, Start, Update and quit
 * callbacks on to the ZENMEZOGame singleton, so that game code runs every frame without being a
 * component itself. GetInstance creates the object on demand.
 */
using UnityEngine;

/// Carries ZENMEZOGame through the frame loop: its messages, the network pump and its coroutines.
public class ZENMEZOMain : MonoBehaviour
{
    private static ZENMEZOMain _Instance = null;

    public static ZENMEZOMain GetInstance()
    {
        if (_Instance == null)
        {
            // AddComponent on an active new object runs Awake at once, which sets _Instance before
            // the return below.
            new GameObject("ZENMEZOMain").AddComponent<ZENMEZOMain>();
        }
        return _Instance;
    } // end of GetInstance

    void Awake()
    {
        // A second copy, such as one placed in a loaded scene, destroys its whole object before
        // forwarding, so ZENMEZOGame.Awake runs only for the kept instance.
        if (_Instance != null && _Instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        _Instance = this;
        DontDestroyOnLoad(this.gameObject);

        ZENMEZOGame.GetInstance().Awake();
    }

    void Start()
    {
        ZENMEZOGame.GetInstance().Start();
    }

    void Update()
    {
        ZENMEZOGame.GetInstance().Update();
    }

    void OnApplicationQuit()
    {
        ZENMEZOGame.GetInstance().OnApplicationQuit();
    }
}
