/*
 * Public methods meant to be called as animation events from this object's Animator clips. They
 * drive this object's Animator and CanvasGroup, and several reach into components on the parent
 * (TCSceneMenu, TCMakScript, TCTileScript, or a TCBoardScript on the parent's first child), so the
 * animated object must sit under a parent carrying the matching component.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/*
	Script for Animation Event
*/
public class TCAnimationEvent : MonoBehaviour
{
	public void BoardSwapSound()
	{
		// The board-swap sound is skipped in the two game-select scenes.
		if( SceneManager.GetActiveScene().name.Equals("TCGameSelect") || SceneManager.GetActiveScene().name.Equals("ZENMEZOGameSelect")){
			return;
		}

		TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.BOARD_SWAP);
	}

	public void SetMenuOn()
	{
		GetComponent<Animator>().SetBool("On",true);
		GetComponent<CanvasGroup>().interactable = true;
		GetComponent<CanvasGroup>().blocksRaycasts = true;
		SetCanExitTrue();

		// On Android TV, focus goes to the tactic button, but only when no instantiated
		// "notice_tv" clone is found in the scene.
		if (transform.parent.GetComponent<TCSceneMenu>().IsAndroidTV() && GameObject.Find ("notice_tv(Clone)") == null) {
			TCHelper.SetFirstSelected (transform.parent.GetComponent<TCSceneMenu> ()._BtnTactic);	
		}
	}

	public void SetCanExitTrue()
	{
		transform.parent.GetComponent<TCSceneMenu>()._CanExit = true;
	}

	public void SetCanExitFalse()
	{
		transform.parent.GetComponent<TCSceneMenu>()._CanExit = false;
	}

	public void DisableAnimator()
	{
		GetComponent<Animator>().enabled = false;
	}

	public void Change()
	{
		transform.parent.GetComponent<TCMakScript>().MakChange();
	}

	public void PlayBoardShake(int step) {
		// The "Animation" preference defaults to 1, so the shake plays when the key was never
		// saved.
		if( PlayerPrefs.GetInt("Animation",1)==1)
			transform.parent.GetChild(0).gameObject.GetComponent<TCBoardScript>().PlayAnimationShake(step);
	}

	public void PlayCombo(int step = 0) {
		Global.GetInstance().GetEffectController().PlayCombo(step);
	}

	public void DestroySelf()
	{
		Destroy(this.gameObject);
	}

	public void SetState(int set){
		GetComponent<Animator> ().SetInteger("state",set);
	}

	public void SetIdleAndDisable(){
		SetState (0);
		DisableAnimator ();
	}

	public void ResetTile(){
		SetState (0);
		DisableAnimator ();
		// Same steps as SetIdleAndDisable, then the parent tile's attributes are reset with true.
		transform.parent.GetComponent<TCTileScript> ().ResetAttribure (true);
	}

}
