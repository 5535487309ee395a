/*
 * Plays sound effects in response to animation events, sending each request to the sound manager
 * of whichever game Global reports as selected, either TC or ZENMEZO. Each handler reads the
 * selection at call time, so one animation clip can serve both games, and nothing plays when
 * neither game is selected. Each game's sound type has the same name in both managers. Only the
 * dead-end handler keeps state, in tempSource.
 */
using UnityEngine;

/*
	Script for Animation Event
*/
public class TCAnimationSFX : MonoBehaviour
{
	/// <summary>
	/// Holds the AudioSource returned by the last dead-end playback so that sfx_deadend can tell
	/// whether that sound is still running. It stays null until the first dead-end event.
	/// </summary>
	private AudioSource tempSource;

	/// <summary>
	/// The TC and ZENMEZO branches exclude each other, so one event plays at most one clip.
	/// </summary>
	public void sfx_eat1()
	{		
		if(Global.GetInstance().GameSelected == Global.ActiveGame.TC){
			TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.EAT1_1);
		}
		else if(Global.GetInstance().GameSelected == Global.ActiveGame.ZENMEZO){
			ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.EAT1_1);
		}
	}

	public void sfx_eat2()
	{
		if(Global.GetInstance().GameSelected == Global.ActiveGame.TC){
			TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.EAT2_1);
		}
		else if(Global.GetInstance().GameSelected == Global.ActiveGame.ZENMEZO){
			ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.EAT2_1);
		}
	}

	public void sfx_eat3()
	{
		if(Global.GetInstance().GameSelected == Global.ActiveGame.TC){
			TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.EAT3_1);
		}
		else if(Global.GetInstance().GameSelected == Global.ActiveGame.ZENMEZO){
			ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.EAT3_1);
		}
	}

	public void sfx_makdrop()
	{
		if(Global.GetInstance().GameSelected == Global.ActiveGame.TC){
			TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.CAP_DROP);
		}
		else if(Global.GetInstance().GameSelected == Global.ActiveGame.ZENMEZO){
			ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CAP_DROP);
		}
	}

	public void sfx_hos()
	{
		if(Global.GetInstance().GameSelected == Global.ActiveGame.TC){
			TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.HORSE_1);
		}
		else if(Global.GetInstance().GameSelected == Global.ActiveGame.ZENMEZO){
			ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.HORSE_1);
		}
	}

	/// <summary>
	/// The swoosh, grig and wind events all play MOVE_U_3, so changing that sound type changes all
	/// three.
	/// </summary>
	public void sfx_swoosh()
	{
		if(Global.GetInstance().GameSelected == Global.ActiveGame.TC){
			TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.MOVE_U_3);
		}
		else if(Global.GetInstance().GameSelected == Global.ActiveGame.ZENMEZO){
			ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.MOVE_U_3);
		}
	}

	public void sfx_hit(){

	}

	public void sfx_twhing(){
		
	}

	public void sfx_combo(){
		
	}

	/// <summary>
	/// This is the only event that plays MOVE_U_1 instead of MOVE_U_3.
	/// </summary>
	public void sfx_khh()
	{
		if(Global.GetInstance().GameSelected == Global.ActiveGame.TC){
			TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.MOVE_U_1);
		}
		else if(Global.GetInstance().GameSelected == Global.ActiveGame.ZENMEZO){
			ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.MOVE_U_1);
		}
	}

	public void sfx_grig()
	{
		if(Global.GetInstance().GameSelected == Global.ActiveGame.TC){
			TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.MOVE_U_3);
		}
		else if(Global.GetInstance().GameSelected == Global.ActiveGame.ZENMEZO){
			ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.MOVE_U_3);
		}
	}

	/// <summary>
	/// Acts as a toggle. The first call starts DEAD_END, a second call while it is still playing
	/// stops it, and a call after it has ended starts it again.
	/// </summary>
	public void sfx_deadend()
	{
		// The null test comes first so isPlaying is never read on a missing source.
		if(tempSource == null || !tempSource.isPlaying){
			if(Global.GetInstance().GameSelected == Global.ActiveGame.TC){
				tempSource = TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.DEAD_END);
			}
			else if(Global.GetInstance().GameSelected == Global.ActiveGame.ZENMEZO){
				tempSource = ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.DEAD_END);
			}
		}
		else{
			// The reference is kept after stopping. On the next call isPlaying is false, so the
			// sound restarts.
			tempSource.Stop();
		}
	}

	public void sfx_wind()
	{
		if(Global.GetInstance().GameSelected == Global.ActiveGame.TC){
			TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.MOVE_U_3);
		}
		else if(Global.GetInstance().GameSelected == Global.ActiveGame.ZENMEZO){
			ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.MOVE_U_3);
		}
	}

	/// <summary>
	/// The shaking event plays the PLAY_STUCK sound for the active game.
	/// </summary>
	public void sfx_shaking()
	{
		if(Global.GetInstance().GameSelected == Global.ActiveGame.TC){
			TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.PLAY_STUCK);
		}
		else if(Global.GetInstance().GameSelected == Global.ActiveGame.ZENMEZO){
			ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.PLAY_STUCK);
		}
	}
	
}
