/*
 * Handles focus and input blocking for a popup. Opening it selects its first control and runs that
 * control's highlight, sprite and cursor handlers. Outside the landscape scenes it also blocks
 * input to the main canvas. Closing it hands focus back and unblocks the canvas.
 * SetChangeScene(true) must be called before a scene change so that the close skips this restore.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TCPopupSelected : MonoBehaviour {

	[SerializeField]
	public GameObject _SelectedEnable;
	[SerializeField]
	public GameObject _SelectedDisable;
	[SerializeField]
	public GameObject _Main;
	[SerializeField]
	public bool _UseAnimation = true;

	bool _IsChangeScene;

	protected void OnEnable()
	{
		TCHelper.SetFirstSelected (_SelectedEnable);
		if (_UseAnimation) {
			_SelectedEnable.GetComponent<Animator> ().SetBool ("CustomHighlighted", true);
			_SelectedEnable.GetComponent<TCSelectedAnimHandler> ().SetAnim ();
		}
		_SelectedEnable.GetComponent<TCSelectedSpriteHandler> ().SetSprite ();
		_SelectedEnable.GetComponent<TCCursorHandler> ().SetCursor ();


		// In the two landscape scenes the main canvas stays interactive while the popup is open.
		if (!SceneManager.GetActiveScene ().name.Equals ("TCGameLandscape")
			&& !SceneManager.GetActiveScene ().name.Equals ("TCGameLandscape2")) {
			_Main.GetComponent<CanvasGroup> ().interactable = false;
			_Main.GetComponent<CanvasGroup> ().blocksRaycasts = false;
		}
	}

	protected void OnDisable()
	{
		// The null check covers _Main being destroyed during teardown. The scene-change flag skips
		// the restore when a new scene is loading.
		if (!_IsChangeScene && _Main != null) {
			TCHelper.SetFirstSelected (_SelectedDisable);

			if (!SceneManager.GetActiveScene ().name.Equals ("TCGameLandscape") 
				&& !SceneManager.GetActiveScene ().name.Equals ("TCGameLandscape2")) {
				_Main.GetComponent<CanvasGroup> ().interactable = true;
				_Main.GetComponent<CanvasGroup> ().blocksRaycasts = true;
			}
		}
	}

	public void SetChangeScene(bool value)
	{
		_IsChangeScene = value;
	}

}
