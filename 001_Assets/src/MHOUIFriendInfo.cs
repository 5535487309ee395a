/*
 * Shows one friend's profile in a UI row and handles a two-step delete. SetData clears the row,
 * stores the entry, attaches the player image through the game singleton, then fills the texts and
 * level bar through UserProfile. The stored entry is the state every later call reads.
 * DeleteFriend uses the delete button's current sprite as its confirmation state: the first press
 * swaps to the confirm sprite, and the second asks the UIFriend object to remove the friend and
 * destroys this row.
 */
using UnityEngine;
using UnityEngine.UI;

public class MHOUIFriendInfo : MonoBehaviour {

	[SerializeField]
	private Image _Image;
	[SerializeField]
	private Text _ID;
	[SerializeField]
	private Text _Name;
	[SerializeField]
	private Text _Level;
	[SerializeField]
	private Text _Chip;
	[SerializeField]
	private Text _Coin;
	[SerializeField]
	private Slider _LevelBar;
	[SerializeField]
	private Text _Vip;
	[SerializeField]
	private Image _DeleteButton;
	[SerializeField]
	private Sprite _DeleteSP;
	[SerializeField]
	private Sprite _ConfirmSP;
	[SerializeField]
	private GameObject _VipFlag;

	/// <summary>
	/// Null until SetData runs. UserProfile returns early while it is null, but UpdateImage and the
	/// confirm step of DeleteFriend expect it to be set.
	/// </summary>
	ZENMEZOUser.UserEntry _PlayerInfoEntry = null;

	public void SetData(ZENMEZOUser.UserEntry ud)
	{
		// Clearing first also resets the delete button to its unconfirmed sprite, so a reused row
		// never starts in the confirm state.
		clearData();
		_PlayerInfoEntry = ud;
		// The image is stored on the entry object itself, and that is the field UpdateImage reads.
		_PlayerInfoEntry.Image = ZENMEZOGame.GetInstance().GetPlayerImage(ud.LoginType, ud.UserName, ud.LineUrl);
		UpdateImage ();
		UserProfile();
	}
	public void UserProfile()
	{
		if (_PlayerInfoEntry == null)
			return;
		UpdateImage ();
		if (_ID != null) {
			_ID.text = _PlayerInfoEntry.UserID.ToString ();
		}
		if (_Name != null)
		{
			// The parts are joined with single spaces, so an empty middle name leaves two spaces
			// between the first and last names.
			_Name.text = _PlayerInfoEntry.FirstName + " " + _PlayerInfoEntry.MiddleName + " " + _PlayerInfoEntry.LastName;
		}
		if (_Level != null)
		{
			// The n0 format adds group separators and no decimals. For example, 1234567 shows as
			// 1,234,567 in a culture that uses commas.
			_Level.text = _PlayerInfoEntry.Level.ToString("n0");
		}
		if (_Chip != null)
		{
			_Chip.text = _PlayerInfoEntry.Chip.ToString("n0");
		}
		if (_Coin != null)
		{
			_Coin.text = _PlayerInfoEntry.Gold.ToString("n0");
		}
		SetLevelBar();
	}
	public void UpdateImage()
	{
		if (_Image != null)
		{
			_Image.sprite = _PlayerInfoEntry.Image;
		}
	}

	private void SetLevelBar()
	{
		int current = _PlayerInfoEntry.EXP;
		int max = _PlayerInfoEntry.EXPMax;
		// Casting both values to float keeps the fraction. EXP 30 of EXPMax 120 gives 0.25, where
		// integer division would give 0.
		float v = (float)current / (float)max;
		_LevelBar.value = v;
	}


	public void DeleteFriend()
	{
		// The sprite doubles as the confirm flag, and clearData resets it to _DeleteSP.
		if (_DeleteButton.sprite.Equals(_DeleteSP))
		{
			_DeleteButton.sprite = _ConfirmSP;
		}
		else
		{
			string gameObjectName = "UIFriend";
			// GameObject.Find only finds an active object by this name. If none exists, the press
			// does nothing and the button stays in its confirm state.
			GameObject uiFriend = GameObject.Find(gameObjectName);
			if (uiFriend != null)
			{
				uiFriend.GetComponent<MHOUIFriend>().RemoveFriend(_PlayerInfoEntry.UserID);
				CloseUI();
			}

		}

	}

	public void clearData()
	{
		_DeleteButton.sprite = _DeleteSP;
		_PlayerInfoEntry = null;
		if (_Image != null)
		{
			_Image.sprite = null;
		}
		if (_ID != null)
		{
			_ID.text = string.Empty;
		}
		if (_Name != null)
		{
			_Name.text = string.Empty;
		}
		if (_Level != null)
		{
			_Level.text = string.Empty;
		}
		if (_Chip != null)
		{
			_Chip.text = string.Empty;
		}
		if (_Coin != null)
		{
			_Coin.text = string.Empty;
		}
		if (_Vip != null)
		{
			_Vip.text = string.Empty;
		}
		if (_LevelBar != null)
		{
			_LevelBar.value = 0;
		}
	}

	public void CloseUI () {
		Destroy (gameObject);
	}
}
