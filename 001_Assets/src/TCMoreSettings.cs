/*
 * Drives a settings panel's achievements button and its click handlers. Every frame, Update checks
 * whether the player is signed in to the game social service. It then swaps the button image and
 * label between achievement and login versions, using localized assets when the language
 * components are present and the serialized fallback sprites otherwise. Achievement opens the
 * achievement list when signed in and starts sign-in otherwise; the other handlers play the click
 * sound first and open a store search or a native share sheet.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

public class TCMoreSettings : MonoBehaviour {

    [SerializeField] public GameObject _BtnAchievement;
    [SerializeField] public GameObject _TextAchievement;
    [SerializeField] public Sprite _LogInImage;
    [SerializeField] public Sprite _AchievementImage;

    /// <summary>
    /// This is a field rather than a local, so when the label has no TCDetectTextLang it keeps
    /// whatever value it last held.
    /// </summary>
    private string achieve_text;


    /// <summary>
    /// Polling every frame lets the button follow a sign-in change without any event wiring.
    /// </summary>
    protected void Update()
    {
        Sprite ac_image;
        TCDetectImageLang a = _BtnAchievement.GetComponent<TCDetectImageLang>();
        TCDetectTextLang t = _TextAchievement.GetComponent<TCDetectTextLang>();

        // The label name is updated on the language component and the text is also resolved here,
        // so the change shows in the same frame.
        if (Pritaza.GameSocial.IsAuthenticated())
        {
            if (a != null)
            {
                a.Name = "btn_success";
                ac_image = TCLangDB.Image("btn_success");
            }
            else
            {
                ac_image = _AchievementImage;
            }
            
            if(t != null)
            {
                t.Name = "acheivement";
                achieve_text = TCLangDB.Text("acheivement");
            }
        }
        else
        {
            if (a != null)
            {
                a.Name = "btn_login";
                ac_image = TCLangDB.Image("btn_login");
            }
            else
            {
                ac_image = _LogInImage;
            }
            if (t != null)
            {
                t.Name = "login";
                achieve_text = TCLangDB.Text("login");
            }
        }
        // Both objects need Image and Text components respectively, whichever branch ran.
        _BtnAchievement.GetComponent<Image>().sprite = ac_image;
        _TextAchievement.GetComponent<Text>().text = achieve_text;
    }

    public void MoreGames()
    {
        // Click And Navigate Sound
        TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.CLICK);

        Application.OpenURL("market://search?q=pub:ExamplePublisher");
    }

    public void InviteFriend()
    {
        // Click And Navigate Sound
        TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.CLICK);

        // The message is built by appending the invite link to a localized prefix.
        Pritaza.Native.ShareText(TCLangDB.Text("inviteFriend1") + "http://invite.example/app", TCLangDB.Text("inviteFriend2"), "Share");
    }

    public void Achievement()
    {
        // Click And Navigate Sound
        TCGame.GetInstance().GetSoundManager().playAudioClip(TCSoundManager.SoundType.CLICK);

        // Sign-in is the same state that Update polls, so the button image matches which branch
        // runs here.
        if (Pritaza.GameSocial.IsAuthenticated())
        {
            Pritaza.GameSocial.ShowAchievements();
        }
        else
        {
            GameSocialController.CallGSAuthenticate();
        }
    }
}
