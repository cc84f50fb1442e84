// Stand-in for MAUI's Android-only members that the Android head uses: Platform.AppContext,
// MauiAppCompatActivity and the legacy (Controls.Compatibility) WebViewRenderer.
using Microsoft.Maui.Controls.Platform;

namespace Microsoft.Maui.ApplicationModel
{
    public static class AndroidPlatform
    {
        extension(Platform)
        {
            public static global::Android.Content.Context AppContext => global::Android.App.Application.Context;
        }
    }
}

namespace Microsoft.Maui
{
    public class MauiAppCompatActivity : global::Android.App.Activity { }
}

namespace Microsoft.Maui.Controls.Compatibility.Platform.Android
{
    public class WebViewRenderer(global::Android.Content.Context context)
    {
        public global::Android.Webkit.WebView Control { get; private set; }

        /// <summary>Makes the native view once an element is given, as the real renderer does.</summary>
        protected virtual void OnElementChanged(ElementChangedEventArgs<Microsoft.Maui.Controls.WebView> e)
        {
            if (e.NewElement != null)
                Control ??= new global::Android.Webkit.WebView(context);
        }
    }
}
