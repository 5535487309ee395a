/*
 * Returns a sprite for a user's picture: the sprite cached for that type and name, otherwise a
 * default chosen by login type. For the "www" type with a url, it also starts a download through
 * WWWLoader. The result is cached and handed to the caller's callback, so callers show the default
 * first and refresh from the callback. SetupDefaultImage must run first, or the defaults are null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// user images : default image by login type, cache by name, download of "www" urls
public static class ImageManager
{
    private static Sprite _DefaultImage = null;
    private static Sprite _GameCenterImage = null;
    private static Sprite _PlayGamesImage = null;

    private static readonly Dictionary<string, Sprite> _Cache = new Dictionary<string, Sprite>();

    public static void SetupDefaultImage(Sprite default_image, Sprite game_center_image, Sprite play_games_image)
    {
        _DefaultImage = default_image;
        _GameCenterImage = game_center_image;
        _PlayGamesImage = play_games_image;
    }

    private static Sprite GetDefaultImage(string type)
    {
        // "gc" selects _GameCenterImage and "gp" or "gt" selects _PlayGamesImage. Any other type,
        // "www" included, gets _DefaultImage.
        if (type == "gc")
            return _GameCenterImage;
        if (type == "gp" || type == "gt")
            return _PlayGamesImage;
        return _DefaultImage;
    }

    public static Sprite RequestImage(string name, string type, string url, Action<WWW, object[]> callback, WWWLoader.Flag flag)
    {
        // Keys join type and name, so the same name under two types is cached separately.
        string key = type + "/" + name;
        Sprite cached;
        if (_Cache.TryGetValue(key, out cached))
            return cached;

        if (type == "www" && !string.IsNullOrEmpty(url))
        {
            // The same handler array is passed for success and failure. It caches only when there
            // is no error and there is a texture, but the callback runs either way.
            WWWLoader.LoadURLData[] done = new WWWLoader.LoadURLData[]
            {
                new WWWLoader.LoadURLData
                {
                    action = (www, args) =>
                    {
                        if (string.IsNullOrEmpty(www.error) && www.texture != null)
                            _Cache[key] = GetSprite(www.texture);
                        if (callback != null)
                            callback(www, args);
                    }
                }
            };
            WWWLoader.LoadURLDynamic(url, done, done, flag);
        }
        // The default is returned even while a download is in flight. Until a download succeeds,
        // each call for that key starts another one.
        return GetDefaultImage(type);
    }

    public static Sprite GetSprite(Texture2D texture)
    {
        // Pivot at the centre, covering the whole texture.
        return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
    }

    public static Texture2D Resize(Texture2D source, int width, int height)
    {
        Color[] src = source.GetPixels();
        Color[] dst = new Color[width * height];
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                // Nearest-neighbour sampling: each target pixel takes the source pixel at its
                // scaled position, so shrinking 100 wide to 50 reads source columns 0, 2, 4 and so
                // on. The source must be readable for GetPixels.
                dst[y * width + x] = src[(y * source.height / height) * source.width + (x * source.width / width)];
            }
        }
        Texture2D result = new Texture2D(width, height, TextureFormat.RGBA32, false);
        result.SetPixels(dst);
        result.Apply();
        return result;
    }

    public static Sprite CombineSprite(Texture2D background, Texture2D image, Rect at)
    {
        Color[] dst = background.GetPixels();
        Color[] src = image.GetPixels();
        // Draws image onto a copy of the background pixels starting at at.x, at.y. It is limited
        // to the smaller of the rect and the image, and skips pixels that fall outside the
        // background.
        for (int y = 0; y < (int)at.height && y < image.height; y++)
        {
            for (int x = 0; x < (int)at.width && x < image.width; x++)
            {
                int px = (int)at.x + x;
                int py = (int)at.y + y;
                if (px < 0 || py < 0 || px >= background.width || py >= background.height)
                    continue;
                Color top = src[y * image.width + x];
                // Blends by the top pixel's alpha: 1 replaces, 0 keeps the background, and 0.5
                // averages the two.
                dst[py * background.width + px] = Color.Lerp(dst[py * background.width + px], top, top.a);
            }
        }
        Texture2D result = new Texture2D(background.width, background.height, TextureFormat.RGBA32, false);
        result.SetPixels(dst);
        result.Apply();
        return GetSprite(result);
    }
}
