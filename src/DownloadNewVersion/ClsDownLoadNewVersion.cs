/*
 * Downloads the file at HttpPathOfDownload into the user's documents folder under a fixed file
 * name and reports success as a bool. ClsVersionFromBack only holds three version strings.
 */
namespace ZalvaZo.Portable.DownloadNewVersion
{
    public class ClsDownLoadNewVersion
    {
        public string HttpPathOfDownload { get; set; } = "http://downloads.example/files/app-release.apk";
        public async Task<bool> DownloadApkAsync()
        {
            // Because the name is fixed and File.Create truncates, each download overwrites the
            // previous one.
            var downloadedFilePath = Path.Combine(Environment.GetFolderPath(
              Environment.SpecialFolder.MyDocuments), "BrareDor.ir.apk");
            return await DownloadFileAsync(this.HttpPathOfDownload, downloadedFilePath);
        }

        /// <summary>
        /// Any failure in the request, the file creation or the copy is caught and returned as
        /// false, so callers never see the exception.
        /// </summary>
        private async Task<bool> DownloadFileAsync(string fileUrl, string downloadedFilePath)
        {
            try
            {
                using (var httpClient = new HttpClient())
                {
                    var stream = await httpClient.GetStreamAsync(fileUrl);
                    using (var fileStream = File.Create(downloadedFilePath))
                    {
                        await stream.CopyToAsync(fileStream);
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                return false;
            }
        }
    }

    public class ClsVersionFromBack
    {
        public string LastVersionPublished { get; set; }
        public string LastVersionPublishedTxt { get; set; }
        public string LastVersionApkPath { get; set; }
    }
}
