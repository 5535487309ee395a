// Stands in for the Unity engine: assets. No art ships with the code, so Resources answers with blank placeholders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<(string, Type), Object> _cache = new Dictionary<(string, Type), Object>();

        public static Object Load(string path) => Load<GameObject>(path);

        // The same placeholder comes back for the same path, as an asset would; a prefab is an inactive-in-scene template,
        // and a sprite carries a blank texture.
        public static T Load<T>(string path) where T : Object
        {
            if (_cache.TryGetValue((path, typeof(T)), out Object o)) return (T)o;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            T asset = typeof(T) == typeof(GameObject) ? (T)(Object)new GameObject(name, true)
                : typeof(T) == typeof(Sprite) ? (T)(Object)Sprite.Create(new Texture2D(1, 1, TextureFormat.RGBA32, false), new Rect(0, 0, 1, 1), Vector2.zero)
                : (T)Activator.CreateInstance(typeof(T), true);
            asset.name = name;
            _cache[(path, typeof(T))] = asset;
            return asset;
        }
    }

    public class Texture : Object
    {
        internal int _width, _height;
        public int width => _width;
        public int height => _height;
    }

    public sealed class Texture2D : Texture
    {
        byte[] _data;

        internal Texture2D() { }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            _width = width;
            _height = height;
        }

        // Keeps the encoded bytes; reads the size from a PNG header (no decoding otherwise).
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length == 0) return false;
            _data = data;
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P')
            {
                _width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                _height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            }
            return true;
        }

        public byte[] EncodeToPNG() => _data ?? new byte[0];

        // Pixels are kept only for what the code writes itself (a loaded image is not decoded).
        Color[] _pixels;
        public Color[] GetPixels() => (Color[])(_pixels ??= new Color[_width * _height]).Clone();
        public void SetPixels(Color[] colors) => _pixels = (Color[])colors.Clone();
        public void Apply() { }
    }

    public sealed class Sprite : Object
    {
        Texture2D _texture;
        internal Rect _rect;

        public Texture2D texture => _texture;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { _texture = texture, _rect = rect };
    }

    public sealed class AudioClip : Object
    {
        public float length => 0f;
    }

    public sealed class Font : Object { }

    public class RuntimeAnimatorController : Object { }
}
