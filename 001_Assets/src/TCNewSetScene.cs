/*
 * Sizes the board scene's layout from the root RectTransform once, in Start. It picks a square
 * size from the width, from the height in TCGameLandscape, or from the width divided by 2.3 in
 * TCGameLandscape2, and makes the board and its grid cells 8 by 8 squares. In TCGame it splits the
 * leftover height into top and bottom tables and sizes the player panels to match. It then gives
 * TCBoardScript the square size and capture areas, and calls Init last with the event system.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TCNewSetScene : MonoBehaviour
{
    public GameObject _Board;
    public GameObject _Mak;
    public GameObject _TableTop;
    public GameObject _TableBottom;

    public GameObject _TutorialButton;
    public GameObject _HintButton;
    public GameObject _P1;
    public GameObject _P2;

    public GameObject _P1Die;
    public GameObject _P2Die;
    public EventSystem _EventSystem;

    // Use this for initialization
    protected void Start()
    {
        // sizeDelta equals the rendered size only when the anchors do not stretch.
        float sizeWidth = this.GetComponent<RectTransform>().sizeDelta.x;
        float sizeHeight = this.GetComponent<RectTransform>().sizeDelta.y;

        if (SceneManager.GetActiveScene().name.Equals("TCGameLandscape2"))
        {
            sizeWidth /= 2.3f;
        }

        //set _Board size
        int _SquareBoard = Mathf.FloorToInt(sizeWidth / 8);
        // Example: at 1080 by 1920 in TCGame, a square is 135, the board is 1080, and each table
        // gets (1920 - 1080) / 2 = 420.
        if (SceneManager.GetActiveScene().name.Equals("TCGameLandscape"))
        {
            _SquareBoard = Mathf.FloorToInt(sizeHeight / 8);
        }
        // This is computed for every scene but applied only in the TCGame branch.
        float _Table = (sizeHeight - (_SquareBoard * 8)) / 2;

        _Board.GetComponent<RectTransform>().sizeDelta = new Vector2(_SquareBoard * 8, _SquareBoard * 8);
        _Board.GetComponent<GridLayoutGroup>().cellSize = new Vector2(_SquareBoard, _SquareBoard);

        //table, button, player
        if (SceneManager.GetActiveScene().name.Equals("TCGame"))
        {

            _TableTop.GetComponent<RectTransform>().sizeDelta = new Vector2(0, _Table);
            _TableBottom.GetComponent<RectTransform>().sizeDelta = new Vector2(0, _Table);

            // On screens narrower than this width-to-height ratio, the tutorial and hint buttons
            // are moved.
            if (sizeWidth / sizeHeight < 0.5859375f)
            {
                _TutorialButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(-5, -110);
                _HintButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(5, 110);
            }

            _P1.GetComponent<RectTransform>().sizeDelta = new Vector2(0, _Table);
            _P2.GetComponent<RectTransform>().sizeDelta = new Vector2(0, _Table);

            // Avatar size is three quarters of the table height, floored. Example: 420 gives 315.
            _P1.GetComponent<TCPlayerLayout>().SetimgSize(Mathf.FloorToInt(_Table * 3 / 4));
            _P2.GetComponent<TCPlayerLayout>().SetimgSize(Mathf.FloorToInt(_Table * 3 / 4));

            _P1.GetComponent<TCPlayerLayout>().SetTextYPos(TCHelper.MaxRatio(10, 21, sizeWidth, sizeHeight));
            _P2.GetComponent<TCPlayerLayout>().SetTextYPos(TCHelper.MaxRatio(10, 21, sizeWidth, sizeHeight));

            _P1.GetComponent<TCPlayerLayout>().SetTimeYPos(TCHelper.MaxRatio(-28, -48, sizeWidth, sizeHeight));
            _P2.GetComponent<TCPlayerLayout>().SetTimeYPos(TCHelper.MaxRatio(-28, -48, sizeWidth, sizeHeight));

            _P1.GetComponent<TCPlayerLayout>().SettextSize(TCHelper.MaxRatio(33, 50, sizeWidth, sizeHeight));
            _P2.GetComponent<TCPlayerLayout>().SettextSize(TCHelper.MaxRatio(33, 50, sizeWidth, sizeHeight));

        }

        // The second player's panel is rotated only in two-player TCGame.
        if (SceneManager.GetActiveScene().name.Equals("TCGame") && TCGame.GetInstance().IsPlayWithPlayer())
        {
            _P2.GetComponent<TCPlayerLayout>().SetRotation();
        }

        // The board script is optional, and without it the board is only resized.
        if (_Board.GetComponent<TCBoardScript>() != null)
        {
            _Board.GetComponent<TCBoardScript>().SetPixel(_SquareBoard);

            // By default the capture area is half of the first player's capture rect; it becomes
            // 0.44 of that rect in TCGameLandscape and uses fixed values in TCGameLandscape2.
            Vector2 _DiePlace = new Vector2(_P1Die.GetComponent<RectTransform>().rect.width * 0.5f, _P1Die.GetComponent<RectTransform>().rect.height * 0.5f);
            if (SceneManager.GetActiveScene().name.Equals("TCGameLandscape"))
            {
                _DiePlace = new Vector2(_P1Die.GetComponent<RectTransform>().rect.width * 0.44f, _P1Die.GetComponent<RectTransform>().rect.height * 0.44f);
            }
            if (SceneManager.GetActiveScene().name.Equals("TCGameLandscape2"))
            {
                _DiePlace = new Vector2(1.8f, 0.6f);
            }

            // Both capture positions are world positions taken from the transforms.
            _Board.GetComponent<TCBoardScript>().SetDieArea(_P1Die.transform.position, _P2Die.transform.position, _DiePlace);
            // Init runs after the square size and capture areas have been set.
            _Board.GetComponent<TCBoardScript>().Init(_EventSystem);

        }

    }

}
