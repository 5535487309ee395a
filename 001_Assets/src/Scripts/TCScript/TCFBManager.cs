/*
 * Runs the game's Facebook flow: login, profile lookup, profile picture download, link sharing and
 * the friend list. After login, GetUserName only enables the PingTester component. The profile
 * request starts from GetUserNamePassPingTest, and callbackUserName then awards the first-login
 * bonus, logs in to the game server, stores the display name, and starts the friend request and
 * the picture fetch. The picture fetch runs as two coroutines hosted on the TCGameInit component.
 * Sharing goes CallLoginForShare, then CallShare, then callbackShare, which retries login at most
 * once per call_yet reset. State is kept in PlayerPrefs keys FacebookLogin, FBShareTime and
 * user_id, and in _FBData, which the friend UI edits by index.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;

using Facebook.Unity;
using Facebook.MiniJSON;

public class TCFBManager
{
    /// <summary>
    /// One friend row's data; each new entry starts selected and shows the shared default sprite
    /// until a download replaces _Image.
    /// </summary>
    public class FacebookData
    {
        public string _ID;
        public string _Name;
        public string _ImageUrl;
        public Sprite _Image;
        public bool _Selected;

        public FacebookData(string id, string name, string url)
        {
            _ID = id;
            _Name = name;
            _ImageUrl = url;
            _Image = TCFBManager._DefaultFBImg;
            _Selected = true;
        }
    }

    /// <summary>
    /// Guards the share retry: CallLoginForShare resets it to false only on the already-logged-in
    /// path, and the first failed share sets it true, so only one re-login is attempted.
    /// </summary>
    bool call_yet;
    /// <summary>
    /// GetFacebookDataEx clears and refills this same list instance, so callers holding the
    /// returned reference see the new contents.
    /// </summary>
    List<FacebookData> _FBData;
    TCInviteFriend _InviteFriend;

    readonly List<string> FACEBOOK_PERM = new List<string>()
    {
        "email",
        "user_friends"
    };

    public static readonly Sprite _DefaultFBImg = Resources.Load<Sprite>("TC/_ui/_player/user1");
    /// <summary>
    /// Set true by CallFriendEx's callback; nothing in this class sets it back to false.
    /// </summary>
    public static bool _IsFBFriendReady = false;

    public List<FacebookData> GetFacebookData()
    {
        return _FBData;
    }

    public void SetFacebookData(List<FacebookData> datas) {
        _FBData = datas;
    }

    /// <summary>
    /// index is a position in _FBData, as stored in TCFriendData._Idx.
    /// </summary>
    public void SetFacebookDataSelected(int index, bool value){
        _FBData[index]._Selected = value;
    }

    public void CallFBLogin()
    {
        if (!FB.IsLoggedIn)
        {
            FB.LogInWithReadPermissions(FACEBOOK_PERM, LoginCallback);
        }
        else
        {
            GetUserName();
        }
    }

    void LoginCallback(ILoginResult result)
    {
        if (result.Error != null)
        {
            GameObject g = GameObject.Find("TCFacebook");
            g.SendMessage("FacebookError", result.Error);
        }
        else if (!FB.IsLoggedIn)
        {
            GameObject g = GameObject.Find("TCFacebook");
            g.SendMessage("FacebookNotLogin");
        }
        else
        {
            GetUserName();
        }
    }

    void GetUserName()
    {
        // Enabling the component is the only thing done here; the profile request happens only
        // when GetUserNamePassPingTest is called.
        GameObject.Find("PingTester").GetComponent<TCPingTester>().enabled = true;
    }

    public void GetUserNamePassPingTest()
    {
        // Asks for publish_actions if the token lacks it, but the /me request below is sent at
        // once without waiting for that login to finish.
        if (!(AccessToken.CurrentAccessToken.Permissions as List<string>).Contains("publish_actions"))
        {
            List<string> publishPermissions = new List<string>();
            publishPermissions.Add("publish_actions");
            FB.LogInWithPublishPermissions(publishPermissions, (ILoginResult _result) =>
            {
                Debug.Log("LoginCallback");
            });
        }
        FB.API("/me?fields=id,first_name,middle_name,last_name,gender&access_token=" + AccessToken.CurrentAccessToken.TokenString, HttpMethod.GET, callbackUserName);
    }

    void callbackUserName(IGraphResult result)
    {
        if (result.Error != null)
        {
            MonoBehaviour.print("name error : " + result.Error);
        }
        else
        {
            // The 20-point bonus is given only while the FacebookLogin flag is not 1; setting it
            // to 1 stops any later login from paying again.
            if (!PlayerPrefs.GetInt("FacebookLogin", 0).Equals(1))
            {
                TCGame.GetInstance().UpdatePoint(20, false);
            }
            
            PlayerPrefs.SetInt("FacebookLogin", 1);

            // Only the init and Facebook scenes jump to the menu; a login from any other scene
            // leaves the current scene loaded.
            if (SceneManager.GetActiveScene().name.Equals("TCInit") || SceneManager.GetActiveScene().name.Equals("TCFacebook"))
            {
                SceneManager.LoadScene("TCMenu");
            }

            string firstName = string.Empty;
            string middleName = string.Empty;
            string lastName = string.Empty;
            string gender = "none";

            // MiniJSON yields a Dictionary, whose non-generic indexer returns null for a missing
            // key, so an absent field keeps the defaults above ("" for names, "none" for gender).
            IDictionary jsonObject = Json.Deserialize(result.RawResult) as IDictionary;
            if (jsonObject["first_name"] != null)
            {
                firstName = jsonObject["first_name"].ToString();
            }

            if (jsonObject["middle_name"] != null)
            {
                middleName = jsonObject["middle_name"].ToString();
            }

            if (jsonObject["last_name"] != null)
            {
                lastName = jsonObject["last_name"].ToString();
            }

            if (jsonObject["gender"] != null)
            {
                gender = jsonObject["gender"].ToString();
            }

            // Send to sever
            ConnectController.GetInstance().Login("fb@" + AccessToken.CurrentAccessToken.UserId, firstName, middleName, lastName, gender);

            // Display names are capped at 8 characters, e.g. "Alexandria" becomes "Alexandr".
            if (firstName.Length > 8)
            {
                firstName = firstName.Substring(0, 8);
            }

            TCGame.GetInstance().P1NameFB = firstName;

            CallFriendEx();

            GetUserPic();
        }
    }

    void GetUserPic()
    {
        // With width and height set, GetPictureURL adds redirect=false, so Graph returns JSON
        // holding data.url instead of image bytes; LoadDataImage reads that URL.
        string picURL = "https://graph.facebook.com" + GetPictureURL(AccessToken.CurrentAccessToken.UserId, 200, 200);
        // This class is not a MonoBehaviour, so its coroutines run on the TCGameInit component of
        // the TCFacebook object.
        GameObject.Find("TCFacebook").GetComponent<TCGameInit>().StartCoroutine(LoadDataImage(picURL));
    }

    IEnumerator LoadDataImage(string url) {
        WWW www = new WWW(url);
        yield return www;

        // On error it waits 10 seconds and starts itself again with the same URL, with no limit on
        // the number of retries.
        if (string.IsNullOrEmpty(www.error) && www.isDone){
            IDictionary jsonObject = (Json.Deserialize(www.text) as IDictionary);

            if (jsonObject != null)
            {
                Dictionary<string, object> dataObj = jsonObject["data"] as Dictionary<string, object>;
                string url_ = (string)dataObj["url"];
                GameObject.Find("TCFacebook").GetComponent<TCGameInit>().StartCoroutine(DownloadImage(url_));
            }
        }else{
            yield return new WaitForSeconds(10);
            GameObject.Find("TCFacebook").GetComponent<TCGameInit>().StartCoroutine(LoadDataImage(url));
        }
    }

    IEnumerator DownloadImage(string url){
        WWW www = new WWW(url);
        yield return www;

        // A failed image download is dropped here; unlike LoadDataImage there is no retry.
        if (string.IsNullOrEmpty(www.error) && www.isDone)
        {
            TCGame.GetInstance().P1ImgFB = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
            TCGame.GetInstance().UpdateP1Data();
        }
    }

    /// <summary>
    /// Example: ("123", 200, 200) gives
    /// "/123/picture?g&amp;width=200&amp;height=200&amp;redirect=false"; with no options it returns
    /// just "/123/picture". As a side effect it stores the ID under "user_id".
    /// </summary>
    string GetPictureURL(string facebookID, int? width = null, int? height = null, string type = null)
    {
        string url = string.Format("/{0}/picture", facebookID);
        string query = width != null ? "&width=" + width.ToString() : "";
        query += height != null ? "&height=" + height.ToString() : "";
        query += type != null ? "&type=" + type : "";
        if (query != "")
        {
            url += "?g" + query + "&redirect=false";
        }

        PlayerPrefs.SetString("user_id", facebookID);
        return url;
    }

    /// <summary>
    /// for Share
    /// </summary>
    public void CallLoginForShare()
    {
        if (FB.IsLoggedIn)
        {
            call_yet = false;
            CallShare();

        }
        else
        {
            FB.LogInWithPublishPermissions(new List<string>() { "publish_actions" }, callbackLoginAndShare);
        }

        // The analytics event is sent on every call, before any login result is known, whenever a
        // tracker exists.
        Pritaza.Tracker t = GATrackerController.GetTracker();
        if (t != null)
        {
            t.SendEvent("Social", "ShareFacebook", string.Empty, 0);
        }
    }

    void callbackLoginAndShare(ILoginResult result)
    {
        if (result.Error != null)
        {
            GameObject g = GameObject.Find("TCFacebook");
            g.SendMessage("FacebookError", result.Error);
        }
        else if (!FB.IsLoggedIn)
        {
            GameObject g = GameObject.Find("TCFacebook");
            g.SendMessage("FacebookNotLogin");
        }
        else
        {
        	// Same one-time bonus as in callbackUserName, but here UpdatePoint gets true as its
        	// second argument.
        	if(!PlayerPrefs.GetInt("FacebookLogin",0).Equals(1)){
        		TCGame.GetInstance().UpdatePoint(20, true);
        	}

            PlayerPrefs.SetInt("FacebookLogin", 1);

            if (SceneManager.GetActiveScene().name.Equals("TCInit") || SceneManager.GetActiveScene().name.Equals("TCFacebook"))
            {
                SceneManager.LoadScene("TCMenu");
            }

            // The profile chain and the share both start here; the share does not wait for the
            // profile.
            GetUserName();
            CallShare();
        }
    }

    // -----------------------------------------------
    //  Share link
    // -----------------------------------------------

    public void CallShare()
    {
        FB.ShareLink(new Uri(TCHelper.ShareURL()), string.Empty, string.Empty, null, callbackShare);
    }


    void callbackShare(IShareResult result)
    {
        if (string.IsNullOrEmpty(result.Error) && !result.Cancelled)
        {
            // Time is measured as seconds since DateTime's tick origin, in local time, which is
            // the same scale that FBShareTime stores.
            TimeSpan ts = new TimeSpan(DateTime.Now.Ticks);
            float timeShare = PlayerPrefs.GetFloat("FBShareTime", 0);
            // With now T and stored value ≤ T, the player gets 5 points and the stored value
            // becomes T + 43200 (12 hours). A share before then still succeeds but pays nothing.
            if (ts.TotalSeconds > timeShare)
            {
                PlayerPrefs.SetFloat("FBShareTime", (float)ts.TotalSeconds + 43200f);
                TCGame.GetInstance().UpdatePoint(5, true);
                // TCFBShare.Update polls this flag to refresh its reward display, then clears it.
                TCGame.GetInstance().IsShared = true;
            }

            // Runs on every successful share, even inside the cooldown, and sets an unlock flag
            // for the selected AI IDs 101–104; other IDs set nothing.
            switch (TCGame.GetInstance().SelectedAIData.ID)
			{
			case 101:
				PlayerPrefs.SetInt("MakOwn_jod1",1);
				break;
			case 102:
				PlayerPrefs.SetInt("MakOwn_jeab1",1);
				break;
			case 103:
				PlayerPrefs.SetInt("MakOwn_toey1",1);
				break;
			case 104:
				PlayerPrefs.SetInt("MakOwn_jaa_drama1",1);
				break;
			default:
				break;
			}	
            
        }
        else
        {
            // An error or a cancelled dialog triggers one re-login with publish permission,
            // followed by another share via callBackToShare.
            if (!call_yet)
            {
                call_yet = true;
                FB.LogInWithPublishPermissions(new List<string>() { "publish_actions" }, callBackToShare);
            }
        }
    }

    /// <summary>
    /// A failed re-login ends the share flow silently.
    /// </summary>
    void callBackToShare(ILoginResult result)
    {
        if (result.Error == null && FB.IsLoggedIn)
        {
            CallShare();
        }
    }

    // ----------------------------
    //  Invite Friend
    // ----------------------------
    public TCInviteFriend GetInviteFriend() {
        // Created lazily on first use and reused until Clear drops it.
        if (_InviteFriend == null) {
            _InviteFriend = new TCInviteFriend(150);
        }
        return _InviteFriend;
    }
    /// <summary>
    /// Only the invite helper is reset; _FBData and _IsFBFriendReady are left as they are.
    /// </summary>
    public void Clear() {
        _InviteFriend = null;
    }

    private void CallFriendEx() {
        // The friend dictionary passed in is ignored; the callback only marks the list as ready
        // for GetFacebookDataEx.
        GetInviteFriend().Request((Dictionary<string, TCInviteFriend.Data> v) => {
            _IsFBFriendReady = true;
        });
    }

    public List<FacebookData> GetFacebookDataEx() {
        if (_FBData == null) {
            _FBData = new List<FacebookData>();
        } else {
            _FBData.Clear();
        }
        var friends_data = GetInviteFriend().GetFriends();
        foreach (var friend in friends_data) {
            // The friend's token is stored as the entry ID, and TCFriendData uses it as the image
            // cache key.
            FacebookData data = new FacebookData(friend.Value.token, friend.Value.name, friend.Value.image_url);
            _FBData.Add(data);
        }
        return _FBData;
    }
}
