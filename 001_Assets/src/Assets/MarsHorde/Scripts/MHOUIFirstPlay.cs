/*
 * Login screen buttons that forward to the ZENMEZOSceneLogin found on CanvasMain in Start; the
 * handlers fail until Start has run.
 */
using UnityEngine;
using UnityEngine.UI;

public class MHOUIFirstPlay : MonoBehaviour
{
	[SerializeField]	private Button		_BtnGuest		= null;
	[SerializeField]	private Sprite		_ImgIOSGuest	= null;
	[SerializeField]	private Sprite		_ImgAOSGuest	= null;

	private	ZENMEZOSceneLogin	_Main	= null;

	protected void Start()
	{
		_Main					= GameObject.Find("CanvasMain").GetComponent<ZENMEZOSceneLogin>();
		// The guest button always takes the _ImgAOSGuest sprite.
		_BtnGuest.image.sprite	= _ImgAOSGuest;
	}

	public void LineLogin()
	{
		_Main.LineLogin();
	}

	public void GuestLogin()
	{
		_Main.GuestLogin();
	}

	public void FBLogin()
	{
		_Main.FBLogin();
	}
}
