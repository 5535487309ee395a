/*
 * Drives an admin panel. On start it reads whether UILog's Button child is active to set the log
 * console state and label, logs the version strings, and remembers the current server selection.
 * Button handlers toggle the log console and the video ads dev mode, and cycle the server index
 * through 0 to 3, saving each change to PlayerPrefs. On exit the handlers restore the remembered
 * selection and call RemoveAdminServerSelect.
 */
using checker;
using UnityEngine;
using UnityEngine.UI;

public class AdminConsoleController : MonoBehaviour
{
    [SerializeField] private Text label;
    [SerializeField] private Text label2;
    [SerializeField] private Text _Text;

    /// <summary>
    /// Holds the server index captured in Start, so Exit can write it back and discard changes made
    /// through Next.
    /// </summary>
    private int _BackupSelect = 0;
    private bool openState;

    // Start is called before the first frame update
    protected void Start()
    {
        GameObject admin_obj = GameObject.Find("UILog");
        if (admin_obj != null)
        {
            // Requires UILog to have a child named Button. Its active state seeds openState, so
            // the first toggle flips the console's real state.
            GameObject show_obj = admin_obj.transform.Find("Button").gameObject;
            if (show_obj.activeInHierarchy)
            {
                openState = true;
                label.text = "Enable Log Console : On";
            }
            else
            {
                openState = false;
                label.text = "Enable Log Console : Off";
            }
        }

        Debug.Log("Version String : " + Pritaza.Native.GetVersionString());
        Debug.Log("Version Code : " + Pritaza.Native.GetVersionCodeString());

        _BackupSelect = ZENMEZOGame.GetInstance().ServerSelect;
        SetDisplay( _BackupSelect );
    }

    public void ShowOrHideLogConsole()
    {
        Pritaza.LogController controller = Pritaza.LogController.GetInstance();
        if (controller != null)
        {
            // openState and the label change only when a LogController instance exists, so they
            // stay matched to the last DoEnabled call.
            if (openState == true)
            {
                openState = false;
                controller.DoEnabled(false);
                if (label != null)
                {
                    label.text = "Enable Log Console : Off";
                }
            }
            else
            {
                openState = true;
                controller.DoEnabled(true);
                if (label != null)
                {
                    label.text = "Enable Log Console : On";
                }
            }
        }
    }

    public void ShowOrHideVideoAds()
    {
        VideoAdsController.GetInstance().DevMode = !VideoAdsController.GetInstance().DevMode;

        if( label2 != null )
        {
            label2.text = string.Format( "Enable VDOAds Console : {0}", ( VideoAdsController.GetInstance().DevMode ? "On" : "Off" ) );
        }
    }

    public void Next()
    {
        int now = ZENMEZOGame.GetInstance().ServerSelect;
        now++;
        // Wraps after 3: from 2 the index becomes 3, and from 3 it becomes 0.
        if (now > 3)
        {
            now = 0;
        }

        ZENMEZOGame.GetInstance().ServerSelect = now;
        SetDisplay(now);

        PlayerPrefs.SetInt("SeverSelect", now);
    }

    public void Exit()
    {
        ZENMEZOGame.GetInstance().ServerSelect = _BackupSelect;
        ZENMEZOAdminCommand.RemoveAdminServerSelect();
    }

    public void FabricTest()
    {
        FabricController.CrashlyticsTest();
    }

    private void SetDisplay( int select )
    {
        ZENMEZOGame.ServerConfig config = ZENMEZOGame.GetInstance().GetServerConfig(select);
        _Text.text = string.Format("Server: {0}", config.Name);
    }
}
