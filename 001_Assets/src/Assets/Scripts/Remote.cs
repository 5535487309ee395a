/*
 * Receives server messages through its `Do*` methods and turns each one into changes to the shared
 * `ZENMEZOGame`, user and storage singletons and to whichever Unity UI objects `GameObject.Find`
 * can locate in the active scene. Lobby and table messages first check that the matching scene
 * (`ZENMEZOLobby` or `ZENMEZOGame`) is active and that nothing is already held in `Pending` under
 * that scene's key. If either check fails, the message name and its arguments are handed to
 * `Pending` instead of being applied. Board moves and clicks use a separate `GameMove` key, so
 * they are held independently of other table messages. The instance owns one `Packet`, built
 * around itself in the constructor, for outgoing requests such as the ping reply.
 */
using checker;
using UnityEngine;
using System;
using System.Collections.Generic;

internal class Remote : IRemote
{
	/// <summary>
	/// Created once in the constructor and never replaced. Both `Packet()` and `GetPacket()` return
	/// it, and the ping callback in `DoPingConfig` sends its ping time through it.
	/// </summary>
	private Packet _Packet;
	/// <summary>
	/// Refreshes the lobby HUD's user profile widget if it exists in the current hierarchy. When
	/// the object is absent, for example outside the lobby, nothing happens. `DoUserUpdateVIP`
	/// calls it.
	/// </summary>
	private Action UpdateUIUser = () =>
	{
		var b = GameObject.Find("CanvasMain/lobby/HUD/UserProfile");
		if (b != null)
		{
			b.GetComponent<MHOUIUser>().UserProfile();
		}
	};
	/// <summary>
	/// Refreshes both the user and the profile components on the profile canvas, but only while
	/// that canvas exists. `DoUserUpdateInfo` and `DoUserUpdateVIP` call it after changing user
	/// data.
	/// </summary>
	private Action UpdateUIProfile = () =>
	{
		var b = GameObject.Find("CanvasProfile");
		if (b != null)
		{
			b.GetComponent<MHOUIUser>().UserProfile();
			b.GetComponent<MHOUIUserProfile>().UpdateUserInfo();
		}
	};

	public Remote()
	{
		// The packet is built with this instance, so the two are created together and `_Packet` is
		// set before any handler can run.
		this._Packet = new Packet(this);
	}

	private void HandleAction()
	{
	}

	/// <summary>
	/// Returns the same object as `GetPacket`, typed as the interface. `GetPacket` keeps the
	/// concrete `Packet` type for callers that need members such as `SendPingTime`.
	/// </summary>
	public override IPacket Packet()
	{
		return this._Packet;
	}

	public Packet GetPacket()
	{
		return this._Packet;
	}

	public void DoDialog(string message)
	{
		ZENMEZOGame.GetInstance().ShowDialog(message);
	}

	/// <summary>
	/// Marks the server as disconnected before showing the error. It then sends the player back to
	/// the login scene, unless the login scene is already active.
	/// </summary>
	public void DoDialogError(string message)
	{
		GameNetwork.GetInstance().ServerDisconnect = true;
		ZENMEZOGame.GetInstance().ShowDialogError(message);
		// Leaving any other scene first switches the music to the title track, then loads the
		// login scene through the interstitial-ad controller instead of loading it directly.
		if (!UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOLogin"))
		{
			ZENMEZOGame.GetInstance().GetSoundManager().ChangeBGMPlay(ZENMEZOSoundManager.SoundType.BGM_TITLE);
			AdMobInterstitialController.CheckAndShowAndLoadLevel("ZENMEZOLogin");
		}
		else
		{
			// Already on the login screen, no scene load happens. Only the login wait state is
			// cleared, so the player can try again.
			ZENMEZOSceneLogin.ClearLoginWait();
		}
	}

	/// <summary>
	/// Follows the same disconnect-and-return flow as `DoDialogError`. The dialog's OK action opens
	/// the given link, which the lambda captures, so the URL used is the one passed to this call.
	/// </summary>
	public void DoDialogForceUpdate(string message, string link)
	{
		GameNetwork.GetInstance().ServerDisconnect = true;
		ZENMEZOGame.GetInstance().ShowDialogForceOK(message, () => 
		{
			Application.OpenURL(link);
		});
		if (!UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOLogin"))
		{
			ZENMEZOGame.GetInstance().GetSoundManager().ChangeBGMPlay(ZENMEZOSoundManager.SoundType.BGM_TITLE);
			AdMobInterstitialController.CheckAndShowAndLoadLevel("ZENMEZOLogin");
		}
		else
		{
			ZENMEZOSceneLogin.ClearLoginWait();
		}
	}

	/// <summary>
	/// Maps a numeric server code to a fixed dialog. Codes outside 0 to 11 match no case and show
	/// nothing.
	/// </summary>
	public void DoDialogCode(int code)
	{
		switch(code)
		{
			case 0:
			{
				// Codes 0 to 2 show an OK/cancel dialog whose OK opens the shop at a specific
				// index: code 0 opens index 3, code 1 opens index 1 and code 2 opens index 0.
				// Cancel has no action.
				ZENMEZOGame.GetInstance().ShowDialog("จำนวนไอเทมของเล่นของคุณไม่พอ ต้องการซื้อไหมคะ?", () => 
				{
					MHOUIShop.Open(3);
				}, null, MHOUIDialog.Type.OK_CANCEL);
				break;
			}
			case 1:
			{
				ZENMEZOGame.GetInstance().ShowDialog("จำนวนแสตมป์ของคุณไม่พอ ต้องการเพิ่มแสตมป์ไหมคะ?", () => 
				{
					MHOUIShop.Open(1);
				}, null, MHOUIDialog.Type.OK_CANCEL);
				break;
			}
			case 2:
			{
				ZENMEZOGame.GetInstance().ShowDialog("จำนวนเหรียญเงินของคุณไม่พอ ต้องการเพิ่มเหรียญเงินไหมคะ?", () => 
				{
					MHOUIShop.Open(0);
				}, null, MHOUIDialog.Type.OK_CANCEL);
				break;
			}
			case 3:
			{
				// Codes 3 and 10 show a plain OK dialog with no callbacks.
				ZENMEZOGame.GetInstance().ShowDialog("เซิร์ฟเวอร์กำลังจะปิด ไม่สามารถเริ่มเกมได้ในขณะนี้", null, null, MHOUIDialog.Type.OK);
				break;
			}
			case 4:
			{
				// This overload takes a title and a message, and the `NOT_ENOUGH_ENERGY` type
				// selects that dialog's own layout.
				ZENMEZOGame.GetInstance().ShowDialog("ลูกแก้วสายฟ้ามีไม่เพียงพอ!", "คุณต้องการจะซื้อหรือรับฟรี?", null, null, MHOUIDialog.Type.NOT_ENOUGH_ENERGY);
				break;
			}
			case 5:
			{
				// Codes 5, 6 and 9 route OK to the game's `CallbackRequestDialog`, so the request
				// that triggered the dialog is confirmed there rather than here.
				ZENMEZOGame.GetInstance().ShowDialog("เข้าชมการแข่งขัน", "คุณต้องเสีย 250 เหรียญเงินเพื่อเข้าชม\nท่านต้องการเข้าชมมั้ยคะ?", ZENMEZOGame.GetInstance().CallbackRequestDialog, null, MHOUIDialog.Type.OK_CANCEL);
				break;
			}
			case 6:
			{
				ZENMEZOGame.GetInstance().ShowDialog("คุณขอดูบันทึกหมาก", "คุณต้องเสีย 250 เหรียญเงินเพื่อดู", ZENMEZOGame.GetInstance().CallbackRequestDialog, null, MHOUIDialog.Type.OK_CANCEL);
				break;
			}
			case 7:
			{
				// Code 7 shows the sian-style dialog and, in the lobby, sets `ButtonEnable` back
				// on the lobby scene. This lets the player press lobby buttons again after the
				// refused entry.
				ZENMEZOGame.GetInstance().ShowSianDialog("เข้าเล่นห้องเดิมพัน", "ต้องการ Level 4 ขึ้นไป\nกลับไปฝึกวิชามาใหม่แล้วมาดวลกัน!!", null, null, MHOUISianDialog.Type.OK);
				if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOLobby"))
				{
					GameObject b = GameObject.Find("CanvasMain");
					if (b != null)
						{
							var c = b.GetComponent<ZENMEZOSceneLobby>();
						// The component returned by `GetComponent` is used without a null check,
						// so `CanvasMain` in the lobby must carry `ZENMEZOSceneLobby`.
						c.ButtonEnable = true;
						}
				}
				break;
			}
			case 8:
			{
				ZENMEZOGame.GetInstance().ShowSianDialog("ท้าเดิมพันหมาก!!", "เซียนที่ถูกท้ามีเหรียญเงินไม่เพียงพอ!!", null, null, MHOUISianDialog.Type.OK);
				break;
			}
			case 9:
			{
				ZENMEZOGame.GetInstance().ShowDialog("เข้าชมการแข่งขัน", "ห้องนี้เล่นกระดานแรกจบไปแล้ว \nท่านต้องการเข้าชมมั้ยคะ?", ZENMEZOGame.GetInstance().CallbackRequestDialog, null, MHOUIDialog.Type.OK_CANCEL);
				break;
			}
			case 10:
			{
				ZENMEZOGame.GetInstance().ShowDialog("ท่านยังไม่สามารถสร้างห้อง กรุณารอซักครู่", null, null, MHOUIDialog.Type.OK);
				break;
			}
			case 11:
			{
				ZENMEZOGame.GetInstance().ShowSianDialog("ท้าเดิมพันหมาก!!", "ท่านต้องมีเลเวลตั้งแต่ 4 ขึ้นไป", null, null, MHOUISianDialog.Type.OK);
				break;
			}
		}
	}

	public void DoError(string message)
	{
	}

	public void DoErrorCode(int code)
	{
	}

	/// <summary>
	/// Shows the announcement as an on-screen notification. The channel value does not change how
	/// it is shown.
	/// </summary>
	public void DoAnnounce(string message, int channel)
	{
		ZENMEZOGame.GetInstance().ShowNotify(message);
	}

	public void DoLUAResult(string message)
	{
	}

	public void DoLUAError(string message)
	{
	}

	/// <summary>
	/// Forwards the server's ping settings to the network ping object together with three
	/// callbacks. In order, they show a notice, trigger a reconnect and reply with the ping time.
	/// </summary>
	public void DoPingConfig(int sec, int max, int time_out)
	{
		GameNetwork.GetInstance().GetPing().SetGamePingConfig(sec, max, time_out, () =>
		{
			ZENMEZOGame.GetInstance().ShowNotify("การเชื่อมต่อไม่เสถียร..");
		}, () =>
		{
			// A reconnect with argument 10 is requested only while `Connected()` reports true.
			// This avoids starting a reconnect when the link is already down.
			if (this.Connected())
			{
				ZENMEZOGame.GetInstance().DoReconnect(10);
			}
		}, () =>
		{
			// Uses `GetPacket` rather than the field so the concrete `Packet` method
			// `SendPingTime` is reachable.
			this.GetPacket().SendPingTime();
		});
	}

	public void DoPingTime()
	{
	}

	/// <summary>
	/// Copies the server's three auto-share switches onto the game singleton, where they are read
	/// later.
	/// </summary>
	public void DoAutoShareConfig(bool eat4steps, bool levelup, bool gainchip)
	{
		ZENMEZOGame.GetInstance().AutoShareEat4Steps = eat4steps;
		ZENMEZOGame.GetInstance().AutoShareLevelUp = levelup;
		ZENMEZOGame.GetInstance().AutoShareGainChip = gainchip;
	}

	public void DoFreechip()
	{
	}

	public void DoPermission(List<string> permission)
	{
		// Replaces the whole permission list. `DoUserEnterLobby` checks this list for "gm" to skip
		// ads, so it should be set before that message arrives.
		ZENMEZOGame.GetInstance().UserPerm = permission;
	}

	/// <summary>
	/// Persists the announced version under the `new_version` key. It then shows the `New` child of
	/// the `Version` object, but only when both objects exist.
	/// </summary>
	public void DoNewVersion(string new_version)
	{
		PlayerPrefs.SetString("new_version", new_version);
		GameObject b = GameObject.Find("Version");
		if (b != null && b.transform.Find("New") != null)
		{
			b.transform.Find("New").gameObject.SetActive(true);
		}
	}

	public void DoUserData(ZENMEZOUser.UserEntry ud)
	{
		// Stores the login type as a number: "fb" becomes 1, "ln" becomes 2, and any other value
		// becomes 0. For example, a `LoginType` of "gg" stores 0.
		if (ud.LoginType.Equals("fb"))
		{
			PlayerPrefs.SetInt("LoginType", 1);
		}
		else if (ud.LoginType.Equals("ln"))
		{
			PlayerPrefs.SetInt("LoginType", 2);
		}
		else
		{
			PlayerPrefs.SetInt("LoginType", 0);
		}
		PlayerPrefs.SetString("LoggedInUserName", ud.UserName);
		// `NewUser` runs before `UpdateConsoleImage`, so the console image refresh happens after
		// the user entry has been replaced.
		ZENMEZOGame.GetInstance().NewUser(ud);
		ZENMEZOGame.GetInstance().UpdateConsoleImage();
		// The deep-link handler runs only when the Facebook SDK is both initialized and logged in.
		// Otherwise it is skipped without retry.
		if (Facebook.Unity.FB.IsInitialized && Facebook.Unity.FB.IsLoggedIn)
		{
			ZENMEZOGame.GetInstance().GetFBManager().OnDeepLink();
		}
	}

	/// <summary>
	/// Always switches to title music. It loads the lobby only when the lobby is not already
	/// active, and can show an ad on the way back from a finished match.
	/// </summary>
	public void DoUserEnterLobby(List<ZENMEZORoom.PlayerCountData> room)
	{
		ZENMEZOGame.GetInstance().GetSoundManager().ChangeBGMPlay(ZENMEZOSoundManager.SoundType.BGM_TITLE);
		if (!UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOLobby"))
		{
			// Ads are considered only after a match end (`IsGameEnding`), while the ad controller
			// is enabled, and for users without the "gm" permission. Any other case loads the
			// lobby directly.
			if (ZENMEZOGame.GetInstance().IsGameEnding && VideoAndInterstitialController.Enable && !ZENMEZOGame.GetInstance().UserPerm.Contains("gm"))
			{
				// A roll below 30 tries a video ad first. For example, 17 goes to the video check,
				// while 45 skips straight to the interstitial path.
				int num = ZENMEZORandom.NextInt(0, 100);
				bool flag = false;
				if (num < 30)
				{
					VideoAdsController instance = VideoAdsController.GetInstance();
					// The video plays only if the controller exists, reports ready and still has a
					// positive display count. If any check fails, `flag` stays false and the
					// interstitial path below runs instead.
					if (instance != null && instance.IsReady() && instance.GetVideoDisplayCount() > 0)
					{
						var b = ZENMEZOGame.GetInstance().GetSoundManager();
						b.playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);
						instance.ShowVideoAds();
						flag = true;
						GATrackerController.SendEvent("VideoAds", "OnVideoAuto", string.Empty, 0L);
					}
				}
				// `flag` is true only when a video was started, so every other case still reaches
				// the lobby through the interstitial controller.
				if (!flag)
				{
					AdMobInterstitialController.CheckAndShowAndLoadLevel("ZENMEZOLobby");
				}
			}
			else
			{
				UnityEngine.SceneManagement.SceneManager.LoadScene("ZENMEZOLobby");
			}
		}
		// These resets run on every call, including when the lobby was already active. The next
		// match then starts with no players in either seat and no ending state.
		ZENMEZOGame.GetInstance().IsGameEnding = false;
		ZENMEZOGame.GetInstance().P1 = null;
		ZENMEZOGame.GetInstance().P2 = null;
	}

	/// <summary>
	/// Loads the table scene and clears the matching flag. `DoTableData` calls this for a deferred
	/// table message when no match was found, so that path also ends with the flag cleared.
	/// </summary>
	public void DoUserEnterRoom()
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene("ZENMEZOGame");
		ZENMEZOGame.GetInstance().IsFoundMatching = false;
	}

	public void DoUserFirstLogin()
	{
	}

	/// <summary>
	/// Stores the history on the current user when one exists. The lobby view is refreshed only
	/// when `CanvasMain` exists and the lobby scene is active.
	/// </summary>
	public void DoUserHistoryInfo(List<ZENMEZOUser.UserHistoryInfo> history_info)
	{
		ZENMEZOUser user = ZENMEZOGame.GetInstance().GetUser();
		if (user != null)
		{
			user.HistoryInfo = history_info;
		}
		GameObject b = GameObject.Find("CanvasMain");
		if (b != null)
		{
			if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOLobby"))
			{
				var c = b.GetComponent<ZENMEZOSceneLobby>();
				c.UpdateUserHistory(history_info);
			}
		}
	}

	/// <summary>
	/// Both remaining times are shifted by one before display. For example, `share_t` 59 and `fb_t`
	/// 0 reach the lobby and shop as 60 and 1.
	/// </summary>
	public void DoUserFreeEnergyTime(int share_t, int fb_t)
	{
		GameObject b = GameObject.Find("CanvasMain");
		if (b != null)
		{
			if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOLobby"))
			{
				ZENMEZOSceneLobby c = b.GetComponent<ZENMEZOSceneLobby>();
				c.UpdateFreeEnergyTime(share_t + 1, fb_t + 1);
			}
		}
		GameObject c2 = GameObject.Find("UIShop");
		if (c2 != null)
		{
			c2.GetComponent<MHOUIShop>().UpdateFreeEnergyTime(share_t + 1, fb_t + 1);
		}
	}

	/// <summary>
	/// Toggles spectator permission. When the settings canvas is open, its `SpectatorOnOff`
	/// performs the toggle; otherwise the stored flag is flipped directly, including when
	/// `CanvasMain` is absent.
	/// </summary>
	public void DoUserSpectatorAllow()
	{
		GameObject b = GameObject.Find("CanvasMain");
		if (b != null)
		{
			GameObject x = GameObject.Find("CanvasSettings");
			if (x != null)
			{
				x.GetComponent<MHOUISettings>().SpectatorOnOff();
			}
			else
			{
				ZENMEZOStorage.GetInstance().Spectator = !ZENMEZOStorage.GetInstance().Spectator;
			}
		}
		else
		{
			ZENMEZOStorage.GetInstance().Spectator = !ZENMEZOStorage.GetInstance().Spectator;
		}
	}

	/// <summary>
	/// Shows the spectator information dialog only while `CanvasMain` exists, with an empty message
	/// since the dialog type supplies the content.
	/// </summary>
	public void DoUserSpectatorDialog()
	{
		GameObject b = GameObject.Find("CanvasMain");
		if (b != null)
		{
			ZENMEZOGame.GetInstance().ShowDialog(string.Empty, null, null, MHOUIDialog.Type.SPECTATOR_INFO);
		}
	}

	/// <summary>
	/// The stored chip count is written whenever a user exists. The lobby display is refreshed only
	/// in the lobby and only if the lobby component is present.
	/// </summary>
	public void DoUserUpdateChip(int chip)
	{
		if (ZENMEZOGame.GetInstance().GetUser() != null)
		{
			ZENMEZOGame.GetInstance().GetUser().Data.Chip = chip;
		}
		GameObject b = GameObject.Find("CanvasMain");
		if (b != null && UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOLobby"))
		{
			ZENMEZOSceneLobby component = b.GetComponent<ZENMEZOSceneLobby>();
			if (component != null)
			{
				component.UpdateUserChip();
			}
		}
	}

	/// <summary>
	/// Same flow as `DoUserUpdateChip`, but for the gold value and the lobby's gold display.
	/// </summary>
	public void DoUserUpdateGold(int gold)
	{
		if (ZENMEZOGame.GetInstance().GetUser() != null)
		{
			ZENMEZOGame.GetInstance().GetUser().Data.Gold = gold;
		}
		GameObject b = GameObject.Find("CanvasMain");
		if (b != null && UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOLobby"))
		{
			ZENMEZOSceneLobby component = b.GetComponent<ZENMEZOSceneLobby>();
			if (component != null)
			{
				component.UpdateUserGold();
			}
		}
	}

	/// <summary>
	/// Lets the user object merge the new entry, then refreshes the profile canvas if it is open.
	/// </summary>
	public void DoUserUpdateInfo(ZENMEZOUser.UserEntry ud)
	{
		ZENMEZOGame.GetInstance().GetUser().UserUpdateInfo(ud);
		UpdateUIProfile();
	}

	/// <summary>
	/// VIP level and experience are written and both UI refreshes run only when a user exists. With
	/// no user, the call does nothing.
	/// </summary>
	public void DoUserUpdateVIP(int level, int exp)
	{
		var a = ZENMEZOGame.GetInstance().GetUser();
		if (a != null)
		{
			a.Data.VIPLevel = level;
			a.Data.VIPExp = exp;
			UpdateUIUser();
			UpdateUIProfile();
		}
	}

	/// <summary>
	/// Writes the amount, maximum and timer, then refreshes the energy display in whichever of the
	/// lobby or table scenes is active.
	/// </summary>
	public void DoUserUpdateEnergy(int amount, int max, int time, int notify)
	{
		ZENMEZOGame.GetInstance().GetUser().Data.Energy = amount;
		ZENMEZOGame.GetInstance().GetUser().Data.EnergyMax = max;
		ZENMEZOGame.GetInstance().GetUser().Data.EnergyTime = time;
		GameObject b = GameObject.Find("CanvasMain");
		if (b != null)
		{
			if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOLobby"))
			{
				ZENMEZOSceneLobby c = b.GetComponent<ZENMEZOSceneLobby>();
				c.UpdateUserEnergy();
			}
			else if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOGame"))
			{
				ZENMEZOSceneGame c2 = b.GetComponent<ZENMEZOSceneGame>();
				c2.UpdateUserEnergy();
			}
		}
		// Only `notify == 1` schedules the local reminder. It is stored under the fixed
		// `energy_notify` key, so a newer schedule replaces the earlier one; for example, a time
		// of 120 schedules at 121.
		if (notify == 1)
		{
			NotificationController instance = NotificationController.GetInstance();
			if (instance != null)
			{
				instance.LocalNotifyScheduleAddOrReplace("energy_notify", time + 1, "ลูกแก้วสายฟ้าพร้อมแล้ว มารับแล้วเล่นต่อกันเลยจ้าาา");
			}
		}
	}

	/// <summary>
	/// These three handlers pass the values straight to the user object, which owns the experience
	/// and level bookkeeping.
	/// </summary>
	public void DoUserUpdateExp(int sum_exp, int exp)
	{
		ZENMEZOGame.GetInstance().GetUser().UserUpdateExp(sum_exp, exp);
	}

	public void DoUserUpdateExpMax(int exp)
	{
		ZENMEZOGame.GetInstance().GetUser().UserUpdateExpMax(exp);
	}

	public void DoUserUpdateLevel(int level)
	{
		ZENMEZOGame.GetInstance().GetUser().UserUpdateLevel(level);
	}

	/// <summary>
	/// Every call counts as one name change, because `ChangeNameCount` is incremented even when the
	/// same name arrives twice. The name is then refreshed in the active scene's view and on the
	/// profile canvas.
	/// </summary>
	public void DoUserUpdateDisplayName(string displayname)
	{
		ZENMEZOGame.GetInstance().GetUser().Data.DisplayName = displayname;
		ZENMEZOGame.GetInstance().GetUser().Data.ChangeNameCount++;
		GameObject b = GameObject.Find("CanvasMain");
		if (b != null)
		{
			if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOLobby"))
			{
				var c = b.GetComponent<ZENMEZOSceneLobby>();
				c.UpdateUserDisplayName();
			}
			else if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOGame"))
			{
				var c2 = b.GetComponent<ZENMEZOSceneGame>();
				c2.UpdateDisplayName();
			}
		}
		GameObject c3 = GameObject.Find("CanvasProfile");
		if (c3 != null)
		{
			c3.GetComponent<MHOUIUser>().UpdateName();
		}
	}

	/// <summary>
	/// Stores both ladder names. The lobby refreshes only its ladder name, while the profile
	/// canvas, if open, refreshes its own copy.
	/// </summary>
	public void DoUserUpdateLadderName(string laddername, string monthly_laddername)
	{
		ZENMEZOGame.GetInstance().GetUser().Data.LadderName = laddername;
		ZENMEZOGame.GetInstance().GetUser().Data.MonthlyLadderName = monthly_laddername;
		GameObject b = GameObject.Find("CanvasMain");
		if (b != null && UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOLobby"))
		{
			var c = b.GetComponent<ZENMEZOSceneLobby>();
			c.UpdateUserLadderName();
		}
		GameObject c2 = GameObject.Find("CanvasProfile");
		if (c2 != null)
		{
			c2.GetComponent<MHOUIUserProfile>().UpdateLadderName();
		}
	}

	/// <summary>
	/// Ends the starter quest by clearing the flag and showing a dialog with the received rank name
	/// inserted. It also reports the achievement at 100.0 and, in the lobby, closes the tutorial.
	/// </summary>
	public void DoUserUpdateStarterQuest(string laddername)
	{
		ZENMEZOGame.GetInstance().GetUser().Data.StarterQuest = false;
		ZENMEZOGame.GetInstance().ShowDialog("การทดสอบวัดผลเสร็จสิ้น!! ท่านได้รับยศ" + laddername + "จ้า~");
		Pritaza.GameSocial.UpdateAchievementHelper("com.selderio.thaicheckers.finishtest", 100.0, null);
		GameObject b = GameObject.Find("CanvasMain");
		if (b != null && UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOLobby"))
		{
			var c = b.GetComponent<ZENMEZOSceneLobby>();
			c.CloseTutorial();
		}
	}

	/// <summary>
	/// Lobby messages are applied only when the lobby scene is active and nothing is already held
	/// in `Pending` for it. Otherwise the message is stored, so it is not applied ahead of earlier
	/// held lobby messages.
	/// </summary>
	public void DoLobbyRoomList(ZENMEZORoom.RoomData_[] rooms, int mode)
	{
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOLobby") && !Pending.HasKey("ZENMEZOLobby"))
		{
			if (ZENMEZOGame.GetInstance().Rooms == null)
			{
				// The room table is created on first use with two entries, one per mode. Any
				// `mode` other than 0 or 1 is outside this array.
				ZENMEZOGame.GetInstance().Rooms = new ZENMEZORoom.RoomData_[2][];
			}
			// Replaces the whole list for that mode, so later slot updates index into this array.
			ZENMEZOGame.GetInstance().Rooms[mode] = rooms;
			GameObject b = GameObject.Find("CanvasMain");
			if (b != null)
			{
				var c = b.GetComponent<ZENMEZOSceneLobby>();
				c.UpdateRoomList();
			}
		}
		else
		{
			// Records the method name as a string plus an argument array in parameter order. Both
			// follow this method's signature.
			Pending.Add("ZENMEZOLobby", "DoLobbyRoomList", new object[]
			{
				rooms,
				mode
			});
		}
	}

	/// <summary>
	/// Passes the sian lobby's users and rooms, each as a dictionary with its own index list, to
	/// the lobby canvas to open that mode.
	/// </summary>
	public void DoLobbyEnterSianLobby(Dictionary<int, ZENMEZOGame.ObjectData> objs, List<int> objs_index, Dictionary<int, ZENMEZORoom.SianRoomData> rooms, List<int> rooms_index)
	{
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOLobby") && !Pending.HasKey("ZENMEZOLobby"))
		{
			GameObject b = GameObject.Find("CanvasMain");
			if (b != null)
			{
				var c = b.GetComponent<ZENMEZOSceneLobby>();
				c.OpenSianModeCanvas(objs, objs_index, rooms, rooms_index);
			}
		}
		else
		{
			Pending.Add("ZENMEZOLobby", "DoLobbyEnterSianLobby", new object[]
			{
				objs,
				objs_index,
				rooms,
				rooms_index
			});
		}
	}

	/// <summary>
	/// Adds one user to the open sian lobby, or holds the message under the lobby key.
	/// </summary>
	public void DoSianLobbyUserAdd(ZENMEZOGame.ObjectData data)
	{
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOLobby") && !Pending.HasKey("ZENMEZOLobby"))
		{
			GameObject b = GameObject.Find("CanvasMain");
			if (b != null)
			{
				var c = b.GetComponent<ZENMEZOSceneLobby>();
				c.AddSianLobbyUser(data);
			}
		}
		else
		{
			Pending.Add("ZENMEZOLobby", "DoSianLobbyUserAdd", new object[]
			{
				data
			});
		}
	}

	/// <summary>
	/// Removes a sian lobby user by id, following the same scene and `Pending` gate.
	/// </summary>
	public void DoSianLobbyUserRemove(int user_id)
	{
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOLobby") && !Pending.HasKey("ZENMEZOLobby"))
		{
			GameObject b = GameObject.Find("CanvasMain");
			if (b != null)
			{
				var c = b.GetComponent<ZENMEZOSceneLobby>();
				c.RemoveSianLobbyUser(user_id);
			}
		}
		else
		{
			Pending.Add("ZENMEZOLobby", "DoSianLobbyUserRemove", new object[]
			{
				user_id
			});
		}
	}

	/// <summary>
	/// Shows a challenge between sian users. `asker` tells the lobby which side of the challenge
	/// this client is on.
	/// </summary>
	public void DoSianLobbyAskChallenge(bool asker, int user_id, int bet_chip)
	{
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOLobby") && !Pending.HasKey("ZENMEZOLobby"))
		{
			GameObject b = GameObject.Find("CanvasMain");
			if (b != null)
			{
				var c = b.GetComponent<ZENMEZOSceneLobby>();
				c.AskChallengeSian(asker, user_id, bet_chip);
			}
		}
		else
		{
			Pending.Add("ZENMEZOLobby", "DoSianLobbyAskChallenge", new object[]
			{
				asker,
				user_id,
				bet_chip
			});
		}
	}

	/// <summary>
	/// Passes the challenged user and the server's reason code to the lobby's rejection display.
	/// </summary>
	public void DoSianLobbyRejectChallenge(int user_id, int reason)
	{
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOLobby") && !Pending.HasKey("ZENMEZOLobby"))
		{
			GameObject b = GameObject.Find("CanvasMain");
			if (b != null)
			{
				var c = b.GetComponent<ZENMEZOSceneLobby>();
				c.RejectChallengeSian(user_id, reason);
			}
		}
		else
		{
			Pending.Add("ZENMEZOLobby", "DoSianLobbyRejectChallenge", new object[]
			{
				user_id,
				reason
			});
		}
	}

	/// <summary>
	/// Adds one sian room to the lobby view.
	/// </summary>
	public void DoSianLobbyRoomAdd(ZENMEZORoom.SianRoomData data)
	{
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOLobby") && !Pending.HasKey("ZENMEZOLobby"))
		{
			GameObject b = GameObject.Find("CanvasMain");
			if (b != null)
			{
				var c = b.GetComponent<ZENMEZOSceneLobby>();
				c.AddSianLobbyRoom(data);
			}
		}
		else
		{
			Pending.Add("ZENMEZOLobby", "DoSianLobbyRoomAdd", new object[]
			{
				data
			});
		}
	}

	/// <summary>
	/// Removes a sian room, identified by its owner's id rather than by a slot.
	/// </summary>
	public void DoSianLobbyRoomRemove(int owner_id)
	{
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOLobby") && !Pending.HasKey("ZENMEZOLobby"))
		{
			GameObject b = GameObject.Find("CanvasMain");
			if (b != null)
			{
				var c = b.GetComponent<ZENMEZOSceneLobby>();
				c.RemoveSianLobbyRoom(owner_id);
			}
		}
		else
		{
			Pending.Add("ZENMEZOLobby", "DoSianLobbyRoomRemove", new object[]
			{
				owner_id
			});
		}
	}

	/// <summary>
	/// Opens the ranking panel with the entries, text and reward id as received.
	/// </summary>
	public void DoLobbyRankingInfo(List<ZENMEZOGame.ObjectData> objs, string text, int reward_id)
	{
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOLobby") && !Pending.HasKey("ZENMEZOLobby"))
		{
			GameObject b = GameObject.Find("CanvasMain");
			if (b != null)
			{
				var c = b.GetComponent<ZENMEZOSceneLobby>();
				c.OpenRankingInfo(objs, text, reward_id);
			}
		}
		else
		{
			Pending.Add("ZENMEZOLobby", "DoLobbyRankingInfo", new object[]
			{
				objs,
				text,
				reward_id
			});
		}
	}

	/// <summary>
	/// Writes the room into the stored table before updating the UI. `Rooms` and `Rooms[mode]` must
	/// already have been filled by `DoLobbyRoomList`, and `room_slot` must lie inside that array.
	/// </summary>
	public void DoLobbyRoomAdd(int room_slot, ZENMEZORoom.RoomData_ room, int mode)
	{
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOLobby") && !Pending.HasKey("ZENMEZOLobby"))
		{
			ZENMEZOGame.GetInstance().Rooms[mode][room_slot] = room;
			GameObject b = GameObject.Find("CanvasMain");
			if (b != null)
			{
				var c = b.GetComponent<ZENMEZOSceneLobby>();
				c.AddRoom(room_slot, room, mode);
			}
		}
		else
		{
			Pending.Add("ZENMEZOLobby", "DoLobbyRoomAdd", new object[]
			{
				room_slot,
				room,
				mode
			});
		}
	}

	public void DoLobbyRoomRemove(int room_slot, int mode)
	{
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOLobby") && !Pending.HasKey("ZENMEZOLobby"))
		{
			// Removal nulls the slot instead of shrinking the array, so the slot numbers of other
			// rooms stay valid.
			ZENMEZOGame.GetInstance().Rooms[mode][room_slot] = null;
			GameObject b = GameObject.Find("CanvasMain");
			if (b != null)
			{
				var c = b.GetComponent<ZENMEZOSceneLobby>();
				c.RemoveRoom(room_slot, mode);
			}
		}
		else
		{
			Pending.Add("ZENMEZOLobby", "DoLobbyRoomRemove", new object[]
			{
				room_slot,
				mode
			});
		}
	}

	public void DoLobbyRoomUpdate(int room_slot, int status, int mode)
	{
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOLobby") && !Pending.HasKey("ZENMEZOLobby"))
		{
			// Changes the status of the room already in that slot, so the slot must hold a room
			// rather than null.
			ZENMEZOGame.GetInstance().Rooms[mode][room_slot].status = status;
			GameObject b = GameObject.Find("CanvasMain");
			if (b != null)
			{
				var c = b.GetComponent<ZENMEZOSceneLobby>();
				c.UpdateRoom(room_slot, status, mode);
			}
		}
		else
		{
			Pending.Add("ZENMEZOLobby", "DoLobbyRoomUpdate", new object[]
			{
				room_slot,
				status,
				mode
			});
		}
	}

	public void DoLobbyRoomUpdateSpectator(int room_slot, int count, int mode)
	{
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOLobby") && !Pending.HasKey("ZENMEZOLobby"))
		{
			// Same slot rules as `DoLobbyRoomUpdate`, but for the spectator count.
			ZENMEZOGame.GetInstance().Rooms[mode][room_slot].spect = count;
			GameObject b = GameObject.Find("CanvasMain");
			if (b != null)
			{
				var c = b.GetComponent<ZENMEZOSceneLobby>();
				c.UpdateRoomSpectator(room_slot, count, mode);
			}
		}
		else
		{
			Pending.Add("ZENMEZOLobby", "DoLobbyRoomUpdateSpectator", new object[]
			{
				room_slot,
				count,
				mode
			});
		}
	}

	public void DoLobbyRoomUpdateBoardRound(int room_slot, int round, int mode)
	{
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOLobby") && !Pending.HasKey("ZENMEZOLobby"))
		{
			// Same slot rules, but for the board round.
			ZENMEZOGame.GetInstance().Rooms[mode][room_slot].board_round = round;
			GameObject b = GameObject.Find("CanvasMain");
			if (b != null)
			{
				var c = b.GetComponent<ZENMEZOSceneLobby>();
				c.UpdateRoomBoardRound(room_slot, round, mode);
			}
		}
		else
		{
			Pending.Add("ZENMEZOLobby", "DoLobbyRoomUpdateBoardRound", new object[]
			{
				room_slot,
				round,
				mode
			});
		}
	}

	public void DoLobbyRoomUpdateChipStack(int room_slot, int chipstack)
	{
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOLobby") && !Pending.HasKey("ZENMEZOLobby"))
		{
			// Chip stacks are always written into the mode 1 table. This message carries no mode,
			// so `Rooms[1]` must exist.
			ZENMEZOGame.GetInstance().Rooms[1][room_slot].stackchip = chipstack;
			GameObject b = GameObject.Find("CanvasMain");
			if (b != null)
			{
				var c = b.GetComponent<ZENMEZOSceneLobby>();
				c.UpdateRoomChipStack(room_slot, chipstack);
			}
		}
		else
		{
			Pending.Add("ZENMEZOLobby", "DoLobbyRoomUpdateChipStack", new object[]
			{
				room_slot,
				chipstack
			});
		}
	}

	/// <summary>
	/// Table messages use the `ZENMEZOGame` key. They are applied only in the table scene and only
	/// while nothing for that key is held in `Pending`.
	/// </summary>
	public void DoGameData(int[] round_result, List<ZENMEZOMove> history, int start_color, int step, int extra, int start_turn, int stack_chip)
	{
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOGame") && !Pending.HasKey("ZENMEZOGame"))
		{
			GameObject b = GameObject.Find("CanvasMain");
			if (b != null)
			{
				// The board state is rebuilt from history before `InitBoard` draws it.
				// `UpdatePlayerTurn` then reads the turn that `StartGameBoard` left on the game
				// singleton.
				ZENMEZOGame.GetInstance().StartGameBoard(history, start_color, step);
				ZENMEZOSceneGame c = b.GetComponent<ZENMEZOSceneGame>();
				c.InitBoard();
				c.UpdatePlayerTurn(ZENMEZOGame.GetInstance().Turn);
				c.StartTimer();
				c.UpdateRoundInfo(round_result);
				c.UpdateEatStepText(extra, stack_chip);
			}
		}
		else
		{
			Pending.Add("ZENMEZOGame", "DoGameData", new object[]
			{
				round_result,
				history,
				start_color,
				step,
				extra,
				start_turn,
				stack_chip
			});
		}
	}

	/// <summary>
	/// Closes the waiting panel if it is open and plays the phase-start sound. When deferred, it is
	/// stored with no arguments.
	/// </summary>
	public void DoGameStart()
	{
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOGame") && !Pending.HasKey("ZENMEZOGame"))
		{
			GameObject b = GameObject.Find("UIWaitStart");
			if (b != null)
			{
				b.GetComponent<MHOUIWaitStart>().Close();
			}
			ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.PLAY_PHASE_START);
		}
		else
		{
			Pending.Add("ZENMEZOGame", "DoGameStart", null);
		}
	}

	public void DoGameTurn(int seat)
	{
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOGame") && !Pending.HasKey("ZENMEZOGame"))
		{
			// The turn is stored on the singleton before the scene reacts, so `DoGameTurn` on the
			// scene sees the new seat.
			ZENMEZOGame.GetInstance().Turn = seat;
			GameObject b = GameObject.Find("CanvasMain");
			if (b != null)
			{
				ZENMEZOSceneGame c = b.GetComponent<ZENMEZOSceneGame>();
				c.DoGameTurn();
				c.UpdatePlayerTurn(seat);
			}
		}
		else
		{
			Pending.Add("ZENMEZOGame", "DoGameTurn", new object[]
			{
				seat
			});
		}
	}

	/// <summary>
	/// Not gated by `Pending` and never stored. Outside the table scene the round result is
	/// dropped, and inside it the round result can be applied while other table messages are still
	/// held.
	/// </summary>
	public void DoGameEndRound(int win_flag)
	{
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOGame"))
		{
			GameObject b = GameObject.Find("CanvasMain");
			if (b != null)
			{
				ZENMEZOSceneGame c = b.GetComponent<ZENMEZOSceneGame>();
				c.OpenGameEndRound(win_flag);
				c.StopTimer();
			}
		}
	}

	public void DoGameEndMatch(int[] round, ZENMEZOSceneGame.RewardData[] reward, int win, int draw, int lose)
	{
		// Set before the scene check, so the ending state holds even when the rest of the message
		// is deferred. `DoUserEnterLobby` and `DoPlayerStand` read this flag.
		ZENMEZOGame.GetInstance().IsGameEnding = true;
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOGame") && !Pending.HasKey("ZENMEZOGame"))
		{
			GameObject b = GameObject.Find("CanvasMain");
			if (b != null)
			{
				ZENMEZOSceneGame c = b.GetComponent<ZENMEZOSceneGame>();
				c.DoGameEndMatch(round, reward, win, draw, lose);
				c.StopTimer();
			}
		}
		else
		{
			Pending.Add("ZENMEZOGame", "DoGameEndMatch", new object[]
			{
				round,
				reward,
				win,
				draw,
				lose
			});
		}
	}

	/// <summary>
	/// Moves use the separate `GameMove` key. They are held until the table scene is active and its
	/// board reports `GameStart`, independent of other table messages.
	/// </summary>
	public void DoGameMakMove(int src, int dst)
	{
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOGame") && !Pending.HasKey("GameMove"))
		{
			GameObject b = GameObject.Find("CanvasMain");
			if (b != null)
			{
				ZENMEZOSceneGame c = b.GetComponent<ZENMEZOSceneGame>();
				if (c.Board.GetComponent<ZENMEZOBoardScript>().GameStart && !Pending.HasKey("GameMove"))
				{
					// The move goes through the scene's latency handler rather than straight to
					// the board.
					c.GetLatencyMakMove().DoMove(src, dst);
				}
				else
				{
					Pending.Add("GameMove", "DoGameMakMove", new object[]
					{
						src,
						dst
					});
				}
			}
		}
		else
		{
			Pending.Add("GameMove", "DoGameMakMove", new object[]
			{
				src,
				dst
			});
		}
	}

	public void DoGameAskDraw()
	{
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOGame") && !Pending.HasKey("ZENMEZOGame"))
		{
			GameObject b = GameObject.Find("CanvasMain");
			if (b != null)
			{
				ZENMEZOSceneGame c = b.GetComponent<ZENMEZOSceneGame>();
				c.ShowCanvasAcceptDraw();
			}
		}
		else
		{
			Pending.Add("ZENMEZOGame", "DoGameAskDraw", null);
		}
	}

	/// <summary>
	/// Clicks use the same `GameMove` key and board-start rule as moves.
	/// </summary>
	public void DoGameMakClick(int movetype, int pos)
	{
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOGame") && !Pending.HasKey("GameMove"))
		{
			GameObject b = GameObject.Find("CanvasMain");
			if (b != null)
			{
				ZENMEZOSceneGame c = b.GetComponent<ZENMEZOSceneGame>();
				if (c.Board.GetComponent<ZENMEZOBoardScript>().GameStart && !Pending.HasKey("GameMove"))
				{
					// A click is applied only when it is not this client's turn. During this
					// client's own turn it is dropped rather than stored.
					if (!ZENMEZOGame.GetInstance().IsMyTurn())
					{
						c.DoMakClick(movetype, pos);
					}
				}
				else
				{
					Pending.Add("GameMove", "DoGameMakClick", new object[]
					{
						movetype,
						pos
					});
				}
			}
		}
		else
		{
			Pending.Add("GameMove", "DoGameMakClick", new object[]
			{
				movetype,
				pos
			});
		}
	}

	/// <summary>
	/// Opens the prompt asking this player to accept an undo.
	/// </summary>
	public void DoGameAskUndo()
	{
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOGame") && !Pending.HasKey("ZENMEZOGame"))
		{
			GameObject b = GameObject.Find("CanvasMain");
			if (b != null)
			{
				ZENMEZOSceneGame c = b.GetComponent<ZENMEZOSceneGame>();
				c.ShowCanvasAcceptUndo();
			}
		}
		else
		{
			Pending.Add("ZENMEZOGame", "DoGameAskUndo", null);
		}
	}

	/// <summary>
	/// Reverts the board to the given history index.
	/// </summary>
	public void DoGameUndo(int index)
	{
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOGame") && !Pending.HasKey("ZENMEZOGame"))
		{
			GameObject b = GameObject.Find("CanvasMain");
			if (b != null)
			{
				ZENMEZOSceneGame c = b.GetComponent<ZENMEZOSceneGame>();
				c.Undo(index);
			}
		}
		else
		{
			Pending.Add("ZENMEZOGame", "DoGameUndo", new object[]
			{
				index
			});
		}
	}

	/// <summary>
	/// Passes the reason code for a refused draw to the scene.
	/// </summary>
	public void DoGameRejectDraw(int reason)
	{
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOGame") && !Pending.HasKey("ZENMEZOGame"))
		{
			GameObject b = GameObject.Find("CanvasMain");
			if (b != null)
			{
				ZENMEZOSceneGame c = b.GetComponent<ZENMEZOSceneGame>();
				c.RejectDraw(reason);
			}
		}
		else
		{
			Pending.Add("ZENMEZOGame", "DoGameRejectDraw", new object[]
			{
				reason
			});
		}
	}

	/// <summary>
	/// Passes the reason code for a refused undo to the scene.
	/// </summary>
	public void DoGameRejectUndo(int reason)
	{
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOGame") && !Pending.HasKey("ZENMEZOGame"))
		{
			GameObject b = GameObject.Find("CanvasMain");
			if (b != null)
			{
				ZENMEZOSceneGame c = b.GetComponent<ZENMEZOSceneGame>();
				c.RejectUndo(reason);
			}
		}
		else
		{
			Pending.Add("ZENMEZOGame", "DoGameRejectUndo", new object[]
			{
				reason
			});
		}
	}

	/// <summary>
	/// Opens the move history panel.
	/// </summary>
	public void DoGameOpenMakHistory()
	{
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOGame") && !Pending.HasKey("ZENMEZOGame"))
		{
			GameObject b = GameObject.Find("CanvasMain");
			if (b != null)
			{
				ZENMEZOSceneGame c = b.GetComponent<ZENMEZOSceneGame>();
				c.OpenHistory();
			}
		}
		else
		{
			Pending.Add("ZENMEZOGame", "DoGameOpenMakHistory", null);
		}
	}

	public void DoGameEatStep(int step, int extra, int stack_chip)
	{
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOGame") && !Pending.HasKey("ZENMEZOGame"))
		{
			GameObject b = GameObject.Find("CanvasMain");
			if (b != null)
			{
				ZENMEZOSceneGame c = b.GetComponent<ZENMEZOSceneGame>();
				// While the board is running, `UpdateEatStep` is used; before the start, only the
				// text is updated. `step` itself is only kept when the message is deferred.
				if (c.Board.GetComponent<ZENMEZOBoardScript>().GameStart)
				{
					c.UpdateEatStep(extra, stack_chip);
				}
				else
				{
					c.UpdateEatStepText(extra, stack_chip);
				}
			}
		}
		else
		{
			Pending.Add("ZENMEZOGame", "DoGameEatStep", new object[]
			{
				step,
				extra,
				stack_chip
			});
		}
	}

	/// <summary>
	/// Updates the spectator count shown at the table.
	/// </summary>
	public void DoGameUpdateSpectators(int spectators)
	{
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOGame") && !Pending.HasKey("ZENMEZOGame"))
		{
			GameObject b = GameObject.Find("CanvasMain");
			if (b != null)
			{
				ZENMEZOSceneGame c = b.GetComponent<ZENMEZOSceneGame>();
				c.UpdateSpectators(spectators);
			}
		}
		else
		{
			Pending.Add("ZENMEZOGame", "DoGameUpdateSpectators", new object[]
			{
				spectators
			});
		}
	}

	public void DoPlayerSit(int seat, ZENMEZOGamePlayer.GamePlayerData player)
	{
		// Seat and player slots are set before the scene check, so they change even when the UI
		// part is deferred. A client that already has a seat keeps it, and an occupied slot is not
		// overwritten.
		if (player.UserID == ZENMEZOGame.GetInstance().GetUser().Data.UserID && ZENMEZOGame.GetInstance().IsNoSeat())
		{
			ZENMEZOGame.GetInstance().Seat = seat;
		}
		if (seat == 0 && ZENMEZOGame.GetInstance().P1 == null)
		{
			ZENMEZOGame.GetInstance().P1 = player;
		}
		else if (seat == 1 && ZENMEZOGame.GetInstance().P2 == null)
		{
			ZENMEZOGame.GetInstance().P2 = player;
		}
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOGame") && !Pending.HasKey("ZENMEZOGame"))
		{
			GameObject b = GameObject.Find("CanvasMain");
			ZENMEZOSceneGame c = null;
			if (b != null)
			{
				c = b.GetComponent<ZENMEZOSceneGame>();
			}
			// When the other seat is still empty, only this seat is redrawn; with both seats
			// filled, all seat data is refreshed.
			if (seat == 0)
			{
				if (c != null)
				{
					if (ZENMEZOGame.GetInstance().P2 == null)
					{
						c.UpdateSeatData(seat, player);
					}
					else
					{
						c.UpdateAllSeatData();
					}
				}
			}
			else if (seat == 1 && c != null)
			{
				if (ZENMEZOGame.GetInstance().P1 == null)
				{
					c.UpdateSeatData(seat, player);
				}
				else
				{
					c.UpdateAllSeatData();
				}
			}
			// While the waiting panel is open, a sit plays a sound, vibrates if the stored setting
			// allows it, and refreshes that seat's info.
			GameObject b2 = GameObject.Find("UIWaitStart");
			if (b2 != null)
			{
				ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.WELCOME_BACK);
				if (ZENMEZOStorage.GetInstance().Vibrate)
				{
					Handheld.Vibrate();
				}
				b2.GetComponent<MHOUIWaitStart>().UpdatePlayerInfo(seat);
			}
			// This client sitting down gets an empty board. Someone else sitting switches the
			// table theme with argument 1.
			if (player.UserID == ZENMEZOGame.GetInstance().GetUser().Data.UserID)
			{
				if (c != null)
				{
					c.InitEmptyBoard();
				}
			}
			else if (c != null)
			{
				c.Board.GetComponent<ZENMEZOBoardScript>().SetTableTheme(1);
			}
		}
		else
		{
			Pending.Add("ZENMEZOGame", "DoPlayerSit", new object[]
			{
				seat,
				player
			});
		}
	}

	public void DoPlayerStand(int seat)
	{
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOGame") && !Pending.HasKey("ZENMEZOGame"))
		{
			if (seat == 0)
			{
				// The slot is cleared only when no match is ending, so a finished match keeps both
				// players until `DoUserEnterLobby` resets them. The remaining player becomes host
				// in either case.
				if (!ZENMEZOGame.GetInstance().IsGameEnding)
				{
					ZENMEZOGame.GetInstance().P1 = null;
				}
				if (ZENMEZOGame.GetInstance().P2 != null)
				{
					ZENMEZOGame.GetInstance().P2.Host = true;
				}
			}
			else if (seat == 1)
			{
				if (!ZENMEZOGame.GetInstance().IsGameEnding)
				{
					ZENMEZOGame.GetInstance().P2 = null;
				}
				if (ZENMEZOGame.GetInstance().P1 != null)
				{
					ZENMEZOGame.GetInstance().P1.Host = true;
				}
			}
			// `flag` is set only when another player leaves mid-session. Leaving one's own seat
			// instead resets `Seat` to -1 and keeps the current theme.
			bool flag = false;
			if (seat == ZENMEZOGame.GetInstance().Seat)
			{
				ZENMEZOGame.GetInstance().Seat = -1;
			}
			else if (!ZENMEZOGame.GetInstance().IsGameEnding)
			{
				flag = true;
			}
			GameObject b = GameObject.Find("CanvasMain");
			if (b != null)
			{
				ZENMEZOSceneGame component = b.GetComponent<ZENMEZOSceneGame>();
				if (component != null)
				{
					component.UpdateSeatData(seat, null);
					GameObject b2 = GameObject.Find("UIWaitStart");
					if (b2 != null)
					{
						// Both seats are refreshed on the waiting panel, since the host marker can
						// move to the remaining player.
						b2.GetComponent<MHOUIWaitStart>().UpdatePlayerInfo(0);
						b2.GetComponent<MHOUIWaitStart>().UpdatePlayerInfo(1);
					}
					if (flag)
					{
						component.Board.GetComponent<ZENMEZOBoardScript>().SetTableTheme(1);
					}
				}
			}
		}
		else
		{
			Pending.Add("ZENMEZOGame", "DoPlayerStand", new object[]
			{
				seat
			});
		}
	}

	/// <summary>
	/// Not deferred. Player info opens in the table or lobby scene, whichever is active, and is
	/// dropped elsewhere.
	/// </summary>
	public void DoPlayerInfo(ZENMEZOUser.UserEntry ud, List<ZENMEZOUser.UserHistoryInfo> history_info)
	{
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOGame"))
		{
			GameObject b = GameObject.Find("CanvasMain");
			if (b != null)
			{
				ZENMEZOSceneGame c = b.GetComponent<ZENMEZOSceneGame>();
				c.OpenPlayerInfo(ud, history_info);
			}
		}
		else if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOLobby"))
		{
			GameObject b2 = GameObject.Find("CanvasMain");
			if (b2 != null)
			{
				ZENMEZOSceneLobby c2 = b2.GetComponent<ZENMEZOSceneLobby>();
				c2.OpenPlayerInfo(ud, history_info);
			}
		}
	}

	public void DoPlayerReady(int seat)
	{
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOGame") && !Pending.HasKey("ZENMEZOGame"))
		{
			// The slot for the ready seat must already hold a player.
			if (seat == 0)
			{
				ZENMEZOGame.GetInstance().P1.Ready = true;
			}
			else if (seat == 1)
			{
				ZENMEZOGame.GetInstance().P2.Ready = true;
			}
			GameObject b = GameObject.Find("UIWaitStart");
			if (b != null)
			{
				ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.PLAY_PHASE_TURN);
				if (ZENMEZOStorage.GetInstance().Vibrate)
				{
					Handheld.Vibrate();
				}
				b.GetComponent<MHOUIWaitStart>().UpdatePlayerReady(seat);
			}
		}
		else
		{
			Pending.Add("ZENMEZOGame", "DoPlayerReady", new object[]
			{
				seat
			});
		}
	}

	/// <summary>
	/// Shown only in the table scene and never deferred.
	/// </summary>
	public void DoOpponentStats(int win, int draw, int lose, int elo, int chip)
	{
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOGame"))
		{
			GameObject b = GameObject.Find("CanvasMain");
			if (b != null)
			{
				ZENMEZOSceneGame c = b.GetComponent<ZENMEZOSceneGame>();
				c.OpenOpponentStats(win, draw, lose, elo, chip);
			}
		}
	}

	public void DoPlayerUpdateTime(int seat, float time, float time_add)
	{
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOGame") && !Pending.HasKey("ZENMEZOGame"))
		{
			// Stores the remaining time on the seat's player, then has the scene show it with the
			// added time. Seats other than 0 and 1 skip the store but still reach the UI calls.
			if (seat == 0)
			{
				ZENMEZOGame.GetInstance().P1.CurTime = time;
			}
			else if (seat == 1)
			{
				ZENMEZOGame.GetInstance().P2.CurTime = time;
			}
			GameObject b = GameObject.Find("CanvasMain");
			if (b != null)
			{
				ZENMEZOSceneGame c = b.GetComponent<ZENMEZOSceneGame>();
				c.UpdateOtherPlayerTime(seat);
				c.UpdateTimeAdd(seat, time_add);
			}
		}
		else
		{
			Pending.Add("ZENMEZOGame", "DoPlayerUpdateTime", new object[]
			{
				seat,
				time,
				time_add
			});
		}
	}

	public void DoPlayerOnlineStatus(int seat, bool online)
	{
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOGame") && !Pending.HasKey("ZENMEZOGame"))
		{
			// Stores the online state and redraws that seat's status.
			if (seat == 0)
			{
				ZENMEZOGame.GetInstance().P1.Online = online;
			}
			else if (seat == 1)
			{
				ZENMEZOGame.GetInstance().P2.Online = online;
			}
			GameObject b = GameObject.Find("CanvasMain");
			if (b != null)
			{
				ZENMEZOSceneGame c = b.GetComponent<ZENMEZOSceneGame>();
				c.UpdatePlayerOnlineStatus(seat);
			}
		}
		else
		{
			Pending.Add("ZENMEZOGame", "DoPlayerOnlineStatus", new object[]
			{
				seat,
				online
			});
		}
	}

	public void DoPlayerUpdateColor(int seat, int color)
	{
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOGame") && !Pending.HasKey("ZENMEZOGame"))
		{
			// Only updates the stored color. No UI refresh happens here.
			if (seat == 0)
			{
				ZENMEZOGame.GetInstance().P1.Color = color;
			}
			else if (seat == 1)
			{
				ZENMEZOGame.GetInstance().P2.Color = color;
			}
		}
		else
		{
			Pending.Add("ZENMEZOGame", "DoPlayerUpdateColor", new object[]
			{
				seat,
				color
			});
		}
	}

	/// <summary>
	/// Replaces the shop data and sale date, which are read later by other code.
	/// </summary>
	public void DoShopData(ZENMEZOShop.ShopData[][] data, string date)
	{
		ZENMEZOGame.GetInstance().ShopData = data;
		ZENMEZOGame.GetInstance().ShopSaleDate = date;
	}

	public void DoLoginBonusData()
	{
	}

	public void DoLoginBonusRecieve()
	{
	}

	/// <summary>
	/// Replaces the sian bet list as received.
	/// </summary>
	public void DoSianBetData(List<int> data)
	{
		ZENMEZOGame.GetInstance().SianBetData = data;
	}

	public void DoCreateRoomData(List<int> time, List<int> time_add, List<int> round, List<int> point, List<int> bet, List<int> chip_charge)
	{
		// Bundles the six option lists for room creation into one object on the game singleton.
		ZENMEZOGame.CreateRoom createRoom = new ZENMEZOGame.CreateRoom();
		createRoom.Time = time;
		createRoom.TimeAdd = time_add;
		createRoom.Round = round;
		createRoom.Point = point;
		createRoom.Bet = bet;
		createRoom.ChipCharge = chip_charge;
		ZENMEZOGame.GetInstance().CreateRoomData = createRoom;
	}

	public void DoInventoryUpdate(int slot, ZENMEZOUser.InventoryData data)
	{
		var zenmeZoGame = ZENMEZOGame.GetInstance();
		var user = zenmeZoGame.GetUser();
		var inv = user.Data.Inv;
		// A positive quantity appends when `slot` is past the end and replaces otherwise. For
		// example, with 3 items and `slot` 5, the item lands at index 3. A quantity of 0 or less
		// removes the entry at `slot`.
		if (data.Quantity > 0)
		{
			if (slot >= inv.Count)
			{
				inv.Add(data);
			}
			else
			{
				inv[slot] = data;
			}
		}
		else
		{
			inv.RemoveAt(slot);
		}
		// The item type is read from the received data, so it also works after the entry was
		// removed from the list.
		var item = ZENMEZOItemsDB.GetItem(data.Item.ItemID);
		// Type 4 items refresh the emotion page, but only in the table scene.
		if (item.Type == 4)
		{
			if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOGame"))
			{
				GameObject b = GameObject.Find("CanvasMain");
				if (b != null)
				{
					ZENMEZOSceneGame component = b.GetComponent<ZENMEZOSceneGame>();
					component.UpdateEmotionPage(data);
				}
			}
		}
		GameObject b2 = GameObject.Find("UIInventory");
		if (b2 != null)
		{
			b2.GetComponent<MHOUIInventory>().SetItemList();
		}
	}

	public void DoEquipmentUpdate(int user_id, int slot, ZENMEZOItemData data)
	{
		// This client's equipment slot and inventory list update only when the message is for its
		// own user id. The theme handling below runs for any user.
		if (ZENMEZOGame.GetInstance().GetUser().Data.UserID == user_id)
		{
			ZENMEZOGame.GetInstance().GetUser().Data.Equ[slot] = data;
			GameObject b = GameObject.Find("UIInventory");
			if (b != null)
			{
				b.GetComponent<MHOUIInventory>().SetItemList();
			}
		}
		ZENMEZOItemEntry item = ZENMEZOItemsDB.GetItem(data.ItemID);
		// An item with `Slot` 1 changes a piece theme, and `Slot` 2 changes a table theme, for
		// whichever seated player has this user id.
		if (item.Slot - 1 == 0)
		{
			// Tells `SetMakTheme` which player changed: 1 for P1, 2 for P2 and 0 when neither seat
			// holds this user.
			int num = 0;
			if (ZENMEZOGame.GetInstance().P1 != null && ZENMEZOGame.GetInstance().P1.UserID == user_id)
			{
				ZENMEZOGame.GetInstance().P1.MakThemeID = item.ID;
				num = 1;
			}
			else if (ZENMEZOGame.GetInstance().P2 != null && ZENMEZOGame.GetInstance().P2.UserID == user_id)
			{
				ZENMEZOGame.GetInstance().P2.MakThemeID = item.ID;
				num = 2;
			}
			if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOGame"))
			{
				GameObject b2 = GameObject.Find("CanvasMain");
				if (b2 != null)
				{
					ZENMEZOSceneGame component = b2.GetComponent<ZENMEZOSceneGame>();
					component.Board.GetComponent<ZENMEZOBoardScript>().SetMakTheme(num);
				}
			}
		}
		else if (item.Slot - 1 == 1)
		{
			if (ZENMEZOGame.GetInstance().P1 != null && ZENMEZOGame.GetInstance().P1.UserID == user_id)
			{
				ZENMEZOGame.GetInstance().P1.TableThemeID = item.ID;
			}
			else if (ZENMEZOGame.GetInstance().P2 != null && ZENMEZOGame.GetInstance().P2.UserID == user_id)
			{
				ZENMEZOGame.GetInstance().P2.TableThemeID = item.ID;
			}
			if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOGame"))
			{
				GameObject b3 = GameObject.Find("CanvasMain");
				if (b3 != null)
				{
					ZENMEZOSceneGame component2 = b3.GetComponent<ZENMEZOSceneGame>();
					// Table theme changes redraw with argument 0, unlike the seat and stand
					// handlers, which pass 1.
					component2.Board.GetComponent<ZENMEZOBoardScript>().SetTableTheme(0);
				}
			}
		}
	}

	public void DoQuestUpdate(int id, int state, bool reward)
	{
		Dictionary<int, ZENMEZOQuestData> quest = ZENMEZOGame.GetInstance().GetUser().Data.Quest;
		// A positive state adds the quest or updates it in place. A state of 0 or less removes it.
		if (state > 0)
		{
			if (!quest.ContainsKey(id))
			{
				var zenmeZoQuestData = new ZENMEZOQuestData
				{
					QuestID = id,
					QuestState = state,
					Reward = reward
				};
				quest.Add(id, zenmeZoQuestData);
			}
			else
			{
				quest[id].QuestState = state;
				quest[id].Reward = reward;
			}
		}
		else
		{
			quest.Remove(id);
		}
		GameObject b = GameObject.Find("UIQuest");
		if (b != null)
		{
			b.GetComponent<MHOUIQuest>().UpdateQuest(id, state, reward);
		}
		// The new-quest flag is set only when the state has reached the quest's condition and a
		// reward is pending. For example, with a condition of 5, state 5 with reward true sets it,
		// while state 4 does not.
		if (state >= ZENMEZOQuestsDB.GetCondition(id) && reward)
		{
			PlayerPrefs.SetInt("new_quest", 1);
			GameObject b2 = GameObject.Find("CanvasMain");
			if (b2 != null && UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOLobby"))
			{
				ZENMEZOSceneLobby component = b2.GetComponent<ZENMEZOSceneLobby>();
				component.ShowNewIcon();
			}
		}
	}

	public void DoRoomData(int cost, int player_max, int start_hand)
	{
		// Builds the room description with `ID` always 0 and hands it to `NewRoom`.
		ZENMEZORoom.RoomData roomData = new ZENMEZORoom.RoomData();
		roomData.ID = 0;
		roomData.Cost = cost;
		roomData.PlayerMax = player_max;
		roomData.StartHand = start_hand;
		ZENMEZOGame.GetInstance().NewRoom(roomData);
	}

	public void DoTableData(int round, float round_max_time, int round_time_add, bool waiting, Dictionary<int, ZENMEZOGamePlayer.GamePlayerData> players, bool sianmode)
	{
		// Key 0 fills P1 and key 1 fills P2, replacing any previous player. This client's seat is
		// taken from the list only while it has none, even when the UI part is deferred.
		foreach (KeyValuePair<int, ZENMEZOGamePlayer.GamePlayerData> current in players)
		{
			if (current.Key == 0)
			{
				ZENMEZOGame.GetInstance().P1 = current.Value;
			}
			else if (current.Key == 1)
			{
				ZENMEZOGame.GetInstance().P2 = current.Value;
			}
			if (ZENMEZOGame.GetInstance().IsNoSeat() && current.Value.UserID == ZENMEZOGame.GetInstance().GetUser().Data.UserID)
			{
				ZENMEZOGame.GetInstance().Seat = current.Key;
			}
		}
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOGame") && !Pending.HasKey("ZENMEZOGame"))
		{
			GameObject b = GameObject.Find("CanvasMain");
			if (b != null)
			{
				ZENMEZOSceneGame component = b.GetComponent<ZENMEZOSceneGame>();
				component.UpdateRoomInfo(round_max_time, round, sianmode);
				// With the table waiting, an empty board is drawn for a client without a seat once
				// both players are present. The waiting panel opens told whether both seats are
				// filled.
				if (waiting)
				{
					if (component != null && ZENMEZOGame.GetInstance().P1 != null && ZENMEZOGame.GetInstance().P2 != null && ZENMEZOGame.GetInstance().IsNoSeat())
					{
						component.InitEmptyBoard();
					}
					MHOUIWaitStart.Open(round, round_max_time, round_time_add, players.Count == 2);
				}
				// With two players listed, all seat data is redrawn after the room info.
				if (players.Count == 2)
				{
					component.UpdateAllSeatData();
				}
			}
		}
		else
		{
			Pending.Add("ZENMEZOGame", "DoTableData", new object[]
			{
				round,
				round_max_time,
				round_time_add,
				waiting,
				players,
				sianmode
			});
			// When the table message arrives before the table scene is active and no match was
			// found, this loads the scene itself. The stored message waits in `Pending` meanwhile.
			if (!ZENMEZOGame.GetInstance().IsFoundMatching)
			{
				DoUserEnterRoom();
			}
		}
	}

	/// <summary>
	/// Schedules the invite reminder at `time + 1` under a fixed key, then updates timers with -1
	/// in the share position. `DoFBShareNotify` passes its values the other way round.
	/// </summary>
	public void DoFBInviteNotify(int time)
	{
		NotificationController instance = NotificationController.GetInstance();
		if (instance != null)
		{
			instance.LocalNotifyScheduleAddOrReplace("fb_invite_notify", time + 1, "ชวนเพื่อนรับลูกแก้วสายฟ้าได้อีกครั้งแล้วจ้า~");
		}
		GameObject b = GameObject.Find("CanvasMain");
		if (b != null)
		{
			if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOLobby"))
			{
				ZENMEZOSceneLobby c = b.GetComponent<ZENMEZOSceneLobby>();
				c.UpdateFreeEnergyTime(-1, time + 1);
			}
		}
		GameObject c2 = GameObject.Find("UIShop");
		if (c2 != null)
		{
			c2.GetComponent<MHOUIShop>().UpdateFreeEnergyTime(-1, time + 1);
		}
	}

	/// <summary>
	/// Hands the share token and energy flag to the Facebook manager when one exists; otherwise it
	/// does nothing.
	/// </summary>
	public void DoFBShareToken(string token, int update_energy)
	{
		MHOFBManager fBManager = ZENMEZOGame.GetInstance().GetFBManager();
		if (fBManager != null)
		{
			fBManager.DoShare(token, update_energy);
		}
	}

	/// <summary>
	/// Same flow as `DoFBInviteNotify`, but with its own key and `time + 1` in the share position.
	/// </summary>
	public void DoFBShareNotify(int time)
	{
		NotificationController instance = NotificationController.GetInstance();
		if (instance != null)
		{
			instance.LocalNotifyScheduleAddOrReplace("fb_share_notify", time + 1, "แชร์เกมรับลูกแก้วสายฟ้าได้อีกครั้งแล้วจ้า~");
		}
		GameObject b = GameObject.Find("CanvasMain");
		if (b != null)
		{
			if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOLobby"))
			{
				var c = b.GetComponent<ZENMEZOSceneLobby>();
				c.UpdateFreeEnergyTime(time + 1, -1);
			}
		}
		GameObject c2 = GameObject.Find("UIShop");
		if (c2 != null)
		{
			var c3 = c2.GetComponent<MHOUIShop>();
			c3.UpdateFreeEnergyTime(time + 1, -1);
		}
	}

	/// <summary>
	/// Shows a seat's emotion in the table scene only, and is dropped elsewhere.
	/// </summary>
	public void DoShowEmotion(int seat, int emotion_id)
	{
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOGame"))
		{
			GameObject b = GameObject.Find("CanvasMain");
			if (b != null)
			{
				ZENMEZOSceneGame c = b.GetComponent<ZENMEZOSceneGame>();
				c.ShowEmotion(seat, emotion_id);
			}
		}
	}

	/// <summary>
	/// These ladder matching handlers act only in the lobby and are never deferred. Outside the
	/// lobby the message is lost.
	/// </summary>
	public void DoLadderStartMatching(float time)
	{
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOLobby"))
		{
			GameObject gameObject = GameObject.Find("CanvasMain");
			if (gameObject != null)
			{
				ZENMEZOSceneLobby component = gameObject.GetComponent<ZENMEZOSceneLobby>();
				component.OpenMatchingCanvas(time);
			}
		}
	}

	public void DoLadderStopMatching()
	{
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOLobby"))
		{
			GameObject gameObject = GameObject.Find("CanvasMain");
			if (gameObject != null)
			{
				ZENMEZOSceneLobby component = gameObject.GetComponent<ZENMEZOSceneLobby>();
				component.CloseMatchingCanvas();
			}
		}
	}

	public void DoLadderFoundMatching()
	{
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOLobby"))
		{
			GameObject b = GameObject.Find("CanvasMain");
			if (b != null)
			{
				ZENMEZOSceneLobby c = b.GetComponent<ZENMEZOSceneLobby>();
				c.FoundMatchingCanvas();
			}
		}
	}

	/// <summary>
	/// The bot request opens the lobby's not-found state, where the player can decide.
	/// </summary>
	public void DoLadderAskForBot()
	{
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOLobby"))
		{
			GameObject b = GameObject.Find("CanvasMain");
			if (b != null)
			{
				ZENMEZOSceneLobby component = b.GetComponent<ZENMEZOSceneLobby>();
				component.NotFoundMatching();
			}
		}
	}

	public void DoLadderCantMatching()
	{
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("ZENMEZOLobby"))
		{
			GameObject b = GameObject.Find("CanvasMain");
			if (b != null)
			{
				ZENMEZOSceneLobby c = b.GetComponent<ZENMEZOSceneLobby>();
				c.CantMatching();
			}
		}
	}

	/// <summary>
	/// Passes the match data straight to the replay code, whatever scene is active.
	/// </summary>
	public void DoMatchData(ZENMEZOGame.MatchInfo match_info, ZENMEZOGame.MatchData match_data, List<ZENMEZOGame.ObjectData> objs, int cur_round)
	{
		ZENMEZOMatchReplay.Do(match_info, match_data, objs, cur_round);
	}
}
