/*
 * Reads and writes the 64 scene tiles named "tileEdit0" to "tileEdit63" as a board pattern string:
 * 64 cell characters, then "|", the start turn and "|". Every method looks the tiles up by name on
 * each call and skips or blanks a tile whose component is null. When player one's colour is 2, the
 * cells are mirrored both on export and on import, so stored patterns keep one orientation. Other
 * helpers cap each piece type at 8, highlight the selected type and promote pieces on the far
 * rows.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TCBoardEditScript : MonoBehaviour
{ 
	public static string GetBoardEditPatternFromBoard()
	{
		string pattern = "                                                                |" + TCDataEditBoard.GetInstance().TurnStart + "|";

		TCTileEditScript tile;
        char[] chars = pattern.ToCharArray ();

		// Each cell takes a letter from colour and style: black style 1 is 'b' and style 2 is 'B',
		// and white is 'w' or 'W'. Any other state is left as a space.
		for(int i = 0; i <= 64 - 1; i++)
		{
			tile = GameObject.Find ("tileEdit" + i).GetComponent<TCTileEditScript> ();
			if (tile == null)
			{
				chars [i] = ' ';
			} else if (tile.CurrentMak.Equals ("black") && tile.FlagStyleMak == 1) {
				chars [i] = 'b';
			} else if (tile.CurrentMak.Equals ("black") && tile.FlagStyleMak == 2) {
				chars [i] = 'B';
			} else if (tile.CurrentMak.Equals ("white") && tile.FlagStyleMak == 1) {
				chars [i] = 'w';
			} else if (tile.CurrentMak.Equals ("white") && tile.FlagStyleMak == 2) {
				chars [i] = 'W';
			} else {
				chars [i] = ' ';
			}
		}
		string output = new string (chars);
		// Mirroring here matches the mirroring in SetBoardFromString, so exporting and then
		// re-importing restores the same layout.
		if (TCGame.GetInstance ().P1.Color == 2) {
			output = SwapBlackWhiteInBoardString (output);
		}
		return output;
	}

	public static void SetBoardFromString(string pattern)
	{
		// The mirroring runs before the length check, but the swap also leaves patterns shorter
		// than 67 unchanged.
		if (TCGame.GetInstance ().P1.Color == 2) {
			pattern = SwapBlackWhiteInBoardString (pattern);
		}

		// 67 is 64 cells plus "|", one turn character and "|". Only the 64 cells are applied; the
		// turn part is not read here.
		if (pattern.Length < 67)
		{
			return;
		}
        char[] chars = pattern.ToCharArray();

		TCTileEditScript tile;

		for(int i = 0; i <= 64 - 1; i++)
		{
			tile = GameObject.Find ("tileEdit" + i).GetComponent<TCTileEditScript> ();
			if (tile == null) {
				continue;
			}
			tile.setMak (chars[i]);		
		}
	}

	public static void ClearBoard()
	{
		string pattern = "                                                                |" + TCDataEditBoard.GetInstance().TurnStart + "|";


		// After every cell is emptied, the highlighting is refreshed so no tile keeps the
		// selected-piece background.
		SetBoardFromString (pattern);
		AutoHightLightMaks ();
	}
	//kiem tra tren ban co con nao duoc chon cho mak duoc chon hay khong
	public static bool CheckAddMak(string typeMak, string currentMak)
	{
		// A piece is refused only when 8 of that type are already placed and the tile doesn't
		// already hold it. For example, with 8 "black" on the board, putting black on a "white"
		// tile fails, but re-placing black on a black tile passes.
		if (CountMak (typeMak) >= 8 && currentMak.Equals (typeMak) == false) { 	
			GameObject.Find ("CanvasEditMode").GetComponent <TCEditModeScenes>().ShowStatusNotification ();
			PlayAnimMakOver (typeMak);
			PlaySoundOnClick (TCSoundManager.SoundType.PLAY_STUCK);

			return false;
		} 
		return true;

	}
	public static int CountMak(string typeMak)
	{
		int count = 0;
		TCTileEditScript tile;
		for(int i=0; i <= 64 - 1; i++)
		{
			tile = GameObject.Find ("tileEdit" + i).GetComponent <TCTileEditScript>();
			if (tile == null)
			{
				continue;
			}
			if (tile.CurrentMak.Equals (typeMak) == true) {
				count++;
			}
		}
		return count;
	}
	//tu dong thay doi qua quan
	public static void AutoChangeMak()
	{
		TCTileEditScript tile;
		for(int i = 0; i < 64 - 1; i++)
		{
			tile = GameObject.Find ("tileEdit" + i).GetComponent <TCTileEditScript>();
			if (tile == null)
			{
				continue;
			}
			// With colour 1, black on cells 1, 3, 5 and 7 becomes 'B', and white on cells 56, 58,
			// 60 and 62 becomes 'W'. Colour 2 swaps which colour each row promotes.
			if (TCGame.GetInstance ().P1.Color == 1) {
				if (i == 1 || i == 3 || i == 5 || i == 7) {
					if (tile.CurrentMak.Equals ("black")) {
						tile.setMak ('B');
						continue;
					}
				}
				if (i == 56 || i == 58 || i == 60 || i == 62) {
					if (tile.CurrentMak.Equals ("white")) {
						tile.setMak ('W');
					}
				}
			} else if (TCGame.GetInstance ().P1.Color == 2) {
				if (i == 1 || i == 3 || i == 5 || i == 7) {
					if (tile.CurrentMak.Equals ("white")) {
						tile.setMak ('W');
						continue;
					}
				}
				if (i == 56 || i == 58 || i == 60 || i == 62) {
					if (tile.CurrentMak.Equals ("black")) {
						tile.setMak ('B');
					}
				}
			}
		}
	}

	//tu dong hien thi nen cho qua quan duoc chon
	public static void AutoHightLightMaks()
	{
		TCTileEditScript tile;
		for(int i = 0; i <= 64 - 1; i++)
		{
			tile = GameObject.Find ("tileEdit" + i).GetComponent <TCTileEditScript>();
			if (tile == null)
			{
				continue;
			}
			// Every tile is either highlighted or cleared, so the display follows the current
			// SwitchMak.
			if (tile.CurrentMak.Equals (TCDataEditBoard.GetInstance().SwitchMak)) {
				tile.HightLightMak ();
			} else if (tile.CurrentMak.Equals (TCDataEditBoard.GetInstance().SwitchMak) == false) {
				tile.UnHightLightMak ();
			}
		}
	}

	public static string SwapBlackWhiteInBoardString(string pattern)
	{
		if (pattern.Length < 67) {
			return pattern;
		}

        char[] chars = pattern.ToCharArray();
        char t;

		// Swapping cell i with cell 63 - i reverses the 64 cells, turning the board 180 degrees:
		// cell 0 swaps with 63 and cell 7 with 56. The letters and the turn suffix stay as they
		// are.
		for(int i = 0; i <= 32 - 1; i++)
		{
			t = chars [63 - i];
			chars [63 - i] = chars [i];
			chars [i] = t;
		}

		return new string (chars);
	}
	//phat animation tren cac qua quan
	public static void PlayAnimMakOver(string typeMak)
	{
		TCTileEditScript tile;
		for( int i = 0; i <= 64 - 1; i ++)
		{
			tile = GameObject.Find ("tileEdit" + i).GetComponent<TCTileEditScript>();
			if(tile == null)
			{
				continue;
			}
			if (tile.CurrentMak.Equals (typeMak) == true) {
				// Shakes every piece of the refused type to show which limit was hit.
				tile.PlayAnimation ("mShake");
			}
		}
	}
	//phat am thanh
	public static void PlaySoundOnClick(TCSoundManager.SoundType indexSound)
	{
		TCGame.GetInstance ().GetSoundManager ().playAudioClip (indexSound);
	}

	/// <summary>
	/// Unlike the other helpers, this is an instance method, so it needs a component reference to
	/// call.
	/// </summary>
	public void ShowOrHideNumber(bool visible)
	{
		TCTileEditScript tile;
		for (int i = 0; i <= 64 - 1; i++) {
			tile = GameObject.Find ("tileEdit" + i).GetComponent <TCTileEditScript>();
			if (tile == null) {
				continue;
			}
			tile.SetVisibleNumber (visible);
		}
	}
}
