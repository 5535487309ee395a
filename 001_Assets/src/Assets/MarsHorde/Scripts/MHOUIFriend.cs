/*
 * Shows the current user's friend list in a Unity panel, along with how many more friends can be
 * added. Open finds or creates the panel, and PostOpen shows it and draws the rows from the friend
 * manager's data. Awake registers add, remove and update handlers with the friend manager, and
 * those handlers redraw the list. OnDestroy clears the handlers. Draw rebuilds every row from
 * scratch by cloning a hidden template row and keeps the clones in _InfoObj.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

using Pritaza;

public class MHOUIFriend : MonoBehaviour
{
	/// <summary>
	/// Hidden template row; each drawn row is a clone of it placed under the same parent.
	/// </summary>
	[SerializeField]	private GameObject					_FriendInfo	= null;
	[SerializeField]	private Text						_WaitText	= null;
	[SerializeField]	private Text						_Detail		= null;

	private	ZENMEZOFriend							_Friend		= null;
	/// <summary>
	/// Rows currently drawn, keyed like the friend dictionary; emptied and refilled by each Draw.
	/// </summary>
	private	Dictionary<int, GameObject>			_InfoObj	= new Dictionary<int, GameObject>();

	// method Unity's MonoBehaviour

	protected void Awake()
	{
		ZENMEZOUser zenmezo_user	= ZENMEZOGame.GetInstance().GetUser();
		if( zenmezo_user != null )
		{
			_Friend				= zenmezo_user.Friend;
			_Friend.RegisterCallback(OnFriendAdd, OnFriendRemove, OnFriendUpdate);
		}
		// Runs even without a user, in which case _Detail keeps its existing text.
		UpdateFriendCount();
	}

	protected void OnDestroy()
	{
		if( _Friend != null )
		{
			// Replaces the three handlers registered in Awake with nulls.
			_Friend.RegisterCallback( null, null, null );
		}
	}

	// method in class
	public static void Open()
	{
		string prefab_name	= "UIFriend";
		// Reuses an object already named "UIFriend"; a new instance is renamed so later Find
		// calls, including the add and remove handlers' checks, locate it.
		GameObject temp = GameObject.Find( prefab_name );
		if (temp == null)
		{
			temp = (GameObject)Instantiate(Resources.Load("ZENMEZO/Prefabs/CanvasFriend"));
			temp.name = prefab_name;
		}

		MHOUIFriend friend_win = temp.GetComponent<MHOUIFriend>();
		friend_win.PostOpen();
	}

	private void PostOpen()
	{
		_WaitText.gameObject.SetActive( false );
		// The template stays inactive so only its clones appear in the list.
		_FriendInfo.SetActive( false );
		gameObject.SetActive( true );
		
		RequestAndUpdate();
		UpdateFriendCount();
	}

	private void RequestAndUpdate()
	{
		if( gameObject == null )
		{
			return;
		}

		Dictionary<int, ZENMEZOFriend.Data>	data	= _Friend.GetFriends();
		Draw( data );
	}

	public void Close()
	{
		Destroy(gameObject);
	}

	public void RequestFriendInfo( GameObject obj )
	{
	}

	public void OpenFriendInfo( ZENMEZOUser.UserEntry ud )
	{
		string prefab_name	= "UIFriendInfo";
		GameObject temp = GameObject.Find( prefab_name );
		if (temp == null)
		{
			temp = (GameObject)Instantiate(Resources.Load("ZENMEZO/Prefabs/CanvasFriendInfo"));
			temp.name = prefab_name;
		}

		MHOUIFriendInfo friend_win = temp.GetComponent<MHOUIFriendInfo>();
		friend_win.SetData( ud );
	}

	public void SendChipToFriend( GameObject obj )
	{
	}

	public void FollowFriend( GameObject obj )
	{
	}


	public void RemoveFriend( int user_id )
	{
		_Friend.DoRemove( user_id );
	}

	private void Draw( Dictionary<int,ZENMEZOFriend.Data> data )
	{
		foreach( KeyValuePair<int,GameObject> kv in _InfoObj )
		{
			if( kv.Value != null )
			{
				// DestroyImmediate removes old rows in this frame, before the new clones go under
				// the same parent.
				DestroyImmediate( kv.Value );
			}
		}
		_InfoObj.Clear();

		foreach( KeyValuePair<int, ZENMEZOFriend.Data> kv in data )
		{
			// The empty fallback is used only for the resource path below; RequestImage still
			// receives the raw value.
			string login_type		= kv.Value.login_type != null ? kv.Value.login_type : string.Empty;
			GameObject info_obj		= GameObject.Instantiate( _FriendInfo );
			info_obj.name			= kv.Value.user_id.ToString();
			info_obj.SetActive( true );

			UnityEngine.UI.Image img = info_obj.transform.Find("Image").GetComponent<UnityEngine.UI.Image>();
			// The returned sprite shows at once; when the download succeeds and the image still
			// exists, the callback swaps in the texture resized to 80x80.
			img.sprite = ImageManager.RequestImage( kv.Value.username, kv.Value.login_type, kv.Value.username, (WWW www, object[] args) =>
			{
				if( www != null && www.texture != null && img != null )
				{
					Texture2D resized = ImageManager.Resize(www.texture, 80, 80);
					img.sprite = ImageManager.GetSprite(resized);
				}
			}, WWWLoader.Flag.QUEUE );

			info_obj.transform.Find("Name").GetComponent<UnityEngine.UI.Text>().text = kv.Value.first_name + " " + kv.Value.last_name + "(LV." + kv.Value.level +")";
			// "N0" adds group separators and drops decimals, e.g. 1234567 becomes "1,234,567" in
			// an English culture.
			info_obj.transform.Find("Chip").GetComponent<UnityEngine.UI.Text>().text = kv.Value.chip.ToString("N0");

			Sprite spr_logintype	= Resources.Load<Sprite>("ZENMEZO/UI/LoginType/" + login_type);
			Transform trans			= info_obj.transform.Find("LoginType");
			if( spr_logintype != null )
			{
				trans.GetComponent<UnityEngine.UI.Image>().sprite	= spr_logintype;
			}
			else
			{
				// With no sprite for this login type, the icon is hidden instead of left blank.
				trans.gameObject.SetActive(false);
			}

			Transform trans_status	= info_obj.transform.Find("Status");
			// Any status other than ONLINE or OFFLINE leaves both indicators inactive.
			trans_status.Find("On").gameObject.SetActive( kv.Value.status == ZENMEZOFriend.Status.ONLINE );
			trans_status.Find("Off").gameObject.SetActive( kv.Value.status == ZENMEZOFriend.Status.OFFLINE );

			info_obj.transform.SetParent( _FriendInfo.transform.parent );
			// Resets the scale after reparenting.
			info_obj.transform.localScale	= Vector3.one;

			_InfoObj.Add( kv.Key, info_obj );
		}
	}

	private void UpdateFriendCount()
	{
		ZENMEZOUser zenmezo_user	= ZENMEZOGame.GetInstance().GetUser();
		if( zenmezo_user != null )
		{
			int remain			= zenmezo_user.Data.FriendMax - zenmezo_user.Data.FriendCount;
			// Clamped at zero, e.g. FriendMax 50 and FriendCount 52 shows "0".
			_Detail.text		= (remain > 0 ? remain : 0).ToString(); 
		}
	}
    
    public void InviteFriend()
    {
        GameObject temp = GameObject.Find("CanvasMain");
        temp.GetComponent<ZENMEZOSceneLobby>().InviteFriendButton();

        this.Close();
    }

	private void OnFriendAdd( ZENMEZOFriend.Data friend, Dictionary<int, ZENMEZOFriend.Data> friends )
	{
		string prefab_name	= "UIFriend";
		GameObject temp = GameObject.Find( prefab_name );
		// Add and remove redraw only while an object named "UIFriend" exists, whereas
		// OnFriendUpdate redraws without that check.
		if (temp != null)
		{
			Draw( friends );
			UpdateFriendCount();
		}
	}

	private void OnFriendRemove( int friend_id, Dictionary<int, ZENMEZOFriend.Data> friends )
	{
		string prefab_name	= "UIFriend";
		GameObject temp = GameObject.Find( prefab_name );
		if (temp != null)
		{
			Draw( friends );
			UpdateFriendCount();
		}
	}

	private void OnFriendUpdate( ZENMEZOFriend.Data friend, Dictionary<int, ZENMEZOFriend.Data> friends )
	{
		Draw( friends );
	}
}
