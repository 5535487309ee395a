/*
 * Public hooks for a GameObject carrying an Animator: they set its animator parameters, hide or
 * destroy it or its parent, and forward to the lobby or game scene controller on CanvasMain. Every
 * forwarding method first checks the active scene name and that CanvasMain exists, so a call in
 * another scene or before the canvas is found does nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ZENMEZOAnimEvent : MonoBehaviour
{
    public void SelfHide()
    {
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Destroys this object itself, whereas SelfDestory below destroys the parent and with it this
    /// object.
    /// </summary>
    public void SelfDestory2()
    {
        Destroy(transform.gameObject);
    }
    public void SelfDestory()
    {
        Destroy(transform.parent.gameObject);
    }
    public void SetAnimStage(int stage)
    {
        // Uses the parameter named stage, separate from the state parameter set by SetState.
        transform.GetComponent<Animator>().SetInteger("stage", stage);
    }
    public void SetState(int set)
    {
        this.GetComponent<Animator>().SetInteger("state", set);
    }
    public void SetAnimOut(bool value)
    {
        this.GetComponent<Animator>().SetBool("out", value);
    }
    public void DisableAnimator()
    {
        this.GetComponent<Animator>().enabled = false;
    }
    public void Change()
    {
        transform.parent.GetComponent<ZENMEZOMakScript>().MakChange();
    }
    public void PlayLobbyAnim()
    {
        if (SceneManager.GetActiveScene().name.Equals("ZENMEZOLobby"))
        {
            var temp1 = GameObject.Find("CanvasMain");
            if (temp1 != null)
            {
                var temp2 = temp1.GetComponent<ZENMEZOSceneLobby>();
                temp2.ButtonEnable = true;
                temp2.PlayLobbyAnim();
            }
        }
    }
    public void DoEndMatchEvent()
    {
        if (SceneManager.GetActiveScene().name.Equals("ZENMEZOGame"))
        {
            var temp1 = GameObject.Find("CanvasMain");
            if (temp1 != null)
            {
                var temp2 = temp1.GetComponent<ZENMEZOSceneGame>();
                temp2.OpenGameEndMatch();
            }
        }
    }
    public void SetDieArea()
    {
        if (SceneManager.GetActiveScene().name.Equals("ZENMEZOGame"))
        {
            var temp1 = GameObject.Find("CanvasMain");
            if (temp1 != null)
            {
                var temp2 = temp1.GetComponent<ZENMEZOSceneGame>();
                temp2.SetDieArea();
            }
        }
    }
    public void LoadSceneLogin()
    {
        SceneManager.LoadScene("ZENMEZOLogin");
    }
    public void LobbyReady()
    {
        if (SceneManager.GetActiveScene().name.Equals("ZENMEZOLobby"))
        {
            var temp1 = GameObject.Find("CanvasMain");
            if (temp1 != null)
            {
                var temp2 = temp1.GetComponent<ZENMEZOSceneLobby>();
                // The tutorial opens when StarterAnswer is zero or more and StarterQuest is set,
                // before the ready animation plays.
                if (ZENMEZOGame.GetInstance().GetUser().Data.StarterAnswer >= 0 && ZENMEZOGame.GetInstance().GetUser().Data.StarterQuest == true)
                {
                    temp2.OpenTutorial();
                }
                // Only the first call on a given lobby controller turns buttons on and marks the
                // lobby ready; PlayLobbyReady still runs on every call.
                if (temp2.LobbyReady == false)
                {
                    temp2.ButtonEnable = true;
                    temp2.LobbyReady = true;
                }
                temp2.PlayLobbyReady();
            }
        }
    }
    public void OpenGameTutorial()
    {
        // Only a level 1 user for whom IsNoSeat is false gets the in-game tutorial.
        if (ZENMEZOGame.GetInstance().GetUser().Data.Level == 1 && !ZENMEZOGame.GetInstance().IsNoSeat())
        {
            if (SceneManager.GetActiveScene().name.Equals("ZENMEZOGame"))
            {
                var temp1 = GameObject.Find("CanvasMain");
                if (temp1 != null)
                {
                    var temp2 = temp1.GetComponent<ZENMEZOSceneGame>();
                    temp2.OpenGameTutorial();
                }
            }
        }
    }
    public void PlayCombo(int step = 0)
    {
        Global.GetInstance().GetEffectController().PlayCombo(step);
    }
    public void PlayBoardShake(int step)
    {
        // The Animation preference defaults to 1, so the shake plays unless it was saved as
        // another value; the board script is taken from the first child of this object's parent.
        if (PlayerPrefs.GetInt("Animation", 1) == 1)
        {
            transform.parent.GetChild(0).gameObject.GetComponent<ZENMEZOBoardScript>().PlayAnimationShake(step);
        }
    }
};
