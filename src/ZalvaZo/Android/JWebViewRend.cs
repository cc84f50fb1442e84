/*
 * Configures the native view behind a compatibility WebView renderer. It turns the application
 * cache off, turns JavaScript and DOM storage on, and sets a black background when the dark mode
 * flag is set.
 */
using Android.Webkit;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using Microsoft.Maui.Controls.Platform;
using Android.Content;
using Android.Graphics;
using static Android.Net.Wifi.WifiEnterpriseConfig;
using ZalvaZo.Portable.Utility;

namespace ZalvaZo.Android
{
    public class JWebViewRend :WebViewRenderer
    {
        public JWebViewRend(Context context) : base(context)
        {           
        }


        protected override void OnElementChanged(ElementChangedEventArgs<Microsoft.Maui.Controls.WebView> e)
        {
            base.OnElementChanged(e);

            // Control exists only once the native view is created, so nothing is configured while
            // it is null.
            if (Control != null)
            {              
                // Disable the WebView application cache
                var settings = Control.Settings;
                settings.SetAppCacheEnabled(false);

                // Other WebView customizations can be done here
                settings.JavaScriptEnabled = true;
                settings.DomStorageEnabled = true;
                // The flag is read at element change, so switching dark mode afterwards does not
                // recolor this view.
                if (ClsUtil.MyDarkMode)
                {
                    this.Control.SetBackgroundColor(global::Android.Graphics.Color.Black);

                }

            }
        }
    }
}
