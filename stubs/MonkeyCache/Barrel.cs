// Stand-in for the MonkeyCache.FileStore package (not served here): a file cache with expiry,
// holding only the members the app calls.
using System.Text;

namespace MonkeyCache
{
    public interface IBarrel
    {
        void Add<T>(string key, T data, TimeSpan expireIn);
        T Get<T>(string key);
        bool IsExpired(string key);
        void EmptyAll();
    }
}

namespace MonkeyCache.FileStore
{
    /// <summary>
    /// One file per key under LocalApplicationData/ApplicationId: the first line holds the expiry
    /// (UTC ticks), the rest the data. Only strings are stored, as the app stores them.
    /// </summary>
    public class Barrel : IBarrel
    {
        public static string ApplicationId { get; set; } = "";

        /// <summary>Folder that holds the application folders; the host may point it elsewhere.</summary>
        public static string CacheRoot { get; set; } = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

        public static IBarrel Current { get; } = new Barrel();

        string Folder => Path.Combine(CacheRoot, ApplicationId);

        string FileOf(string key) =>
            Path.Combine(Folder, Convert.ToHexString(System.Security.Cryptography.SHA256.HashData(Encoding.UTF8.GetBytes(key))));

        public void Add<T>(string key, T data, TimeSpan expireIn)
        {
            Directory.CreateDirectory(Folder);
            var expires = DateTime.UtcNow.Add(expireIn).Ticks;
            File.WriteAllText(FileOf(key), expires + "\n" + Convert.ToString(data));
        }

        public T Get<T>(string key)
        {
            var file = FileOf(key);
            if (!File.Exists(file))
                return default;
            var text = File.ReadAllText(file);
            return (T)(object)text.Substring(text.IndexOf('\n') + 1);
        }

        public bool IsExpired(string key)
        {
            var file = FileOf(key);
            if (!File.Exists(file))
                return true;
            using var reader = new StreamReader(file);
            return !long.TryParse(reader.ReadLine(), out var expires) || expires <= DateTime.UtcNow.Ticks;
        }

        public void EmptyAll()
        {
            if (Directory.Exists(Folder))
                Directory.Delete(Folder, true);
        }
    }
}
