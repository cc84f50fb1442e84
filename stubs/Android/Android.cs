// Stand-in for the Android APIs the Android head calls. A device stand-in: it shows nothing, a toast
// is printed, assets are read from the app's assets folder, settings hold this machine's values, the
// recognizer "hears" what the host gives it.
using System.Security.Cryptography;
using System.Text;

namespace Android.App
{
    using Android.Content;
    using Android.Content.PM;
    using Android.OS;

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Theme { get; set; }
        public bool NoHistory { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    public class Activity : Context
    {
        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnNewIntent(Intent intent) { }
    }

    public class Application
    {
        public static Context Context { get; } = new();
    }
}

namespace Android.Content
{
    using Android.Content.Res;

    public class Context
    {
        public AssetManager Assets { get; } = new();
        public ContentResolver ContentResolver { get; } = new();

        /// <summary>The app's folders on external storage: one volume, under this user's local application data.</summary>
        public Java.IO.File[] GetExternalFilesDirs(string type) =>
            [new(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ZalvaZo", "files", type ?? ""))];
    }

    public class ContentResolver { }

    public class Intent
    {
        /// <summary>
        /// The action and every extra are dropped, and PutExtra just returns the same intent. On
        /// Android an intent keeps them, so here the recognizer never sees the language or options
        /// set on it.
        /// </summary>
        public Intent(string action) { }
        public Intent PutExtra(string name, string value) => this;
        public Intent PutExtra(string name, bool value) => this;
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges { Orientation = 0x80, ScreenLayout = 0x100, UiMode = 0x200, ScreenSize = 0x400, SmallestScreenSize = 0x800, Density = 0x1000 }
}

namespace Android.Content.Res
{
    /// <summary>The app's assets: the files of the folder "assets" beside the program (the build copies them there).</summary>
    public class AssetManager
    {
        static readonly string Folder = Path.Combine(System.AppContext.BaseDirectory, "assets");

        public Stream Open(string fileName) => File.OpenRead(Path.Combine(Folder, fileName));
    }
}

namespace Android.OS
{
    public class Bundle
    {
        readonly Dictionary<string, object> values = new();

        internal void PutStringArrayList(string key, IList<string> value) => values[key] = value;
        public IList<string> GetStringArrayList(string key) => values.GetValueOrDefault(key) as IList<string>;
    }
}

namespace Android.Provider
{
    using Android.Content;

    public static class Settings
    {
        /// <summary>The device's secure settings; its Android id is this machine's own (16 hex digits from its name).</summary>
        public static class Secure
        {
            public const string AndroidId = "android_id";

            static readonly Dictionary<string, string> values = new()
            {
                [AndroidId] = Convert.ToHexStringLower(SHA256.HashData(Encoding.UTF8.GetBytes(Environment.MachineName)))[..16]
            };

            public static string GetString(ContentResolver resolver, string name) => values.GetValueOrDefault(name);
        }
    }
}

namespace Android.Runtime
{
    // The namespace the head names in a using; nothing of it is called.
    static class RuntimeNamespace { }
}

namespace Android.Widget
{
    public enum ToastLength { Short = 0 }

    public class Toast(string text)
    {
        public static Toast MakeText(Android.Content.Context context, string text, ToastLength duration) => new(text);

        public void Show() => Console.WriteLine($"[toast] {text}");
    }
}

namespace Android.Graphics
{
    public readonly record struct Color(uint Argb)
    {
        public static Color Black => new(0xFF000000);
    }
}

namespace Android.Views
{
    public class View
    {
        /// <summary>
        /// This does nothing, unlike Android, where it sets the view's background to the color.
        /// </summary>
        public void SetBackgroundColor(Android.Graphics.Color color) { }
    }
}

namespace Android.Net.Wifi
{
    // Named by a `using static` in the head; nothing of it is called.
    public class WifiEnterpriseConfig { }
}

namespace Android.Webkit
{
    public class WebView : Android.Views.View
    {
        public WebView(Android.Content.Context context) { }
        public WebSettings Settings { get; } = new();
    }

    public class WebSettings
    {
        public bool JavaScriptEnabled { get; set; }
        public bool DomStorageEnabled { get; set; }
        public void SetAppCacheEnabled(bool flag) { }
    }

    public class GeolocationPermissions
    {
        public interface ICallback
        {
            void Invoke(string origin, bool allow, bool retain);
        }
    }

    public class WebChromeClient : Java.Lang.Object
    {
        public virtual void OnGeolocationPermissionsShowPrompt(string origin, GeolocationPermissions.ICallback callback) { }
    }
}

namespace Android.Speech
{
    using Android.Content;
    using Android.OS;

    public enum SpeechRecognizerError { NoMatch = 7 }

    public static class RecognizerIntent
    {
        public const string ActionRecognizeSpeech = "android.speech.action.RECOGNIZE_SPEECH";
        public const string ExtraLanguageModel = "android.speech.extra.LANGUAGE_MODEL";
        public const string LanguageModelFreeForm = "free_form";
        public const string ExtraLanguage = "android.speech.extra.LANGUAGE";
        public const string ExtraPartialResults = "android.speech.extra.PARTIAL_RESULTS";
        public const string ExtraPreferOffline = "android.speech.extra.PREFER_OFFLINE";
    }

    public interface IRecognitionListener
    {
        void OnResults(Bundle results);
        void OnError(SpeechRecognizerError error);
        void OnReadyForSpeech(Bundle @params);
        void OnBeginningOfSpeech();
        void OnRmsChanged(float rmsdB);
        void OnBufferReceived(byte[] buffer);
        void OnEndOfSpeech();
        void OnPartialResults(Bundle partialResults);
        void OnEvent(int eventType, Bundle @params);
    }

    /// <summary>There is no microphone: it "hears" whatever the host put in Heard, and nothing is no match.</summary>
    public class SpeechRecognizer
    {
        public const string ResultsRecognition = "results_recognition";

        public static string Heard { get; set; } = "";

        IRecognitionListener listener;

        public static SpeechRecognizer CreateSpeechRecognizer(Context context) => new();

        public void SetRecognitionListener(IRecognitionListener value) => listener = value;

        /// <summary>
        /// The listener is called at once on the caller's thread, before StartListening returns,
        /// and only with OnResults or OnError. On Android, results arrive later through the
        /// listener, after OnReadyForSpeech and the other speech events.
        /// </summary>
        public void StartListening(Intent intent)
        {
            var said = Heard;
            Console.WriteLine($"[speech] heard \"{said}\"");
            if (string.IsNullOrEmpty(said))
            {
                listener?.OnError(SpeechRecognizerError.NoMatch);
                return;
            }
            var results = new Bundle();
            results.PutStringArrayList(ResultsRecognition, [said]);
            listener?.OnResults(results);
        }

        public void StopListening() { }

        public void Destroy() { }
    }
}
