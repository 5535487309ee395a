/*
 * Drives the board-editing screen. Start sizes the board and player panels to the screen, loads
 * the saved edit pattern into the board and selects player one's piece colour. It then either runs
 * a first-run tutorial on a cleared board or hides the tutorial. Escape and loss of focus open
 * popups through ShowPopup and HidePopup, which share a counter so only one popup is shown at a
 * time and which set IsGamePause while it is open. Starting a game first checks that both colours
 * have pieces, then NewEditGame stores the board pattern in TCDataEditBoard and passes it, with
 * rebuilt player data, to TCGame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;


public class TCEditModeScenes : MonoBehaviour {
	
	#region OPEN VARIABLES
	[SerializeField] public Canvas _CanVasNotification;
	[SerializeField] public Canvas _CanvasSelectside;
	[SerializeField] public Canvas _CanvasTutorial;
	[SerializeField] public Canvas _CanvasSetting;
	[SerializeField] public Canvas _CanvasExitTutorial;
	[SerializeField] public Sprite _LightImg;

	[SerializeField] public Sprite _TransparentMak;
	[SerializeField] public RuntimeAnimatorController _MakRuntimeAnimCon;

	[SerializeField] public GameObject _SwichMakBlack;
	[SerializeField] public GameObject _SwichMakWhite;
	[SerializeField] public GameObject _BoardEdit;
	[SerializeField] public GameObject _Table_Top;
	[SerializeField] public GameObject _Table_Bottom;
	[SerializeField] public GameObject _P1;
	[SerializeField] public GameObject _P2;

	[SerializeField] public GameObject _ButtonOk;
	[SerializeField] public GameObject _NotificationStatus;
	[SerializeField] public GameObject _BlocksInteract;
	#endregion

	#region GET SET METHOD
	public bool IsGamePause
	{
		get { return _IsGamePause; }
		set { _IsGamePause = value; }
	}
	public bool IsTutorialMode
	{
		get { return _IsTutorialMode; }
		set { _IsTutorialMode = value; }
	}
	public int CountPopUp
	{
		get { return _CountPopUp; }
	}
	public string SaveBoard
	{
		get { return _SaveBoard; }
		set { _SaveBoard = value; }
	}
	#endregion

	#region CLOSE VARIABLES
	bool _IsGamePause;    // TRUE when game pause
	bool _IsTutorialMode; // TRUE when display tutorial edit mode for use first time.
	/// <summary>
	/// Counts popups opened through ShowPopup. ShowPopup refuses while it is above zero and
	/// HidePopup never lowers it below zero, so it stays at 0 or 1.
	/// </summary>
	int _CountPopUp;
	#endregion

	
	#region OPEN EDIT COLOR & KING SCRIPT
	public List<Image> list_black = new List<Image>();
	public List<Image> list_white = new List<Image>();
	public List<Image> list_white_king = new List<Image>();
	public List<Image> list_black_king = new List<Image>();
	#endregion
	#region CLOSE EDIT COLOR & KING SCRIPT
	
	/// <summary>
	/// Popup last opened by ShowPopup, or null after HidePopup; Escape hides it while it is still
	/// active.
	/// </summary>
	Canvas CurrentPopUp;
	/// <summary>
	/// Popup that Escape opens when none is showing: the settings canvas normally, the
	/// exit-tutorial canvas during the tutorial.
	/// </summary>
	Canvas MainPopUp;
	/// <summary>
	/// Holds the board pattern saved before the tutorial clears the board, so SetEndTutorialMode
	/// can restore it. The initializer reads TurnStart when the component is created, before Start
	/// resets it to 'B'.
	/// </summary>
	string _SaveBoard = "                                                                |" + TCDataEditBoard.GetInstance().TurnStart + "|";
	#region OPEN LIFE CYCLE
	void Awake()
	{
		TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.MOVE_D_1);
	}
	

	void Start()
	{
		// Order matters: the board is loaded from the stored pattern before StartTutorialMode
		// copies it into SaveBoard, so the tutorial can hand the player's board back afterwards.
		SetScreen();
		TCBoardEditScript.SetBoardFromString(TCDataEditBoard.GetInstance().BoardEditPattern);
		ClickSwitchMakP1();
		// Resets the starting turn to black on every entry, whatever turn was stored before.
		TCDataEditBoard.GetInstance().TurnStart = 'B';

		_CountPopUp = 0;
		IsGamePause = false;
		IsTutorialMode = false;

		// Set before StartTutorialMode, which may replace it with the exit-tutorial canvas.
		MainPopUp = _CanvasSetting;
		StartTutorialMode();
		SetSwich();
	}
	
	void Update()
	{
		if (Input.GetKeyDown (KeyCode.Escape)) 
		{				
			// Escape toggles: it closes the active popup, otherwise it opens MainPopUp. ShowPopup
			// still ignores the request if the counter says a popup is open.
			if (CurrentPopUp != null && CurrentPopUp.isActiveAndEnabled) {
				HidePopup (CurrentPopUp);
			} else {		
				ShowPopup (MainPopUp);
			}
		}	

	}

	void OnApplicationFocus(bool focusStatus)
	{
		// Opens settings when the app loses focus; if another popup is already open, ShowPopup
		// drops this request.
		if(focusStatus == false)
		{
			ShowPopup (_CanvasSetting);
		}
	}

	#endregion
	#region OPEN SWITCH BUTTON METHOD

	public void ClickSwitchMakP2()
	{
		// Colour code 2 for player two selects the white pieces, and any other code selects black;
		// AutoHightLightMaks then refreshes the highlight for the new choice.
		if(TCGame.GetInstance().P2.Color == 2)
		{
			TCDataEditBoard.GetInstance().SwitchMak = "white";
		}
		else
		{
			TCDataEditBoard.GetInstance().SwitchMak = "black";
		}
		TCBoardEditScript.AutoHightLightMaks();
	}
	public void ClickSwitchMakP1()
	{
		// Colour code 1 for player one selects black, and any other code selects white.
		if(TCGame.GetInstance().P1.Color == 1)
		{
			TCDataEditBoard.GetInstance().SwitchMak = "black";
		}
		else
		{
			TCDataEditBoard.GetInstance().SwitchMak = "white";
		}
		TCBoardEditScript.AutoHightLightMaks();
	}
	#endregion
	#region OPEN SELECT TURNSTART METHOD
	public void SelectTurnStartBlack()
	{
		TCDataEditBoard.GetInstance().TurnStart = 'B';
	}
	public void SelectTurnStartWhite()
	{
		TCDataEditBoard.GetInstance().TurnStart = 'W';
	}
	#endregion

	public void NewEditGame()
	{
		TCGame.GetInstance().FlagCheckEditGame = true;
		// Unity finishes a non-additive LoadScene on the next frame, so the lines below still run
		// in this scene and can read the edited board.
		SceneManager.LoadScene("TCGame");
		TCDataEditBoard.GetInstance().BoardEditPattern = TCBoardEditScript.GetBoardEditPatternFromBoard();
		// Replaces both players with new PlayerData built from their current type, name, colour
		// and image before NewEditGameBoard receives them with the pattern.
		TCGame.GetInstance().P1 = new TCGame.PlayerData(TCGame.GetInstance().P1.Type,TCGame.GetInstance().P1.Name,TCGame.GetInstance().P1.Color,TCGame.GetInstance().P1.Image);
		TCGame.GetInstance().P2 = new TCGame.PlayerData(TCGame.GetInstance().P2.Type,TCGame.GetInstance().P2.Name,TCGame.GetInstance().P2.Color,TCGame.GetInstance().P2.Image);
		TCGame.GetInstance().NewEditGameBoard(TCDataEditBoard.GetInstance().BoardEditPattern,TCGame.GetInstance().P1,TCGame.GetInstance().P2);
	}

	public void BackToNormalGame()
	{
		SceneManager.LoadScene("TCGame");
	}
	
	#region OPEN SHOW&HIDE POP-UP METHOD
	public void ShowPopup(Canvas canvas_popup)
	{
		// A second call while a popup is open is dropped, leaving CurrentPopUp pointing at the
		// first popup.
		if (_CountPopUp > 0) {			
			return;
		}
		_CountPopUp++;
		IsGamePause = true;
		TCHelper.ShowPopup (canvas_popup, _BlocksInteract);
		CurrentPopUp = canvas_popup;
	}

	public void HidePopup(Canvas canvas_popup)
	{
		if (_CountPopUp > 0) {
			_CountPopUp--;
		}
		// Clears the pause and CurrentPopUp on every call, even when the counter was already zero.
		IsGamePause = false;
		TCHelper.HidePopup (canvas_popup, _BlocksInteract);
		CurrentPopUp = null;
	}
	#endregion
	public void ClickNewEditGame()
	{
		// If either colour has no pieces, the notification popup is shown instead of the
		// side-selection popup.
		if(!CheckSetMak())
		{
			ShowPopup(_CanVasNotification);
		}
		else
		{
			ShowPopup(_CanvasSelectside);
		}
	}
	private bool CheckSetMak()
	{
		// True only when CountMak gives at least one piece of each colour; for example, 3 black
		// and 0 white returns false.
		if((TCBoardEditScript.CountMak("black") <= 0 || TCBoardEditScript.CountMak("white") <= 0 ))
		{
			return false;
		}
		return true;
	}

	private void StartTutorialMode()
	{
		// GetInt returns 0 for a missing key, so the tutorial shows until SetEndTutorialMode
		// stores 1. The current board is saved to SaveBoard before clearing, so the tutorial
		// starts on an empty board.
		if(PlayerPrefs.GetInt("TutorialEditMode") == 0)
		{
			IsGamePause = true;
			IsTutorialMode = true;
			SaveBoard = TCBoardEditScript.GetBoardEditPatternFromBoard();
			TCBoardEditScript.ClearBoard();
			TCBoardEditScript.AutoHightLightMaks();
			MainPopUp = _CanvasExitTutorial;
			_CanvasTutorial.gameObject.SetActive(true);
		}
		else
		{
			_CanvasTutorial.gameObject.SetActive(false);
		}
	}
	public void SetEndTutorialMode()
	{
		// Hides the tutorial, puts the settings canvas back as the Escape target, restores the
		// saved board and re-highlights it, then persists the flag so the tutorial is skipped next
		// time.
		_CanvasTutorial.gameObject.SetActive(false);
		MainPopUp = _CanvasSetting;
		TCBoardEditScript.SetBoardFromString(SaveBoard);
		TCBoardEditScript.AutoHightLightMaks();
		PlayerPrefs.SetInt("TutorialEditMode",1);
		PlayerPrefs.Save();
		IsGamePause = false;
		IsTutorialMode = false;

	}

	#region OPEN EDIT COLOR & KING METHOD
	/// <summary>
	/// this method call when player change white mak
	/// change color 
	/// and
	/// white king
	/// use in black mak changing button on popup
	/// </summary>
	public void ChangeMakWhiteTutorial()
	{
		TCMakTheme kingmak = MakDB.GetMak (TCGame.GetInstance ().MakThemeIdx).Theme.GetComponent<TCMakTheme> ();
		// Each list is filled in the inspector; the sprites come from the theme picked by
		// MakThemeIdx, and an empty list leaves nothing changed.
		for (int i = 0; i < list_white.Count; i++) {
			list_white[i].sprite = kingmak.white;
		}
		for (int i = 0; i < list_white_king.Count; i++) {
			list_white_king [i].sprite = kingmak.white_king;
		}
	}
	/// <summary>
	/// this method call when player change black mak
	/// change color 
	/// and
	/// black king
	/// use in white mak changing button on popup
	/// </summary>
	public void ChangeMakBlackTutorial()
	{
		TCMakTheme kingmak = MakDB.GetMak (TCGame.GetInstance ().MakThemeIdx).Theme.GetComponent<TCMakTheme> ();
		for(int i=0;i<list_black.Count;i++)
		{
			list_black[i].sprite = kingmak.black;
		}
		for (int i = 0; i < list_black_king.Count; i++) {
			list_black_king [i].sprite = kingmak.black_king;
		}
	}
	#endregion
	#region OPEN HELPER METHOD
	public void HideObject(GameObject gamehide)
	{
		gamehide.gameObject.SetActive (false);
	}
	public void ShowObject(GameObject gameshow)
	{
		gameshow.gameObject.SetActive (true);
	}
	#endregion	

	void SetSwich()
	{
		TCMakTheme kingmak = MakDB.GetMak (TCGame.GetInstance ().MakThemeIdx).Theme.GetComponent<TCMakTheme> ();
		// Each switch button's "Mak" child shows the piece colour it selects. When player one has
		// colour code 2, the black switch shows the white sprite and the white switch shows the
		// black sprite.
		if (TCGame.GetInstance ().P1.Color == 2) {
			_SwichMakBlack.transform.Find ("Mak").GetComponent<Image>().sprite = kingmak.white;
			_SwichMakWhite.transform.Find ("Mak").GetComponent<Image>().sprite = kingmak.black;
		} else {
			_SwichMakBlack.transform.Find ("Mak").GetComponent<Image>().sprite = kingmak.black;
			_SwichMakWhite.transform.Find ("Mak").GetComponent<Image>().sprite = kingmak.white;
		}
	}
	public void SetScreen()
	{
		float widthScene = transform.GetComponent<RectTransform>().sizeDelta.x;
		float heightScene = transform.GetComponent<RectTransform>().sizeDelta.y;

		float swicWidth = _SwichMakBlack.GetComponent<RectTransform>().sizeDelta.x;
		// Fits eight whole cells across the width. Example: a 720x1280 rect gives m = 90, an 8x8
		// board of 720x720 and headHeight = (1280 - 720) / 2 = 280 for each of the top and bottom
		// bands.
		int m = Mathf.FloorToInt(widthScene / 8);
		float headHeight = (heightScene - (m * 8)) / 2;
		//Size Board 
		_BoardEdit.GetComponent<RectTransform>().sizeDelta = new Vector2(m * 8, m * 8);
		_BoardEdit.GetComponent<GridLayoutGroup>().cellSize = new Vector2(m, m);
		_BoardEdit.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

		_Table_Top.GetComponent<RectTransform>().sizeDelta = new Vector2(0, headHeight);
		_Table_Bottom.GetComponent<RectTransform>().sizeDelta = new Vector2(0, headHeight);

		// Switch buttons take three quarters of the band height and their piece images half of
		// that: 210 and 105 in the example.
		_SwichMakBlack.GetComponent<RectTransform>().sizeDelta = new Vector2((headHeight * 3 / 4), (headHeight * 3 / 4));
		_SwichMakBlack.transform.Find("Mak").GetComponent<RectTransform>().sizeDelta = new Vector2((headHeight * 3 / 4) * (0.5f), (headHeight * 3 / 4) * (0.5f));
		_SwichMakWhite.GetComponent<RectTransform>().sizeDelta = new Vector2((headHeight * 3 / 4), (headHeight * 3 / 4));
		_SwichMakWhite.transform.Find("Mak").GetComponent<RectTransform>().sizeDelta = new Vector2(((headHeight * 3 / 4)) * (0.5f), (headHeight * 3 / 4) * (0.5f));
		// swicWidth was read before the resize, so each switch moves by half its size change. With
		// a former width of 250 and a new size of 210, black moves down 20 and white moves up 20.
		// The shift adds to localPosition, so each further call to SetScreen moves the switches
		// again.
		_SwichMakBlack.transform.localPosition += new Vector3(0, -(swicWidth -(headHeight * 3 / 4) )/ 2, 0);
		_SwichMakWhite.transform.localPosition += new Vector3(0, (swicWidth - (headHeight * 3 / 4)) / 2, 0);

		_P1.GetComponent<RectTransform>().sizeDelta = new Vector2(0, headHeight);
		_P2.GetComponent<RectTransform>().sizeDelta = new Vector2(0, headHeight);

		_P1.GetComponent<TCPlayerLayout>().SetimgSize(Mathf.FloorToInt(headHeight * 3 / 4));
		_P2.GetComponent<TCPlayerLayout>().SetimgSize(Mathf.FloorToInt(headHeight * 3 / 4));
		// MaxRatio receives two candidate values together with the scene width and height; the
		// same results are used for both players' text position, time position and text size.
		_P1.GetComponent<TCPlayerLayout>().SetTextYPos(TCHelper.MaxRatio(10,21,widthScene,heightScene));
		_P2.GetComponent<TCPlayerLayout>().SetTextYPos(TCHelper.MaxRatio(10,21,widthScene,heightScene));
		_P1.GetComponent<TCPlayerLayout>().SetTimeYPos(TCHelper.MaxRatio(-28,-48,widthScene,heightScene));
		_P2.GetComponent<TCPlayerLayout>().SetTimeYPos(TCHelper.MaxRatio(-28,-48,widthScene,heightScene));
		_P1.GetComponent<TCPlayerLayout>().SettextSize(TCHelper.MaxRatio(33,50,widthScene,heightScene));
		_P2.GetComponent<TCPlayerLayout>().SettextSize(TCHelper.MaxRatio(33,50,widthScene,heightScene));
		_P1.GetComponent<TCPlayerLayout>().Init(TCGame.GetInstance().P1);
		_P2.GetComponent<TCPlayerLayout>().Init(TCGame.GetInstance().P2);
		// Only player two's layout is rotated.
		_P2.GetComponent<TCPlayerLayout>().SetRotation();
	}
	public void ShowStatusNotification()
	{		
		// Keeps IsGamePause set for 1.7 seconds while the Animator's "Next" trigger plays.
		StartCoroutine(DelayGame(1.7f));		
		_NotificationStatus.GetComponent<Animator> ().SetTrigger ("Next");
	}
	public IEnumerator DelayGame(float time)
	{
		IsGamePause = true;		
		yield return new WaitForSeconds(time);
		// Clears the pause when the wait ends, whether or not a popup opened in the meantime.
		IsGamePause = false;
	}
	public void BackToMenuGame()
	{
		SceneManager.LoadScene("TCMenu");
	}
	/// <summary>
	/// For button CLEAR to clear board.
	/// </summary>
	public void ClearBoard()
	{
		TCBoardEditScript.ClearBoard();
	}
	#endregion

}
