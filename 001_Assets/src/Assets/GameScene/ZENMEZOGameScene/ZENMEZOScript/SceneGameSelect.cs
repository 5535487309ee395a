/*
 * Acts as the menu that chooses between two games. It can jump straight into one game based on a
 * saved PlayerPrefs choice. Before loading that game's init scene, it switches the screen
 * orientation and which background AudioSource is enabled. Escape toggles an exit dialog together
 * with a blocking overlay. Start looks up the two audio objects by name only after any automatic
 * jump, so the button methods treat both as optional.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneGameSelect : MonoBehaviour
{
    [SerializeField]
    private GameObject _Block;
    [SerializeField]
    private Canvas _CanvasExit;


    /// <summary>
    /// Assigned by name lookup in Start and stays null if no such object exists, which is why both
    /// button methods check it before toggling the AudioSource.
    /// </summary>
    private GameObject _ZENMEZOAudio;
    private GameObject _TCAudio;

	protected void Awake ()
    {
		Pritaza.LogManager.DoEnabled ();
	}


    protected void Start()
    {
        if (PlayerPrefs.HasKey("new_version"))
        {
            GameObject.Find("Version").transform.Find("New").gameObject.SetActive(true);
        }

        // A value of 1 jumps into the landscape game and 2 into the portrait one, both before the
        // audio fields below are assigned, so on that path the null checks skip the audio switch.
        // Any other value, including the default 0, only ensures portrait.
        int gameSelected = PlayerPrefs.GetInt("GameSelected", 0);
        if(gameSelected == 1)
        {
            ZENMEZOButton();
        }
        else if(gameSelected == 2)
        {
            TCButton();
        }
        else if(Screen.orientation != ScreenOrientation.Portrait)
        {
            Screen.orientation = ScreenOrientation.Portrait;
        }	

        _ZENMEZOAudio = GameObject.Find("SoundManager");
        _TCAudio  = GameObject.Find("main_bgm");
    }
	
	protected void Update ()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape toggles the dialog. Hiding it also zeroes the overlay alpha and stops raycast
            // blocking, while showing it only re-enables raycast blocking and leaves alpha as it
            // was.
            if (_CanvasExit.isActiveAndEnabled)
            {
                _CanvasExit.gameObject.SetActive(false);
                _Block.SetActive(false);
                _Block.GetComponent<CanvasGroup>().blocksRaycasts = false;
                _Block.GetComponent<CanvasGroup>().alpha = 0f;
            }
            else
            {
                _CanvasExit.gameObject.SetActive(true);
                _Block.SetActive(true);
                _Block.GetComponent<CanvasGroup>().blocksRaycasts = true;
            }
        }
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    public void CloseCanvasExit()
    {
        TCHelper.HidePopup(_CanvasExit, _Block);
    }


    public void  ZENMEZOButton()
    {
        if (Screen.orientation != ScreenOrientation.LandscapeLeft)
        {
            Screen.orientation = ScreenOrientation.LandscapeLeft;
        }
        
        if (_ZENMEZOAudio != null)
        {
            _ZENMEZOAudio.GetComponent<AudioSource>().enabled = true;
        }
        if(_TCAudio != null)
        {
            _TCAudio.GetComponent<AudioSource>().enabled = false;
        }
        SceneManager.LoadScene("ZENMEZOInit");
    }

    public void TCButton()
    {
        if(Screen.orientation != ScreenOrientation.Portrait)
        {
            Screen.orientation = ScreenOrientation.Portrait;
        }

        if(_ZENMEZOAudio != null)
        {
            _ZENMEZOAudio.GetComponent<AudioSource>().enabled = false;
        }
        if(_TCAudio != null)
        {
            _TCAudio.GetComponent<AudioSource>().enabled = true;
        }
        // The TC path removes the object named PRITAZA_GameSocial before loading TCInit, which the
        // ZENMEZO path leaves in place.
        Destroy(GameObject.Find("PRITAZA_GameSocial"));
        SceneManager.LoadScene("TCInit");
    }

	public void MoreGameButton()
	{
		ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip(ZENMEZOSoundManager.SoundType.CLICK);
		
		Application.OpenURL("market://search?q=pub:SamplePublisher");
	}

}
