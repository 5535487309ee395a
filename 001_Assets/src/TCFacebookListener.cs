/*
 * Handles Facebook callbacks according to the active scene. In the TCFacebook scene, the two
 * failure methods show a localized message through the TCSceneFacebook component on the object
 * named Canvas. In TCInit they load TCMenu, and in any other scene they do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class TCFacebookListener : MonoBehaviour {

#region Callback facebook
    public void FacebookError(object obj)
    {
        if (SceneManager.GetActiveScene().name.Equals("TCFacebook"))
        {
            GameObject canvas = GameObject.Find("Canvas");
            canvas.GetComponent<TCSceneFacebook>().ShowError(TCLangDB.Text("facebook_not_login"));
        }
        else if(SceneManager.GetActiveScene().name.Equals("TCInit"))
        {
            SceneManager.LoadScene("TCMenu");
        }
    }    

    public void FacebookNotLogin()
    {
        if (SceneManager.GetActiveScene().name.Equals("TCFacebook"))
        {
            GameObject canvas = GameObject.Find("Canvas");
            canvas.GetComponent<TCSceneFacebook>().ShowText(TCLangDB.Text("internet_connection"));
        }
        else if (SceneManager.GetActiveScene().name.Equals("TCInit"))
        {
            SceneManager.LoadScene("TCMenu");
        }
    }

    public void FacebookFriendLoadImg(IEnumerator co)
    {
        // Runs the given coroutine on this component, so it stops if this object is disabled or
        // destroyed.
        StartCoroutine(co);
    }

#endregion
}
