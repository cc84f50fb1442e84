/*
 * Loads the latest published version from the backend when the page is built, shows it beside
 * ClsUtil.VersionMobile, and enables the download button only when the two differ. The download
 * button fetches the file at the path shown in txtdownloadpath and passes the response stream to
 * the toolkit FileSaver to store it. The activity indicator, button and wait label are toggled
 * together around each network step.
 */
using CommunityToolkit.Maui.Storage;

using ZalvaZo.Portable.FetchBusiness;
using ZalvaZo.Portable.Utility;

namespace ZalvaZo.Portable.DownloadNewVersion ;

public partial class NewVersionDownload : ContentPage
{
    public IDownloader downloader { get; set; }

    public NewVersionDownload()
    {
        InitializeComponent();
        // This call is not awaited, so the constructor returns first and the labels fill in later.
        getlastversionfromback();


    }

    private async void getlastversionfromback()
    {
        activityindicatorset(true);

        ClsGeneralReturn<ClsVersionFromBack> ret = new ClsGeneralReturn<ClsVersionFromBack>();
        ClsHttpCallA<string> clsHttpcall = new ClsHttpCallA<string>();
        string response = await clsHttpcall.CallHttp("Users/GetLastVersion", "", "", "");

        ret = ret.MakeClass(response);

        txtcurrentversion.Text =ClsUtil.VersionMobile;
        txtlastversion.Text = ret.ThisReturnObject.LastVersionPublished ;
        txtdownloadpath.Text = ret.ThisReturnObject.LastVersionApkPath;

        // Plain string comparison: any difference, even an older server value, enables the
        // download.
        if (ClsUtil.VersionMobile != txtlastversion.Text)
        {
            txtcurrentversionTxt.Text = ret.ThisReturnObject.LastVersionPublishedTxt;
            ButtDownload.IsEnabled = true;
        }
        else
        {
            txtcurrentversionTxt.Text = "You Have last Version";
            ButtDownload.IsEnabled = false ;
        }
        
        activityindicatorset(false);

    }

    /// <summary>
    /// Enabled, running and visible change together so the indicator shows and hides as one.
    /// </summary>
    private void activityindicatorset(bool th)
    {
        activityindicator.IsEnabled = th;
        activityindicator.IsRunning = th;
        activityindicator.IsVisible = th;
    }
    private void OnFileDownloaded(object sender, DownloadEventArgs e)
    {
        if (e.FileSaved == true)
        {
            DisplayAlert("XF Downloader", "File Saved Successfully", "Close");
        }
        else
        {
            DisplayAlert("XF Downloader", "Error while saving the file", "Close");
        }
    }

    private async void OnDownloadClicked(object sender, EventArgs e)
    {
        await DownloadCurrentTrack(new CancellationToken());
    }

    private async Task DownloadCurrentTrack(CancellationToken cancellationToken)
    {
        cancellationToken.ThrowIfCancellationRequested();
        
        activityindicatorset(true);
        ButtDownload.IsEnabled = false;
        txtwait.IsVisible = true;
        try
        {
            var client = new HttpClient();
            // Caps buffered content at 100,000,000 bytes and allows three minutes before timing
            // out.
            client.MaxResponseContentBufferSize = 100000000;
            client.Timeout = new TimeSpan(00, 03, 00);
            // GetAsync buffers the whole body by default before returning, so the size cap above
            // applies to the file.
            using var httpResponse = await client.GetAsync(new Uri(txtdownloadpath.Text), cancellationToken);
            
            // A non-success status throws here and is reported by the outer catch as a download
            // error.
            httpResponse.EnsureSuccessStatusCode();
            
            var strm = await httpResponse.Content.ReadAsStreamAsync(cancellationToken);
            try
            {
                var fileSaverResult = await FileSaver.SaveAsync("BrareDor.ir.apk", strm, cancellationToken); ;
                // Throws if saving did not succeed, so the inner catch reports save errors apart
                // from download errors.
                fileSaverResult.EnsureSuccess();
                await DisplayAlert("Note", $"File saved at: {fileSaverResult.FilePath}", "Ok");
            }
            catch (Exception saveEx)
            {
                await DisplayAlert("Note", $"Cannot save file because: {saveEx.Message}", "Ok");
            }
        }
        catch (Exception ex)
        {
            await DisplayAlert("Note", $"Cannot download file because: {ex.Message}", "Ok");
        }

        // Also runs after either catch, so the button is re-enabled on failure too.
        activityindicatorset(false);
        txtwait.IsVisible = false ;
        ButtDownload.IsEnabled = true;


    }
}
