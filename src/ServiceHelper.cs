namespace ZalvaZo.Portable
{
    /// <summary>Resolves the app's services from the running application (registered in MauiProgram).</summary>
    public static class ServiceHelper
    {
        public static T GetService<T>() => Current.GetService<T>();

        public static IServiceProvider Current => IPlatformApplication.Current.Services;
    }
}
