/*
 * Steps through tutorial pages, showing the matching tutorial and title sprites and hiding Back on
 * the first page and Next on the last.
 */
using UnityEngine;
using UnityEngine.UI;
public class MHOUIHowToPlay : MonoBehaviour {

	[SerializeField]
	private Sprite[] _TutoImage;
	[SerializeField]
	private Sprite[] _TitleImage;
	[SerializeField]
	private GameObject _Tuto;
	[SerializeField]
	private GameObject _Title;
	[SerializeField]
	private GameObject _BtnBack;
	[SerializeField]
	private GameObject _BtnNext;
	private int _Page = 0;
	public void ChangePage(int value)
	{
		// The page is clamped to the range from 0 to the last tutorial index, and _TitleImage
		// needs at least as many entries. Buttons are toggled only at the edges and one step in
		// from them, which fits steps of plus or minus one.
		_Page += value;
		int max_page = _TutoImage.Length - 1;
		if (_Page < 0)
		{
			_Page = 0;
		}
		if (_Page > max_page)
		{
			_Page = max_page;
		}
		if (_Page == 0)
		{
			_BtnBack.SetActive (false);
		} else if (_Page == 1)
		{
			_BtnBack.SetActive(true);
		}
		if (_Page == max_page)
		{
			_BtnNext.SetActive(false);
		} else if (_Page == max_page - 1)
		{
			_BtnNext.SetActive(true);
		}
		ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK_MINOR);
		_Tuto.GetComponent<Image> ().sprite = _TutoImage[_Page];
		_Title.GetComponent<Image> ().sprite = _TitleImage[_Page];
	}
}
