// Stands in for the studio's sign-in plug-in: Google Play Games (Pritaza.GameSocial) and the glue that starts the
// device logins (GameSocialController). Nobody is ever signed in to Play Games; an authentication calls back false.
using System;

namespace Pritaza
{
    public static class GameSocial
    {
        public class User
        {
            public string image_url;
        }

        public static User user { get { return null; } }

        public static bool IsAuthenticated() { return false; }

        public static void Authenticate(Action<bool> callback)
        {
            if (callback != null) callback(false);
        }

        public static void ShowAchievements() { }
        public static void ShowLeaderBoard(string id) { }

        public static void UpdateAchievementHelper(string id, double progress, Action<bool> callback = null)
        {
            if (callback != null) callback(false);
        }

        public static void UpdateLeaderBoard(string id, long score, Action<bool> callback = null)
        {
            if (callback != null) callback(false);
        }
    }
}

public static partial class GameSocialController
{
    public static void DeviceLoginServer() { }
    public static void CallGSAuthenticate() { }
}
