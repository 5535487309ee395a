/*
 * Drives one board tile: it shows the highlight overlay and turns clicks, submits and drags into
 * board actions. The board calls Setup first, then one of the Set* methods, which store a MoveType
 * that later decides what DoClick does. Drag handling depends on flags in the ZENMEZOGame
 * singleton. DoClick raises MakCanDrag for a source tile and MakDropOnTile for a target. The drag
 * and drop handlers read these flags to move a piece or snap it back.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using StateStorageCore;
using UnityEngine.SceneManagement;

public class ZENMEZOTileScript : MonoBehaviour, IPointerClickHandler, ISubmitHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IDropHandler
{
	/// <summary>
	/// DoClick receives this value as an int, and SendPlayerClick sends it that way too, so the
	/// order of the members is part of the packet format.
	/// </summary>
	private enum MoveType
	{
		None,
		Source,
		Destination,
		CancelSource, 
		Step,
		Show
	}

	public enum HilightType
	{
		None,
		Source,
		Destination,
		LastMoveSrc,
		LastMoveDst,
		Step,
		PlayerSource,
		PlayerDestination
	}

	[SerializeField] public GameObject _SelectFilter;
	[SerializeField] public HilightType _HilightType;

	public Sprite _SelfBlack;
	public Sprite _SelfWhite;

	public Sprite _OppoBlack;
	public Sprite _OppoWhite;

	private ZENMEZOBoardScript _BoardScript;

	private Image _SelectionImage;
	private GameObject _MakOnTile;
	private Vector3    _MakOnTilePos;
	private MoveType   _MoveType;

	private Sprite _AllSourceSprite;
	private Sprite _SelectionSourceSprite;
	private Sprite _LastMoveSprite;
	private Sprite _LastMoveSpriteEnd;

	/// <summary>
	/// Loads the overlay sprites shared by the Set* methods. Destination and step overlays get
	/// their sprite from the caller instead.
	/// </summary>
	protected void Awake()
	{
		_AllSourceSprite = Resources.Load<Sprite>("ZENMEZO/UI/Table/tile3");
		_SelectionSourceSprite = Resources.Load<Sprite>("ZENMEZO/UI/Table/tile4");
		_LastMoveSprite = Resources.Load<Sprite>("ZENMEZO/UI/Table/tile7");
		_LastMoveSpriteEnd = Resources.Load<Sprite>("ZENMEZO/UI/Table/tile5");
	}
		
	/// <summary>
	/// This must run before any Set* method or input handler, because it assigns _BoardScript and
	/// _SelectionImage. With FullBoardTheme every tile uses the Self sprites. Otherwise, if the
	/// player plays black, first_half tiles get the Oppo sprites and the rest get the Self sprites;
	/// if not, it is the other way round.
	/// </summary>
	public void Setup(ZENMEZOBoardScript bs, bool blacktile, bool first_half)
	{
		_BoardScript = bs;

		_SelectionImage = _SelectFilter.GetComponent<Image>();
		if (ZENMEZOGame.GetInstance().FullBoardTheme)
		{
			this.GetComponent<Image>().sprite = blacktile ? _SelfBlack : _SelfWhite;
		}
		else
		{
			if(first_half)
			{
				if (ZENMEZOGame.GetInstance().IsPlayerPlayBlack())
					this.GetComponent<Image>().sprite = blacktile ? _OppoBlack : _OppoWhite;
				else
					this.GetComponent<Image>().sprite = blacktile ? _SelfBlack : _SelfWhite;
			}
			else
			{
				if (ZENMEZOGame.GetInstance().IsPlayerPlayBlack())
					this.GetComponent<Image>().sprite = blacktile ? _SelfBlack : _SelfWhite;
				else
					this.GetComponent<Image>().sprite = blacktile ? _OppoBlack : _OppoWhite;
			}
		}
	}

	/// <summary>
	/// When move_none is false, only the overlay is hidden. MoveType and HilightType stay as they
	/// were, so a click still acts as before.
	/// </summary>
	public void ResetAttribure(bool move_none = true)
	{
		_SelectFilter.SetActive(false);
		if (move_none) {
			_MoveType = MoveType.None;
			_HilightType = HilightType.None;
		}
	}

	/// <summary>
	/// Hides the overlay but keeps the tile selectable as a source.
	/// </summary>
	public void ResetMoveCancel()
	{
		_SelectFilter.SetActive(false);
		_MoveType = MoveType.Source;
	}
		
	public void SetAllSource()
	{
		// MakShadow only controls whether the overlay shows. MoveType is set either way, so the
		// tile still reacts to clicks when no shadow is drawn.
		if(ZENMEZOStorage.GetInstance().MakShadow)
			_SelectFilter.SetActive(true);
		
		_MoveType = MoveType.Source;

		_SelectionImage.sprite = _AllSourceSprite;
		_SelectionImage.color = new Color(1f, 1f, 1f, 1f);

		_HilightType =  HilightType.Source;
	}

	public void SetSelectionSource(bool cancel = false){
		if(ZENMEZOStorage.GetInstance().MakShadow)
			_SelectFilter.SetActive(true);

		_MoveType = MoveType.Source;
		// Only outside the scene named "ZENMEZOGame" can the cancel argument make a second click
		// go back to source selection.
		if(!SceneManager.GetActiveScene().name.Equals("ZENMEZOGame"))		{
			_MoveType = cancel ? MoveType.CancelSource : MoveType.Source;
		}

		_SelectionImage.sprite = _SelectionSourceSprite;
		_SelectionImage.color = new Color(1f, 1f, 1f, 1f);

		_HilightType =  HilightType.Source;
	}

	/// <summary>
	/// Changes only the look. MoveType and HilightType stay as they were, so a click still does
	/// what the earlier state says.
	/// </summary>
	public void SetFakeSelectionSource()
	{
		if(ZENMEZOStorage.GetInstance().MakShadow)
			_SelectFilter.SetActive(true);

		_SelectionImage.sprite = _SelectionSourceSprite;
		_SelectionImage.color = new Color(1f, 1f, 1f, 1f);
	}

	public void SetSelectionDestination(Sprite sp){
		if(ZENMEZOStorage.GetInstance().MakShadow)
			_SelectFilter.SetActive(true);
		_MoveType = MoveType.Destination;

		_SelectionImage.sprite = sp;
		// Destination and step overlays are drawn at a quarter of full opacity, while source and
		// last-move overlays are drawn fully opaque.
		_SelectionImage.color = new Color(1f, 1f, 1f, 0.25f);

		_HilightType =  HilightType.Destination;
	}
		
	public void SetSelectionStep(Sprite sp){
		if(ZENMEZOStorage.GetInstance().MakShadow)
			_SelectFilter.SetActive(true);
		_MoveType = MoveType.Step;

		_SelectionImage.sprite = sp;
		_SelectionImage.color = new Color(1f, 1f, 1f, 0.25f);

		_HilightType =  HilightType.Step;
	}

	public void SetLastMoveSource()
	{
		if(ZENMEZOStorage.GetInstance().MakShadow)
			_SelectFilter.SetActive(true);

		// MoveType None sends a click on a last-move tile to the None branch of DoClick.
		_MoveType = MoveType.None;
		_SelectionImage.sprite = _LastMoveSprite;
		_SelectionImage.color = new Color(1f, 1f, 1f, 1f);

		_HilightType =  HilightType.LastMoveSrc;
	}

	public void SetLastMoveDestination()
	{
		if(ZENMEZOStorage.GetInstance().MakShadow)
			_SelectFilter.SetActive(true);
		
		_MoveType = MoveType.None;
		_SelectionImage.sprite = _LastMoveSpriteEnd;
		_SelectionImage.color = new Color(1f, 1f, 1f, 1f);
		
		_HilightType = HilightType.LastMoveDst;
	}

	public void SetPlayerSource()
	{
		if(ZENMEZOStorage.GetInstance().MakShadow)
			_SelectFilter.SetActive(true);

		_MoveType = MoveType.Show;

		_SelectionImage.sprite = _SelectionSourceSprite;
		_SelectionImage.color = new Color(1f, 1f, 1f, 1f);

		_HilightType =  HilightType.PlayerSource;
	}

	public void SetPlayerDestination(Sprite sp){
		if(ZENMEZOStorage.GetInstance().MakShadow)
			_SelectFilter.SetActive(true);

		_MoveType = MoveType.Show;

		_SelectionImage.sprite = sp;
		_SelectionImage.color = new Color(1f, 1f, 1f, 0.25f);

		_HilightType =  HilightType.PlayerDestination;
	}

	public void SetFade()
	{
		_SelectionImage.color = new Color(1f, 1f, 1f, 0.25f);
	}

	/// <summary>
	/// Ignores multi-touch, and ignores clicks while the board is waiting for a hint.
	/// </summary>
	public void OnPointerClick(PointerEventData eventData)
	{
		if(Input.touchCount > 1) {
			return;
		}

		if(_BoardScript.GetWaitHint()) {
			return;
		}

		DoClickUI();
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		if(Input.touchCount > 1) {
			return;
		}
		
		if(_BoardScript.GetWaitHint()) {
			return;
		}
		// Both flags are cleared before DoClickUI runs. Only a Source click sets MakCanDrag again,
		// so a drag can start only on a selectable piece.
		ZENMEZOGame.GetInstance().MakCanDrag = false;
		ZENMEZOGame.GetInstance().MakDropOnTile = false;
		DoClickUI();
		if(!ZENMEZOGame.GetInstance().MakCanDrag) {
			return;
		}
		var maks = _BoardScript.GetListMak();
		for(int i = 0 ; i < maks.Count ; i++) {
			ZENMEZOMakScript ms = maks[i].GetComponent<ZENMEZOMakScript>();
			// Finds the piece standing on this tile and saves its position, so OnEndDrag can put
			// it back.
			if(ms._Data.Tile == GetPosistion()) {
				_MakOnTile = maks[i];
				_MakOnTilePos = _MakOnTile.transform.position;
				// The press time is rounded to four decimals and stored so that OnDrag can compare
				// it with later events.
				ZENMEZOGame.GetInstance().MakStartDrag = (float) Math.Round(eventData.clickTime, 4);
				// Making the piece the last sibling draws it above the other pieces while it is
				// dragged.
				_MakOnTile.GetComponent<RectTransform>().SetAsLastSibling();
				_MakOnTile.GetComponent<ZENMEZOMakScript>().PlayDrag();
			}
		}
	}

	public void OnDrag(PointerEventData eventData)
	{
		if(!ZENMEZOGame.GetInstance().MakCanDrag) {
			return;
		}

		if (_MakOnTile != null) 
		{
			if ((ZENMEZOGame.GetInstance().MakStartDrag - (float)Math.Round(eventData.clickTime, 4)) < 0.000001f || ((float) Math.Round(eventData.clickTime, 4) - ZENMEZOGame.GetInstance().MakStartDrag) < 0.000001f)
			{
				// The piece follows the pointer's screen position.
				_MakOnTile.GetComponent<RectTransform>().position = eventData.position;
			}
		}
	}

	public void OnDrop(PointerEventData eventData)
	{
		// Acts only when the first touch has just ended. Without any touch, for example with a
		// mouse, nothing happens.
		if(Input.touchCount > 0) {
			if(Input.GetTouch(0).phase != TouchPhase.Ended) {
				return;
			}
		} else {
			return;
		}
		if(_BoardScript.GetWaitHint()) {
			return;
		}

		if(!ZENMEZOGame.GetInstance().MakCanDrag) {
			return;
		}
		
		// This runs on the tile under the drop. A Destination or Step tile sets MakDropOnTile and
		// sends the move.
		DoClickUI();
	}

	/// <summary>
	/// This runs on the tile where the drag started. If no target tile set MakDropOnTile, the piece
	/// jumps back to the position saved in OnBeginDrag.
	/// </summary>
	public void OnEndDrag(PointerEventData eventData)
	{
		if(Input.touchCount > 0) {
			if(Input.GetTouch(0).phase != TouchPhase.Ended) {
				return;
			}
		} else {
			return;
		}
		if(!ZENMEZOGame.GetInstance().MakCanDrag) {
			return;
		}
		if (_MakOnTile != null) 
		{
			_MakOnTile.GetComponent<ZENMEZOMakScript>().PlayDrop();
			if (!ZENMEZOGame.GetInstance().MakDropOnTile)
				_MakOnTile.transform.position = _MakOnTilePos;
		}

	    _MakOnTile = null;
		_MakOnTilePos = transform.position;
	}

	public void OnSubmit(BaseEventData eventData)
	{
		if(_BoardScript.GetWaitHint()) {
			return;
		}
		DoClickUI();
	}

	/// <summary>
	/// Reads the number after "tile" in the object name, so "tile23" gives 23. Any other name gives
	/// -1. A suffix that is not a number makes int.Parse throw.
	/// </summary>
	public int GetPosistion()
	{
		if(!name.StartsWith("tile")) {
			return -1;
		} else {
			return int.Parse(name.Substring(4));
		}
	}

	/// <summary>
	/// Sends the click only on the player's own turn, and only when a Remote exists. The MoveType
	/// is sent as its int value.
	/// </summary>
	public void SendPlayerClick(){
		if(!ZENMEZOGame.GetInstance().IsMyTurn()) {
			return;
		}
		
		Remote r = GameNetwork.GetInstance().GetRemote<Remote>();
		if (r != null) {
			r.GetPacket().SendPlayerClick((int)_MoveType, GetPosistion());
		}
	}

	public void DoClick(int movetype, int pos){
		switch((MoveType)movetype)
		{
		case MoveType.Source:
		{
			ZENMEZOGame.GetInstance().MakCanDrag = true;
			// Plays one of a few click sounds, chosen at random from index 18 upward.
			ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(18 + ZENMEZORandom.NextInt(0, 3));
			_BoardScript.ShowSelectionDestination(pos);
			_BoardScript.SetPlayerSelect(-1);
			SendPlayerClick();
		}
			break;
		case MoveType.Destination:
		case MoveType.Step:
			// Setting MakDropOnTile here keeps a dragged piece where it was dropped instead of
			// snapping back.
			ZENMEZOGame.GetInstance().MakDropOnTile = true;
			_BoardScript.SendPlayerMove(pos);
			break;
		case MoveType.CancelSource:
			_BoardScript.ShowSelectionSource();
			break;
		case MoveType.Show:
			_BoardScript.ResetShow(pos);
			break;
		case MoveType.None:
			_BoardScript.ShowKapib();
			// If destinations are showing, they are swapped back to source selection and the flag
			// is cleared.
			if (_BoardScript.GetShowDst())
			{
				_BoardScript.ShowSelectionSource();
				_BoardScript.SetShowDst(false);
			}
			// Only in a game against the AI does a click here select the tile and show its move
			// steps.
			if (ZENMEZOGame.GetInstance().IsPlayWithAI())
			{
				_BoardScript.SetPlayerSelect(GetPosistion());
				_BoardScript.ShowMoveStep(GetPosistion());
			}
			break;
		}
	}

	/// <summary>
	/// Does nothing during a match replay or before the game starts. On the player's turn, the
	/// stored MoveType runs. Otherwise, a seated player only sees a fake selection on this tile.
	/// </summary>
	private void DoClickUI()
	{
		if(ZENMEZOMatchReplay.IsWorking()) {
			return;
		}
		if(!_BoardScript.GameStart) {
			return;
		}
		if(ZENMEZOGame.GetInstance().IsMyTurn()) {
			
			DoClick((int)_MoveType, GetPosistion());
			
		} else {
			if(!ZENMEZOGame.GetInstance().IsNoSeat()) {
				_BoardScript.ShowFakeMakSelect(GetPosistion());
			}
		}
	}
	
	public void DoClickSelector()
	{
		DoClickUI();
	}
}
