using CommunityToolkit.Maui;
using ZalvaZo.Android;
using ZalvaZo.Android.AndroidDownloadFile;
using ZalvaZo.Android.CommonClass;
using ZalvaZo.Android.GeneralDictionary;
using ZalvaZo.Platforms.Android;
using ZalvaZo.Portable.CommonClass;
using ZalvaZo.Portable.DownloadNewVersion;
using ZalvaZo.Portable.GeneralDictionary;
using ZalvaZo.Portable.SpeachToText;
#if ANDROID
using Microsoft.Maui.Controls.Compatibility.Hosting;
#endif

namespace ZalvaZo.Portable
{
    /// <summary>Builds the app with the device services that ServiceHelper hands out.</summary>
    public static class MauiProgram
    {
        public static MauiApp CreateMauiApp()
        {
            var builder = MauiApp.CreateBuilder();
            builder.UseMauiApp<App>().UseMauiCommunityToolkit();
            builder.Services.AddSingleton<ICss, Css_Android>();
            builder.Services.AddSingleton<IToast, ToastMessage>();
            builder.Services.AddSingleton<IAudioPlayerService, AudioPlayerService>();
            builder.Services.AddSingleton<IDevice, DeviceHelper>();
            builder.Services.AddSingleton<IBaseUrl, BaseUrl_Android>();
            builder.Services.AddSingleton<IDownloader, AndroidDownloader>();
            builder.Services.AddSingleton<IFindLongmanWordTask, FindLongmanWordTask_android>();
            builder.Services.AddSingleton<MySpeachToText>();
#if ANDROID
            builder.UseMauiCompatibility();
            builder.ConfigureMauiHandlers(handlers =>
            {
                handlers.AddHandler<Entry, CustomEntryRenderer>();
                handlers.AddHandler<Utility.CustomWebView, CustomWebViewHandler>();
                handlers.AddCompatibilityRenderer(typeof(Utility.JWebView), typeof(JWebViewRend));
            });
#endif
            return builder.Build();
        }
    }
}
