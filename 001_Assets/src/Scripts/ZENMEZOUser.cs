/*
 * Holds one player's profile record and keeps it in step with values pushed in later, such as
 * match tallies, experience, level and friend limits. The constructor keeps the supplied UserEntry
 * and starts an empty friend map, and the update methods then overwrite single fields on that same
 * entry, so any holder of Data sees each change. The experience and level updates also notify the
 * in-game canvas, but only while the active scene is the game scene and a CanvasMain object
 * exists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ZENMEZOUser
{
	public ZENMEZOUser(UserEntry ud)
	{
		// The entry is kept by reference, not copied, so later updates write into the caller's
		// object as well.
		_Userdata = ud;
		_Friend = new ZENMEZOFriend();
		// Friend data starts from an empty map keyed by int.
		_Friend.Init(new Dictionary<int, ZENMEZOFriend.Data>());
	}
	public class InventoryData
	{
		public ZENMEZOItemData Item;
		public int Quantity;
	}
	
	public enum UserEquipmentSlot : int
	{
		/// <summary>
		/// Members number from 0, so EQUIPMENT_SLOT_MAX is 2 and equals the count of real slots.
		/// </summary>
		EQUIPMENT_SLOT_MAK = 0,
		EQUIPMENT_SLOT_TABLE,
		EQUIPMENT_SLOT_MAX,
	}
	
	public class UserEntry
	{
		public int UserID = 0;
		public string LoginType = string.Empty;
		public string UserName = string.Empty;
		public string DisplayName = string.Empty;
		public string FirstName = "Guest";
		public string MiddleName = string.Empty;
		public string LastName = "User";
		public Sprite Image = null;
		public string LineUrl = string.Empty;
		public int Chip = 0;
		public int Gold = 0;
		public int Energy = 0;
		public int EnergyMax = 5;
		public float EnergyTime = 0;
		private int _Level = 1;
		public int Level { 
			get { 
				return _Level;
			}
			set {
				_Level = value;
			}
		}
		public int EXP = 0;
		public int EXPMax = 10;
		public int GameWin = 0;
		public int GameDraw = 0;
		public int GameLose = 0;
		public int GameLeave = 0;
		public int FriendMax = 5;
		public string LadderName = string.Empty;
		public string MonthlyLadderName = string.Empty;
		public int OppoElo = 0;
		public int OppoChip = 0;
		public int OppoWin = 0;
		public int OppoDraw = 0;
		public int OppoLose = 0;
		public int Gift = 0;
		public int FriendCount = 0;
		private int _VIPLevel = 0;
		public int VIPLevel { 
			get {
				return _VIPLevel;
			}
			set {
				if(_VIPLevel != value)
				{
					_VIPLevel = value;
				}
			}
		}
		public int VIPExp = 0;
		public int StarterAnswer = -1;
		public int BotIdx = 0;

		public List<InventoryData> Inv = new List<InventoryData>();
		public List<ZENMEZOItemData> Equ = new List<ZENMEZOItemData>();
		public Dictionary<int, ZENMEZOQuestData> Quest = new Dictionary<int, ZENMEZOQuestData>();
		
		public int ChangeNameCount = 0;
		
		public bool StarterQuest = false;
	}
	
	UserEntry _Userdata;
	public UserEntry Data { 
		get { 
			return _Userdata;
		}
	}
	
	public class UserHistoryInfo
	{
		public ZENMEZOGame.MatchInfo match_info;
		public Data[] data;
		public class Data
		{
			public int round;
			public int win_flag;
		}
	}
	
	List<UserHistoryInfo> _UserHistoryInfo;
	public List<UserHistoryInfo> HistoryInfo { 
		get { 
			return _UserHistoryInfo;
		}
		set { 
			_UserHistoryInfo = value;
		}
	}
	
	ZENMEZOFriend _Friend;
	public ZENMEZOFriend Friend { 
		get { 
			return _Friend;
		}
		set { 
			_Friend = value;
		}
	}
	
	/// <summary>
	/// Copies only the four match tallies; every other field of ud is ignored.
	/// </summary>
	public void UserUpdateInfo(UserEntry ud)
	{
		_Userdata.GameWin = ud.GameWin;
		_Userdata.GameDraw = ud.GameDraw;
		_Userdata.GameLose = ud.GameLose;
		_Userdata.GameLeave = ud.GameLeave;
	}
	
	public void UserUpdateExp(int sum_exp, int exp)
	{
		// exp is the gain handed to the game canvas, while sum_exp becomes the stored total;
		// outside the game scene, or with no CanvasMain, only the total is stored.
		if(SceneManager.GetActiveScene().name.Equals("ZENMEZOGame"))
		{
			if (GameObject.Find("CanvasMain") != null)
			{
				GameObject.Find("CanvasMain").GetComponent<ZENMEZOSceneGame>().UpdateExp(exp);
			}
		}
		_Userdata.EXP = sum_exp;
	}
	
	public void UserUpdateExpMax(int exp)
	{
		_Userdata.EXPMax = exp;
	}
	
	public void UserUpdateFriendMax(int friend_max)
	{
		_Userdata.FriendMax = friend_max;
	}
	
	public void UserUpdateLevel(int level)
	{
		if(SceneManager.GetActiveScene().name.Equals("ZENMEZOGame"))
		{
			if (GameObject.Find("CanvasMain") != null)
			{
				// The canvas is told before Level is assigned on the next line.
				GameObject.Find("CanvasMain").GetComponent<ZENMEZOSceneGame>().UpdateLevel();
			}
		}
		_Userdata.Level = level;
	}
}
