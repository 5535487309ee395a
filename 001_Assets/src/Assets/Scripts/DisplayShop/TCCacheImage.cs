/*
 * Saves and loads PNG images in the app's temporary cache folder as name plus "_avatar.png", while
 * an in-memory dictionary records which names were saved this session.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

public class TCCacheImage : MonoBehaviour
{
    /// <summary>
    /// Holds only names passed to Set; Find checks this and not the disk, and Clear leaves saved
    /// files in place.
    /// </summary>
    static Dictionary<string, bool> cache = new Dictionary<string, bool>();

    public static void Clear()
    {
        cache.Clear();
    }

    public static void Set(string name, Texture2D texture) {
        cache[name] = true;
        SaveImage(name, texture);
    }

    public static Texture2D Get(string name) {
        return LoadImage(name);
    }

    public static bool Find(string name) {
        bool cached;
        return cache.TryGetValue(name, out cached);
    }

    static void SaveImage(string username, Texture2D image)
    {
        byte[] bytes = image.EncodeToPNG();

        string path = Path.Combine(Application.temporaryCachePath, username + "_avatar.png");
        try
        {
            File.WriteAllBytes(path, bytes);
        }
        catch (System.Exception) { }
    }

    /// <summary>
    /// A missing file or failed decode gives null; LoadImage resizes the 100x100 texture to the
    /// file's dimensions.
    /// </summary>
    static Texture2D LoadImage(string username)
    {
        string path = Path.Combine(Application.temporaryCachePath, username + "_avatar.png");

        byte[] fileData = null;
        try
        {
            fileData = File.ReadAllBytes(path);
        }
        catch (System.Exception) { }

        if (fileData == null)
        {
            return null;
        }

        Texture2D texture = new Texture2D(100, 100, TextureFormat.RGB24, false);
        if (texture.LoadImage(fileData))
            return texture;
        else
            return null;
    }
}
