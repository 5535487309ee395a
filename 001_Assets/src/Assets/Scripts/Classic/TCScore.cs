/*
 * Packs the player's furthest reached level in each of three maps into one 32-bit number, posts it
 * as the player's score to the Facebook Graph API, then reads back all app scores and unpacks them
 * into a list of per-map progress. Updatescore starts the chain: its post callback always calls
 * GetScore, whose callback rebuilds _FriendScoreList and asks the Beginner, Advanced and Expert
 * map setups to redraw friends. The lookup methods then search that shared list for users other
 * than the logged-in one who stand on a given level, with Advanced levels numbered from 1000 and
 * Expert from 2000.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Facebook.Unity;
using Facebook.MiniJSON;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TCScore
{

    // === SINGLETON GAMEPLAY ============
    public TCScore()
    {
    }

    /// <summary>
    /// Created on the first GetInstance call; the constructor is public, so code that calls new
    /// gets a separate instance with its own friend list.
    /// </summary>
    private static TCScore _Instance = null;

    public static TCScore GetInstance()
    {
        if (_Instance == null)
        {
            _Instance = new TCScore();
        }

        return _Instance;
    }
    // === END SINGLETON GAMEPLAY ============

    //Encode
    public static uint Encode(uint map1, uint map2, uint map3)
    {
        // Bits 0-11 hold map1 (up to 4095), bits 12-21 hold map2 and bits 22-31 hold map3 (each up
        // to 1023); the masks drop any higher bits. Example: Encode(5, 3, 2) = 8388608 + 12288 + 5
        // = 8400901.
        return ((map3 << 22) & 0xFFC00000) | ((map2 << 12) & 0x003FF000) | (map1 & 0x00000FFF);
    }

    //Decode
    public static uint DecodeMap1(uint score)
    {
        return (score & 0x00000FFF);
    }
    public static uint DecodeMap2(uint score)
    {
        // Each decoder masks its field and shifts it back down, so DecodeMap2(8400901) = 12288 >>
        // 12 = 3.
        return ((score & 0x003FF000) >> 12);
    }
    public static uint DecodeMap3(uint score)
    {
        return ((score & 0xFFC00000) >> 22);
    }

    //Score Main
    public void Updatescore()
    {
        // Each count is the 1-based position, within its map, of the first level whose status is 1
        // right after a level whose status is 2; it stays 0 if there is no such level and the last
        // level is 0.
        int NumberOfMap1 = 0;
        int NumberOfMap2 = 0;
        int NumberOfMap3 = 0;
        int[] All = TCGame.GetInstance().LoadAllLevelStatus();
        // Expert indices start at 2000 and stop one below the last expert ID. Example: statuses 2,
        // 2, 1 at 2000-2002 give 2002 + 1 - 2000 = 3.
        for (int i = 2000; i <= TCTacticDB._DBExpert.Last().ID - 1; i++)
        {
            if (i == 2000 && All[i] == 1)
            {
                NumberOfMap3 = 1;
                break;
            }
            if (All[i] == 1 && All[i - 1] == 2)
            {
                NumberOfMap3 = (i + 1) - 2000;
                break;
            }
            // With no such transition, a last level with any nonzero status counts the whole map.
            if (i == TCTacticDB._DBExpert.Last().ID - 1)
            {
                if (All[i] != 0)
                {
                    NumberOfMap3 = (i + 1) - 2000;
                }
            }
        }
        // Same scan for the Advanced levels, indexed from 1000.
        for (int i = 1000; i <= TCTacticDB._DBAdvanced.Last().ID - 1; i++)
        {
            if (i == 1000 && All[i] == 1)
            {
                NumberOfMap2 = 1;
                break;
            }
            if (All[i] == 1 && All[i - 1] == 2)
            {
                NumberOfMap2 = (i + 1) - 1000;
                break;
            }
            if (i == TCTacticDB._DBAdvanced.Last().ID - 1)
            {
                if (All[i] != 0)
                {
                    NumberOfMap2 = (i + 1) - 1000;
                }
            }
        }
        // Same scan for the Beginner levels, indexed from 0.
        for (int i = 0; i <= TCTacticDB._DBBeginner.Last().ID - 1; i++)
        {
            if (i == 0 && All[i] == 1)
            {
                NumberOfMap1 = 1;
                break;
            }
            // At i == 0 this test is reached only when All[0] is not 1, so the && stops before
            // All[-1] would be read.
            if (All[i] == 1 && All[i - 1] == 2)
            {
                NumberOfMap1 = i + 1;
                break;
            }
            if (i == TCTacticDB._DBBeginner.Last().ID - 1)
            {
                if (All[i] != 0)
                {
                    NumberOfMap1 = i + 1;
                }
            }
        }
        uint score = Encode((uint)NumberOfMap1, (uint)NumberOfMap2, (uint)NumberOfMap3);
        // The Graph API receives the packed number as the string value of the score field.
        var scoretoupdate = new Dictionary<string, string>() { { "score", score.ToString() } };
        FB.API("/me/scores", HttpMethod.POST, PostScoreCallBack, scoretoupdate);
    }
    public void PostScoreCallBack(IGraphResult result)
    {
        // An error is only logged; GetScore still runs, so the friend list is refreshed either
        // way.
        if (!string.IsNullOrEmpty(result.Error))
        {
            Debug.Log(result.Error);
        }
        GetScore();
    }

    /// <summary>
    /// Holds one Dictionary&lt;string, object&gt; per app score entry with name, id, url and
    /// map1-map3 keys; rebuilt by ScoreCallback and read by every lookup below.
    /// </summary>
    private List<object> _FriendScoreList = new List<object>();
    public void GetScore()
    {
        FB.API("/app/scores?field=score,user.limit(30)", HttpMethod.GET, ScoreCallback);
    }
    public void ResetScore(System.Action callback)
    {
        // The caller's callback runs only on success; a failure is shown as a toast, and only in
        // debug mode.
        FB.API("/me/scores/", HttpMethod.DELETE, delegate (IGraphResult result) {
            if (string.IsNullOrEmpty(result.Error))
            {
                if (callback != null)
                {
                    callback();
                }
            }
            else
            {
                if (TCGame.GetInstance().DebugMode)
                {
                    Pritaza.Native.Toast("ResetScoreCallBackFailed: " + result.Error);
                }
            }
        });
    }
    private void ScoreCallback(IGraphResult result)
    {
        if (result.Error == null)
        {

            // MiniJSON yields nested Dictionary<string, object> and List<object> values, which the
            // casts below rely on.
            var methodsBlocks = (IDictionary)Json.Deserialize(result.RawResult);
            if (methodsBlocks != null)
            {
                List<object> data = methodsBlocks["data"] as List<object>;
                // The list is cleared only once a response parses, so a failed request leaves the
                // previous list in place.
                _FriendScoreList.Clear();
                for (int i = 0; i < data.Count; i++)
                {
                    Dictionary<string, object> datatemp = new Dictionary<string, object>();
                    Dictionary<string, object> subdata = data[i] as Dictionary<string, object>;
                    // The score is unpacked here, so each entry already carries progress per map.
                    uint score = uint.Parse(subdata["score"].ToString());
                    Dictionary<string, object> userdata = subdata["user"] as Dictionary<string, object>;
                    datatemp.Add("name", userdata["name"].ToString());
                    datatemp.Add("map1", DecodeMap1(score));
                    datatemp.Add("map2", DecodeMap2(score));
                    datatemp.Add("map3", DecodeMap3(score));
                    datatemp.Add("id", userdata["id"].ToString());
                    datatemp.Add("url", "http://graph.facebook.com/" + userdata["id"] + "/picture?type=square");
                    _FriendScoreList.Add(datatemp);
                }

                //Reload Friend in each level
                TCSelectDifficulty.GetInstance().Beginner.GetComponent<TCMapSetup>().SetFriendInMap();
                TCSelectDifficulty.GetInstance().Advanced.GetComponent<TCMapSetup>().SetFriendInMap();
                TCSelectDifficulty.GetInstance().Expert.GetComponent<TCMapSetup>().SetFriendInMap();
            }
        }
    }
    /// <summary>
    /// Returns the stored list itself, so changes made by callers affect later lookups.
    /// </summary>
    public List<object> FriendScoreList()
    {
        return _FriendScoreList;
    }
    //Get Name
    public string GetName(int level, string mapname)
    {
        // Only the branch matching mapname can hit; level is made map-relative by subtracting 1000
        // or 2000, so GetName(1005, "Advanced") returns the first other user whose map2 is 5.
        // Returns null when no one matches.
        foreach (object o in _FriendScoreList)
        {
            Dictionary<string, object> NewDict = o as Dictionary<string, object>;
            if (int.Parse(NewDict["map1"].ToString()) == level && mapname == "Beginner" && NewDict["id"].ToString() != AccessToken.CurrentAccessToken.UserId)
            {
                return NewDict["name"].ToString();
            }
            else if (int.Parse(NewDict["map2"].ToString()) == (level - 1000) && mapname == "Advanced" && NewDict["id"].ToString() != AccessToken.CurrentAccessToken.UserId)
            {
                return NewDict["name"].ToString();
            }
            else if (int.Parse(NewDict["map3"].ToString()) == (level - 2000) && mapname == "Expert" && NewDict["id"].ToString() != AccessToken.CurrentAccessToken.UserId)
            {
                return NewDict["name"].ToString();
            }
        }
        return null;
    }
    //Get FriendUrl
    public string GetUrl(int level, string mapname)
    {
        // Same matching as GetName, returning the picture URL built in ScoreCallback.
        foreach (object o in _FriendScoreList)
        {
            Dictionary<string, object> NewDict = o as Dictionary<string, object>;
            if (int.Parse(NewDict["map1"].ToString()) == level && mapname == "Beginner" && NewDict["id"].ToString() != AccessToken.CurrentAccessToken.UserId)
            {
                return NewDict["url"].ToString();
            }
            else if (int.Parse(NewDict["map2"].ToString()) == (level - 1000) && mapname == "Advanced" && NewDict["id"].ToString() != AccessToken.CurrentAccessToken.UserId)
            {
                return NewDict["url"].ToString();
            }
            else if (int.Parse(NewDict["map3"].ToString()) == (level - 2000) && mapname == "Expert" && NewDict["id"].ToString() != AccessToken.CurrentAccessToken.UserId)
            {
                return NewDict["url"].ToString();
            }
        }
        return null;
    }
    //Return All friend
    public List<object> AllFriendInLevel(int level, string mapname)
    {
        // Collects every match, not just the first; an empty list means no other user is on the
        // level.
        List<object> _CurrentList = new List<object>();
        foreach (object o in _FriendScoreList)
        {
            Dictionary<string, object> NewDict = o as Dictionary<string, object>;
            if (int.Parse(NewDict["map1"].ToString()) == level && mapname == "Beginner" && NewDict["id"].ToString() != AccessToken.CurrentAccessToken.UserId)
            {
                _CurrentList.Add((Dictionary<string, object>)NewDict);
            }
            else if (int.Parse(NewDict["map2"].ToString()) == (level - 1000) && mapname == "Advanced" && NewDict["id"].ToString() != AccessToken.CurrentAccessToken.UserId)
            {
                _CurrentList.Add((Dictionary<string, object>)NewDict);
            }
            else if (int.Parse(NewDict["map3"].ToString()) == (level - 2000) && mapname == "Expert" && NewDict["id"].ToString() != AccessToken.CurrentAccessToken.UserId)
            {
                _CurrentList.Add((Dictionary<string, object>)NewDict);
            }
        }
        return _CurrentList;
    }
    //Check if Friend in Level or not
    public bool HaveFriendInLevel(int level, string mapname)
    {
        // True at the first other user who matches under the same rules as GetName.
        foreach (object o in _FriendScoreList)
        {
            Dictionary<string, object> NewDict = o as Dictionary<string, object>;
            if (int.Parse(NewDict["map1"].ToString()) == level && mapname == "Beginner" && NewDict["id"].ToString() != AccessToken.CurrentAccessToken.UserId)
            {
                return true;
            }
            else if (int.Parse(NewDict["map2"].ToString()) == (level - 1000) && mapname == "Advanced" && NewDict["id"].ToString() != AccessToken.CurrentAccessToken.UserId)
            {
                return true;
            }
            else if (int.Parse(NewDict["map3"].ToString()) == (level - 2000) && mapname == "Expert" && NewDict["id"].ToString() != AccessToken.CurrentAccessToken.UserId)
            {
                return true;
            }
        }
        return false;
    }


}
