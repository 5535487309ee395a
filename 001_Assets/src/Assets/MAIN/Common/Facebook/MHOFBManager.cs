/*
 * Wraps the Facebook SDK for the game. It logs in with read permissions and copies the profile
 * into the game singleton, then fetches profile pictures through a two-step Graph lookup. It
 * shares links after gaining publish permission, sends friend invites in batches and saves the
 * invited tokens with cooldown dates, and reads deep links and the friends list. The share flow
 * keeps _ShareType and _Callback between CallLoginForShare and the login and share callbacks, and
 * Start must run before any FacebookData.LoadImage so the default picture exists.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Facebook.Unity;
using Pritaza;

public class MHOFBManager
{
	public enum ShareType
	{
		GAME,
		WIN,
		LEVEL,
		EAT4,
		CHIP
	}

	/// <summary>
	/// Fallback picture loaded by Start; LoadImage shows it until a download succeeds, so it is
	/// null if Start has not run.
	/// </summary>
	public static Texture DefaultFBImg;

	/// <summary>
	/// Read permissions asked for at login; the publish list below is requested only by the share
	/// flow, which also checks the current token for it.
	/// </summary>
	public static readonly List<string> FACEBOOK_PERM = new List<string>( new string[] { "email", "user_friends" } );
	public static readonly List<string> FACEBOOK_PUBLISH_PERM = new List<string>( new string[] { "publish_actions" } );

	public class FacebookData
	{
		public string ID;
		public string Name;
		public string ImageUrl;

		public Texture tx;
		public bool Loaded;

		public FacebookData( string id, string name, string url )
		{
			ID = id;
			Name = name;
			ImageUrl = url;
			Loaded = false;
		}

		/// <summary>
		/// Coroutine that tries the URL up to four times (i = 1 to 4), yielding each request and
		/// stopping at the first that reports isDone. Between tries it blocks the calling thread
		/// for i milliseconds. tx takes the downloaded texture and Loaded turns true only when the
		/// last request finished with no error; otherwise tx stays DefaultFBImg.
		/// </summary>
		public IEnumerator LoadImage()
		{
			tx = DefaultFBImg;
			WWW www = null;
			for ( int i = 1; i < 5; ++ i )
			{
				www = new WWW( ImageUrl );

				yield return www;

				if ( www.isDone )
					break;

				System.Threading.Thread.Sleep( i );
			}

			if ( www != null && www.isDone && string.IsNullOrEmpty( www.error ) )
			{
				tx = www.texture;
				Loaded = true;
			}
		}
	}

	/// <summary>
	/// Splits invite tokens into app requests of at most 50 and chains each request's callback to
	/// send the next batch. Once the queue is empty, it saves the collected tokens with a cooldown
	/// date.
	/// </summary>
	public class InviteFriend
	{
		public class Data
		{
			public string token;
			public string name;
			public string image_url;
		}

		/// <summary>
		/// Fixed at construction (150 through GetInviteFriend) and only reported by GetMaxInvite.
		/// </summary>
		private readonly int _Max;
		/// <summary>
		/// Static, so every InviteFriend instance shares the reward and the cooldown; the cooldown
		/// is in seconds and is added to the current time in AddAlreadyInviteToken.
		/// </summary>
		private static int _ChipPerInvite = 0;
		private static int _CooldownPerInvite = 0;
		private readonly Dictionary<string, Data> _Data = new Dictionary<string, Data>();
		/// <summary>
		/// Success lists gather results across all batches of one invite run and are emptied by
		/// ClearInviteState at the start of the next public Invite.
		/// </summary>
		private List<string> _SuccessTotalIDS = new List<string>();
		private List<string> _SuccessTotalToken = new List<string>();
		/// <summary>
		/// Queue of pending batches, consumed front first by GetFirstToken.
		/// </summary>
		private readonly List<List<string>> _SplitToken = new List<List<string>>();

		public InviteFriend( int max )
		{
			_Max = max;
		}

		public static int chipPerInvite
		{
			get { return _ChipPerInvite; }
			set { _ChipPerInvite = value; }
		}

		public static int cooldownPerInvite
		{
			get { return _CooldownPerInvite; }
			set { _CooldownPerInvite = value; }
		}

		public int GetMaxInvite()
		{
			return _Max;
		}

		/// <summary>
		/// Appends the tokens to the stored comma-separated invite list and a matching list of
		/// next-allowed dates, and drops them from _Data. Example: stored "a" and tokens ["b","c"]
		/// give "a,b,c," and dates "d,n,n,", where n is now plus cooldownPerInvite. A separator is
		/// added first only when the stored list is non-empty.
		/// </summary>
		private void AddAlreadyInviteToken( string[] token )
		{
			if ( token == null )
				return;

			var user = ZENMEZOGame.GetInstance().GetUser();
			if ( user == null )
				return;

			var invite = ZENMEZOStorage.GetInstance().GetInvite( user.Data.UserName );
			var invite_in = invite[0];
			var invite_cd = invite[1];

			if ( !string.IsNullOrEmpty( invite_in ) )
			{
				invite_in += ",";
				invite_cd += ",";
			}

			var ts = TimeSpan.FromSeconds( cooldownPerInvite );
			// One local-time date, formatted yyyy-MM-dd HH:mm:ss, is computed per call and written
			// for every token in it.
			var next_date = DateTime.Now.Add( ts ).ToString( "yyyy-MM-dd HH:mm:ss" );

			for ( int i = 0; i < token.Length; ++ i )
			{
				invite_in += token[ i ] + ",";
				invite_cd += next_date + ",";
				_Data.Remove( token[ i ] );
			}

			ZENMEZOStorage.GetInstance().SetInvite( user.Data.UserName, invite_in, invite_cd );
		}

		/// <summary>
		/// Reads the "to" entry of an app request result and splits it on commas, for example
		/// "1,2,3" into ["1","2","3"].
		/// </summary>
		public string[] ReadFriendIDS( IDictionary<string, object> dict )
		{
			if ( dict == null )
				return null;

			var raw_ids = dict[ "to" ].ToString();
			if ( raw_ids == null )
				return null;

			return raw_ids.Split( new char[] { ',' } );
		}

		/// <summary>
		/// Sends one batch as an app request. The callback collects successes, then sends the next
		/// queued batch or finishes. A cancelled batch still moves on to the next one. A null
		/// result stops the chain, so on_finish is never called.
		/// </summary>
		private void Invite( string[] token, Action on_finish )
		{
			FacebookDelegate<IAppRequestResult> callback = (IAppRequestResult result) =>
			{
				if ( result != null )
				{
					if ( !result.Cancelled )
					{
						var dict = result.ResultDictionary;
						var success_ids = ReadFriendIDS( dict );
						if ( success_ids != null )
						{
							var game = ZENMEZOGame.GetInstance();
							var user = game.GetUser();
							if ( user != null )
							{
								// collect
								_SuccessTotalToken = _SuccessTotalToken.Union( token ).ToList();
								_SuccessTotalIDS = _SuccessTotalIDS.Union( success_ids ).ToList();
							}
						}
					}

					var first_token = GetFirstToken();
					if ( first_token != null )
					{
						Invite( first_token.ToArray(), on_finish );
					}
					else
					{
						DoInviteDataComplete( on_finish );
					}
				}
				else
				{
					Debug.Log( "Invite Friend By Token: Result is NULL" );
				}
			};

			// Positional arguments are message, recipients, no filters, exclusions or recipient
			// limit, empty data, title and callback.
			FB.AppRequest(
				"มาเล่นเก้าเกกันเถอะ~*!!",
				token,
				null,
				null,
				null,
				string.Empty,
				"เก้าเก ขั้นเทพ",
				callback
			);
		}

		/// <summary>
		/// Saves the tokens before calling on_finish, so the caller sees the updated storage; the
		/// tracker event reports how many tokens were collected.
		/// </summary>
		private void DoInviteDataComplete( Action on_finish )
		{
			AddAlreadyInviteToken( _SuccessTotalToken.ToArray() );

			if ( on_finish != null )
				on_finish();

			// send event to GA Tracker
			GATrackerController.SendEvent( "FBInvite", "InviteCompleted", string.Empty, _SuccessTotalToken.Count );
		}

		private void ClearInviteState()
		{
			_SuccessTotalIDS.Clear();
			_SuccessTotalToken.Clear();
			_SplitToken.Clear();
		}

		/// <summary>
		/// Takes the front batch off the queue; a null return ends the request chain.
		/// </summary>
		private List<string> GetFirstToken()
		{
			if ( _SplitToken.Count <= 0 )
				return null;

			var token = _SplitToken[ 0 ];
			_SplitToken.RemoveAt( 0 );

			return token;
		}

		/// <summary>
		/// Empties the caller's list while batching it: 120 tokens become batches of 50, 50 and 20.
		/// If the user is not logged in, or the list is empty, no request is sent and on_finish is
		/// never called.
		/// </summary>
		public void Invite( List<string> tokens, Action on_finish )
		{
			if ( !FB.IsLoggedIn )
				return;

			var use_tokens = new List<string>();
			ClearInviteState();

			while ( tokens.Count > 0 )
			{
				var token = tokens[ 0 ];
				tokens.RemoveAt( 0 );

				use_tokens.Add( token );

				// A batch is closed when it reaches 50 tokens or the input runs out, so the last
				// batch may be smaller.
				if ( tokens.Count <= 0 || use_tokens.Count >= 50 )
				{
					_SplitToken.Add( use_tokens );
					use_tokens = new List<string>();
				}
			}

			var first_token = GetFirstToken();
			if ( first_token != null )
			{
				Invite( first_token.ToArray(), on_finish );
			}
		}

		public Dictionary<string, Data> GetFriends()
		{
			return _Data;
		}
	}

	public void Start()
	{
		DefaultFBImg = Resources.Load( "ZENMEZO/UI/Facebook/user" ) as Texture;
	}

	#region Facebook Login
	/// <summary>
	/// Logs in with read permissions if needed; an existing session goes straight to the profile
	/// fetch.
	/// </summary>
	public void CallFBLogin()
	{
		// facebook login
		if ( !FB.IsLoggedIn )
		{
			FB.LogInWithReadPermissions( FACEBOOK_PERM, new FacebookDelegate<ILoginResult>( LoginCallback ) );
		}
		else
		{
			GetUserData();
		}
	}

	/// <summary>
	/// Set when a share token is requested from the server and cleared by DoShare; while set,
	/// CallShare shows a wait notice and sends nothing.
	/// </summary>
	private bool _IsAlreadyRequesrToken = false;

	/// <summary>
	/// An error or a not-logged-in result both send a message to the scene object named "Facebook"
	/// and clear the login wait; only success continues to the profile fetch.
	/// </summary>
	private void LoginCallback( ILoginResult result )
	{
		// login cancel
		if ( result.Error != null )
		{
			GameObject obj = GameObject.Find( "Facebook" );
			obj.SendMessage( "FacebookError", result.Error );

			// countdown login
			ZENMEZOSceneLogin.ClearLoginWait();

			return;
		}

		// callback when success login
		if ( !FB.IsLoggedIn )
		{
			GameObject obj = GameObject.Find( "Facebook" );
			obj.SendMessage( "FacebookNotLogin" );

			// countdown login
			ZENMEZOSceneLogin.ClearLoginWait();

			return;
		}

		GetUserData();
	}

	public void GetUserData()
	{
        // Needs a current access token; the token string is appended to the Graph query.
        FB.API("me?fields=id,first_name,middle_name,last_name,gender&access_token=" + AccessToken.CurrentAccessToken.TokenString, HttpMethod.GET, callbackUserData);
    }

	/// <summary>
	/// Copies each expected profile key into the game singleton. It then starts the picture
	/// download and, if LoginToServerAfter is set, logs in to the server. An error, or a null
	/// result dictionary, only clears the login wait.
	/// </summary>
	private void callbackUserData( IGraphResult result )
	{
		if ( result.Error != null )
		{
			ZENMEZOHelper.BetaToast( "fb data error : " + result.Error.ToString() );
			
			// countdown login
			ZENMEZOSceneLogin.ClearLoginWait();

			return;
		}

		if ( result.ResultDictionary != null )
		{
			foreach ( var item in result.ResultDictionary.Keys )
			{
				if ( item.Equals( "id" ) )
				{
					ZENMEZOGame.GetInstance().Id = result.ResultDictionary[ "id" ].ToString();
				}
                
                // Runs on every key in the loop, storing the same token each time.
                ZENMEZOGame.GetInstance().Pwd = AccessToken.CurrentAccessToken.TokenString;

                if (item.Equals( "first_name" ) )
				{
					ZENMEZOGame.GetInstance().FirstName = result.ResultDictionary[ "first_name" ].ToString();
				}

				if ( item.Equals( "middle_name" ) )
				{
					ZENMEZOGame.GetInstance().MiddleName = result.ResultDictionary[ "middle_name" ].ToString();
				}

				if ( item.Equals( "last_name" ) )
				{
					ZENMEZOGame.GetInstance().LastName = result.ResultDictionary[ "last_name" ].ToString();
				}

                if (item.Equals("gender"))
                {
                    ZENMEZOGame.GetInstance().Gender = result.ResultDictionary["gender"].ToString();
                }
            }
            
            string userId = AccessToken.CurrentAccessToken.UserId;
            // playerImage first gets whatever RequestImage returns, then is replaced by a sprite
            // when the queued download gives a texture.
            ZENMEZOGame.GetInstance().playerImage = ImageManager.RequestImage(userId, "fb", userId, delegate (WWW www, object[] args)
            {
                if (www != null && www.texture != null)
                    ZENMEZOGame.GetInstance().playerImage = ImageManager.GetSprite(www.texture);
            }, WWWLoader.Flag.QUEUE);

            if (ZENMEZOGame.GetInstance().LoginToServerAfter)
            {
                ZENMEZOGame.GetInstance().DoLogin("fb");
            }
        }
        else
        {
            ZENMEZOSceneLogin.ClearLoginWait();
        }
	}
    #endregion

    #region Facebook Image
    /// <summary>
    /// Does nothing before FB is initialized. The first request asks Graph for the picture with
    /// redirect=false and reads data.url from the JSON it returns. The second request loads that
    /// URL with the caller's success and failed handlers and flag. Errors from the first step only
    /// show a toast.
    /// </summary>
    public static void RequestImage( string context, int width, int height, WWWLoader.LoadURLData[] success, WWWLoader.LoadURLData[] failed, WWWLoader.Flag flag )
	{
		if ( !FB.IsInitialized )
			return;

		WWWLoader.LoadURLData[] show_img = new WWWLoader.LoadURLData[]
		{
			new WWWLoader.LoadURLData()
			{
				action = ( WWW www, object[] args ) =>
				{
					if ( www != null && www.text != null )
					{
						Dictionary<string, object> dict = Facebook.MiniJSON.Json.Deserialize( www.text ) as Dictionary<string, object>;
						if ( dict != null )
						{
							Dictionary<string, object> data = dict[ "data" ] as Dictionary<string, object>;
							string url = (string) data[ "url" ];

							WWWLoader.LoadURLDynamic( url, success, failed, flag );
						}
					}
				}
			}
		};

		WWWLoader.LoadURLData[] error = new WWWLoader.LoadURLData[]
		{
			new WWWLoader.LoadURLData()
			{
				action = ( WWW www, object[] args ) =>
				{
					if ( www != null && !string.IsNullOrEmpty( www.error ) )
						ZENMEZOHelper.BetaToast( "pic error : " + www.error );
				}
			}
		};

		WWWLoader.LoadURLDynamic( "https://graph.facebook.com" + GetPictureURL( context, width, height, null ), show_img, error, flag );
	}

	/// <summary>
	/// Builds the Graph picture path. Example: id "123", width 50, height 50 gives
	/// "/123/picture?g&amp;width=50&amp;height=50&amp;redirect=false". With no options the bare
	/// path is returned. Each call also saves the id under "user_id" in PlayerPrefs.
	/// </summary>
	private static string GetPictureURL( string facebookID, int? width = default( int? ), int? height = default( int? ), string type = null )
	{
		string url = string.Format( "/{0}/picture", facebookID );

		string query = width != null ? "&width=" + width.ToString() : string.Empty;
		query += height != null ? "&height=" + height.ToString() : string.Empty;
		query += type != null ? "&type=" + type : string.Empty;
		
		if ( query != string.Empty )
		{
			url = string.Format( "{0}?g{1}&redirect=false", url, query );
		}

		PlayerPrefs.SetString( "user_id", facebookID );

		return url;
	}
    #endregion

    #region Facebook Share
	/// <summary>
	/// Share type and callback are stored here so callbackLoginShareLink can resume the same share
	/// after a publish-permission login.
	/// </summary>
	private ShareType _ShareType;
	private Action _Callback;

    /// <summary>
    /// With publish permission already granted, dispatches the share at once. Otherwise it requests
    /// the permission, and callbackLoginShareLink runs the stored type after login.
    /// </summary>
    public void CallLoginForShare( ShareType type, Action callback = null )
	{
		_ShareType = type;
		_Callback = callback;

		// if already login
		if ( FB.IsLoggedIn && AccessToken.CurrentAccessToken.Permissions.Contains( "publish_actions" ) )
		{
			switch ( type )
			{
				case ShareType.GAME: CallShare(); break;
				case ShareType.WIN: DoShareWin(); break;
				case ShareType.LEVEL: AutoShareLevelUp(); break;
				case ShareType.EAT4: AutoShareEat4Steps(); break;
				case ShareType.CHIP: DoShareChip(); break;
			}
		}
		else
		{
			FB.LogInWithPublishPermissions( FACEBOOK_PUBLISH_PERM, callbackLoginShareLink );
		}
	}

	private void CallShare()
	{
		if ( !_IsAlreadyRequesrToken )
		{
			Remote remote = GameNetwork.GetInstance().GetRemote<Remote>();
			if ( remote != null )
			{
				_IsAlreadyRequesrToken = true;
				remote.GetPacket().SendFBShareGetToken();
			}
		}
		else
		{
			ZENMEZOGame.GetInstance().ShowNotify( "ระบบกำลังทำการแชร์\nกรุณารอสักครู่..." );
		}
	}

	/// <summary>
	/// Energy granted for a game share, shown in the success notice when above zero.
	/// </summary>
	private int _UpdateShareEnergy;
	/// <summary>
	/// Clears the request flag and shares the game page with the token as a query parameter.
	/// </summary>
	public void DoShare( string token, int update_energy )
	{
		_UpdateShareEnergy = update_energy;
		_IsAlreadyRequesrToken = false;
		var link = "https://share.example/share/share-game.html?token=" + token;
		FB.ShareLink( new System.Uri( link ), string.Empty, string.Empty, null, callbackShare );
	}

	/// <summary>
	/// Shows a notice for cancel or success and a toast for errors. The pending callback runs once
	/// in every case and is then cleared.
	/// </summary>
	private void callbackShare( IShareResult result )
	{
		// out data
		if ( string.IsNullOrEmpty( result.Error ) )
		{
			if ( result.Cancelled )
			{
				ZENMEZOGame.GetInstance().ShowNotify( "ยกเลิกการแชร์" );
			}
			else
			{
				if ( _UpdateShareEnergy > 0 )
					ZENMEZOGame.GetInstance().ShowNotify( "ระบบทำการแชร์ เรียบร้อยแล้ว\nคุณได้รับ " + _UpdateShareEnergy + " ลูกแก้วสายฟ้า" );
				else
					ZENMEZOGame.GetInstance().ShowNotify( "ระบบทำการแชร์ เรียบร้อยแล้ว" );
			}
		}
		else
		{
			ZENMEZOHelper.BetaToast( result.Error );
		}

		if ( _Callback != null )
		{
			_Callback();
			_Callback = null;
		}
	}

	/// <summary>
	/// Shares only when logged in and the game's auto-share flag is on; otherwise nothing is
	/// shared, and a pending _Callback stays set.
	/// </summary>
	public void AutoShareEat4Steps()
	{
		// If not login
		if ( !FB.IsLoggedIn )
			return;

		if ( ZENMEZOGame.GetInstance().AutoShareEat4Steps )
		{
			DoShareLink( "https://share.example/share/share-4take.html" );
		}
	}

	public void AutoShareLevelUp()
	{
		// If not login
		if ( !FB.IsLoggedIn )
			return;

		if ( ZENMEZOGame.GetInstance().AutoShareLevelUp )
		{
			DoShareLink( "https://share.example/share/share-levelup.html" );
		}
	}

	public void DoShareWin()
	{
		// If not login
		if ( !FB.IsLoggedIn )
			return;

		DoShareLink( "https://share.example/share/share-win.html" );
	}

	public void DoShareChip()
	{
		// If not login
		if ( !FB.IsLoggedIn )
			return;

		DoShareLink( "https://share.example/share/share-getmoney.html" );
	}

	public void DoShareLink( string link )
	{
		FB.ShareLink( new System.Uri( link ), string.Empty, string.Empty, null, callbackShareLink );
	}

	/// <summary>
	/// On an error with publish permission it only shows a toast. When logged in without that
	/// permission, it asks for it again, and callbackLoginShareLink retries the share. The pending
	/// callback still runs now, before any retry.
	/// </summary>
	private void callbackShareLink( IShareResult result )
	{
		// out data
		if ( string.IsNullOrEmpty( result.Error ) )
		{
			if ( result.Cancelled )
			{
				ZENMEZOGame.GetInstance().ShowNotify( "ยกเลิกการแชร์" );
			}
			else
			{
				ZENMEZOGame.GetInstance().ShowNotify( "ระบบทำการแชร์ เรียบร้อยแล้ว" );
			}
		}
		else
		{
			// ถ้า login แล้ว และ ได้รับ permission
			if ( FB.IsLoggedIn && AccessToken.CurrentAccessToken.Permissions.Contains( "publish_actions" ) )
			{
				ZENMEZOHelper.BetaToast( result.Error.ToString() );
			}
			else if ( FB.IsLoggedIn )
			{
				FB.LogInWithPublishPermissions( FACEBOOK_PUBLISH_PERM, callbackLoginShareLink );
			}
		}

		if ( _Callback != null )
		{
			_Callback();
			_Callback = null;
		}
	}

	/// <summary>
	/// Unlike LoginCallback, this does not clear the login wait. On success it fetches the profile
	/// again, which may trigger a server login, and re-runs the share stored in _ShareType.
	/// </summary>
	private void callbackLoginShareLink( ILoginResult result )
	{
		if ( result.Error != null )
		{
			GameObject obj = GameObject.Find( "Facebook" );
			obj.SendMessage( "FacebookError", result.Error );
			return;
		}

		if ( !FB.IsLoggedIn )
		{
			GameObject obj = GameObject.Find( "Facebook" );
			if ( obj != null )
			{
				obj.SendMessage( "FacebookNotLogin" );
			}

			return;
		}

		GetUserData();

		// DoShare
		switch ( _ShareType )
		{
			case ShareType.GAME: CallShare(); break;
			case ShareType.WIN: DoShareWin(); break;
			case ShareType.LEVEL: AutoShareLevelUp(); break;
			case ShareType.EAT4: AutoShareEat4Steps(); break;
			case ShareType.CHIP: DoShareChip(); break;
		}
	}

	public void OnDeepLink()
	{
		FB.GetAppLink( DeepLinkCallback );
	}

	/// <summary>
	/// Logs every query parameter of the app link target. A request_ids parameter counts as an
	/// accepted invite: it sends the tracker event and tells the server.
	/// </summary>
	private void DeepLinkCallback( IAppLinkResult response )
	{
		// returned, invite friend
		if ( response != null &&
			response.RawResult != null &&
			response.TargetUrl != null )
		{
			var url_str = response.TargetUrl.ToString();
			if ( !string.IsNullOrEmpty( url_str ) )
			{
				var dict = ZENMEZOHelper.GetURIParams( url_str );
				if ( dict != null )
				{
					foreach ( var pair in dict )
					{
						MonoBehaviour.print( "deeplink_result key=[" + pair.Key + "] value=[" + pair.Value + "]" );
					}

					string request_ids = null;
					if ( dict.TryGetValue( "request_ids", out request_ids ) )
					{
						GATrackerController.SendEvent( "FBInvite", "InviteAccepted", string.Empty, 1 );

						Remote remote = GameNetwork.GetInstance().GetRemote<Remote>();
						if ( remote != null )
						{
							remote.GetPacket().SendComeFromFBInvite();
						}
					}
				}
			}
		}
	}
    #endregion

    #region Facebook Invite
	private InviteFriend _InviteFriend;

	/// <summary>
	/// Creates one InviteFriend on first use with a limit of 150; Clear drops it, so the next call
	/// starts with an empty state.
	/// </summary>
	public InviteFriend GetInviteFriend()
	{
		if ( _InviteFriend == null )
			_InviteFriend = new InviteFriend( 150 );

		return _InviteFriend;
	}

	public void Clear()
	{
		_InviteFriend = null;
	}

	/// <summary>
	/// Builds a map from friend id to friend name and passes it to the callback only when the call
	/// succeeded with no error; a null result or an error never calls back.
	/// </summary>
	public void RequestFriends( Action<Dictionary<string, string>> callback )
	{
		FB.API( "/me/friends", HttpMethod.GET, result =>
		{
			if ( result != null )
			{
				if ( string.IsNullOrEmpty( result.Error ) )
				{
					var dict = new Dictionary<string, string>();

					var results = result.ResultDictionary;
					if ( results != null )
					{
						var data = results[ "data" ] as List<object>;
						Debug.Log( "your friends accept app: " + data.Count );

						for ( int i = 0; i < data.Count; ++ i )
						{
							var friend_info = data[ i ] as Dictionary<string, object>;
							var tmp_id = (string) friend_info[ "id" ];
							var tmp_name = (string) friend_info[ "name" ];

							dict.Add( tmp_id, tmp_name );
						}
					}

					if ( callback != null )
						callback( dict );
				}
			}
		} );
	}
	#endregion
}
