/*
 * Handles input on one tile of the play board and the highlight drawn over it. TCBoardScript calls
 * Setup once, then one of the Set… methods. Each picks a sprite and tint for the _SelectFilter
 * overlay, records a HilightType and sets a private MoveType that decides what a click means. The
 * overlay is only made visible while the "MakShadow" preference is nonzero (default 1). Clicks,
 * submits, drops and drag starts all go through DoClick, which routes by MoveType to the board
 * script. Dragging is skipped in the landscape scenes and is coordinated through flags on the
 * TCGame singleton: MakCanDrag, MakDropOnTile, MakStartDrag and HintUsed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

using System;

public class TCTileScript : MonoBehaviour, IPointerClickHandler, ISubmitHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IDropHandler
{
    /// <summary>
    /// Records which highlight is showing; input handling reads _MoveType, not this.
    /// </summary>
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

    /// <summary>
    /// Decides what DoClick does on this tile. It only changes through the Set and Reset methods.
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

    TCBoardScript _BoardScript;

    [SerializeField]
    public GameObject _SelectFilter;

    [SerializeField]
    public HilightType _HilightType;

    GameObject _MakOnTile;
    Vector3 _MakOnTilePos;

    Image _SelectionImage;

    MoveType _MoveType;

    Sprite _AllSourceSprite;
    Sprite _SelectionSourceSprite;
    Sprite _LastMoveSprite;
    Sprite _LastMoveSpriteEnd;

    protected void Awake()
    {
        _AllSourceSprite = Resources.Load<Sprite>("TC/_ui/_table/tile3");
        _SelectionSourceSprite = Resources.Load<Sprite>("TC/_ui/_table/tile4");
        _LastMoveSprite = Resources.Load<Sprite>("TC/_ui/_table/tile7");
        _LastMoveSpriteEnd = Resources.Load<Sprite>("TC/_ui/_table/tile5");
    }

    /// <summary>
    /// Must be called before any Set method or input, because they use _SelectionImage and
    /// _BoardScript.
    /// </summary>
    public void Setup(TCBoardScript bs)
    {
        this._BoardScript = bs;
        _SelectionImage = _SelectFilter.GetComponent<Image>();
    }

    /// <summary>
    /// With move_none false, the overlay is hidden but MoveType and HilightType are kept, so the
    /// tile still reacts as before.
    /// </summary>
    public void ResetAttribure(bool move_none = true)
    {
        _SelectFilter.SetActive(false);
        if (move_none)
        {
            this._MoveType = MoveType.None;
            this._HilightType = HilightType.None;
        }
    }

    /// <summary>
    /// Hides the overlay but leaves the tile clickable as a source; HilightType is not touched.
    /// </summary>
    public void ResetMoveCancel()
    {
        _SelectFilter.SetActive(false);
        this._MoveType = MoveType.Source;
    }

    public void SetAllSource()
    {
        if(PlayerPrefs.GetInt("MakShadow", 1) != 0)
        {
            _SelectFilter.SetActive(true);
        }
        this._MoveType = MoveType.Source;
        _SelectionImage.sprite = _AllSourceSprite;
        _SelectionImage.color = new Color(1, 1, 1, 1);
        this._HilightType = HilightType.Source;
    }

    public void SetSelectionSource(bool cancel = false)
    {
        if (PlayerPrefs.GetInt("MakShadow", 1) != 0)
        {
            _SelectFilter.SetActive(true);
        }

        this._MoveType = MoveType.Source;

        // CancelSource is only possible outside the "TCGame" scene. There, the cancel argument is
        // ignored and a click selects the source again.
        if (!SceneManager.GetActiveScene().name.Equals("TCGame"))
        {
            this._MoveType = (cancel) ? MoveType.CancelSource : MoveType.Source;
        }

        _SelectionImage.sprite = _SelectionSourceSprite;
        _SelectionImage.color = new Color(1, 1, 1, 1);
        this._HilightType = HilightType.Source;
    }

    public void SetSelectionDestination(Sprite sp)
    {
        if (PlayerPrefs.GetInt("MakShadow", 1) != 0)
        {
            _SelectFilter.SetActive(true);
        }
        this._MoveType = MoveType.Destination;
        _SelectionImage.sprite = sp;
        // Destination, step and player-destination highlights use alpha 0.25, the same tint
        // SetFade applies.
        _SelectionImage.color = new Color(1, 1, 1, 0.25f);
        this._HilightType = HilightType.Destination;
    }

    public void SetSelectionStep(Sprite sp)
    {
        if (PlayerPrefs.GetInt("MakShadow", 1) != 0)
        {
            _SelectFilter.SetActive(true);
        }
        this._MoveType = MoveType.Step;
        _SelectionImage.sprite = sp;
        _SelectionImage.color = new Color(1, 1, 1, 0.25f);
        this._HilightType = HilightType.Step;
    }

    public void SetLastMoveSource()
    {
        if (PlayerPrefs.GetInt("MakShadow", 1) != 0)
        {
            _SelectFilter.SetActive(true);
        }
        // Last-move markers are visible but use MoveType None, so clicking them behaves like
        // clicking an empty tile.
        this._MoveType = MoveType.None;
        _SelectionImage.sprite = _LastMoveSprite;
        _SelectionImage.color = new Color(1, 1, 1, 1);
        this._HilightType = HilightType.LastMoveSrc;
    }

    public void SetLastMoveDestination()
    {
        if (PlayerPrefs.GetInt("MakShadow", 1) != 0)
        {
            _SelectFilter.SetActive(true);
        }
        this._MoveType = MoveType.None;
        _SelectionImage.sprite = _LastMoveSpriteEnd;
        _SelectionImage.color = new Color(1, 1, 1, 1);
        this._HilightType = HilightType.LastMoveDst;
    }

    public void SetPlayerSource()
    {
        if (PlayerPrefs.GetInt("MakShadow", 1) != 0)
        {
            _SelectFilter.SetActive(true);
        }
        // Show makes a click call ResetShow instead of selecting or moving.
        this._MoveType = MoveType.Show;
        _SelectionImage.sprite = _SelectionSourceSprite;
        _SelectionImage.color = new Color(1, 1, 1, 1);
        this._HilightType = HilightType.PlayerSource;
    }

    public void SetPlayerDestination(Sprite sp)
    {
        if (PlayerPrefs.GetInt("MakShadow", 1) != 0)
        {
            _SelectFilter.SetActive(true);
        }
        this._MoveType = MoveType.Show;
        _SelectionImage.sprite = sp;
        _SelectionImage.color = new Color(1, 1, 1, 0.25f);
        this._HilightType = HilightType.PlayerDestination;
    }

    public void SetFade()
    {
        _SelectionImage.color = new Color(1, 1, 1, 0.25f);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // More than one finger on the screen is treated as a gesture, not a tile click.
        if (Input.touchCount > 1)
        {
            return;
        }
        // Input is ignored while the board is waiting on a hint.
        if (_BoardScript.GetWaitHint())
        {
            return;
        }
        DoClick();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (Input.touchCount > 1)
        {
            return;
        }
        if(SceneManager.GetActiveScene().name.Equals("TCGameLandscape") || SceneManager.GetActiveScene().name.Equals("TCGameLandscape2"))
        {
            return;
        }
        if (_BoardScript.GetWaitHint())
        {
            return;
        }
        // Both flags are cleared before DoClick. Only a Source tile sets MakCanDrag back to true,
        // so a drag can start only on a selectable piece.
        TCGame.GetInstance().MakCanDrag = false;
        TCGame.GetInstance().MakDropOnTile = false;
        DoClick();
        if (!TCGame.GetInstance().MakCanDrag)
        {
            return;
        }
        // Finds the piece whose _Data.Tile equals this tile's index and remembers its start
        // position and rounded click time. It moves the piece to the last sibling so it draws over
        // the others. The loop does not stop early, so if several pieces match, the last one is
        // kept.
        var list = _BoardScript.GetListMak();
        for (int i = 0; i < list.Count; i++)
        {
            var mak = list[i].GetComponent<TCMakScript>();
            if (mak._Data.Tile == this.GetPosition())
            {
                _MakOnTile = list[i];
                _MakOnTilePos = _MakOnTile.transform.position;
                TCGame.GetInstance().MakStartDrag = (float)Math.Round(eventData.clickTime, 4);
                _MakOnTile.GetComponent<RectTransform>().SetAsLastSibling();
                _MakOnTile.GetComponent<TCMakScript>().PlayDrag();
            }
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (SceneManager.GetActiveScene().name.Equals("TCGameLandscape") || SceneManager.GetActiveScene().name.Equals("TCGameLandscape2"))
        {
            return;
        }
        // If a hint was used during the drag, the piece snaps back, dragging stops and HintUsed is
        // cleared.
        if (TCGame.GetInstance().HintUsed)
        {
            if (_MakOnTile != null)
            {
                _MakOnTile.GetComponent<TCMakScript>().PlayDrop();
                _MakOnTile.transform.position = _MakOnTilePos;
                _MakOnTile = null;
            }
            TCGame.GetInstance().MakCanDrag = false;
            TCGame.GetInstance().HintUsed = false;
        }
        if (!TCGame.GetInstance().MakCanDrag)
        {
            return;
        }
        if (_MakOnTile != null)
        {
            if (TCGame.GetInstance().MakStartDrag - (float)Math.Round(eventData.clickTime, 4) < 0.000001f || (float)Math.Round(eventData.clickTime, 4) - TCGame.GetInstance().MakStartDrag < 0.000001f)
            {
                // The dragged piece follows the pointer's screen position.
                _MakOnTile.GetComponent<RectTransform>().position = eventData.position;
            }
        }
    }

    /// <summary>
    /// Acts only when the first touch has ended; with no touches at all, as with a mouse, it
    /// returns. DoClick on this target tile performs the move when it is a Destination or Step and
    /// sets MakDropOnTile.
    /// </summary>
    public void OnDrop(PointerEventData eventData)
    {
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase != TouchPhase.Ended)
            {
                return;
            }
        }
        else
        {
            return;
        }
        if (SceneManager.GetActiveScene().name.Equals("TCGameLandscape") || SceneManager.GetActiveScene().name.Equals("TCGameLandscape2"))
        {
            return;
        }
        if (!TCGame.GetInstance().MakCanDrag)
        {
            return;
        }
        DoClick();
    }

    /// <summary>
    /// Unity's input module sends Drop before EndDrag, so MakDropOnTile already shows whether a
    /// target accepted the piece. If no target did, the piece returns to its start position.
    /// </summary>
    public void OnEndDrag(PointerEventData eventData)
    {
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase != TouchPhase.Ended)
            {
                return;
            }
        }
        else
        {
            return;
        }
        if (SceneManager.GetActiveScene().name.Equals("TCGameLandscape") || SceneManager.GetActiveScene().name.Equals("TCGameLandscape2"))
        {
            return;
        }
        if (!TCGame.GetInstance().MakCanDrag)
        {
            return;
        }
        if (_MakOnTile != null)
        {
            _MakOnTile.GetComponent<TCMakScript>().PlayDrop();
            if (!TCGame.GetInstance().MakDropOnTile)
            {
                _MakOnTile.transform.position = _MakOnTilePos;
            }
        }
        _MakOnTile = null;
        _MakOnTilePos = this.transform.position;
    }

    /// <summary>
    /// Used by keyboard or gamepad navigation. MoveType is read after DoClick, which may have
    /// changed it through the board calls, so the board's last selection is set only if this tile
    /// is still a Source.
    /// </summary>
    public void OnSubmit(BaseEventData eventData)
    {
        if (_BoardScript.GetWaitHint())
        {
            return;
        }
        DoClick();

        switch (_MoveType)
        {
            case MoveType.Source:
                _BoardScript.SetLestSelect(this.gameObject);
                break;
            default:
                _BoardScript.SetLestSelect(null);
                break;
        }
    }

    /// <summary>
    /// Public entry to DoClick for other scripts.
    /// </summary>
    public void _DoClick() // for drag hack only
    {
        DoClick();
    }

    /// <summary>
    /// Reads the index from the GameObject name, for example "tile23" → 23. A name without the
    /// "tile" prefix gives -1, and a non-numeric suffix makes int.Parse throw.
    /// </summary>
    public int GetPosition()
    {
        if (!name.StartsWith("tile"))
            return -1;
        return int.Parse(name.Substring(4));
    }

    private void DoClick()
    {

        switch (_MoveType)
        {
            case MoveType.Source://mak clicked - create highlights
                TCGame.GetInstance().MakCanDrag = true;
                // Picks the select sound by adding a random offset from TCRandom.NextInt(0, 3) to
                // SELECT_1.
                TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.SELECT_1 + TCRandom.NextInt(0, 3));
                _BoardScript.ShowSelectionDestination(this.GetPosition(), null);
                _BoardScript.SetPlayerSelect(-1);
                break;
            case MoveType.Destination:
                //mak drop - move mak here
                TCGame.GetInstance().MakDropOnTile = true;
                _BoardScript.Move(this.GetPosition());
                break;
            case MoveType.CancelSource://choose another mak
                _BoardScript.ShowSelectionSource();
                EventSystem.current.SetSelectedGameObject(null);
                EventSystem.current.SetSelectedGameObject(gameObject);
                break;
            case MoveType.Step://drop mak in step highlight
                TCGame.GetInstance().MakDropOnTile = true;
                _BoardScript.MoveStep(this.GetPosition());
                break;
            case MoveType.Show://clicked other mak
                _BoardScript.ResetShow(this.GetPosition());
                break;
            // A click on a tile with no action shows the board state again. If destinations were
            // showing, it restores the source highlights. In games against the AI, it also marks
            // the tile as the player's pick and shows step moves from it.
            case MoveType.None://clicked no mak - clean hilights
                _BoardScript.ShowKapib();
                if (_BoardScript.GetShowDst()) {
                    _BoardScript.ShowSelectionSource();
                    _BoardScript.SetShowDst(false);
                }
                if (TCGame.GetInstance().IsPlayWithAI())
                {
                    _BoardScript.SetPlayerSelect(this.GetPosition());
                    _BoardScript.ShowMoveStep(this.GetPosition());
                }
                break;
        }
    }

}
