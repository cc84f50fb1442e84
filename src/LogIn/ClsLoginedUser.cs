/*
 * Keeps the signed-in user's id, name, password and token in static fields shared by the whole
 * app, and checks for a session: a user counts as logged in only when both name and token are
 * non-empty.
 */
using ZalvaZo.Portable.Utility;

namespace ZalvaZo.Portable.LogIn
{
    public static class ClsLoginedUser
    {
        public static long Id;
        public static string UserName;
        public static string UserPass;
        public static string UserToken;

        public static string LastPublishedMobileVersion { get; set; }
        public static string LastPublishedVersionApkPath { get; set; }

        public static bool IsUserLogined(bool Redirect = false)
        {
            bool Return = false;
            if (!string.IsNullOrEmpty(UserName) && !string.IsNullOrEmpty(UserToken))
            {
                Return = true;
            }
            else
            {
                Return = false;
                if (Redirect)
                {
                    // Only a missing session navigates here, to the login menu; the caller still
                    // gets false back.
                    ClsUtil.GoToMenu("login", true);
                }
            }
            return Return;
        }
    }
}
