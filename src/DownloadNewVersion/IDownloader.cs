/*
 * Declares a download whose result arrives through an event, not a return value.
 */
namespace ZalvaZo.Portable.DownloadNewVersion
{
    public interface IDownloader
    {
        void DownloadFile(string url, string folder);

        event EventHandler<DownloadEventArgs> OnFileDownloaded;
    }
}
