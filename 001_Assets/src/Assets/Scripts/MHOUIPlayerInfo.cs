/*
 * Fills a player-profile panel from a user entry and keeps it current. SetData blanks every field
 * through clearData, stores the entry and picks its sprite, either from the player image lookup or
 * from the bot icon table. It then lets UserProfile write the texts and buttons and
 * UpdateUserHistory append match rows. The stored entry is shared state: Update counts its
 * EnergyTime down each frame, and UpdatePlayerInfo, SetLevelBar and UpdateImage read it, so they
 * expect SetData to have run. The active scene name decides which values, add buttons and
 * load-more controls show. Whether the entry's UserID equals the signed-in user's decides between
 * own-profile controls and the friend and opponent-record fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MHOUIPlayerInfo : MonoBehaviour
{
	[SerializeField] private Image _Image;
	[SerializeField] private Text _ID;
	[SerializeField] private Text _Name;
	[SerializeField] private Text _LadderName;
	[SerializeField] private Text _MonthlyLadderName;
	[SerializeField] private Text _EnergyAmount;
	[SerializeField] private Text _EnergyTime;
	[SerializeField] private GameObject _EnergyAdd;
	[SerializeField] private GameObject _ChipAdd;
	[SerializeField] private GameObject _GoldAdd;
	[SerializeField] private Text _Level;
	[SerializeField] private Text _Chip;
	[SerializeField] private Text _Coin;
	[SerializeField] private Slider _LevelBar;

	[SerializeField] private Text _OppoElo;
	[SerializeField] private Text _OppoChip;
	[SerializeField] private Text _OppoTotal;
	[SerializeField] private Text _OppoWin;
	[SerializeField] private Text _OppoDraw;
	[SerializeField] private Text _OppoLose;

	[SerializeField] private GameObject _UIHistory;
	[SerializeField] private GameObject _UIStats;
	[SerializeField] private GameObject _UIOppoStats;

	[SerializeField] private Button _HistoryButton;
	[SerializeField] private GameObject _HistoryImage;
	[SerializeField] private Button _StatsButton;
	[SerializeField] private GameObject _StatsImage;
	[SerializeField] private Button _OppoStatsButton;
	[SerializeField] private GameObject _OppoStatsImage;
	[SerializeField] private Button _ResetStatsButton;
	[SerializeField] private Button _ResetOppoStatsButton;
	[SerializeField] private Button _LoadHistory;
	[SerializeField] private Text _LoadHistoryText;
	[SerializeField] private Button _AddFriendButton;
	[SerializeField] private Button _AddFriendOppoButton;

	[SerializeField] private Text _GameWin;
	[SerializeField] private Text _GameDraw;
	[SerializeField] private Text _GameLose;
	[SerializeField] private Text _GameLeave;

	[SerializeField] private GameObject _HistoryChild;
	[SerializeField] private GameObject _Content;
	/// <summary>
	/// Two row backgrounds used alternately for history rows: index 0 for even history entries and
	/// index 1 for odd ones.
	/// </summary>
	[SerializeField] private Sprite[] _ListRecordSprite;

	/// <summary>
	/// Number of history_info entries already turned into rows, so the next UpdateUserHistory call
	/// starts after them; CleanHistory sets it back to 0, and LoadMoreReplay does nothing while it
	/// is 0.
	/// </summary>
	private int _AlreadyLoadIndex;
	/// <summary>
	/// Entry currently shown; Update, SetData and UpdateUserEnergy write Image and energy values
	/// into it.
	/// </summary>
	private ZENMEZOUser.UserEntry _PlayerInfoEntry;
	/// <summary>
	/// Minimum height of the history scroll content; UpdateContentSize raises any smaller computed
	/// height to this.
	/// </summary>
	private float _DefaultContentSize = 261f;

	protected void Update()
	{
		// Counts the regen timer down only while it is above zero, so the label stops changing
		// once the time runs out.
		if (_PlayerInfoEntry!=null && _PlayerInfoEntry.EnergyTime >0) {
			_PlayerInfoEntry.EnergyTime -= Time.deltaTime;
			_EnergyTime.text = ZENMEZOHelper.TimeText(_PlayerInfoEntry.EnergyTime);
		}
	}
		
	/// <summary>
	/// ประกาศข้อมูลผู้เล่น
	/// </summary>
	public void SetData(ZENMEZOUser.UserEntry ud ,List<ZENMEZOUser.UserHistoryInfo> history_info)
	{
		// Blanks every field to "-" and drops the old entry first, so anything this profile does
		// not fill stays blank.
		clearData ();

		_PlayerInfoEntry = ud;
		// BotIdx 0 takes the image from the player lookup by login type, user name and URL; any
		// other value takes the icon from the bot table with the second argument 1.
		if (_PlayerInfoEntry.BotIdx == 0) {
            _PlayerInfoEntry.Image = ZENMEZOGame.GetInstance().GetPlayerImage(ud.LoginType, ud.UserName, ud.LineUrl);
            UpdateImage();
        }
		else	{
			_PlayerInfoEntry.Image =ZENMEZOBotDB.GetIcon(_PlayerInfoEntry.BotIdx, 1);
			UpdateImage();
		}
			
		// The profile is written before the history rows because each row is built with the stored
		// entry's UserID.
		UserProfile();
        UpdateUserHistory(history_info);
    }

	/// <summary>
	/// Writes every assigned text field from the stored entry and sets button visibility, returning
	/// at once if no entry is stored.
	/// </summary>
	public void UserProfile()
	{
		if( _PlayerInfoEntry == null )
		{
			return;
		}

		UpdateImage();

		if( _ID != null )
		{
            _ID.text = _PlayerInfoEntry.UserID.ToString();

            if (_PlayerInfoEntry.LoginType.Equals("fb"))
            {
                _ID.text = _PlayerInfoEntry.UserID.ToString();
            }
        }

        if (_Name != null)
        {
            _Name.text = ZENMEZOHelper.GetDisplayName(_PlayerInfoEntry);
        }

        if ( _LadderName != null )
		{
            _LadderName.text = _PlayerInfoEntry.LadderName;
        }

        if (_MonthlyLadderName != null)
        {
            _MonthlyLadderName.text = _PlayerInfoEntry.MonthlyLadderName;
        }

        if (_EnergyAmount != null )
		{
			UpdateUserEnergy();
		}

        if ( _Level != null )
		{
			// The "n0" format adds group separators and drops decimals, so a level of 12345 shows
			// as "12,345" under a culture that uses commas.
			_Level.text = _PlayerInfoEntry.Level.ToString("n0");
		}

		if( _Chip != null )
		{
			int chip = _PlayerInfoEntry.Chip;
            // In the lobby scene the chip amount is hidden behind "-".
            if (SceneManager.GetActiveScene().name.Equals("ZENMEZOLobby"))
            {
                _Chip.text = "-";
            }
            else
            {
                // Amounts of 10,000,000 or more go through ChipText, and smaller ones are printed
                // in full, so 9,999,999 shows as "9,999,999".
                _Chip.text = chip >= 10000000 ? ZENMEZOHelper.ChipText(chip) : chip.ToString("n0");
            }
        }

		if( _Coin != null )
		{
			int gold = _PlayerInfoEntry.Gold;
            if (SceneManager.GetActiveScene().name.Equals("ZENMEZOLobby"))
            {
                _Coin.text = "-";
            }
            else
            {
                _Coin.text = gold >= 10000000 ? ZENMEZOHelper.ChipText(gold) : gold.ToString("n0");
            }
        }

		// Viewing another player hides the add and reset controls and shows the add-friend
		// buttons. In the lobby it also replaces the load-more button with a message label.
		if( _PlayerInfoEntry.UserID != ZENMEZOGame.GetInstance().GetUser().Data.UserID ){	
            _ChipAdd.SetActive(false);
            _GoldAdd.SetActive(false);
            _EnergyAdd.SetActive(false);
            _ResetStatsButton.transform.parent.gameObject.SetActive(false);
            _ResetOppoStatsButton.transform.parent.gameObject.SetActive(false);
            _AddFriendButton.gameObject.SetActive(true);
            _AddFriendOppoButton.gameObject.SetActive(true);
            if (SceneManager.GetActiveScene().name.Equals("ZENMEZOLobby"))
            {
                _LoadHistoryText.text = "ยังไม่เปิดให้บริการโหลดบันทึกการเล่นย้อนหลังผู้เล่นอื่นค่ะ";
                // The message is moved to x 2.75 and widened to 477.5 so it fills the row without
                // the hidden button.
                _LoadHistoryText.GetComponent<RectTransform>().anchoredPosition = new Vector2(2.75f, _LoadHistoryText.GetComponent<RectTransform>().anchoredPosition.y);
                _LoadHistoryText.GetComponent<RectTransform>().sizeDelta = new Vector2(477.5f, _LoadHistoryText.GetComponent<RectTransform>().sizeDelta.y);
                _LoadHistory.gameObject.SetActive(false);
                _LoadHistory.interactable = false;
            }
        } else {
            // Own profile shows the reset controls and hides add-friend. Outside the game scene
            // the chip and gold add buttons keep whatever state an earlier call left them in.
            _ResetStatsButton.transform.parent.gameObject.SetActive(true);
            _ResetOppoStatsButton.transform.parent.gameObject.SetActive(true);
            _AddFriendButton.gameObject.SetActive(false);
            _AddFriendOppoButton.gameObject.SetActive(false);
            if (SceneManager.GetActiveScene().name.Equals("ZENMEZOGame"))
            {
                _ChipAdd.SetActive(true);
                _GoldAdd.SetActive(true);
            }
            if (SceneManager.GetActiveScene().name.Equals("ZENMEZOLobby"))
            {
                _ResetStatsButton.interactable = true;
                _LoadHistoryText.text = "โหลดบันทึกการเล่นเพิ่ม ใช้ <color=yellow> 1 </color> สแตมป์";
                // The label is moved to x -41.625 and narrowed to 388.6 so the visible load button
                // sits beside it.
                _LoadHistoryText.GetComponent<RectTransform>().anchoredPosition = new Vector2(-41.625f, _LoadHistoryText.GetComponent<RectTransform>().anchoredPosition.y);
                _LoadHistoryText.GetComponent<RectTransform>().sizeDelta = new Vector2(388.6f, _LoadHistoryText.GetComponent<RectTransform>().sizeDelta.y);
                _LoadHistory.gameObject.SetActive(true);
                _LoadHistory.interactable = true;
            }
        }
        SetLevelBar();
        UpdatePlayerInfo();
    }

	/// <summary>
	/// Writes the win, draw, lose and leave counts for any entry; the opponent-record block is
	/// filled only for another player and set to "-" on one's own profile.
	/// </summary>
	public void UpdatePlayerInfo()
	{
        if ( _GameWin != null )
		{
			_GameWin.text = _PlayerInfoEntry.GameWin.ToString("n0");
		}
		
		if( _GameDraw != null )
		{
			_GameDraw.text = _PlayerInfoEntry.GameDraw.ToString("n0");
		}

		if( _GameLose != null )
		{
			_GameLose.text = _PlayerInfoEntry.GameLose.ToString("n0");
		}

		if( _GameLeave != null )
		{
			_GameLeave.text = _PlayerInfoEntry.GameLeave.ToString("n0");
		}

        if (_PlayerInfoEntry.UserID != ZENMEZOGame.GetInstance().GetUser().Data.UserID)
        {
            if (_OppoElo != null)
            {
                _OppoElo.text = _PlayerInfoEntry.OppoElo.ToString("n0");
            }

            if (_OppoChip != null)
            {
                _OppoChip.text = _PlayerInfoEntry.OppoChip.ToString("n0");
            }

            if (_OppoTotal != null)
            {
                // The total is the sum of the three results, so 5 wins, 2 draws and 3 losses show
                // as "10".
                _OppoTotal.text = (_PlayerInfoEntry.OppoWin + _PlayerInfoEntry.OppoDraw + _PlayerInfoEntry.OppoLose).ToString("n0");
            }

            if (_OppoWin != null)
            {
                _OppoWin.text = _PlayerInfoEntry.OppoWin.ToString("n0");
            }

            if (_OppoDraw != null)
            {
                _OppoDraw.text = _PlayerInfoEntry.OppoDraw.ToString("n0");
            }

            if (_OppoLose != null)
            {
                _OppoLose.text = _PlayerInfoEntry.OppoLose.ToString("n0");
            }
        }
        else
        {
            if (_OppoElo != null)
            {
                _OppoElo.text = "-";
            }

            if (_OppoChip != null)
            {
                _OppoChip.text = "-";
            }

            if (_OppoTotal != null)
            {
                _OppoTotal.text = "-";
            }

            if (_OppoWin != null)
            {
                _OppoWin.text = "-";
            }

            if (_OppoDraw != null)
            {
                _OppoDraw.text = "-";
            }

            if (_OppoLose != null)
            {
                _OppoLose.text = "-";
            }
        }
    }

    /// <summary>
	/// อัพเดท: รูปผู้เล่น
	/// </summary>
	public void UpdateImage()
	{
		// Copies the stored entry's sprite to the image, so an entry must be stored first.
		if( _Image != null )
		{
			_Image.sprite = _PlayerInfoEntry.Image;
		}
	}

	//อัพเดทระดับสกิว 
	private void SetLevelBar()
	{
		int exp = _PlayerInfoEntry.EXP;
		int expMax = _PlayerInfoEntry.EXPMax;

		// Both values are cast to float before dividing; with 30 of 120 EXP this gives 0.25, where
		// integer division would give 0.
		float currentExp = ((float) exp / (float) expMax);
		_LevelBar.value = currentExp;
	}

	#region Events
	/// <summary>
	/// Sends a friend request only while FriendCount is below FriendMax and the player is not yet a
	/// friend; for an existing friend it opens the friend window, and when the list is full it
	/// shows a notice.
	/// </summary>
	public void AddFriend()
	{
		ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);

		ZENMEZOUser user = ZENMEZOGame.GetInstance().GetUser();

		if( user != null )
		{
			if( user.Data.FriendCount < user.Data.FriendMax )
			{
				int userId = _PlayerInfoEntry.UserID;

				if( user.Friend.IsFriend(userId) == false )
				{
					user.Friend.DoRequest(userId);
				}
				else
				{
					MHOUIFriend.Open();
				}
			}
			else
			{
				ZENMEZOGame.GetInstance().ShowNotify("จำนวนเพื่อนของคุณเต็มแล้ว");
			}
		}
	}

	//อัพเดทพลังงาน
	public void UpdateUserEnergy(bool self=false)
	{
		if( _PlayerInfoEntry == null )
		{
			return;
		}

		ZENMEZOUser.UserEntry data = _PlayerInfoEntry;

		// With self set, the stored entry's energy, maximum and timer are refreshed from the
		// signed-in user, so the countdown in Update continues from those values.
		if( self == true )
		{
			data = ZENMEZOGame.GetInstance().GetUser().Data;

			_PlayerInfoEntry.Energy = data.Energy;
			_PlayerInfoEntry.EnergyMax = data.EnergyMax;
			_PlayerInfoEntry.EnergyTime = data.EnergyTime;
		}

		int energy = data.Energy;
		int energyMax = data.EnergyMax;
		float energyTime = data.EnergyTime;

        if (SceneManager.GetActiveScene().name.Equals("ZENMEZOLobby"))
        {
            // The lobby hides the timer's whole parent object instead of writing a time.
            _EnergyTime.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            _EnergyTime.text = ZENMEZOHelper.TimeText(energyTime);
        }

        
        if (SceneManager.GetActiveScene().name.Equals("ZENMEZOLobby"))
        {
            _EnergyAmount.text = "-";
        }
        else
        {
            // Shows current over maximum, e.g. "3/5".
            _EnergyAmount.text = energy + "/" + energyMax;
        }
    }

	//เลือกซื้อ energy ในร้านค้า 
	public void ShopEnergy()
	{
		// Opens the shop on tab 2 and closes this panel without a sound, but only for the
		// signed-in player's own profile.
		if( _PlayerInfoEntry.UserID != ZENMEZOGame.GetInstance().GetUser().Data.UserID )
		{
			return;
		}

        MHOUIShop.Open(2);
        CloseButton(false);
	}

	//เลือกซื้อ Gold ในร้านค้า 
	public void ShopGold()
	{
		// Same as ShopEnergy with shop tab 1.
		if( _PlayerInfoEntry.UserID != ZENMEZOGame.GetInstance().GetUser().Data.UserID )
		{
			return;
		}

        MHOUIShop.Open(1);
        CloseButton(false);
    }

	//เลือกซื้อ Chip ในร้านค้า 
	public void ShopChip()
	{
		// Same as ShopEnergy with shop tab 0.
		if( _PlayerInfoEntry.UserID != ZENMEZOGame.GetInstance().GetUser().Data.UserID )
		{
			return;
		}

        MHOUIShop.Open(0);
        CloseButton(false);
    }

	//ล้างข้อมูล
	public void clearData()
	{
		// Nulling the entry makes UserProfile and UpdateUserEnergy return early and stops the
		// countdown in Update until SetData stores a new one.
		_PlayerInfoEntry = null;

		if( _Image != null )
		{
			_Image.sprite = ZENMEZOGame.GetInstance().GetDefaultImageSprite();
		}

		if( _ID != null )
		{
			_ID.text = "-";
		}

		if( _Name != null )
		{
			_Name.text = "-";
		}

		if( _Level != null )
		{
			_Level.text = "-";
		}

		if( _Chip != null )
		{
			_Chip.text = "-";
		}

		if( _Coin != null )
		{
			_Coin.text = "-";
		}

		if( _EnergyAmount != null )
		{
			// This block checks only _EnergyAmount but also writes _EnergyAdd and _EnergyTime, so
			// all three must be assigned together.
			_EnergyAdd.SetActive(false);
			_EnergyAmount.text = "-";
			_EnergyTime.text = "-";
		}
	
		if( _LevelBar != null )
		{
			_LevelBar.value = 0;
		}

		if( _LadderName != null )
		{
			_LadderName.text = "-";
		}

        if (_MonthlyLadderName != null)
        {
            _MonthlyLadderName.text = "-";
        }

        if ( _GameWin != null )
		{
			_GameWin.text = "-";
		}
		
		if( _GameDraw != null )
		{	
			_GameDraw.text = "-";
		}

		if( _GameLose != null )
		{
			_GameLose.text = "-";
		}

		if( _GameLeave != null )
		{
			_GameLeave.text = "-";
		}
	}

	//เปิดหน้าจอบันทึกการเล่น
	public void HistoryButton()
	{
		// Each tab handler shows exactly one pane, marks its own tab with the highlight image and
		// makes it non-clickable, and re-enables the other two tabs.
		ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);
		_HistoryImage.SetActive (true);
		_HistoryButton.interactable = false;
		_StatsImage.SetActive (false);
		_StatsButton.interactable = true;
        _OppoStatsImage.SetActive(false);
        _OppoStatsButton.interactable = true;

        _UIHistory.SetActive (true);
		_UIStats.SetActive (false);
        _UIOppoStats.SetActive(false);

        GATrackerController.SendEvent("History", "Open", string.Empty, 0L);
    }

	//เปิดหน้าจอสถิติการเล่น
	public void StatsButton(bool playsound = true)
	{
        // CleanHistory passes false so it can switch to the stats pane silently; unlike the other
        // two tabs, no analytics event is sent.
        if (playsound)
        {
            ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);
        }
		_HistoryImage.SetActive (false);
		_HistoryButton.interactable = true;
		_StatsImage.SetActive (true);
		_StatsButton.interactable = false;
        _OppoStatsImage.SetActive(false);
        _OppoStatsButton.interactable = true;

        _UIHistory.SetActive (false);
		_UIStats.SetActive (true);
        _UIOppoStats.SetActive(false);
    }

    //เปิดหน้าจอสถิติการเล่นฝ่ายตรงข้าม
    public void OppoStatsButton()
    {
        ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);
        _HistoryImage.SetActive(false);
        _HistoryButton.interactable = true;
        _StatsImage.SetActive(false);
        _StatsButton.interactable = true;
        _OppoStatsImage.SetActive(true);
        _OppoStatsButton.interactable = false;

        _UIHistory.SetActive(false);
        _UIStats.SetActive(false);
        _UIOppoStats.SetActive(true);

        GATrackerController.SendEvent("OppoStats", "Open", string.Empty, 0L);
    }

    //อัพเดทบันทึกการเล่น
    public void UpdateUserHistory(List<ZENMEZOUser.UserHistoryInfo> history_info)
    {
        // A null list leaves rows and the index unchanged. Entry i becomes data.Length rows, all
        // with the background chosen by i's parity. With 3 entries and 2 already loaded, only
        // entry 2 is built, using sprite 0.
        if (history_info != null)
        {
            for (int i = _AlreadyLoadIndex; i < history_info.Count; i++)
            {
                if (i % 2 == 0)
                {
                    // The sprite is set on the template before cloning, so each clone inherits it.
                    _HistoryChild.GetComponent<Image>().sprite = _ListRecordSprite[0];
                }
                else if (i % 2 == 1)
                {
                    _HistoryChild.GetComponent<Image>().sprite = _ListRecordSprite[1];
                }
                for (int j = 0; j < history_info[i].data.Length; j++)
                {
                    GameObject pre = Instantiate(_HistoryChild);
                    pre.name = "history";
                    MHOUIHistoryChild History = pre.GetComponent<MHOUIHistoryChild>();
                    History.Init(history_info[i].match_info, history_info[i].data[j], _PlayerInfoEntry.UserID);
                    // Clones go under the template's own parent as the last child, and scale is
                    // reset to one after reparenting.
                    pre.transform.SetParent(_HistoryChild.transform.parent);
                    pre.SetActive(true);
                    pre.transform.localScale = Vector3.one;
                    pre.transform.SetAsLastSibling();
                }
            }
            _AlreadyLoadIndex = history_info.Count;
            UpdateContentSize();
        }
    }

    /// <summary>
    /// Subtracts one from the child count to leave out the template. With cell height 80, four rows
    /// give 320 and two rows give 160, which is raised to 261.
    /// </summary>
    private void UpdateContentSize()
    {
        Transform ContentTransform = _HistoryChild.transform.parent;
        float newContentSizeY = (ContentTransform.childCount - 1) * ContentTransform.GetComponent<GridLayoutGroup>().cellSize.y;
        if (newContentSizeY < _DefaultContentSize)
        {
            newContentSizeY = _DefaultContentSize;
        }
        _Content.GetComponent<RectTransform>().sizeDelta = new Vector2(_Content.GetComponent<RectTransform>().sizeDelta.x, newContentSizeY);
        // The content's vertical anchored position is reset to 0.5 after every resize.
        _Content.GetComponent<RectTransform>().anchoredPosition = new Vector2(_Content.GetComponent<RectTransform>().anchoredPosition.x, 0.5f);
    }

    //ล็างบันทึกการเล่น
    public void CleanHistory()
    {
        _AlreadyLoadIndex = 0;
        // Starts at child 1 so the template at index 0 survives. Destruction is deferred until
        // after the current frame update, so childCount stays fixed while this loop runs.
        for (int i = 1; i < _HistoryChild.transform.parent.childCount; i++)
        {
            DestroyObject(_HistoryChild.transform.parent.GetChild(i).gameObject);
        }

        StatsButton(false);
    }

    //ปุ่มปิด
    public void CloseButton(bool sound)
    {
        // Finds the CanvasMain object and asks the current scene's controller to close the panel;
        // in other scenes nothing happens.
        if( SceneManager.GetActiveScene().name.Equals( "ZENMEZOGame" ) )
        {
            GameObject.Find("CanvasMain").GetComponent<ZENMEZOSceneGame>().ClosePlayerInfo(sound);
        }
        else if( SceneManager.GetActiveScene().name.Equals( "ZENMEZOLobby" ) )
        {
            GameObject.Find("CanvasMain").GetComponent<ZENMEZOSceneLobby>().ClosePlayerInfo(sound);
       }
    }
    
    public void LoadMoreReplay()
    {
        // Works only after some history has loaded; on confirmation it sends a history request
        // with argument 1, and cancel passes no action.
        if(_AlreadyLoadIndex != 0)
        {
            Remote remote = GameNetwork.GetInstance().GetRemote<Remote>();
            if (remote != null)
            {
                ZENMEZOGame.GetInstance().ShowDialog("โหลดบันทึกการเล่นเพิ่ม", "คุณต้องเสีย 1,500 เหรียญเงินเพื่อโหลด\nท่านต้องการโหลดมั้ยคะ?", () =>
                {
                    remote.GetPacket().SendRequestHistoryInfo(1);
                }, null, MHOUIDialog.Type.OK_CANCEL);
            }
        }
    }

    public void ResetStatsButton()
    {
        // With no remote connection nothing happens; otherwise the reset request is sent only
        // after the player confirms the dialog.
        Remote r = GameNetwork.GetInstance().GetRemote<Remote>();

        if (r != null)
        {
            ZENMEZOGame.GetInstance().ShowDialog("รีเซ็ตสถิติการเล่น", "ต้องใช้แสตมป์ 40 ดวง\nท่านต้องการรีเซ็ตใช่หรือไม่?", () =>
            {
                r.GetPacket().SendUserResetStatus();
            }, null, MHOUIDialog.Type.OK_CANCEL);
        } 
    }

    #endregion
}
