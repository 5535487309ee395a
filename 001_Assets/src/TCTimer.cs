/*
 * Drives one player's clock label and turn highlight. Start flips _IsBlack when the player is not
 * playing black, so the component follows the seat rather than a fixed colour. Each frame, when
 * the board's GetColor matches this side (1 for black, 2 otherwise), the highlight is shown.
 * Unless time is paused, elapsed time is also added to P1Time or P2Time, chosen by _P1. In tactic
 * mode the label shows the stored points for P1 and the level's win or draw condition for P2.
 * Otherwise it shows the formatted time.
 */
using UnityEngine;
using UnityEngine.UI;

public class TCTimer : MonoBehaviour
{
    [SerializeField]
    public bool _IsBlack = true;
    [SerializeField]
    public bool _P1 = true;

    [SerializeField]
    public Text _Time;

    [SerializeField]
    public GameObject _Hilight;

    private int currentLevel;

    protected void Start()
    {
        if (!TCGame.GetInstance().IsPlayerPlayBlack())
        {
            _IsBlack = !_IsBlack;
        }
        // The level is read once, so the condition text follows the level stored when the scene
        // starts.
        currentLevel = PlayerPrefs.GetInt("TacticCurrentLevel");
    }

    protected void Update()
    {
        if (_IsBlack && TCGame.GetInstance().current_board.GetColor() == 1 ||
            !_IsBlack && TCGame.GetInstance().current_board.GetColor() == 2)
        {
            if (!_Hilight.activeInHierarchy)
            {
                _Hilight.SetActive(true);
            }
            if (!TCGame.GetInstance().IsTimePaused)
            {
                if (_P1)
                {
                    TCGame.GetInstance().P1Time += Time.deltaTime;
                }
                else
                {
                    TCGame.GetInstance().P2Time += Time.deltaTime;
                }
            }
        }
        else
        {
            if (_Hilight.activeInHierarchy)
            {
                _Hilight.SetActive(false);
            }
        }

        if (PlayerPrefs.GetInt("TacticMode") == 1)
        {
            if (_P1)
            {
                _Time.text = PlayerPrefs.GetInt("Point").ToString();
            }
            else
            {
                if (TCTacticDB.GetCondition(currentLevel) == "Win")
                {
                    _Time.text = TCLangDB.Text("tactic_win");
                }
                else
                {
                    _Time.text = TCLangDB.Text("tactic_draw");
                }
            }
        }
        else
        {
            if (_P1)
            {
                _Time.text = TCHelper.TimeText(TCGame.GetInstance().P1Time);
            }
            else
            {
                _Time.text = TCHelper.TimeText(TCGame.GetInstance().P2Time);
            }
        }

    }
}
