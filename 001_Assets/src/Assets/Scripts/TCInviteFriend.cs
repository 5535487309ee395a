/*
 * Fetches the logged-in user's invitable Facebook friends through the Graph API, caches them
 * sorted by name, and sends app-request invites in batches of up to 50. Invite history is stored
 * per user through TCStorage as two parallel comma-separated strings, one of IDs and one of expiry
 * timestamps. Expired entries are pruned before each friend fetch, and the remaining IDs are sent
 * as excluded_ids. When an invite run ends, the sent tokens are recorded with a new expiry and the
 * cache is marked stale, so the next Request fetches again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;

public class TCInviteFriend
{
    public class Data
    {
        public string token;
        public string name;
        public string image_url;
    }

    /// <summary>
    /// Cooldown in seconds: 2*24*60*60 = 172800, so an invited friend is excluded for two days.
    /// </summary>
    private static int _CooldownPerInvite = 2 * 24 * 60 * 60;
    public static int cooldownPerInvite { get => _CooldownPerInvite; set => _CooldownPerInvite = value; }

    /// <summary>
    /// Passed as the Graph "limit" parameter.
    /// </summary>
    int _Max;
    /// <summary>
    /// Set after a successful fetch so Request skips the network call, and cleared when an invite
    /// run completes.
    /// </summary>
    bool _Synce;

    /// <summary>
    /// Keyed by friend token; TryRequest rebuilds it in ascending name order, and
    /// AddAlreadyInviteToken removes invited tokens from it.
    /// </summary>
    Dictionary<string, Data> _Data = new Dictionary<string, Data>();
    /// <summary>
    /// Accumulates recipient IDs from each batch's "to" field, deduplicated by Union.
    /// </summary>
    List<string> _SuccessTotalIDS = new List<string>();
    List<string> _SuccessTotalToken = new List<string>();
    /// <summary>
    /// Queue of invite batches, consumed from the front by GetFirstToken.
    /// </summary>
    List<List<string>> _SplitToken = new List<List<string>>();

    public TCInviteFriend(int max)
    {
        _Max = max;
    }

    public int GetMaxInvite()
    {
        return _Max;
    }

    /// <summary>
    /// Builds the friends query with unexpired invited IDs excluded. For example, stored IDs a and
    /// b that have not expired give "&amp;excluded_ids=['a','b']".
    /// </summary>
    void TryRequest(Action<Dictionary<string, Data>> callback)
    {
        string excluded_id = string.Empty;
        string excluded_id_temp = GetAndCheckRemoveAlreadyInviteToken();

        if (!excluded_id_temp.Equals(string.Empty))
        {
            excluded_id = "&excluded_ids=[" + excluded_id_temp + "]";
        }

        FB.API("/me/invitable_friends?fields=id,name,picture.height(100).width(100)&limit=" + _Max + excluded_id, HttpMethod.GET, delegate (IGraphResult result) {
            // On a null result or an error nothing happens: _Synce stays false and the callback is
            // not invoked.
            if (result != null && result.Error == null)
            {
                var dict = result.ResultDictionary;
                var dict_data = dict["data"] as List<Object>;
                var data_friends = new Dictionary<string, Data>();
                for (int i = 0; i < dict_data.Count; i++)
                {
                    var dict_friends = dict_data[i] as Dictionary<string, object>;
                    var dict_friends_picture = dict_friends["picture"] as Dictionary<string, object>;
                    var dict_friends_picture_data = dict_friends_picture["data"] as Dictionary<string, object>;

                    var data = new Data();
                    data.token = (string)dict_friends["id"];
                    data.name = (string)dict_friends["name"];
                    data.image_url = (string)dict_friends_picture_data["url"];

                    // Dictionary.Add throws if the response repeats an id.
                    data_friends.Add(data.token, data);
                }

                // The cache is replaced only after the whole response has parsed.
                _Data.Clear();
                foreach (var item in data_friends.OrderBy(d => d.Value.name))
                {
                    _Data.Add(item.Key, item.Value);
                }

                _Synce = true;

                if (callback != null)
                {
                    callback(_Data);
                }
            }
            });
    }

    /// <summary>
    /// Appends every given token with the same expiry (now plus cooldown) to the stored lists, and
    /// drops those tokens from the cached friends. Does nothing on null input or when logged out.
    /// </summary>
    void AddAlreadyInviteToken(string[] token)
    {
        if (token == null)
        {
            return;
        }

        if (!FB.IsLoggedIn)
        {
            return;
        }

        // Alreadyinvite Sting[] = <ids <id,id,id ...>, expdates <expdate,expdate,expdate ...>>
        string[] alreadyInvite = TCStorage.GetInstance().GetInvite(AccessToken.CurrentAccessToken.UserId);
        string alreadyInviteID = alreadyInvite[0];
        string alreadyInviteExpDate = alreadyInvite[1];

        // Separates existing entries from new ones; empty segments are skipped when the lists are
        // read back.
        if (!alreadyInviteID.Equals(string.Empty))
        {
            alreadyInviteID = alreadyInviteID + ",";
            alreadyInviteExpDate = alreadyInviteExpDate + ",";
        }

        TimeSpan expirationDate = TimeSpan.FromSeconds(cooldownPerInvite);
        // Local time in the same format that GetAndCheckRemoveAlreadyInviteToken parses.
        string exp_str = DateTime.Now.Add(expirationDate).ToString("yyyy-MM-dd HH:mm:ss");
        for (int i = 0; i < token.Length; i++)
        {
            alreadyInviteID = alreadyInviteID + token[i] + ",";
            alreadyInviteExpDate = alreadyInviteExpDate + exp_str + ",";
            _Data.Remove(token[i]);
        }

        TCStorage.GetInstance().SetInvite(AccessToken.CurrentAccessToken.UserId, alreadyInviteID, alreadyInviteExpDate);
    }

    /// <summary>
    /// Rewrites storage keeping only entries whose expiry is still in the future, and returns them
    /// quoted and comma-joined. For example, "a,b," where b has expired is stored as "a," and
    /// returns "'a'".
    /// </summary>
    string GetAndCheckRemoveAlreadyInviteToken()
    {
        if (!FB.IsLoggedIn)
        {
            return string.Empty;
        }

        // Alreadyinvite Sting[] = <ids <id,id,id ...>, expdates <expdate,expdate,expdate ...>>
        string[] alreadyInvite = TCStorage.GetInstance().GetInvite(AccessToken.CurrentAccessToken.UserId);
        string alreadyInviteID = alreadyInvite[0];
        string alreadyInviteExpDate = alreadyInvite[1];
        string excluded_id_process = string.Empty;

        if (!alreadyInviteID.Equals(string.Empty))
        {
            string[] splitalreadyInviteID = alreadyInviteID.Split(',');
            string[] splitalreadyInviteExpDate = alreadyInviteExpDate.Split(',');
            alreadyInviteID = string.Empty;
            alreadyInviteExpDate = string.Empty;

            // The two split arrays are matched by index, pairing each ID with its expiry. The
            // trailing comma yields an empty last ID, which is skipped.
            for (int i = 0; i < splitalreadyInviteID.Length; i++)
            {
                if (splitalreadyInviteID[i].Equals(string.Empty))
                {
                    continue;
                }

                DateTime d1 = DateTime.ParseExact(splitalreadyInviteExpDate[i], "yyyy-MM-dd HH:mm:ss", null);
                TimeSpan span = d1 - DateTime.Now;
                if (span.TotalSeconds > 0)
                {
                    alreadyInviteID = alreadyInviteID + splitalreadyInviteID[i] + ",";
                    alreadyInviteExpDate = alreadyInviteExpDate + splitalreadyInviteExpDate[i] + ",";

                    excluded_id_process = excluded_id_process + "'" + splitalreadyInviteID[i] + "',";
                }
            }

            TCStorage.GetInstance().SetInvite(AccessToken.CurrentAccessToken.UserId, alreadyInviteID, alreadyInviteExpDate);
        }

        if (!excluded_id_process.Equals(string.Empty))
        {
            // Removes the final comma.
            excluded_id_process = excluded_id_process.Substring(0, excluded_id_process.Length - 1);
        }

        return excluded_id_process;
    }

    /// <summary>
    /// Sends one batch. The callback then starts the next queued batch, so batches go out strictly
    /// one after another, and the final callback calls DoInviteDataComplete. A cancelled batch, or
    /// one without "to", still moves on to the next batch. A null result ends the chain without
    /// calling on_finish.
    /// </summary>
    void Invite(string[] token, Action<List<string>> on_finish)
    {
        FacebookDelegate<IAppRequestResult> callback = delegate (IAppRequestResult result) {
            if (result != null)
            {
                if (!result.Cancelled && result.ResultDictionary != null && result.ResultDictionary.ContainsKey("to"))
                {
                    var dict = result.ResultDictionary;

                    string toIDS = dict["to"].ToString();
                    string[] toSplit = toIDS.Split(',');

                    if (toIDS != null)
                    {
                        // Every token in the batch counts as sent once the result contains "to".
                        _SuccessTotalToken = _SuccessTotalToken.Union(token).ToList();
                        _SuccessTotalIDS = _SuccessTotalIDS.Union(toSplit).ToList();
                    }
                }

                List<string> allToken = GetFirstToken();

                if (allToken != null)
                {
                    Invite(allToken.ToArray(), on_finish);
                }
                else
                {
                    DoInviteDataComplete(on_finish);
                }
            }
            else
            {
                UnityEngine.MonoBehaviour.print("Invite Friend By Token: Result is NULL");
            }
            };

        FB.AppRequest(
            "มาเล่นกันเถอะ",
            token,
            null,
            null,
            null,
            string.Empty,
            "หมากฮอสไทย",
            callback);
    }

    /// <summary>
    /// Marks the cache stale, persists the sent tokens with their expiry, then reports them to the
    /// caller.
    /// </summary>
    void DoInviteDataComplete(Action<List<string>> on_finish)
    {
        _Synce = false;
        AddAlreadyInviteToken(_SuccessTotalToken.ToArray());

        if (on_finish != null)
        {
            on_finish(_SuccessTotalToken);
        }
    }

    void ClearInviteState()
    {
        _SuccessTotalIDS.Clear();
        _SuccessTotalToken.Clear();
        _SplitToken.Clear();
    }

    /// <summary>
    /// Dequeues the next batch, or returns null when none are left.
    /// </summary>
    List<string> GetFirstToken()
    {
        if (_SplitToken.Count <= 0)
        {
            return null;
        }

        List<string> token = _SplitToken[0];
        _SplitToken.RemoveAt(0);
        return token;
    }

    /// <summary>
    /// Returns null when logged out. Otherwise it returns the cache at once, which may be empty
    /// until the asynchronous fetch fills it and invokes the callback.
    /// </summary>
    public Dictionary<string, Data> Request(Action<Dictionary<string, Data>> callback)
    {
        if (!FB.IsLoggedIn)
        {
            return null;
        }
        
        if (!_Synce)
        {
            TryRequest(callback);
        }

        return _Data;
    }

    /// <summary>
    /// Consumes the caller's list, which is empty afterwards. For example, 120 tokens split into
    /// batches of 50, 50 and 20. An empty list queues no batches, so on_finish is never called.
    /// </summary>
    public void Invite(List<string> tokens, Action<List<string>> on_finish)
    {
        if (!FB.IsLoggedIn)
        {
            return;
        }
        List<string> now_token = new List<string>();

        ClearInviteState();

        while (tokens.Count > 0)
        {
            string token = tokens[0];
            tokens.RemoveAt(0);
            now_token.Add(token);
            // Keeps adding tokens until the batch holds 50 or the input runs out.
            if (tokens.Count > 0 && now_token.Count < 50)
            {
                continue;
            }
            
            _SplitToken.Add(now_token);
            now_token = new List<string>();
        }

        List<string> allToken = GetFirstToken();

        if (allToken != null)
        {
            Invite(allToken.ToArray(), on_finish);
        }
    }

    /// <summary>
    /// Returns the cache without fetching.
    /// </summary>
    public Dictionary<string, Data> GetFriends()
    {
        return _Data;
    }
}
