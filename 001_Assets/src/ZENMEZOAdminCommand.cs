/*
 * Adds a hidden way to open an admin console on the login screen. Do attaches LoginLogo to the
 * logo object once; clicking that logo enough times instantiates the AdminConsole prefab, and the
 * flag saved in ZENMEZOStorage makes later LoginLogo.Start calls reopen it.
 * RemoveAdminServerSelect destroys the console and clears the flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class ZENMEZOAdminCommand
{
    public class LoginLogo : MonoBehaviour, IPointerClickHandler
    {
        private int _ClickCount = 0;

        protected void Start()
        {
            if (ZENMEZOStorage.GetInstance().AdminConsole)
            {
                ZENMEZOAdminCommand.AddAdminServerSelect();
            }
        }
        public void OnPointerClick(PointerEventData eventData)
        {
            var t = GameObject.Find("AdminConsole");
            if (t != null)
            {
                return;
            }
            // Eight clicks raise the count from 0 to 8, and the ninth resets it and opens the
            // console; clicks are ignored while the console exists.
            if (_ClickCount < 8)
            {
                ++_ClickCount;
            }
            else
            {
                _ClickCount = 0;
                ZENMEZOAdminCommand.AddAdminServerSelect();
            }
        }
    }

    public ZENMEZOAdminCommand()
    {
    }
    
    public void Do()
    {
        if (SceneManager.GetActiveScene().name.Equals("ZENMEZOLogin"))
        {
            var t = GameObject.Find("CanvasMain/Login/LogoMakhos");
            if (t != null && t.GetComponent<LoginLogo>() == null)
            {
                t.AddComponent<LoginLogo>();
            }
        }
    }
    public static void AddAdminServerSelect()
    {
        var t = GameObject.Find("AdminConsole");
        if (t != null)
        {
            return;
        }
        t = Object.Instantiate(Resources.Load("ZENMEZO/Prefabs/AdminConsole")) as GameObject;
        // Renamed because Instantiate gives the copy a suffixed name, and every lookup here finds
        // the console by the exact name AdminConsole.
        t.name = "AdminConsole";
        ZENMEZOStorage.GetInstance().AdminConsole = true;
    }
    public static void RemoveAdminServerSelect()
    {
        var t = GameObject.Find("AdminConsole");
        if (t == null)
        {
            return;
        }
        Object.Destroy(t);
        ZENMEZOStorage.GetInstance().AdminConsole = false;
    }
};
