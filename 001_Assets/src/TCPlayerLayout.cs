/*
 * Sizes and places a player's portrait, name, timer and board panel, and fills in the player's
 * name and picture. The Set methods must be called before Init, because Init reads those values.
 * Portrait scenes get a full layout with the board beside the image. The landscape scenes only
 * adjust text heights. UpdateData swaps in the logged-in profile for player one in AI games.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TCPlayerLayout : MonoBehaviour {

	[SerializeField]
	public RectTransform _ImgRect;
	[SerializeField]
	public RectTransform _NameRect;
	[SerializeField]
	public RectTransform _TimeRect;
	[SerializeField]
	public Image _Image;
	[SerializeField]
	public Text _DisplayName;
	[SerializeField]
	public RectTransform _BoardRect;
	[SerializeField]
	public bool _P1 = true;

	private int _ImgSize = 150;
	private float _TextYPos;
	private float _TimeYPos;
	private float _TextSize;

	public void SetTextYPos(float s){_TextYPos = s;}
	public void SetTimeYPos(float s){_TimeYPos = s;}
	public void SettextSize(float s){_TextSize = s;}
	public void SetimgSize(int s){_ImgSize = s;}

	public void Init(TCGame.PlayerData player)
	{

		_Image.sprite = player.Image;
		_DisplayName.text = player.Name;
		UpdateData ();


		// Example: with _ImgSize 150, the board is 277.5 by 150. Player one's board sits at x =
		// -(150 + 20 + 138.75) = -308.75, left of the image, and player two's sits at +308.75.
		if (SceneManager.GetActiveScene ().name.Equals ("TCGame") || SceneManager.GetActiveScene ().name.Equals ("TCEditMode")) {
			_ImgRect.sizeDelta = new Vector2 (_ImgSize, _ImgSize);
			_BoardRect.sizeDelta = new Vector2 (_ImgSize*1.85f, _ImgSize);
			_NameRect.sizeDelta = new Vector2 (_NameRect.sizeDelta.x, _TextSize);
			_TimeRect.sizeDelta = new Vector2 (_TimeRect.sizeDelta.x, _TextSize);

			_NameRect.anchoredPosition = new Vector2 (_NameRect.anchoredPosition.x, _TextYPos);
			_TimeRect.anchoredPosition = new Vector2 (_TimeRect.anchoredPosition.x, _TimeYPos);

			if (_P1) {
				_BoardRect.anchoredPosition = new Vector2 (-_ImgSize - 20 - _BoardRect.sizeDelta.x / 2, _BoardRect.anchoredPosition.y);
			} else {
				_BoardRect.anchoredPosition = new Vector2 (_ImgSize + 20 + _BoardRect.sizeDelta.x / 2, _BoardRect.anchoredPosition.y);
			}

		}else if(SceneManager.GetActiveScene ().name.Equals ("TCGameLandscape") || SceneManager.GetActiveScene ().name.Equals ("TCGameLandscape2"))
		{
			_NameRect.sizeDelta = new Vector2 (_NameRect.sizeDelta.x, _TextSize);
			_TimeRect.sizeDelta = new Vector2 (_TimeRect.sizeDelta.x, _TextSize);
		}
	}

	public void SetRotation()
	{
		// Flips the image's first child 180 degrees about X and the board 180 degrees about Z. The
		// board pivot moves to its bottom edge, so it stays anchored after the flip.
		Transform _trans = _ImgRect.GetChild (0); 
		_trans.rotation = Quaternion.Euler(new Vector3(180, _trans.rotation.y, _trans.rotation.z));
		_BoardRect.rotation = Quaternion.Euler(new Vector3(_BoardRect.rotation.x, _BoardRect.rotation.y, 180));
		_BoardRect.pivot = new Vector2 (_BoardRect.pivot.x, 0f);
	
	}
		
	public void UpdateData()
	{
		// Only player one in a game against AI is updated. The Facebook profile is preferred when
		// logged in, and the other profile is used otherwise. An empty name or a null sprite keeps
		// the current value.
		if (_P1 && TCGame.GetInstance ().IsPlayWithAI ()) {
			if (Facebook.Unity.FB.IsLoggedIn) {
				if (!string.IsNullOrEmpty (TCGame.GetInstance ().P1NameFB)) {
					_DisplayName.text = TCGame.GetInstance ().P1NameFB;
				}
				if (TCGame.GetInstance ().P1ImgFB != null) {
					_Image.sprite = TCGame.GetInstance ().P1ImgFB;
				}
			} else {
				if (!string.IsNullOrEmpty (TCGame.GetInstance ().P1NameGS)) {
					_DisplayName.text = TCGame.GetInstance ().P1NameGS;
				}
				if (TCGame.GetInstance ().P1ImgGS != null) {
					_Image.sprite = TCGame.GetInstance ().P1ImgGS;
				}

				
			}
		}
	}
}
