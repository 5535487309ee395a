/*
 * Keeps a horizontal ScrollRect over a level map snapped to pages of five levels, with one map
 * content per difficulty. GetMapSnap picks the content for the difficulty stored in PlayerPrefs
 * and jumps to the snap point whose Idx is the current level's page. It then starts easing toward
 * the nearest snap point, and Update carries that easing out frame by frame. Drags, the Left/Right
 * buttons and TV arrow keys all move the static index and _TargetH, while Update sets the buttons'
 * interactable state from index. _Scroll is assigned only in GetMapSnap, so the code that reads it
 * depends on that call having run.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PAPtic;
using UnityEngine.EventSystems;

public class TCScrollRectSnapMap : MonoBehaviour, IDragHandler, IEndDragHandler, IUpdateSelectedHandler, ISubmitHandler, IDeselectHandler
{
	[SerializeField]
	private RectTransform Beginner;

	[SerializeField]
	private RectTransform Advanced;

	[SerializeField]
	private RectTransform Expert;

	private ScrollRect _Scroll;
	/// <summary>
	/// Static, so every instance shares it and it keeps its value after this object is destroyed.
	/// It first holds a page number worked out from the level, then a position in MapSnapPoint;
	/// _index exposes it read-only.
	/// </summary>
	private static int index = 0;
	public static int _index 
	{
		get { return index; }
	}

	/// <summary>
	/// While true, Update eases the scroll toward _TargetH. It is cleared when the scroll arrives
	/// or when the user drags.
	/// </summary>
	private bool _LerpH;
	private float _TargetH;

	[SerializeField]
	public int _Screens = 1;
	[SerializeField]
	public int _SnapSpeed = 10;
	[SerializeField]
	public bool SnapInH = true;

	protected void Start()
	{
		// With no snap points, GetMapSnap is skipped and _Scroll stays unassigned.
		if (TCGame.GetInstance().MapSnapPoint != null && TCGame.GetInstance().MapSnapPoint.Count > 0)
		{
			GetMapSnap();
		}
}

	public void GetMapSnap()
	{
		_Scroll = GetComponent<ScrollRect>();
		// With inertia off, the content stops where it is released, so snapping starts from that
		// point.
		_Scroll.inertia = false;

		if (PlayerPrefs.GetString("TacticDifficulty") == "beginner")
		{
			// Page = (level − first id of the difficulty) / 5 in integer math, so beginner level
			// 12 gives 11 / 5 = 2 and advanced 1007 gives 6 / 5 = 1. Any stored difficulty other
			// than beginner or advanced takes the Expert branch.
			index = (PlayerPrefs.GetInt("TacticCurrentLevelInBeginner", 1) - 1) / 5;
			_Scroll.content = Beginner;
		}
		else if (PlayerPrefs.GetString("TacticDifficulty") == "advanced")
		{
			index = (PlayerPrefs.GetInt("TacticCurrentLevelInAdvanced", 1001) - 1001) / 5;
			_Scroll.content = Advanced;
		}
		else
		{
			index = (PlayerPrefs.GetInt("TacticCurrentLevelInExpert", 2001) - 2001) / 5;
			_Scroll.content = Expert;
		}

		// Jumps straight to the snap point tagged with this page. If no Idx matches, the position
		// is left as it was.
		for (int i = 0; i < TCGame.GetInstance().MapSnapPoint.Count; i++)
		{
			if (TCGame.GetInstance().MapSnapPoint[i].Idx == index)
			{
				_Scroll.horizontalNormalizedPosition = TCGame.GetInstance().MapSnapPoint[i].Pos;
				break;
			}
		}

		if (_Scroll.horizontal && SnapInH)
		{
			// Recomputes index as the list position of the closest snap point, so from here on
			// index addresses MapSnapPoint directly.
			index = FindNearest(_Scroll.horizontalNormalizedPosition, TCGame.GetInstance().MapSnapPoint);
			_TargetH = TCGame.GetInstance().MapSnapPoint[index].Pos;
			_LerpH = true;
		}
	}

	protected void Update()
	{
		if (_LerpH)
		{
			// The blend factor is speed × elasticity × frame time. With 10, 0.1 and 0.016 s it is
			// 0.016, so each frame covers 1.6% of the remaining gap; Lerp clamps the factor to 1.
			// Easing stops once Approximately reports the two values equal.
			_Scroll.horizontalNormalizedPosition = Mathf.Lerp(_Scroll.horizontalNormalizedPosition, _TargetH, _SnapSpeed * _Scroll.elasticity * Time.deltaTime);
			if (Mathf.Approximately(_Scroll.horizontalNormalizedPosition, _TargetH))
			{
				_LerpH = false;
			}
		}

		// On the first page Left is disabled. Right is disabled on the last page, and with a
		// single snap point both are disabled.
		if (!TCGame.IsTv()) {
			if (index == 0) {
				transform.parent.Find ("Left").GetComponent<Button> ().interactable = false;

				if (index == TCGame.GetInstance().MapSnapPoint.Count - 1) {
					transform.parent.Find ("Right").GetComponent<Button> ().interactable = false;
				} else {
					transform.parent.Find ("Right").GetComponent<Button> ().interactable = true;
				}
			} else if (index == TCGame.GetInstance().MapSnapPoint.Count - 1) {
				transform.parent.Find ("Left").GetComponent<Button> ().interactable = true;
				transform.parent.Find ("Right").GetComponent<Button> ().interactable = false;
			} else {
				transform.parent.Find ("Left").GetComponent<Button> ().interactable = true;
				transform.parent.Find ("Right").GetComponent<Button> ().interactable = true;
			}
		}
	}

	//----TV
	public void OnUpdateSelected(BaseEventData eventData)
	{
		if (!TCGame.IsTv())
			return;

		// Runs every frame while this object is selected on TV. It clears the game's
		// level-selecting flag before arrow keys are handled.
		TCGame.GetInstance().SelectingTacticLevel = false;

		if (Input.GetKeyDown(KeyCode.RightArrow))
			ClickRightTV();

		if (Input.GetKeyDown(KeyCode.LeftArrow))
			ClickLeftTV();

		// The button list is indexed by level id minus the difficulty's first id (1, 1001 or
		// 2001), so the cursor is placed on the current level's button again each frame.
		if(PlayerPrefs.GetString("TacticDifficulty") == "beginner")
			Beginner.GetComponent<TCMapSetup>()._Button [PlayerPrefs.GetInt("TacticCurrentLevelInBeginner") - 1].GetComponent<TCCursorHandler>().SetCursor();
		else if(PlayerPrefs.GetString("TacticDifficulty") == "advanced")
			Advanced.GetComponent<TCMapSetup>()._Button [PlayerPrefs.GetInt("TacticCurrentLevelInAdvanced") - 1001].GetComponent<TCCursorHandler>().SetCursor();
		else if(PlayerPrefs.GetString("TacticDifficulty") == "expert")
			Expert.GetComponent<TCMapSetup>()._Button [PlayerPrefs.GetInt("TacticCurrentLevelInExpert") - 2001].GetComponent<TCCursorHandler>().SetCursor();
	}

	public void OnDeselect(BaseEventData eventData)
	{
		if (!TCGame.IsTv()) return;

		// Hides both cursor objects on the current level's button once this object loses
		// selection.
		if(PlayerPrefs.GetString("TacticDifficulty") == "beginner")
		{
			Beginner.GetComponent<TCMapSetup>()._Button[PlayerPrefs.GetInt("TacticCurrentLevelInBeginner") - 1].GetComponent<TCCursorHandler>()._CursorLeft.SetActive(false);
			Beginner.GetComponent<TCMapSetup>()._Button[PlayerPrefs.GetInt("TacticCurrentLevelInBeginner") - 1].GetComponent<TCCursorHandler>()._CursorRight.SetActive(false);
		}
		else if(PlayerPrefs.GetString("TacticDifficulty") == "advanced")
		{
			Advanced.GetComponent<TCMapSetup>()._Button[PlayerPrefs.GetInt("TacticCurrentLevelInAdvanced") - 1001].GetComponent<TCCursorHandler>()._CursorLeft.SetActive(false);
			Advanced.GetComponent<TCMapSetup>()._Button[PlayerPrefs.GetInt("TacticCurrentLevelInAdvanced") - 1001].GetComponent<TCCursorHandler>()._CursorRight.SetActive(false);	
		}
		else if(PlayerPrefs.GetString("TacticDifficulty") == "expert")
		{
			Expert.GetComponent<TCMapSetup>()._Button[PlayerPrefs.GetInt("TacticCurrentLevelInExpert") - 2001].GetComponent<TCCursorHandler>()._CursorLeft.SetActive(false);
			Expert.GetComponent<TCMapSetup>()._Button[PlayerPrefs.GetInt("TacticCurrentLevelInExpert") - 2001].GetComponent<TCCursorHandler>()._CursorRight.SetActive(false);
		}
	}

	//----PC
	public void OnDrag(PointerEventData eventData)
	{
		// Stops easing so it does not fight the user's drag.
		_LerpH = false;
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		if (_Scroll.horizontal && SnapInH)
		{
			// Snaps to the snap point nearest the release position and plays the click sound even
			// when no snapping is done.
			index = FindNearest(_Scroll.horizontalNormalizedPosition, TCGame.GetInstance().MapSnapPoint);
			_TargetH = TCGame.GetInstance().MapSnapPoint[index].Pos;
			_LerpH = true;
		}	

		TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.CLICK_MINOR);
	}

	public void ClickRight()
	{
		// At the last page index stays put, but _TargetH is still set again and the click sound
		// still plays.
		if (index < TCGame.GetInstance().MapSnapPoint.Count - 1)
		{
			index += 1;
			_LerpH = true;
		}

		_TargetH = TCGame.GetInstance().MapSnapPoint[index].Pos;

		TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.CLICK_MINOR);
	}

	public void ClickLeft()
	{
		if (index > 0)
		{
			index -= 1;
			_LerpH = true;
		}

		_TargetH = TCGame.GetInstance().MapSnapPoint[index].Pos;

		TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.CLICK_MINOR);
	}

	public void ClickRightTV()
	{
		// For beginner the condition reduces to level < BeginnerCount; the advanced and expert
		// branches do the same with their offsets. The next level is selected through TCMapSetup.
		if (PlayerPrefs.GetString("TacticDifficulty") == "beginner" && PlayerPrefs.GetInt("TacticCurrentLevel") + 1 < TCTacticDB.BeginnerCount + 1)
		{
			Beginner.GetComponent<TCMapSetup> ().OnSelect (PlayerPrefs.GetInt ("TacticCurrentLevel") + 1);
			// After OnSelect has run, the stored per-difficulty level is read again. If its page
			// is past index, the map moves one page, e.g. beginner 10 → 11 gives (11 − 1) / 5 = 2
			// > 1, so index goes to 2.
			if ((PlayerPrefs.GetInt ("TacticCurrentLevelInBeginner") - 1) / 5 > index && index < TCGame.GetInstance().MapSnapPoint.Count - 1) {
				index += 1;
				_LerpH = true;
				TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.CLICK_MINOR);
			}
		}
		else if (PlayerPrefs.GetString("TacticDifficulty") == "advanced" && PlayerPrefs.GetInt("TacticCurrentLevel") + 1 < TCTacticDB.AdvancedCount + 1001)
		{
			Advanced.GetComponent<TCMapSetup> ().OnSelect (PlayerPrefs.GetInt ("TacticCurrentLevel") + 1);
			if ((PlayerPrefs.GetInt ("TacticCurrentLevelInAdvanced") - 1001) / 5 > index && index < TCGame.GetInstance().MapSnapPoint.Count - 1) {
				index += 1;
				_LerpH = true;
				TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.CLICK_MINOR);
			}
		} 
		else if (PlayerPrefs.GetString("TacticDifficulty") == "expert" && PlayerPrefs.GetInt("TacticCurrentLevel") + 1 < TCTacticDB.ExpertCount + 2001)
		{
			Expert.GetComponent<TCMapSetup> ().OnSelect (PlayerPrefs.GetInt ("TacticCurrentLevel") + 1);
			if ((PlayerPrefs.GetInt ("TacticCurrentLevelInExpert") - 2001) / 5 > index && index < TCGame.GetInstance().MapSnapPoint.Count - 1) {
				index += 1;
				_LerpH = true;
				TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.CLICK_MINOR);
			}
		}

		// Set even when index did not change.
		_TargetH = TCGame.GetInstance().MapSnapPoint[index].Pos;
	}

	public void ClickLeftTV()
	{
		// Moves back only while the previous id stays at or above the difficulty's first id (1,
		// 1001 or 2001).
		if (PlayerPrefs.GetString("TacticDifficulty") == "beginner" && PlayerPrefs.GetInt("TacticCurrentLevel") - 1 > 0)
		{
			Beginner.GetComponent<TCMapSetup> ().OnSelect (PlayerPrefs.GetInt ("TacticCurrentLevel") - 1);
			// E.g. beginner 11 → 10 gives (10 − 1) / 5 = 1 < 2, so index drops to 1 and the map
			// eases one page left.
			if ((PlayerPrefs.GetInt ("TacticCurrentLevelInBeginner") - 1) / 5 < index && index > 0) {
				index -= 1;
				_LerpH = true;
				TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.CLICK_MINOR);
			}
		} 
		else if (PlayerPrefs.GetString("TacticDifficulty") == "advanced" && PlayerPrefs.GetInt("TacticCurrentLevel") - 1 > 1000)
		{
			Advanced.GetComponent<TCMapSetup> ().OnSelect (PlayerPrefs.GetInt ("TacticCurrentLevel") - 1);
			if ((PlayerPrefs.GetInt ("TacticCurrentLevelInAdvanced") - 1001) / 5 < index && index > 0) {
				index -= 1;
				_LerpH = true;
				TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.CLICK_MINOR);
			}
		}
		else if (PlayerPrefs.GetString("TacticDifficulty") == "expert"&& PlayerPrefs.GetInt("TacticCurrentLevel") - 1 > 2000)
		{
			Expert.GetComponent<TCMapSetup> ().OnSelect (PlayerPrefs.GetInt ("TacticCurrentLevel") - 1);
			if ((PlayerPrefs.GetInt ("TacticCurrentLevelInExpert") - 2001) / 5 < index && index > 0) {
				index -= 1;
				_LerpH = true;
				TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.CLICK_MINOR);
			}
		}

		_TargetH = TCGame.GetInstance().MapSnapPoint[index].Pos;
	}

	/// <summary>
	/// Calls OnSelected on each button of the current difficulty whose level id equals the stored
	/// current level. With no match nothing happens, and this handler does not check for TV.
	/// </summary>
	public void OnSubmit(BaseEventData eventData)
	{
		if (PlayerPrefs.GetString("TacticDifficulty") == "beginner")
		{
			List<Button> list = Beginner.GetComponent<TCMapSetup>()._Button;

			for (int i = 0; i < list.Count; ++i)
			{
				TCSelectLevel _Level = list[i].GetComponent<TCSelectLevel>();

				if (_Level._LevelID == PlayerPrefs.GetInt("TacticCurrentLevel"))
					_Level.OnSelected();
			}
		}
		else if (PlayerPrefs.GetString("TacticDifficulty") == "advanced")
		{
			List<Button> list = Advanced.GetComponent<TCMapSetup>()._Button;

			for (int i = 0; i < list.Count; ++i)
			{
				TCSelectLevel _Level = list[i].GetComponent<TCSelectLevel>();

				if (_Level._LevelID == PlayerPrefs.GetInt("TacticCurrentLevel"))
					_Level.OnSelected();
			}
		}
		else if (PlayerPrefs.GetString("TacticDifficulty") == "expert")
		{
			List<Button> list = Expert.GetComponent<TCMapSetup>()._Button;

			for (int i = 0; i < list.Count; ++i)
			{
				TCSelectLevel _Level = list[i].GetComponent<TCSelectLevel>();

				if (_Level._LevelID == PlayerPrefs.GetInt("TacticCurrentLevel"))
					_Level.OnSelected();
			}
		}
	}

	/// <summary>
	/// Returns the list position with the smallest distance to f, keeping the earlier one on ties;
	/// an empty list gives 0. For positions 0, 0.5 and 1 with f = 0.3, the distances are 0.3, 0.2
	/// and 0.7, so it returns 1.
	/// </summary>
	private int FindNearest(float f, List<TCGame.MapSnapData> array)
	{
		float distance = Mathf.Infinity;
		int output = 0;

		for(int index = 0; index < array.Count; index ++) 
		{
			if(Mathf.Abs(array[index].Pos - f) < distance) 
			{
				distance = Mathf.Abs(array[index].Pos - f);                
				output = index;
			}
		}

		return output;
	}
}
