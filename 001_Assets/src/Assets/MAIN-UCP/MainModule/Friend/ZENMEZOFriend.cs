/*
 * Keeps a roster of friends keyed by user id and notifies registered listeners when one is added,
 * removed or changes online status. Init must run first: it adopts the caller's dictionary as the
 * roster and starts a friend request through the game's FB manager. Each OnFriend method changes
 * the roster, then passes the entry and the whole dictionary to its callback.
 */
using System;
using System.Collections.Generic;

public class ZENMEZOFriend
{
	public enum Status
	{
		OFFLINE,
		ONLINE
	}

	public class Data
	{
		public int user_id;
		public string username;
		public string first_name;
		public string middle_name;
		public string last_name;
		public string login_type;
		public Status status;
		public int chip;
		public int level;
	}

	/// <summary>
	/// This is the same instance passed to Init, so the caller sees every change; it stays null
	/// until Init runs.
	/// </summary>
	private System.Collections.Generic.Dictionary<int, Data> _Friends;
	private Action<Data, System.Collections.Generic.Dictionary<int, Data>> _OnFriendAdd;
	private Action<int, System.Collections.Generic.Dictionary<int, Data>> _OnFriendRemove;
	private Action<Data, System.Collections.Generic.Dictionary<int, Data>> _OnFriendUpdate;

	private void Add( Data friend )
	{
		// Dictionary.Add throws ArgumentException if this user_id is already present.
		_Friends.Add( friend.user_id, friend );
	}

	private Data Get( int user_id )
	{
		Data data = null;

		if ( _Friends.TryGetValue( user_id, out data ) )
			return data;

		return null;
	}

	private void Remove( int user_id )
	{
		_Friends.Remove( user_id );
	}

	private void FBFriendsCallback( Dictionary<string, string> data )
	{
	}

	public void Init( Dictionary<int, Data> friends )
	{
		_Friends = friends;

		ZENMEZOGame.GetInstance().GetFBManager().RequestFriends( FBFriendsCallback );
	}

	/// <summary>
	/// Each call replaces all three callbacks; a null callback is skipped when its event occurs.
	/// </summary>
	public void RegisterCallback( Action<Data, Dictionary<int, Data>> on_add, Action<int, Dictionary<int, Data>> on_remove, Action<Data, Dictionary<int, Data>> on_update )
	{
		_OnFriendAdd = on_add;
		_OnFriendRemove = on_remove;
		_OnFriendUpdate = on_update;
	}

	public Dictionary<int, Data> GetFriends()
	{
		return _Friends;
	}

	public bool IsFriend( int user_id )
	{
		Data data = null;
		return _Friends.TryGetValue( user_id, out data );
	}

	public void DoRequest( int user_id )
	{
	}

	public void DoRemove( int user_id )
	{
	}

	public void OnFriendAdd( Data data )
	{
		Add( data );

		if ( _OnFriendAdd != null )
			_OnFriendAdd( data, _Friends );
	}

	public void OnFriendRemove( int user_id )
	{
		Remove( user_id );

		// Removing an id that is not present changes nothing, yet the callback still fires.
		if ( _OnFriendRemove != null )
			_OnFriendRemove( user_id, _Friends );
	}

	public void OnFriendUpdate( int friend_id, Status status )
	{
		var data = Get( friend_id );
		// Updates for ids not in the roster are dropped without invoking the callback.
		if ( data == null )
			return;

		data.status = status;

		if ( _OnFriendUpdate != null )
			_OnFriendUpdate( data, _Friends );
	}
}
