// Stands in for the Unity engine's scene manager. No scene files exist: the host registers a builder that makes each scene's objects.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal string _name;
        public string name => _name;
    }

    public class SceneManager
    {
        internal static string _active = "";
        internal static readonly List<AsyncOperation> _pending = new List<AsyncOperation>();

        /// <summary>Builds the objects of the named scene; registered by the host.</summary>
        public static Action<string> sceneBuilder;

        public static Scene GetActiveScene() => new Scene { _name = _active };

        // As Unity's: the scene loads at the next frame.
        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName);

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation { _scene = sceneName };
            _pending.Add(op);
            return op;
        }

        internal static void ProcessPending()
        {
            foreach (AsyncOperation op in _pending.ToArray())
            {
                if (!op.allowSceneActivation) continue;
                _pending.Remove(op);
                Load(op._scene);
                op._done = true;
            }
        }

        static void Load(string sceneName)
        {
            foreach (GameObject go in Player.roots.ToArray())
                if (!go._dontDestroy) Player.DestroyNow(go);
            _active = sceneName;
            var camera = new GameObject("Main Camera") { tag = "MainCamera" };
            camera.AddComponent<Camera>();
            try
            {
                sceneBuilder?.Invoke(sceneName);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
