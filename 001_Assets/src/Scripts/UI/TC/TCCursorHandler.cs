using UnityEngine;

/* Cursor arrows beside the selected button (TV remote and game pad) */
public class TCCursorHandler : MonoBehaviour
{
	[SerializeField]
	public GameObject _CursorLeft;

	[SerializeField]
	public GameObject _CursorRight;

	public void SetCursor()
	{
		_CursorLeft.SetActive(true);
		_CursorRight.SetActive(true);
	}
}
