/*
 * Runs the login screen. Start picks the language font and the large guest-button image, then may
 * reveal the login button. Once the Facebook SDK is initialized, the login button appears and the
 * guest button switches to its smaller image. Login starts a Facebook login. The guest and skip
 * paths record the choice, open the menu and start a device login. Both paths hide the buttons
 * behind a loading label.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
using UnityEngine.SceneManagement;

public class TCSceneFacebook : MonoBehaviour {

    [SerializeField]
    public Button _Login;
	[SerializeField]
	public Button _LoginGuest;
	[SerializeField]
	public Button _Skip;
	[SerializeField]
	public Canvas _CanvasError;
	[SerializeField]
	public GameObject _Block;
	[SerializeField]
	public Text _Message;
	[SerializeField]
	public Text _LoginDetail;
	[SerializeField]
	public Text _TxtLoading;
	[SerializeField]
	public string _LoginGPName;
	[SerializeField]
	public string _LoginGP_BIGName;
	[SerializeField]
	public string _LoginGCName;
	[SerializeField]
	public string _LoginGC_BIGName;

	#region Unity Methods

    protected void Awake()
    {
    }

	protected void Start()
	{
		_LoginGuest.GetComponent<Image> ().sprite = TCLangDB.Image (_LoginGP_BIGName);
		_LoginGuest.GetComponent<Image> ().SetNativeSize ();

		// For language code "mm" the texts use the font under "myanmarnorm" and let lines overflow
		// with tighter spacing. Any other language uses the standard font with truncation.
		if (TCLangDB.GetCurrentLang() == "mm") {
			_LoginDetail.font = Resources.Load<Font>("TC/_fonts/myanmarnorm");
			_LoginDetail.verticalOverflow = VerticalWrapMode.Overflow;
			_LoginDetail.lineSpacing = 0.75f;
			_TxtLoading.font = Resources.Load<Font>("TC/_fonts/myanmarnorm");
			_TxtLoading.lineSpacing = 0.75f;
			_TxtLoading.verticalOverflow = VerticalWrapMode.Overflow;
		} else {
			_LoginDetail.font = Resources.Load<Font>("TC/_fonts/supermarket");
			_LoginDetail.verticalOverflow = VerticalWrapMode.Truncate;
			_LoginDetail.lineSpacing = 1.0f;
			_TxtLoading.font = Resources.Load<Font>("TC/_fonts/supermarket");
			_TxtLoading.verticalOverflow = VerticalWrapMode.Truncate;
			_TxtLoading.lineSpacing = 1.0f;
		}

		if(_LoginDetail != null)
		{
			_LoginDetail.text = TCLangDB.Text ("login_facebook1");
		}

		if(_TxtLoading != null)
		{
			_TxtLoading.text = TCLangDB.Text ("loading");
		}

		UpdateButtonType ();
	}

	#endregion

	#region instance Methods

	/// <summary>
	/// Lets other code refresh the buttons after an SDK change. It does nothing outside the
	/// TCFacebook scene and expects this component on the object named "Canvas".
	/// </summary>
	public static void CheckAndUpdateButtonType() {
		if(!SceneManager.GetActiveScene().name.Equals("TCFacebook")){
			return;
		}
		TCSceneFacebook _TCSceneFacebook = GameObject.Find ("Canvas").GetComponent<TCSceneFacebook>();

		_TCSceneFacebook.UpdateButtonType ();
	}

	private void UpdateButtonType() {
		if(FB.IsInitialized)
		{
			// The activeSelf check makes the reveal and the image swap happen only once, on the
			// first call after initialization.
			if(!_Login.gameObject.activeSelf)
			{
				_Login.gameObject.SetActive(true);

				_LoginGuest.GetComponent<Image> ().sprite = TCLangDB.Image (_LoginGPName);
				_LoginGuest.GetComponent<Image> ().SetNativeSize ();
			}
		}
	}

    public void Login()
    {
		TCGame.GetInstance ().GetFBManager ().CallFBLogin ();
		Loading ();
    }

	public void GuestLogin()
	{
		// A stored value of 2 marks that the player went on without Facebook.
		PlayerPrefs.SetInt ("FacebookLogin", 2);
		Loading ();
		SceneManager.LoadScene ("TCMenu");
		GameSocialController.DeviceLoginServer();
	}

    public void Skip()
    {
		PlayerPrefs.SetInt ("FacebookLogin", 2);
		Loading ();
		SceneManager.LoadScene ("TCMenu");
		GameSocialController.DeviceLoginServer();
    }

	public void ShowPopup(Canvas canvasPopup)
	{
		TCHelper.ShowPopup (canvasPopup, _Block);
	}

	public void HidePopup(Canvas canvasPopup)
	{
		TCHelper.HidePopup (canvasPopup, _Block);
	}

	public void ShowError(string error)
	{
		_Message.text = error;
		TCHelper.ShowPopup (_CanvasError, _Block);
	}

	public void ShowText(string text)
	{
		_Message.text = text;
		TCHelper.ShowPopup (_CanvasError, _Block);
	}

	/// <summary>
	/// Hides all three buttons, so a choice cannot be made twice while the next step loads.
	/// </summary>
	private void Loading()
	{
		_TxtLoading.gameObject.SetActive (true);
		_Login.gameObject.SetActive(false);
		_LoginGuest.gameObject.SetActive (false);
		_Skip.gameObject.SetActive (false);
	}

	public void Exit()
	{
		// Reloading this scene runs Start again and resets the buttons and texts.
		SceneManager.LoadScene ("TCFacebook");
	}

	public void HitLogo()
	{
		TCGame.GetInstance ().HitLogo ();
	}

	#endregion
}
