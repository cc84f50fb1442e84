/*
 * Prepares folders, opens the URL in the system browser, and also downloads the same URL into a
 * folder under the documents path using WebClient. Callers learn the outcome only through
 * OnFileDownloaded. An exception thrown while the download is being started raises the event with
 * false. The completion callback raises it with false on error and with true otherwise.
 */
using Microsoft.Maui.ApplicationModel;
using System.Net;
using ZalvaZo.Portable.DownloadNewVersion;

namespace ZalvaZo.Android.AndroidDownloadFile
{
    public class AndroidDownloader : IDownloader
    {
        public event EventHandler<DownloadEventArgs> OnFileDownloaded;

        public void DownloadFile(string url, string folder)
        {
            var pathToNewFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
            var downloadmain = Microsoft.Maui.ApplicationModel.Platform.AppContext.GetExternalFilesDirs(null);

            var directoryToCheck = "";
            // Uses the second external files directory when the device reports one, and otherwise
            // falls back to the first.
            if (downloadmain.Length > 1 && downloadmain[1] != null)
            { directoryToCheck = System.IO.Path.Combine(downloadmain[1].AbsolutePath, "braredor"); }
            else
                directoryToCheck = System.IO.Path.Combine(downloadmain[0].AbsolutePath, "braredor");


            System.IO.Directory.CreateDirectory(directoryToCheck);
            var pathToNewFolder2 = System.IO.Path.Combine(pathToNewFolder, folder);
            System.IO.Directory.CreateDirectory(pathToNewFolder2);
            // The browser launch is not awaited, so the download below starts whatever the browser
            // does.
            Microsoft.Maui.ApplicationModel.Browser.OpenAsync(url, BrowserLaunchMode.SystemPreferred);

            try
            {
                var client = new WebClient();
                client.DownloadFileCompleted += new System.ComponentModel.AsyncCompletedEventHandler(Completed);
                // The saved name is the last segment of the URL; for example, a URL ending in
                // /app.apk is saved as app.apk inside the target folder.
                var filename = System.IO.Path.Combine(pathToNewFolder2, System.IO.Path.GetFileName(url));
                client.DownloadFileAsync(new System.Uri(url), filename);
            }
            catch (Exception exc)
            {
                if (OnFileDownloaded != null)
                {
                    OnFileDownloaded(this, new DownloadEventArgs(false));
                }
            }
        }
        private void Completed(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            // A non-null Error means the transfer failed; the return keeps the success event from
            // also firing.
            if (e.Error != null)
            {
                if (OnFileDownloaded != null)
                {
                    OnFileDownloaded(this, new DownloadEventArgs(false));
                }
                return;
            }

            if (OnFileDownloaded != null)
            {
                OnFileDownloaded(this, new DownloadEventArgs(true));
            }
        }
    }
}
