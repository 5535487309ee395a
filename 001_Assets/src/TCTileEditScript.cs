/*
 * Lets a tile on the board editor cycle the piece placed on it when it is tapped. Awake builds two
 * child images sized to the tile: a hidden highlight and a piece image that starts transparent. It
 * also looks up the existing "Number" child. A click runs ChangeMak, unless the edit scene is
 * paused. ChangeMak asks TCBoardEditScript whether the selected colour may be added, advances the
 * style counter and draws the result through setMak. The board script then refreshes pieces and
 * highlights. CurrentMak and FlagStyleMak together describe the tile: "empty" with 0, or
 * "white"/"black" with 1 for a plain piece and 2 for a king.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TCTileEditScript : MonoBehaviour, IPointerClickHandler
{
    private string _CurrentMak = "empty";
    private GameObject _MakOnTile;
    private GameObject _Light;
    private GameObject _Number;
	private int _FlagStyleMak = 0;

    public int FlagStyleMak
    {
        get
        {
            return _FlagStyleMak;
        }

        set
        {
            _FlagStyleMak = value;
        }
    }

    public string CurrentMak
    {
        get
        {
            return _CurrentMak;
        }

        set
        {
            _CurrentMak = value;
        }
    }

    protected void Awake()
    {
		// The light is created first, so it is the earlier sibling under the piece image. The
		// piece also gets its own sorting canvas in CreateMak.
		CreateLight ();
		CreateMak ();
        // Expects a child named "Number" in the prefab. Find returns null without one, and this
        // line then throws.
        _Number = transform.Find("Number").gameObject;
    }

    void ChangeImgOnMak(Sprite sprite)
    {
        // A null sprite, such as a theme lacking that piece, leaves the current image unchanged.
        if (sprite == null) return;
        _MakOnTile.GetComponent<Image>().sprite = sprite;
    }

    void ChangeMak()
    {

		TCDataEditBoard editBD = TCDataEditBoard.GetInstance();

		// A rejected add returns before any change, animation or sound.
		if (!TCBoardEditScript.CheckAddMak (editBD.SwitchMak, CurrentMak)) return;

		string curMak = CurrentMak;

		// The counter cycles 0 → 1 → 2 → 0. With white selected, an empty tile becomes 'w' on the
		// first tap, 'W' on the second, and empty again on the third.
		if (FlagStyleMak == 2)
			FlagStyleMak = 0;
		else
			FlagStyleMak++;

		// A tile holding the other colour jumps straight to a plain piece. For example, a black
		// king (2) tapped with white selected would wrap to 0 but is forced to 1, giving 'w'.
		if (!curMak.Equals (editBD.SwitchMak) && !curMak.Equals ("empty"))
			FlagStyleMak = 1;

		if (FlagStyleMak == 0)
			setMak ('E');
		else if (FlagStyleMak == 1 && editBD.SwitchMak.Equals ("white"))
			setMak ('w');
		else if (FlagStyleMak == 2 && editBD.SwitchMak.Equals ("white"))
			setMak ('W');
		else if (FlagStyleMak == 1 && editBD.SwitchMak.Equals ("black"))
			setMak ('b');
		else if (FlagStyleMak == 2 && editBD.SwitchMak.Equals ("black"))
			setMak ('B');
        PlayAnimation("mDown");
        TCBoardEditScript.PlaySoundOnClick(TCSoundManager.SoundType.CLICK_BACK);
    }
    
    /// <summary>
    /// Maps a piece code to a sprite from the current theme and rewrites both FlagStyleMak and
    /// CurrentMak to match. Any unknown code clears the tile exactly like 'E'. The theme is looked
    /// up on every call, so a theme change applies from the next set.
    /// </summary>
    public void setMak(char m)
    {
        TCMakTheme _TCMak = MakDB.GetMak(TCGame.GetInstance().MakThemeIdx).Theme.GetComponent<TCMakTheme>();
        Sprite transparentMak = GameObject.Find("CanvasEditMode").GetComponent<TCEditModeScenes>()._TransparentMak;
        switch (m)
        {
            case 'b':
                ChangeImgOnMak(_TCMak.black);
                FlagStyleMak = 1;
				CurrentMak = "black";
				break;
            case 'B':
                ChangeImgOnMak(_TCMak.black_king);
                FlagStyleMak = 2;
                CurrentMak = "black";
                break;
            case 'w':
                ChangeImgOnMak(_TCMak.white);
                FlagStyleMak = 1;
                CurrentMak = "white";
                break;
            case 'W':
                ChangeImgOnMak(_TCMak.white_king);
                FlagStyleMak = 2;
                CurrentMak = "white";
                break;
            case 'E':
                ChangeImgOnMak(transparentMak);
                FlagStyleMak = 0;
                CurrentMak = "empty";
                break;
            default:
                ChangeImgOnMak(transparentMak);
                FlagStyleMak = 0;
                CurrentMak = "empty";
                break;
        }
    }
    

    public void HightLightMak()
    {
        _Light.SetActive(true);
    }

    public void UnHightLightMak()
    {
        _Light.SetActive(false);
    }

    public void SetVisibleNumber(bool visible)
    {
        _Number.SetActive(visible);
    }

    /// <summary>
    /// ChangeMak runs first so that AutoChangeMak and AutoHightLightMaks see the tile's new state.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (GameObject.Find("CanvasEditMode").GetComponent<TCEditModeScenes>().IsGamePause)
            return;
        ChangeMak();
		TCBoardEditScript.AutoChangeMak ();
		TCBoardEditScript.AutoHightLightMaks ();
    }
	public void CreateMak()
    {
        TCEditModeScenes editscene = GameObject.Find("CanvasEditMode").GetComponent<TCEditModeScenes>();
		
		float wsize = this.GetComponent<RectTransform>().sizeDelta.x;
		float hsize = this.GetComponent<RectTransform>().sizeDelta.y;


        _MakOnTile = new GameObject("MakOnTile");
		_MakOnTile.transform.parent = this.gameObject.transform;
		_MakOnTile.AddComponent<RectTransform>();
		_MakOnTile.AddComponent<Image>();
		_MakOnTile.GetComponent<RectTransform>().anchorMin = new Vector2(0, 0);
		_MakOnTile.GetComponent<RectTransform>().anchorMax = new Vector2(1, 1);
		_MakOnTile.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
		_MakOnTile.transform.localPosition = new Vector2(0,0);
        _MakOnTile.transform.localScale = transform.localScale;
		_MakOnTile.GetComponent<RectTransform>().sizeDelta = new Vector2(wsize, hsize);
		_MakOnTile.GetComponent<Image>().sprite = editscene._TransparentMak;
		// The Animator uses the scene's shared controller. PlayAnimation sets triggers on it, for
		// example "mDown" after each change.
		_MakOnTile.AddComponent<Animator>();
		_MakOnTile.GetComponent<Animator>().runtimeAnimatorController = GameObject.Find("CanvasEditMode").GetComponent<TCEditModeScenes>()._MakRuntimeAnimCon;
		// The own Canvas with overrideSorting at order 1 draws the piece above siblings that keep
		// the default order, such as the light.
		_MakOnTile.AddComponent<Canvas>();
		_MakOnTile.GetComponent<Canvas>().overrideSorting = true;
		_MakOnTile.GetComponent<Canvas>().sortingOrder = 1;
        _MakOnTile.SetActive(true);
    }

	public void CreateLight()
    {
        TCEditModeScenes editscene = GameObject.Find("CanvasEditMode").GetComponent<TCEditModeScenes>();
		
		float wsize = this.GetComponent<RectTransform>().sizeDelta.x;
		float hsize = this.GetComponent<RectTransform>().sizeDelta.y;


        _Light = new GameObject("LightOnMak");
        _Light.transform.parent = this.gameObject.transform;
        _Light.AddComponent<RectTransform>();
        _Light.AddComponent<Image>();
        _Light.GetComponent<RectTransform>().anchorMin = new Vector2(0, 0);
        _Light.GetComponent<RectTransform>().anchorMax = new Vector2(1, 1);
        _Light.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
        _Light.transform.localPosition = new Vector2(0, 0);
        _Light.transform.localScale = transform.localScale;
        _Light.GetComponent<RectTransform>().sizeDelta = new Vector2(wsize, hsize);
        _Light.GetComponent<Image>().sprite = editscene._LightImg;
        // Starts hidden; HightLightMak and UnHightLightMak switch it on and off.
        _Light.SetActive(false);
    }

    /// <summary>
    /// Relies on CreateMak having run in Awake, since _MakOnTile is only created there.
    /// </summary>
    public void PlayAnimation(string trigger)
    {
        _MakOnTile.GetComponent<Animator>().SetTrigger(trigger);
    }
}
