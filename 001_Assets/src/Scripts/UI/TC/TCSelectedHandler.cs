/*
 * When enabled, makes _SelectedEnable the first selected object and forces its highlight
 * animation, selected sprite and cursor. When disabled, it tells the main canvas's board to show
 * its selection source, but only if a canvas is assigned.
 */
using UnityEngine;

public class TCSelectedHandler : MonoBehaviour 
{
	[SerializeField]
	public GameObject _SelectedEnable;

	[SerializeField]
	public Canvas _MainCanvas;

	protected void OnEnable()
	{
		TCHelper.SetFirstSelected(_SelectedEnable);

		_SelectedEnable.GetComponent<Animator>().SetBool("CustomHighlighted", true);

		_SelectedEnable.GetComponent<TCSelectedAnimHandler>().SetAnim();
		_SelectedEnable.GetComponent<TCSelectedSpriteHandler>().SetSprite();
		_SelectedEnable.GetComponent<TCCursorHandler>().SetCursor();
	}

	protected void OnDisable()
	{
		if (_MainCanvas != null)
			_MainCanvas.GetComponent<TCSceneGame>(  )._Board.GetComponent<TCBoardScript>().ShowSelectionSource ();
	}
}
