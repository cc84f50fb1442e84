/*
 * Makes the native edit text background transparent when a MAUI Entry connects, removing the
 * default underline.
 */
using Microsoft.Maui.Handlers;
using Android.Content.Res;
using static Android.Views.WindowInsets;
using Android.Text;
using Android.Widget;
using Android.Content;
using Android.OS;
using Android.Views.InputMethods;
using AndroidX.Emoji2.Text;
using Android.Graphics;
using Android.Graphics.Drawables;
using static Android.Provider.UserDictionary;

namespace ZalvaZo.Platforms.Android
{
    public class CustomEntryRenderer : EntryHandler
    {
        public CustomEntryRenderer() : base()
        { }


        protected override void ConnectHandler(AndroidX.AppCompat.Widget.AppCompatEditText platformView)
        {
            // Set after the base connection, so the base setup does not replace it.
            base.ConnectHandler(platformView);
           
            // Remove underline from Android EditText
            platformView.Background = new ColorDrawable(global::Android.Graphics.Color.Transparent);

        }


    }
}
