// Stands in for the studio's device plug-ins: Android native calls (Pritaza.Native), local and remote
// notifications (NotificationController), redeem codes (RedeemController), the e-mail intent (OpenUrl) and the
// client of the TC studio server (ConnectController). Plain device answers; nothing leaves the machine.
using System.Globalization;
using UnityEngine;

namespace Pritaza
{
    public static class Native
    {
        public static string GetSystemLanguage()
        {
            string lang = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            return string.IsNullOrEmpty(lang) || lang == "iv" ? "en" : lang;
        }

        public static int GetApiLevel() { return 28; }
        public static bool IsTv() { return false; }
        public static string GetSerial() { return SystemInfo.deviceUniqueIdentifier; }
        public static void Toast(string text) { Debug.Log("Toast: " + text); }
        public static void Vibrate() { }
        public static bool IsAppInstalled(string package_name) { return false; }
        public static void Launch(string package_name) { }
        public static void ShareText(string text, string subject, string title) { }
        public static string GetVersionString() { return AppConfig.BundleVersion; }
        public static string GetVersionCodeString() { return AppConfig.BundleVersion; }
    }
}

public class NotificationController
{
    private static NotificationController _Instance;

    public static NotificationController GetInstance()
    {
        if (_Instance == null)
            _Instance = new NotificationController();
        return _Instance;
    }

    public void RemoteNotifyLogin(string user_id = null) { }
    public void RemoteNotifyLogout() { }
    public void LocalNotifyScheduleAddOrReplace(string key, int seconds, string text) { }
}

public class RedeemController
{
    private static RedeemController _Instance;

    public static RedeemController GetInstance()
    {
        if (_Instance == null)
            _Instance = new RedeemController();
        return _Instance;
    }

    public void SetGameUserAndServerId(string user, int server_id) { }
    public void SubmitRedeemCode(string code) { }
}

public static class OpenUrl
{
    public static void SendEmail(string to, string subject, string body) { }
}

public class ConnectController
{
    private static ConnectController _Instance;

    public static ConnectController GetInstance()
    {
        if (_Instance == null)
            _Instance = new ConnectController();
        return _Instance;
    }

    public void SyncGold(int gold) { }
    public void Login(string id, string first_name, string middle_name, string last_name, string gender) { }
}
