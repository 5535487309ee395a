/*
 * A level button on the tactic map. Start adds a star display and hides the friend avatar. MapCall
 * shows that avatar and loads its picture only when TCScore reports a friend in the level.
 * OnSelected either starts play or hands the level to the board, and may swap to another board.
 * OnSelect, run when UI focus lands here, tells the board and on TV scrolls the map at row edges.
 * The code depends on a fixed hierarchy: parent.parent is the board that holds TCMapSetup and
 * TCSwapBoards, and that board's name picks the difficulty range.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TCSelectLevel : MonoBehaviour, ISelectHandler
{
    /// <summary>
    /// Level number used for the stars, the TCScore lookups, the prefs comparisons, the tracker
    /// label and the row arithmetic in OnSelect.
    /// </summary>
    [SerializeField]
    public int _LevelID;

    [SerializeField]
    public Button friendAvatar;

    private int _DBCount;

    private int _difficulty;

    protected void Start()
    {
        GameObject _star = Instantiate(Resources.Load("TC/Prefabs/Star")) as GameObject;
        // Passing false for worldPositionStays makes the star take local layout under this button;
        // it is then centered on it.
        _star.transform.SetParent(transform, false);
        _star.transform.localPosition = Vector3.zero;
        TCTacticStar tacticStar = _star.GetComponent<TCTacticStar>();
        tacticStar.Init(_LevelID);

        // The avatar stays hidden until MapCall finds a friend in this level.
        friendAvatar.gameObject.SetActive(false);
    }

    protected void Update()
    {
        // On TV, cancel while a tactic level is being chosen moves focus back to "MapScrollRect".
        // TCSwapBoardsESC ignores cancel while SelectingTacticLevel is true, so only this runs.
        if (Global.GetInstance().IsPressedCancelButton() && TCGame.GetInstance().SelectingTacticLevel && TCGame.IsTv())
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(GameObject.Find("MapScrollRect"));
        }
    }

    IEnumerator LoadImage()
    {
        string image_url = TCScore.GetInstance().GetUrl(_LevelID, transform.parent.parent.name);
        string name = TCScore.GetInstance().GetName(_LevelID, transform.parent.parent.name);
        // The texture cache is keyed by the name TCScore gives for this level and board. On a
        // miss, the image is downloaded, cached, then shown; on a hit, the cached texture is used
        // with no wait.
        if (!TCCacheImage.Find(name))
        {
            WWW www = new WWW(image_url);
            // Suspends the coroutine until the download completes.
            yield return www;
            TCCacheImage.Set(TCScore.GetInstance().GetName(_LevelID, transform.parent.parent.name), www.texture);
            Sprite sprite = new Sprite();
            // The sprite covers the whole texture with its pivot at the center.
            sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
            friendAvatar.transform.Find("Avatar").GetComponent<Image>().sprite = sprite;
        }
        else
        {
            Texture2D texture = TCCacheImage.Get(name);
            Sprite sprite = new Sprite();
            sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            friendAvatar.transform.Find("Avatar").GetComponent<Image>().sprite = sprite;
        }
    }

    public void MapCall()
    {
        if (TCScore.GetInstance().HaveFriendInLevel(_LevelID, transform.parent.parent.name))
        {
            friendAvatar.gameObject.SetActive(true);
            // The coroutine is started by its string name.
            StartCoroutine("LoadImage");
        }
    }

    public void FriendButton()
    {
        GameObject canvas_main = GameObject.Find("CanvasMain");
        // With no "CanvasMain" in the scene, neither the popup nor the map setup is touched.
        if (canvas_main == null)
        {
            return;
        }

        TCSceneMenu menu = canvas_main.GetComponent<TCSceneMenu>();
        menu.ShowFriendInLevelPopup();

        GameObject parent = gameObject.transform.parent.parent.gameObject;
        TCMapSetup map_setup = parent.GetComponent<TCMapSetup>();
        map_setup.FriendButton(_LevelID);
    }

    public void OnSelected()
    {
        // Example: pref "TacticCurrentLevel" is 7, _LevelID is 7 and the status of level 7 is
        // nonzero, so TacticPlay runs at once. Any other case goes to the board logic.
        if ((TCGame.GetInstance().GetLevelStatus(PlayerPrefs.GetInt("TacticCurrentLevel")) != 0) && _LevelID == PlayerPrefs.GetInt("TacticCurrentLevel"))
        {
            // Six levels up must be the object that holds TCSceneMenu, so changing the hierarchy
            // depth breaks this.
            GameObject canvas_main = gameObject.transform.parent.parent.parent.parent.parent.parent.gameObject;
            TCSceneMenu menu = canvas_main.GetComponent<TCSceneMenu>();
            menu.TacticPlay();
        }
        else
        {
            GameObject parent = gameObject.transform.parent.parent.gameObject;
            TCMapSetup map_setup = parent.GetComponent<TCMapSetup>();
            map_setup.OnSelect(_LevelID);

            // A level with status 0 stores its id as "TacticUnlockLevel" and ends level selection.
            // It then forces the board swap by setting _Swap true around Swap() and leaves _Swap
            // false afterward.
            if (TCGame.GetInstance().GetLevelStatus(_LevelID) == 0)
            {
                PlayerPrefs.SetInt("TacticUnlockLevel", _LevelID);
                TCGame.GetInstance().SelectingTacticLevel = false;
                TCSwapBoards sb = parent.GetComponent<TCSwapBoards>();
                sb._Swap = true;
                sb.Swap();
                sb._Swap = false;
            }
            else
            {
                // Other levels only play the click sound.
                TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.CLICK);
            }
        }

        Pritaza.Tracker tracker = GATrackerController.GetTracker();
        if (tracker != null)
        {
            // The tracker event is sent on every branch, if a tracker exists.
            tracker.SendEvent("ClickButton", "SelectedMap", _LevelID.ToString(), 1L);
        }
    }

    public void OnSelect(BaseEventData eventData)
    {
        // Three levels up is the scroll rect that holds TCScrollRectSnapMap.
        GameObject mapSR = gameObject.transform.parent.parent.parent.gameObject;
        GameObject parent = gameObject.transform.parent.parent.gameObject;
        TCMapSetup map_setup = parent.GetComponent<TCMapSetup>();
        map_setup.OnSelect(_LevelID);

        if (TCGame.IsTv())
        {
            // Marks level selection as active. Update above and TCSwapBoardsESC both read this
            // flag.
            TCGame.GetInstance().SelectingTacticLevel = true;
            //Level base on board
            if (parent.name == "Beginner")
            {
                // _difficulty is the first level id of each board: 1, 1001 or 2001. If the board's
                // name matches none of them, both fields keep their earlier values.
                _DBCount = TCTacticDB.BeginnerCount;
                _difficulty = 1;
            }
            if (parent.name == "Advanced")
            {
                _DBCount = TCTacticDB.AdvancedCount;
                _difficulty = 1001;
            }
            if (parent.name == "Expert")
            {
                _DBCount = TCTacticDB.ExpertCount;
                _difficulty = 2001;
            }
            //If the level is the first level in the row
            if (_LevelID % 5 == 1 && (_LevelID + 1) < _DBCount + _difficulty - 1)
            {
                int level_id = (_LevelID - _difficulty) / 5;
                if (TCGame.GetInstance().MapSnapPoint[level_id].Idx != TCScrollRectSnapMap._index)
                {
                    mapSR.GetComponent<TCScrollRectSnapMap>().ClickRight();
                }
            }

            //If the level is the last level in the row
            if ((_LevelID % 5 == 0) && ((_LevelID - _difficulty) > 0))
            {
                int level_id = (_LevelID - _difficulty) / 5;
                if (TCGame.GetInstance().MapSnapPoint[level_id].Idx != TCScrollRectSnapMap._index)
                {
                    mapSR.GetComponent<TCScrollRectSnapMap>().ClickLeft();
                }
            }
        }
    }
}
