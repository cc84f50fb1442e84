/*
 * Declares a contract with a single method that closes the app.
 */
namespace ZalvaZo.Portable.CommonClass
{
    public interface IAndroidCloseAllTwiceBackPress
    {
        void CloseApp();
    }
}
