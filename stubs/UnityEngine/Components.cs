// Stands in for the Unity engine: built-in components. They hold their values; nothing is rendered or played.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Player.AllGameObjects())
                    if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() is Camera c && c.enabled) return c;
                return null;
            }
        }
    }

    public sealed class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
        public bool overrideSorting { get; set; }
        public RenderMode renderMode { get; set; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    public class Collider2D : Behaviour { }

    public sealed class AudioSource : Behaviour
    {
        bool _playing;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        /// <summary>
        /// Here isPlaying stays true after Play until Stop is called; in Unity it turns false when
        /// the clip ends.
        /// </summary>
        public bool isPlaying => _playing && isActiveAndEnabled;
        public void Play() => _playing = clip != null;
        public void Stop() => _playing = false;
    }

    // Holds its parameters and the last state played; no animation runs and no animation event fires.
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> _params = new Dictionary<string, object>();
        internal string _state;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public void SetBool(string name, bool value) => _params[name] = value;
        public bool GetBool(string name) => _params.TryGetValue(name, out object v) && v is bool b && b;
        public void SetInteger(string name, int value) => _params[name] = value;
        public int GetInteger(string name) => _params.TryGetValue(name, out object v) && v is int i ? i : 0;
        /// <summary>
        /// A trigger stays set here; Unity resets it once a transition uses it.
        /// </summary>
        public void SetTrigger(string name) => _params[name] = true;
        public void Play(string stateName) => _state = stateName;
        public void Play(string stateName, int layer, float normalizedTime) => _state = stateName;
    }
}
