/*
 * Fills the user panel on start from the game's current user: picture, display name, and, when an
 * ID text is assigned, the numeric user ID, with the game's Id appended for "fb" logins.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MHOUISettingsUser : MonoBehaviour
{
    [SerializeField]Image _Image;
    [SerializeField]Text _Name;
    [SerializeField] Text _ID;

    protected void Start()
    {
        _Image.sprite = ZENMEZOGame.GetInstance().GetUser().Data.Image;
        _Name.text = ZENMEZOHelper.GetDisplayName(ZENMEZOGame.GetInstance().GetUser().Data);
        if (_ID != null)
        {
            _ID.text = ZENMEZOGame.GetInstance().GetUser().Data.UserID.ToString();
            if (ZENMEZOGame.GetInstance().GetUser().Data.LoginType.Equals("fb"))
            {
                _ID.text += " , " + ZENMEZOGame.GetInstance().Id;
            }
        }
    }
}
