/*
 * Shows a timed in-game dialog with optional OK and Cancel buttons. A caller should set the
 * callbacks, type and mode through SetProperty before calling ShowDialog, because ShowDialog reads
 * _Type to decide which buttons to show and where to move the selector. Update counts _Time down
 * each frame and, for OK_CANCEL dialogs, runs the cancel path when it reaches zero. Every exit
 * goes through Close, which plays a sound, returns selection to the board in CanvasMain and
 * destroys the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class MHOUIGameDialog : MonoBehaviour
{
    public enum Type
    {
        NO_BUTTON,
        OK_CANCEL,
    }

    public enum Mode
    {
        DRAW,
        UNDO
    }

    [SerializeField]
    private Text _TextName;
    [SerializeField]
    private Text _TextDetail;
	[SerializeField]
	private Text _TimeText;
    [SerializeField]
    private RectTransform _OKButton;
    [SerializeField]
    private RectTransform _CancelButton;

    private System.Action _OkAction;
    private System.Action _CancelAction;
    /// <summary>
    /// Seconds left before an OK_CANCEL dialog cancels itself. It starts at 5 and ShowDialog does
    /// not reset it.
    /// </summary>
    private float _Time = 5;
    private Type _Type = Type.NO_BUTTON;
    private Mode _Mode = Mode.DRAW;

    protected void Update()
    {
        if (_Time > 0)
        {
            _Time -= Time.deltaTime;
        }
        // Clamping to 0 keeps the shown value from going negative. A NO_BUTTON dialog stays open
        // and keeps showing 0.
        if (_Time <= 0)
        {
            _Time = 0;
            if (_Type == Type.OK_CANCEL)
            {
                CancelButton();
            }
        }
        // Floor shows whole seconds, so 3.7 seconds left displays as 3.
        _TimeText.text = Mathf.Floor (_Time).ToString();
    }

    public void ShowDialog(string name , string message)     
    {
        _TextName.text = name;
        _TextDetail.text = message;
        _OKButton.gameObject.SetActive(_Type == Type.OK_CANCEL);
        _CancelButton.gameObject.SetActive(_Type == Type.OK_CANCEL);
		ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip (ZENMEZOSoundManager.SoundType.BOARD_SWAP);
        gameObject.SetActive(true);
        // Selector focus goes to the OK button when it is shown. Otherwise it goes to Cancel, and
        // failing both it goes back to the game board.
        if (_OKButton.gameObject.activeSelf)
        {
			ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("CanvasGameDialog/Background/Btn/OK"),0,0);
        }
        else if (_CancelButton.gameObject.activeSelf)
        {
			ZENMEZOSetSelector.GetInstance().SetSelectTo(GameObject.Find("CanvasGameDialog/Background/Btn/Cancel"),0,0);
        }
        else
        {
            ZENMEZOSetSelector.GetInstance().SetMakSelector(GameObject.Find("CanvasMain").GetComponent<ZENMEZOSceneGame>().Board);
        }

    }

    public void CancelButtonMode(Mode mode)
    {
        // This cancels only when the requested mode matches the one given to SetProperty, so a
        // DRAW cancel leaves an UNDO dialog open.
        if (_Mode == mode)
        {
            if(_CancelAction != null)
            {
                _CancelAction.Invoke();
            }
            Close();
        }
    }

    public void CancelButton()
    {
        if (_CancelAction != null)
        {
            _CancelAction.Invoke();
        }
        Close();
    }

    public void OkButton()
    {
        if (_OkAction != null)
        {
            _OkAction.Invoke();
        }
        Close();
    }

    private void Close()
    {
		ZENMEZOGame.GetInstance().GetSoundManager().playAudioClip (ZENMEZOSoundManager.SoundType.CLICK_BACK);
        ZENMEZOSetSelector.GetInstance().SetMakSelector(GameObject.Find("CanvasMain").GetComponent<ZENMEZOSceneGame>().Board);
        // The dialog is destroyed rather than hidden, so each instance is shown once.
        Destroy(gameObject);
    }

    public void SetProperty(System.Action ok_action, System.Action cancel_action, Type type , Mode mode)
    {
        _OkAction = ok_action;
        _CancelAction = cancel_action;
        _Type = type;
        _Mode = mode;
    }
}
