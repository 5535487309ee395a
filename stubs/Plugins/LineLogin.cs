// Stands in for the LINE SDK login plug-in (LINE, LineLoginController) and the guest login with device permission
// of the sign-in glue: LINE is never logged in and a LINE login fails at once; a guest login logs in to the game
// server with the device serial, as the game's own "gt" login.
public static class LINE
{
    public static bool IsLogin() { return false; }
}

public class LineLoginController
{
    private static LineLoginController _Instance;

    public static LineLoginController GetInstance()
    {
        if (_Instance == null)
            _Instance = new LineLoginController();
        return _Instance;
    }

    public bool IsReady() { return false; }
    public string GetUserId() { return string.Empty; }
    public string GetAccessToken() { return string.Empty; }
    public string GetDisplayName() { return string.Empty; }
    public string GetPictureUrl() { return string.Empty; }

    public void Login()
    {
        ZENMEZOSceneLogin.ClearLoginWait();
    }

    public void Logout() { }
}

public static partial class GameSocialController
{
    public static void GuestLoginWithPermission()
    {
        ZENMEZOGame.GetInstance().Id = Pritaza.Native.GetSerial();
        ZENMEZOGame.GetInstance().DoLogin("gt");
    }
}
