/*
 * Controls the visibility of the child "Number". It is always hidden in the "TCGameLandscape2"
 * scene. Elsewhere, Start reads the "ShowNumber" pref, showing it when the key is absent or equals
 * 1, and ShowOrHideNumber applies later changes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class TCShowNumber : MonoBehaviour
{
    // Use this for initialization
    protected void Start()
    {
        if (SceneManager.GetActiveScene().name.Equals("TCGameLandscape2"))
        {
            transform.Find("Number").gameObject.SetActive(false);
        }
        else
        {
            if (PlayerPrefs.HasKey("ShowNumber"))
            {
                int result = PlayerPrefs.GetInt("ShowNumber", 1);
                transform.Find("Number").gameObject.SetActive(result == 1 ? true : false);
            }
            else
            {
                transform.Find("Number").gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Receives TCShowNumberSettings' BroadcastMessage. obj must be a boxed bool, otherwise the
    /// cast throws.
    /// </summary>
    public void ShowOrHideNumber(object obj)
    {
        if (SceneManager.GetActiveScene().name.Equals("TCGameLandscape2"))
        {
            transform.Find("Number").gameObject.SetActive(false);
        }
        else
        {
            bool result = (bool)obj;
            transform.Find("Number").gameObject.SetActive(result);
        }
    }
}
