/*
 * Wraps the asset-bundle manager in callback-style calls that run on a hidden persistent host
 * object, because coroutines need a MonoBehaviour. Init points the manager at a source URL and
 * loads its manifest; LoadObject and LoadLevel then start their own coroutines that wait on the
 * manager's load operation and hand the result to the caller. Each public call returns at once and
 * reports back only through its callback.
 */
using System.Collections;
using UnityEngine;
using System;
using AssetBundles;

public class TCBundle
{
    /// <summary>
    /// Host component that runs every coroutine this class starts; it lives on the "BundleLoader"
    /// object made in the constructor.
    /// </summary>
    private readonly MonoBehaviour be;

    private class BundleLoaderBehaviour : MonoBehaviour { }

    public TCBundle()
    {
        GameObject current_game_object = new GameObject("BundleLoader");
        be = current_game_object.AddComponent<BundleLoaderBehaviour>();
        // Keeps the host alive across scene loads, so a load started before LoadLevel still
        // finishes.
        UnityEngine.Object.DontDestroyOnLoad(current_game_object);
    }

    public void Init(Action<TCBundle> callback, string path)
    {
        be.StartCoroutine(Initialize(callback, path));
    }

    private IEnumerator Initialize(Action<TCBundle> callback, string path)
    {
        AssetBundleManager.SetSourceAssetBundleURL(path);
        // Initialize AssetBundleManifest which loads the AssetBundleManifest object.
        var request = AssetBundleManager.Initialize();
        // A null request means there is nothing to wait for, so the callback still runs right
        // away.
        if (request != null)
            yield return be.StartCoroutine(request);
        if (callback != null)
            callback(this);
        MonoBehaviour.print("Bundle Init");
    }

    public void LoadObject<T>(string bundle_name, string asset_name, string[] variants, Action<TCBundle, T> callback) where T : UnityEngine.Object
    {
        be.StartCoroutine(LoadObjectAsync<T>(bundle_name, asset_name, variants, callback));
    }

    private IEnumerator LoadObjectAsync<T>(string bundle_name, string asset_name, string[] variants, Action<TCBundle, T> callback) where T : UnityEngine.Object
    {
        // Load asset from assetBundle.
        if (variants != null)
        {
            // Variants are set on the shared manager, not per call, so they stay in force for
            // later loads that pass null.
            AssetBundleManager.ActiveVariants = variants;
            for (int i = 0; i < AssetBundleManager.ActiveVariants.Length; i++)
            {
                MonoBehaviour.print(AssetBundleManager.ActiveVariants[i]);
            }
        }

        AssetBundleLoadAssetOperation request = AssetBundleManager.LoadAssetAsync(bundle_name, asset_name, typeof(T));
        // When the manager cannot create an operation, the coroutine ends and the callback is
        // never called.
        if (request == null)
            yield break;
        yield return be.StartCoroutine(request);

        T prefab = request.GetAsset<T>();

        if (callback != null)
            callback(this, prefab);
    }

	public void LoadLevel(string bundle_name, string level_name, bool is_additive, Action<TCBundle> callback)
	 {
		 be.StartCoroutine(LoadLevelAsync(bundle_name, level_name, is_additive, callback));
	 }
 
	 private IEnumerator LoadLevelAsync(string bundle_name, string level_name, bool is_additive, Action<TCBundle> callback)
	 {
		 // Load level from assetBundle.        
   	  	 AssetBundleLoadOperation request = AssetBundleManager.LoadLevelAsync(bundle_name, level_name, is_additive);
		 if (request == null)
			 yield break;
		 // The callback runs only after the level operation has finished.
		 yield return be.StartCoroutine(request);
 	     if (callback != null)
			callback(this);
	 }
 }
