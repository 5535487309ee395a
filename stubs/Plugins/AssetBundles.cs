// Stands in for Unity's AssetBundleManager sample (namespace AssetBundles) and the studio's remote bundle loader
// (Pritaza.IBundleLoader, Pritaza.RemoteBundleLoader). No bundle server is reachable: nothing is ever ready or found.
using System;
using System.Collections;

namespace AssetBundles
{
    public abstract class AssetBundleLoadOperation : IEnumerator
    {
        public object Current { get { return null; } }
        public bool MoveNext() { return !IsDone(); }
        public void Reset() { }
        public abstract bool IsDone();
    }

    public abstract class AssetBundleLoadAssetOperation : AssetBundleLoadOperation
    {
        public abstract T GetAsset<T>() where T : UnityEngine.Object;
    }

    public static class AssetBundleManager
    {
        public static string[] ActiveVariants { get; set; } = new string[0];

        public static void SetSourceAssetBundleURL(string url) { }
        public static AssetBundleLoadAssetOperation Initialize() { return null; }
        /// <summary>
        /// Returns null, whereas the AssetBundleManager sample always returns an operation, even in
        /// editor simulation; a coroutine that yields this null only waits one frame.
        /// </summary>
        public static AssetBundleLoadAssetOperation LoadAssetAsync(string bundle_name, string asset_name, Type type) { return null; }
        public static AssetBundleLoadOperation LoadLevelAsync(string bundle_name, string level_name, bool is_additive) { return null; }
    }
}

namespace Pritaza
{
    public interface IBundleLoader
    {
        IEnumerator Setup(Action<float, int, int, string> on_progress, Action<string> on_error);
        bool IsReady();
        IEnumerator LoadMainAsset(string bundle_name, string asset_name, Type type, Action<UnityEngine.Object> on_loaded);
        void Unload(bool unload_all_loaded_objects);
    }

    public class RemoteBundleLoader : IBundleLoader
    {
        public RemoteBundleLoader(string base_url) { }

        public IEnumerator Setup(Action<float, int, int, string> on_progress, Action<string> on_error) { yield break; }
        public bool IsReady() { return false; }
        public IEnumerator LoadMainAsset(string bundle_name, string asset_name, Type type, Action<UnityEngine.Object> on_loaded) { yield break; }
        public void Unload(bool unload_all_loaded_objects) { }
    }
}
