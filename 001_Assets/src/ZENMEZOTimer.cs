/*
 * Counts down and shows one side's clock. _Self chooses between the local player's clock and the
 * opponent's. InitTimer starts the countdown and StopTimer stops it; while stopped, any warning is
 * cleared. When the shown time falls to 10 seconds or less but stays above zero, the timer warns
 * once: it changes the text colour, plays a sound, may vibrate, starts a shake animation and, for
 * the own clock, shows the scene alert.
 */
using UnityEngine;
using UnityEngine.UI;
using StateStorageCore;

public class ZENMEZOTimer : MonoBehaviour
{
	[SerializeField] private Text _Time;
	[SerializeField] private GameObject _Hilight;
	[SerializeField] private bool _Self = true;
	private bool _Start;
	private bool _Shake;

	protected void Update()
	{
		if(!_Start) {
			// When the timer is stopped, any running warning is undone on the next frame.
			if(_Shake) {
				_Time.color = new Color(255.0f, 255.0f, 0.0f);
				gameObject.GetComponent<Animator>().enabled = false;
				if(_Self) {
					GameObject.Find("CanvasMain").GetComponent<ZENMEZOSceneGame>().Alert.SetActive(false);
				}
				_Shake = false;
			}
			return;
		}
		if(ZENMEZOGame.GetInstance().P1 == null || ZENMEZOGame.GetInstance().P2 == null) {
			return;
		}
		// Both timers run Update, but only the one whose side matches Turn subtracts time. This
		// way each clock drops once per frame. For example, from the first seat on Turn 0, the
		// _Self timer lowers P1 and the other timer does nothing.
		if(ZENMEZOGame.GetInstance().Turn == 0) {
			if((ZENMEZOGame.GetInstance().IsFirstSeat() && _Self) || (!ZENMEZOGame.GetInstance().IsFirstSeat() && !_Self)) {
				ZENMEZOGame.GetInstance().P1.CurTime -= Time.deltaTime;
			}
		} else if(ZENMEZOGame.GetInstance().Turn == 1) {
			if((ZENMEZOGame.GetInstance().IsFirstSeat() && !_Self) || (!ZENMEZOGame.GetInstance().IsFirstSeat() && _Self)) {
				ZENMEZOGame.GetInstance().P2.CurTime -= Time.deltaTime;
			}
		}

		// If neither display branch below matches, ctime stays 0 and no warning is triggered.
		float ctime = 0;

		if((ZENMEZOGame.GetInstance().IsMyTurn() || ZENMEZOGame.GetInstance().IsNoSeat()) && _Self) {
			if(ZENMEZOGame.GetInstance().IsFirstSeat()) {
				_Time.text = ZENMEZOHelper.TimeText(ZENMEZOGame.GetInstance().P1.CurTime);
				ctime = ZENMEZOGame.GetInstance().P1.CurTime;
			} else {
				_Time.text = ZENMEZOHelper.TimeText(ZENMEZOGame.GetInstance().P2.CurTime);
				ctime = ZENMEZOGame.GetInstance().P2.CurTime;
			}
		} else if(!ZENMEZOGame.GetInstance().IsMyTurn() && !_Self) {
			if(ZENMEZOGame.GetInstance().IsFirstSeat()) {
				_Time.text = ZENMEZOHelper.TimeText(ZENMEZOGame.GetInstance().P2.CurTime);
				ctime = ZENMEZOGame.GetInstance().P2.CurTime;
			} else {
				_Time.text = ZENMEZOHelper.TimeText(ZENMEZOGame.GetInstance().P1.CurTime);
				ctime = ZENMEZOGame.GetInstance().P1.CurTime;
			}
		}

		// The _Shake flag makes the warning fire only once. For example, at 9.5 seconds it starts
		// and is not repeated on later frames. Rising back above 10 undoes it, while reaching 0 or
		// less starts nothing new.
		if(ctime > 10f) {
			if(_Shake) {
				_Time.color = new Color(255.0f, 255.0f, 0.0f);
				gameObject.GetComponent<Animator>().enabled = false;
				if(_Self) {
					GameObject.Find("CanvasMain").GetComponent<ZENMEZOSceneGame>().Alert.SetActive(false);
				}
				_Shake = false;
			}
		} else if(ctime > 0 && !_Shake) {
			_Time.color = new Color(255.0f, 0.0f, 0.0f);
			ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.SEAT_TIMEUP);
			// The phone vibrates only on the player's own clock during their own turn, and only if
			// Vibrate is enabled.
			if(ZENMEZOGame.GetInstance().Turn == ZENMEZOGame.GetInstance().Seat && _Self) {
				if (ZENMEZOStorage.GetInstance().Vibrate)
					Handheld.Vibrate();
			}
			gameObject.GetComponent<Animator>().enabled = true;
			if(_Self) {
				gameObject.GetComponent<Animator>().Play("shake", -1, 0);
				GameObject.Find("CanvasMain").GetComponent<ZENMEZOSceneGame>().Alert.SetActive(true);
			} else {
				gameObject.GetComponent<Animator>().Play("shake2", -1, 0);
			}
			_Shake = true;
		}
	}

	public void InitTimer()
	{
		_Start = true;
	}

	public void StopTimer()
	{
		_Start = false;
	}

	/// <summary>
	/// Clears an active warning when the given time is above 10 seconds, or zero or less.
	/// </summary>
	public void SetTimeShake(float time)
	{
		if(time > 10f || time < 0.000001f) {
			if(_Shake) {
				_Time.color = new Color(255.0f, 255.0f, 0.0f);
				gameObject.GetComponent<Animator>().enabled = false;
				if(_Self) {
					GameObject.Find("CanvasMain").GetComponent<ZENMEZOSceneGame>().Alert.SetActive(false);
				}
				_Shake = false;
			}
		}
	}
}
