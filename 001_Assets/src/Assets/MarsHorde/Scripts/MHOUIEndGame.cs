/*
 * Fills the end-of-match panel from a per-round result array and a two-entry reward array, then
 * handles the share button. Init counts round outcomes from the local seat's side. The first round
 * with bit 3 set decides the result outright; otherwise the counts decide it. The outcome string
 * picks one of three layouts, and each layout fills two player rows, plays its sound and spawns
 * one effect through PlayEffect. Init also sets _ShareChip, which ShareResultButton reads later to
 * pick the share type, and LeaveRoom runs as the share callback.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

public class MHOUIEndGame : MonoBehaviour
{

    /// <summary>
    /// Index 0 is used for both icons in a draw. Index 1 is the top row and index 2 the bottom row
    /// in a win or a loss, so at least three entries are needed.
    /// </summary>
    [SerializeField]
    private Sprite[] _IconSprite = null;

    [SerializeField]
    GameObject _ResultWin = null;

    [SerializeField]
    GameObject _ResultLose = null;

    [SerializeField]
    GameObject _ResultDraw = null;

    [SerializeField]
    Text _TotalScore = null;

    [SerializeField]
    Text _PlayerName1 = null;

    [SerializeField]
    Text _PlayerRank1 = null;

    [SerializeField]
    Text _PlayerElo1 = null;

    [SerializeField]
    Text _PlayerChip1 = null;

    [SerializeField]
    Text _PlayerEnergy1 = null;

    [SerializeField]
    Image _PlayerImage1 = null;

    [SerializeField]
    Image _PlayerIcon1 = null;


    [SerializeField]
    Text _PlayerName2 = null;

    [SerializeField]
    Text _PlayerRank2 = null;

    [SerializeField]
    Text _PlayerElo2 = null;

    [SerializeField]
    Text _PlayerChip2 = null;

    [SerializeField]
    Text _PlayerEnergy2 = null;

    [SerializeField]
    Image _PlayerImage2 = null;

    [SerializeField]
    Image _PlayerIcon2 = null;


    [SerializeField]
    Text _RoundInfo = null;

    [SerializeField]
    Text _OppoStats = null;

	/// <summary>
	/// Indexed by PlayEffect: 0 in a win, 1 in a loss, 2 in a draw.
	/// </summary>
	[SerializeField]
	private GameObject[]	_EffectEndMatch = null;

	[SerializeField]
	private Button _ShareResultButton = null;

    /// <summary>
    /// Set only by Init, when the win branch sees reward[0].chip above 10000; ShareResultButton
    /// then shares with the CHIP type instead of WIN.
    /// </summary>
    private bool _ShareChip = false;


	/// <summary>
	/// reward[0] goes with P1 and reward[1] with P2, as the draw layout pairs them. opwin, draw and
	/// lose are head-to-head totals read from the first seat's side and swapped for the other seat
	/// at the end.
	/// </summary>
	public void Init(int[] round, ZENMEZOSceneGame.RewardData[] reward, int opwin, int draw, int lose) {
        // Without both players the panel is left exactly as it was; nothing below is touched.
        if (ZENMEZOGame.GetInstance().P1 == null || ZENMEZOGame.GetInstance().P2 == null)
        {
            return;
        }

		int _Round = round.Length;
		// Despite the names, _P1Win counts rounds won by the local seat and _P2Win counts rounds
		// won by the other seat.
		int _P1Win = 0;
		int _P2Win = 0;
		int _Draw = 0;
        for (int i = 0; i < _Round ; ++i)
        {
            // The low two bits hold the round winner: 1 for the first seat, 2 for the second, 0
            // for a draw. Example for the first seat with round = {1, 2, 1}: _P1Win = 2, _P2Win =
            // 1, _Draw = 0. A value of 3 adds to none of the counts.
            int winflag = round[i] & 3;

			if ( ( winflag == 1 && ZENMEZOGame.GetInstance().IsFirstSeat() ) || 
				( winflag == 2 && !ZENMEZOGame.GetInstance().IsFirstSeat() ) )
			{
				_P1Win++;
			}
			else if ( ( winflag == 2 && ZENMEZOGame.GetInstance().IsFirstSeat() ) || 
				( winflag == 1 && !ZENMEZOGame.GetInstance().IsFirstSeat() ) ) 
			{
				_P2Win++;
			}
			else if (winflag == 0)
			{
				_Draw++;
			}
        }

		// result stays 0 unless some round has bit 3 set; the first such round's winner code then
		// overrides the counts. Example for the first seat with round = {1, 10, 1}: 10 has bit 3
		// set and winner code 2, so the match is a loss although _P1Win is 2.
		int result = 0;
        for(int i = 0; i < _Round ; ++i)
        {
            if ( ((round[i] >> 3)&1) == 1 )
            {
                result = round[i] & 3;
                break;
            }
        }

        string winstring = string.Empty;
		// A deciding code of 3 matches neither inner branch, so winstring stays empty and none of
		// the three layouts below runs.
		if (result > 0)
		{
			if ((result == 1 && ZENMEZOGame.GetInstance().IsFirstSeat() ) || 
				( result == 2  && !ZENMEZOGame.GetInstance().IsFirstSeat() ) ) 
			{
				winstring = "ชนะ";
			}
			else if ((result == 2 && ZENMEZOGame.GetInstance().IsFirstSeat() ) || 
				( result == 1 && !ZENMEZOGame.GetInstance().IsFirstSeat() ) ) 
			{
				winstring = "แพ้";
			}
		}
		else
		{
			// Equal counts, including zero rounds, fall through to the draw string.
			if ( _P1Win > _P2Win )
			{
				winstring = "ชนะ";
			}
			else if ( _P1Win < _P2Win )
			{
				winstring = "แพ้";
			}
			else
			{
				winstring = "เสมอ";
			}
		}


		// Row 1 shows the winner of the match: the local player in this branch, the opponent in
		// the loss branch.
		if ( winstring.Equals("ชนะ" ) )
		{
			_ShareResultButton.interactable = true;
            // Reads reward[0] whichever seat is local.
            if (reward[0].chip > 10000)
            {
                _ShareChip = true;
            }
			ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.PLAY_PHASE_END);
			_ResultWin.SetActive( true );
			_ResultLose.SetActive( false );
			_ResultDraw.SetActive( false );

			_PlayerIcon1.sprite = _IconSprite[1];
			_PlayerIcon2.sprite = _IconSprite[2];

			_PlayerName1.text = ZENMEZOGame.GetInstance().IsFirstSeat() ? ZENMEZOGame.GetInstance().P1.DisplayName : ZENMEZOGame.GetInstance().P2.DisplayName;
			_PlayerName2.text = ZENMEZOGame.GetInstance().IsFirstSeat() ? ZENMEZOGame.GetInstance().P2.DisplayName : ZENMEZOGame.GetInstance().P1.DisplayName;

            _PlayerRank1.text = ZENMEZOGame.GetInstance().IsFirstSeat() ? ZENMEZOGame.GetInstance().P1.LadderName : ZENMEZOGame.GetInstance().P2.LadderName;
            _PlayerRank2.text = ZENMEZOGame.GetInstance().IsFirstSeat() ? ZENMEZOGame.GetInstance().P2.LadderName : ZENMEZOGame.GetInstance().P1.LadderName;

            if (ZENMEZOGame.GetInstance().IsFirstSeat())
            {
                // Non-negative changes get an explicit plus sign, and negative ones already carry
                // their minus: 12 gives "Elo +12", 0 gives "Elo +0", -8 gives "Elo -8".
                if (reward[0].ladder >= 0)
                {
                    _PlayerElo1.text = "Elo +" + reward[0].ladder;
                }
                else
                {
                    _PlayerElo1.text = "Elo " + reward[0].ladder;
                }
                if (reward[1].ladder >= 0)
                {
                    _PlayerElo2.text = "Elo +" + reward[1].ladder;
                }
                else
                {
                    _PlayerElo2.text = "Elo " + reward[1].ladder;
                }
            }
            else
            {
                if (reward[0].ladder >= 0)
                {
                    _PlayerElo2.text = "Elo +" + reward[0].ladder;
                }
                else
                {
                    _PlayerElo2.text = "Elo " + reward[0].ladder;
                }
                if (reward[1].ladder >= 0)
                {
                    _PlayerElo1.text = "Elo +" + reward[1].ladder;
                }
                else
                {
                    _PlayerElo1.text = "Elo " + reward[1].ladder;
                }
            }

			// n0 formats with the current culture's group separators and no decimals, e.g. 12345
			// as 12,345.
			_PlayerChip1.text = ZENMEZOGame.GetInstance().IsFirstSeat() ? reward[0].chip.ToString( "n0") : reward[1].chip.ToString( "n0");
			_PlayerChip2.text = ZENMEZOGame.GetInstance().IsFirstSeat() ? reward[1].chip.ToString( "n0") : reward[0].chip.ToString( "n0");

			_PlayerEnergy1.text = ZENMEZOGame.GetInstance().IsFirstSeat() ? reward[0].energy.ToString( "n0") : reward[1].energy.ToString( "n0");
			_PlayerEnergy2.text = ZENMEZOGame.GetInstance().IsFirstSeat() ? reward[1].energy.ToString( "n0") : reward[0].energy.ToString( "n0");

			UpdateImage( ZENMEZOGame.GetInstance().IsFirstSeat() ? ZENMEZOGame.GetInstance().P1 : ZENMEZOGame.GetInstance().P2, _PlayerImage1);
			UpdateImage( ZENMEZOGame.GetInstance().IsFirstSeat() ? ZENMEZOGame.GetInstance().P2 : ZENMEZOGame.GetInstance().P1, _PlayerImage2);

			PlayEffect(0);

            // achievement rank 5
            if (!ZENMEZOGame.GetInstance().IsPlayWithAI() && !ZENMEZOGame.GetInstance().IsNoSeat())
            {
                // Skipped in AI games and when IsNoSeat is true. The counter lives in PlayerPrefs,
                // so it grows across sessions. The progress sent is count * 20, so the third
                // counted win reports 60.
                int count = PlayerPrefs.GetInt("Rank5Win", 0);
                count ++;
                PlayerPrefs.SetInt("Rank5Win", count);
                Pritaza.GameSocial.UpdateAchievementHelper("com.selderio.thaicheckers.rank5win", (count * 20), null);
            }
		}
		else if ( winstring.Equals("แพ้" ) )
		{
			_ShareResultButton.interactable = false;
			ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.PLAY_PHASE_END_LOSE);
			_ResultWin.SetActive( false );
			_ResultLose.SetActive( true );
			_ResultDraw.SetActive( false );

			_PlayerIcon1.sprite = _IconSprite[1];
			_PlayerIcon2.sprite = _IconSprite[2];

			// Mirror of the win branch: the opponent fills row 1, the local player fills row 2,
			// and each reward entry follows its own player.
			_PlayerName1.text = ZENMEZOGame.GetInstance().IsFirstSeat() ? ZENMEZOGame.GetInstance().P2.DisplayName : ZENMEZOGame.GetInstance().P1.DisplayName;
			_PlayerName2.text = ZENMEZOGame.GetInstance().IsFirstSeat() ? ZENMEZOGame.GetInstance().P1.DisplayName : ZENMEZOGame.GetInstance().P2.DisplayName;

            _PlayerRank1.text = ZENMEZOGame.GetInstance().IsFirstSeat() ? ZENMEZOGame.GetInstance().P2.LadderName : ZENMEZOGame.GetInstance().P1.LadderName;
            _PlayerRank2.text = ZENMEZOGame.GetInstance().IsFirstSeat() ? ZENMEZOGame.GetInstance().P1.LadderName : ZENMEZOGame.GetInstance().P2.LadderName;

            if (ZENMEZOGame.GetInstance().IsFirstSeat())
            {
                if (reward[0].ladder >= 0)
                {
                    _PlayerElo2.text = "Elo +" + reward[0].ladder;
                }
                else
                {
                    _PlayerElo2.text = "Elo " + reward[0].ladder;
                }
                if (reward[1].ladder >= 0)
                {
                    _PlayerElo1.text = "Elo +" + reward[1].ladder;
                }
                else
                {
                    _PlayerElo1.text = "Elo " + reward[1].ladder;
                }
            }
            else
            {
                if (reward[0].ladder >= 0)
                {
                    _PlayerElo1.text = "Elo +" + reward[0].ladder;
				}
				else
				{
					_PlayerElo1.text = "Elo " + reward[0].ladder;
				}
                if (reward[1].ladder >= 0)
                {
                    _PlayerElo2.text = "Elo +" + reward[1].ladder;
				}
				else
				{
					_PlayerElo2.text = "Elo " + reward[1].ladder;
				}
            }

			_PlayerChip1.text = ZENMEZOGame.GetInstance().IsFirstSeat() ? reward[1].chip.ToString( "n0") : reward[0].chip.ToString( "n0");
			_PlayerChip2.text = ZENMEZOGame.GetInstance().IsFirstSeat() ? reward[0].chip.ToString( "n0") : reward[1].chip.ToString( "n0");

			_PlayerEnergy1.text = ZENMEZOGame.GetInstance().IsFirstSeat() ? reward[1].energy.ToString( "n0") : reward[0].energy.ToString( "n0");
			_PlayerEnergy2.text = ZENMEZOGame.GetInstance().IsFirstSeat() ? reward[0].energy.ToString( "n0") : reward[1].energy.ToString( "n0");

			UpdateImage( ZENMEZOGame.GetInstance().IsFirstSeat() ? ZENMEZOGame.GetInstance().P2 : ZENMEZOGame.GetInstance().P1, _PlayerImage1);
			UpdateImage( ZENMEZOGame.GetInstance().IsFirstSeat() ? ZENMEZOGame.GetInstance().P1 : ZENMEZOGame.GetInstance().P2, _PlayerImage2);

			PlayEffect(1);

		}
		else if ( winstring.Equals("เสมอ" ) )
		{
			_ShareResultButton.interactable = false;
			ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.PLAY_PHASE_END);
			_ResultWin.SetActive( false );
			_ResultLose.SetActive( false );
			_ResultDraw.SetActive( true );

			// Both rows use the neutral icon.
			_PlayerIcon1.sprite = _IconSprite[0];
			_PlayerIcon2.sprite = _IconSprite[0];


			// Rows are ordered by ladder change instead of by seat: the larger change goes on top
			// and P1 wins a tie. Example: ladder changes 5 and 9 put P2 in row 1 with "Elo +9".
			if (reward[0].ladder >= reward[1].ladder)
			{
				_PlayerName1.text = ZENMEZOGame.GetInstance().P1.DisplayName;
				_PlayerName2.text = ZENMEZOGame.GetInstance().P2.DisplayName;

                _PlayerRank1.text = ZENMEZOGame.GetInstance().P1.LadderName;
                _PlayerRank2.text = ZENMEZOGame.GetInstance().P2.LadderName;

                if (reward[0].ladder >= 0)
                {
                    _PlayerElo1.text = "Elo +" + reward[0].ladder;
				}
				else
				{
					_PlayerElo1.text = "Elo " + reward[0].ladder;
				}
                if (reward[1].ladder >= 0)
                {
                    _PlayerElo2.text = "Elo +" + reward[1].ladder;
				}
				else
				{
					_PlayerElo2.text = "Elo " + reward[1].ladder;
				}

				_PlayerChip1.text = reward[0].chip.ToString( "n0");
				_PlayerChip2.text = reward[1].chip.ToString( "n0");

				_PlayerEnergy1.text = reward[0].energy.ToString( "n0");
				_PlayerEnergy2.text = reward[1].energy.ToString( "n0");

				UpdateImage( ZENMEZOGame.GetInstance().P1, _PlayerImage1);
				UpdateImage( ZENMEZOGame.GetInstance().P2, _PlayerImage2);
			}
			else
			{
				_PlayerName1.text = ZENMEZOGame.GetInstance().P2.DisplayName;
				_PlayerName2.text = ZENMEZOGame.GetInstance().P1.DisplayName;

                _PlayerRank1.text = ZENMEZOGame.GetInstance().P2.LadderName;
                _PlayerRank2.text = ZENMEZOGame.GetInstance().P1.LadderName;

                if (reward[1].ladder >= 0)
                {
                    _PlayerElo1.text = "Elo +" + reward[1].ladder;
				}
				else
				{
					_PlayerElo1.text = "Elo " + reward[1].ladder;
				}
                if (reward[0].ladder >= 0)
                {
                    _PlayerElo2.text = "Elo +" + reward[0].ladder;
				}
				else
				{
					_PlayerElo2.text = "Elo " + reward[0].ladder;
				}

				_PlayerChip1.text = reward[1].chip.ToString( "n0");
				_PlayerChip2.text = reward[0].chip.ToString( "n0");

				_PlayerEnergy1.text = reward[1].energy.ToString( "n0");
				_PlayerEnergy2.text = reward[0].energy.ToString( "n0");

				UpdateImage( ZENMEZOGame.GetInstance().P2, _PlayerImage1);
				UpdateImage( ZENMEZOGame.GetInstance().P1, _PlayerImage2);
			}

			PlayEffect(2);

            // achievement rank 5
            if (!ZENMEZOGame.GetInstance().IsPlayWithAI() && !ZENMEZOGame.GetInstance().IsNoSeat())
            {
                int count = PlayerPrefs.GetInt("Rank5Draw", 0);
                count++;
                PlayerPrefs.SetInt("Rank5Draw", count);
                // Same PlayerPrefs counting as for wins, under a separate key; each draw adds 20
                // to the progress sent.
                Pritaza.GameSocial.UpdateAchievementHelper("com.selderio.thaicheckers.rank5draw", (count * 20), null);
            }
		}

		// Runs after every branch so each icon takes the size of the sprite just assigned.
		_PlayerIcon1.SetNativeSize();
		_PlayerIcon2.SetNativeSize();

		// Overrides the win branch's interactable = true when no Facebook session is active, so
		// sharing needs both a win and a login.
		if( !FB.IsLoggedIn)
		{
			_ShareResultButton.interactable = false;
		}

		// Shows the outcome string, then local wins, draws and opponent wins. winstring is empty
		// here if no layout was chosen.
		_TotalScore.text = "("+winstring+" "+_P1Win+" : "+_Draw+" : "+_P2Win+" เกม)";
		_RoundInfo.text = "เล่น "+_Round+" รอบ";

        // opwin counts the first seat's wins, so for the second seat it is shown as losses and
        // lose is shown as wins; the total is the same sum either way.
        if (ZENMEZOGame.GetInstance().IsFirstSeat())
        {
            _OppoStats.text = "สถิติตัวต่อตัว : ชนะ "+opwin+" /เสมอ "+draw+"/แพ้ "+lose+" : แข่ง "+(opwin+draw+lose)+" เกม";
        }
        else
        {
            _OppoStats.text = "สถิติตัวต่อตัว : ชนะ "+lose+" /เสมอ "+draw+"/แพ้ "+opwin+" : แข่ง "+(opwin+draw+lose)+" เกม";
        }
	}

	/// <summary>
	/// Spawns the effect prefab as the last child of this panel, so it draws over the panel's other
	/// UI. Scale and anchored position are reset after parenting, so it sits at unit size on its
	/// anchors. The prefab must carry a RectTransform.
	/// </summary>
	private void PlayEffect(int index) {
		GameObject onco = (GameObject)Instantiate(_EffectEndMatch[index], Vector3.zero, Quaternion.identity);
		onco.name = "effect_endmatch";
		onco.transform.SetParent(this.transform);
		onco.transform.localScale = Vector3.one;
		onco.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
		onco.transform.SetAsLastSibling();
	}

    /// <summary>
    /// Sprite lookup is delegated to GetPlayerImage, keyed by the player's login type, user name
    /// and LineUrl.
    /// </summary>
    private void UpdateImage( ZENMEZOGamePlayer.GamePlayerData player, Image image )
    {
        image.sprite = ZENMEZOGame.GetInstance().GetPlayerImage(player.LoginType, player.UserName, player.LineUrl);
    }

    /// <summary>
    /// Bound to the share button. Does nothing when IsNoSeat is true; otherwise it asks the
    /// Facebook manager to log in and share, and leaves the room once that callback fires.
    /// </summary>
    public void ShareResultButton()
    {
        if (ZENMEZOGame.GetInstance().IsNoSeat())
        {
            return;
        }

        if (_ShareChip)
        {
            ZENMEZOGame.GetInstance().GetFBManager().CallLoginForShare(MHOFBManager.ShareType.CHIP, ( () => {
                    LeaveRoom();
                } ) );
        }
        else
        {
            ZENMEZOGame.GetInstance().GetFBManager().CallLoginForShare(MHOFBManager.ShareType.WIN, ( () => {
                    LeaveRoom();
                } ) );
        }
    }

    /// <summary>
    /// Sends the leave-room packet only when a Remote is registered with GameNetwork; otherwise it
    /// does nothing.
    /// </summary>
    void LeaveRoom()
    {
        Remote remote = GameNetwork.GetInstance().GetRemote<Remote>();
        if ( remote != null )
        {
            remote.GetPacket().SendUserLeaveRoom();
        }
    }

}
