#if ANDROID
using Android.App;
using Android.Runtime;

namespace ZalvaZo.Platforms.Android
{
    [Application]
    public class MainApplication(IntPtr handle, JniHandleOwnership ownership) : MauiApplication(handle, ownership)
    {
        protected override MauiApp CreateMauiApp() => Portable.MauiProgram.CreateMauiApp();
    }
}
#endif
