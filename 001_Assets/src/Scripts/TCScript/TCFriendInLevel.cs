/*
 * Refills a scroll list with one entry per friend score for a level and map, taken from TCScore.
 * Each entry shows the friend's name and an avatar loaded by a coroutine, with downloaded textures
 * cached in TCCacheImage.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
public class TCFriendInLevel : MonoBehaviour
{

    public GameObject ScoreScrollList;
    public GameObject ScoreEntry;

    IEnumerator LoadImage(Image avatar, Dictionary<string, object> friend)
    {
        Sprite sprite;
        // The cache is keyed by friend name, not URL, so friends with the same name share one
        // texture.
        if (!TCCacheImage.Find(friend["name"].ToString()))
        {
            WWW www = new WWW(friend["url"].ToString());
            yield return www;
            TCCacheImage.Set(friend["name"].ToString(), www.texture);
            sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));

        }
        else
        {
            Texture2D cacheTexture = TCCacheImage.Get(friend["name"].ToString());
            sprite = Sprite.Create(cacheTexture, new Rect(0, 0, cacheTexture.width, cacheTexture.height), new Vector2(0.5f, 0.5f));
        }

        avatar.sprite = sprite;
    }

    public void CallPopup(int level_id,string mapname)
    {
            

        // Old entries are removed first, and Unity's Destroy takes effect at the end of the frame.
        foreach (Transform child in ScoreScrollList.transform)
        {
            Destroy(child.gameObject);
        }

        List<object> score_total = TCScore.GetInstance().AllFriendInLevel(level_id,mapname);

        for (int i = 0; i < score_total.Count; i++)
        {
            Dictionary<string, object> friend = score_total[i] as Dictionary<string, object>;

            // The ScoreEntry prefab needs children named "Name" and "Avatar".
            GameObject go = Instantiate(ScoreEntry);
            go.transform.SetParent(ScoreScrollList.transform);
            // SetParent keeps the world transform, so scale is reset to 1 under the list.
            go.transform.localScale = Vector3.one;

            Text Name = go.transform.Find("Name").GetComponent<Text>();
            Image Image = go.transform.Find("Avatar").GetComponent<Image>();

            Name.text = friend["name"].ToString();
            // One coroutine per entry runs on this component, so avatars may appear in any order.
            StartCoroutine(LoadImage(Image,friend));
        }

        
    }
}
