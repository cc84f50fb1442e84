// Stand-in for CommunityToolkit.Maui's FileSaver (package not served here): the "save as" dialog
// of a device, answered by saving into Folder.
namespace CommunityToolkit.Maui.Storage
{
    public class FileSaverResult(string filePath, Exception exception)
    {
        public string FilePath { get; } = filePath;
        public void EnsureSuccess()
        {
            if (exception is not null)
                throw exception;
        }
    }

    public static class FileSaver
    {
        /// <summary>The folder the user picks; the host may point it elsewhere.</summary>
        public static string Folder { get; set; } = Path.Combine(Path.GetTempPath(), "Downloads");

        public static async Task<FileSaverResult> SaveAsync(string fileName, Stream stream, CancellationToken cancellationToken)
        {
            try
            {
                Directory.CreateDirectory(Folder);
                var path = Path.Combine(Folder, fileName);
                await using var file = File.Create(path);
                await stream.CopyToAsync(file, cancellationToken);
                Console.WriteLine($"[file] saved {path}");
                return new FileSaverResult(path, null);
            }
            catch (Exception ex)
            {
                return new FileSaverResult(null, ex);
            }
        }
    }
}

namespace CommunityToolkit.Maui
{
    public static class AppBuilderExtensions
    {
        public static MauiAppBuilder UseMauiCommunityToolkit(this MauiAppBuilder builder) => builder;
    }
}
