/*
 * Declares an additional MAUI activity that only forwards creation and new intents to the base
 * class.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;


namespace ZalvaZo.Android
{
    /// <summary>
    /// The listed configuration changes are handled in place, so rotation or a theme switch does
    /// not recreate the activity.
    /// </summary>
    [Activity(Theme = "@style/Maui.SplashTheme", NoHistory = false, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize | ConfigChanges.Density)]
    public class MainFromBrowser : Microsoft.Maui.MauiAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        protected override void OnNewIntent(Intent? intent)
        {
            base.OnNewIntent(intent);

        }

    }
}
