/*
 * Shows a short Android toast using the application context, so no activity reference is needed.
 */
using ZalvaZo.Portable;
using AToast = Android.Widget.Toast;

namespace ZalvaZo.Android
{
    public class ToastMessage : IToast
    {
        public void ShortToast(string message)
        {
            AToast.MakeText(global::Android.App.Application.Context, message, global::Android.Widget.ToastLength.Short).Show();
        }
    }
}
