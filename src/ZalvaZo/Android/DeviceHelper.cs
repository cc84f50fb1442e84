using ZalvaZo.Portable;
using Android.Content;

namespace ZalvaZo.Android
{
    public class DeviceHelper : IDevice
    {
        private Context context = global::Android.App.Application.Context;

        /// <summary>
        /// Returns an empty string instead of throwing when the Android id cannot be read.
        /// </summary>
        public string GetDeviceID()
        {
            string result = "";

            try
            {
                result = global::Android.Provider.Settings.Secure.GetString(context.ContentResolver, global::Android.Provider.Settings.Secure.AndroidId);
            }
            catch (Exception e)
            {
                result = "";
            }

            return result;
        }

        /// <summary>
        /// Always returns an empty token on Android; the device id is used in its place.
        /// </summary>
        public async Task<string> GetPushNotificationToken()
        {

            // for google unique device id is enough because they dont need to send push notif token
            return "";

        }

    }
}
