/*
 * Answers every geolocation prompt by allowing the requesting origin, without retaining the grant.
 */
using Android.Webkit;

namespace ZalvaZo.Android
{
    public class MyWebClient : WebChromeClient
    {
        public override void OnGeolocationPermissionsShowPrompt(string origin, GeolocationPermissions.ICallback callback)
        {
            callback.Invoke(origin, true, false);
        }
    }
}
