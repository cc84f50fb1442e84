// Stand-ins for the phone's device services that MAUI Essentials reaches (preferences, secure
// storage, connectivity, device info and display, file system, app info, text to speech, browser).
// They keep their data in the phone's folder and print what a person would see or hear; the permission
// dialogs are answered "allow".
using System.Net.Sockets;
using System.Reflection;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Media;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;

namespace ZalvaZo.Host
{
    public sealed class Device : IPreferences, ISecureStorage, IConnectivity, IDeviceInfo, IDeviceDisplay, IFileSystem, IAppInfo, ITextToSpeech, IBrowser
    {
        readonly string home;
        readonly Uri server;
        readonly Dictionary<string, string> preferences, secrets;

        public Device(string home, Uri server)
        {
            this.home = home;
            this.server = server;
            Directory.CreateDirectory(AppDataDirectory);
            Directory.CreateDirectory(CacheDirectory);
            preferences = Load("preferences.json");
            secrets = Load("securestorage.json");
        }

        /// <summary>Hands every stand-in to MAUI Essentials, whose setters are internal.</summary>
        public void Install()
        {
            Set(typeof(Preferences), "SetDefault", this);
            Set(typeof(SecureStorage), "SetDefault", this);
            Set(typeof(Connectivity), "SetCurrent", this);
            Set(typeof(DeviceInfo), "SetCurrent", this);
            Set(typeof(DeviceDisplay), "SetCurrent", this);
            Set(typeof(FileSystem), "SetCurrent", this);
            Set(typeof(AppInfo), "SetCurrent", this);
            Set(typeof(TextToSpeech), "SetDefault", this);
            Set(typeof(Browser), "SetDefault", this);
            // The permission dialogs (microphone...) answered "allow": MAUI has no platform code for them here.
            var harmony = new HarmonyLib.Harmony("ZalvaZo.Host");
            if (!HarmonyLib.Harmony.HasAnyPatches(harmony.Id))
                foreach (var name in new[] { "CheckStatusAsync", "RequestAsync" })
                    harmony.Patch(typeof(Permissions.BasePlatformPermission).GetMethod(name), prefix: new HarmonyLib.HarmonyMethod(typeof(Device).GetMethod(nameof(Granted), BindingFlags.Static | BindingFlags.NonPublic)));
        }

        /// <summary>
        /// As a Harmony prefix, this sets __result and returns false, which skips the original
        /// method. Every permission check or request therefore reports Granted, whereas MAUI
        /// reports the platform's actual status.
        /// </summary>
        static bool Granted(ref Task<PermissionStatus> __result)
        {
            __result = Task.FromResult(PermissionStatus.Granted);
            return false;
        }

        static void Set(Type type, string setter, object value) =>
            type.GetMethod(setter, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).Invoke(null, [value]);

        Dictionary<string, string> Load(string file)
        {
            var path = Path.Combine(home, file);
            return File.Exists(path) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path)) : new();
        }

        void Save(Dictionary<string, string> store, string file)
        {
            lock (store) File.WriteAllText(Path.Combine(home, file), JsonConvert.SerializeObject(store));
        }

        // Preferences
        string Key(string key, string sharedName) => sharedName == null ? key : sharedName + "/" + key;
        public bool ContainsKey(string key, string sharedName = null) { lock (preferences) return preferences.ContainsKey(Key(key, sharedName)); }
        public void Remove(string key, string sharedName = null) { lock (preferences) preferences.Remove(Key(key, sharedName)); Save(preferences, "preferences.json"); }
        public void Clear(string sharedName = null)
        {
            lock (preferences) foreach (var k in preferences.Keys.Where(k => sharedName == null ? !k.Contains('/') : k.StartsWith(sharedName + "/")).ToList()) preferences.Remove(k);
            Save(preferences, "preferences.json");
        }
        public void Set<T>(string key, T value, string sharedName = null) { lock (preferences) preferences[Key(key, sharedName)] = JsonConvert.SerializeObject(value); Save(preferences, "preferences.json"); }
        public T Get<T>(string key, T defaultValue, string sharedName = null)
        {
            lock (preferences) return preferences.TryGetValue(Key(key, sharedName), out var v) ? JsonConvert.DeserializeObject<T>(v) : defaultValue;
        }

        // Secure storage
        public Task<string> GetAsync(string key) { lock (secrets) return Task.FromResult(secrets.GetValueOrDefault(key)); }
        /// <summary>
        /// Values are written unencrypted to securestorage.json, whereas MAUI's secure storage
        /// encrypts them with the platform keystore.
        /// </summary>
        public Task SetAsync(string key, string value) { lock (secrets) secrets[key] = value; Save(secrets, "securestorage.json"); return Task.CompletedTask; }
        public bool Remove(string key) { bool removed; lock (secrets) removed = secrets.Remove(key); Save(secrets, "securestorage.json"); return removed; }
        public void RemoveAll() { lock (secrets) secrets.Clear(); Save(secrets, "securestorage.json"); }

        // Connectivity: the phone is online when the app's server answers.
        public NetworkAccess NetworkAccess
        {
            get
            {
                using var client = new TcpClient();
                // Each read judges being online by whether a TCP connection to the server opens
                // within one second. MAUI reads the platform's network state instead.
                try { return client.ConnectAsync(server.Host, server.Port).Wait(1000) ? NetworkAccess.Internet : NetworkAccess.None; }
                catch (AggregateException) { return NetworkAccess.None; }
            }
        }
        public IEnumerable<ConnectionProfile> ConnectionProfiles => [ConnectionProfile.WiFi];
        /// <summary>
        /// This never fires, whereas MAUI raises it when the network changes.
        /// </summary>
        public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged { add { } remove { } }

        // Device info and display
        public string Model => "Host";
        public string Manufacturer => "ZalvaZo";
        public string Name => Environment.MachineName;
        public string VersionString => "14";
        public Version Version => new(14, 0);
        public DevicePlatform Platform => DevicePlatform.Android;
        public DeviceIdiom Idiom => DeviceIdiom.Phone;
        public DeviceType DeviceType => DeviceType.Virtual;
        public bool KeepScreenOn { get; set; }
        public DisplayInfo MainDisplayInfo => new(1080, 2340, 2.75, DisplayOrientation.Portrait, DisplayRotation.Rotation0);
        public event EventHandler<DisplayInfoChangedEventArgs> MainDisplayInfoChanged { add { } remove { } }

        // File system: the app's package files are the Android head's assets.
        public string CacheDirectory => Path.Combine(home, "cache");
        public string AppDataDirectory => Path.Combine(home, "files");
        static string Package(string file) => Path.Combine(AppContext.BaseDirectory, "assets", file);
        public Task<Stream> OpenAppPackageFileAsync(string filename) => Task.FromResult<Stream>(File.OpenRead(Package(filename)));
        public Task<bool> AppPackageFileExistsAsync(string filename) => Task.FromResult(File.Exists(Package(filename)));

        // App info
        public string PackageName => "com.zalvazo.app";
        string IAppInfo.Name => "ZalvaZo";
        string IAppInfo.VersionString => "1.0";
        Version IAppInfo.Version => new(1, 0);
        public string BuildString => "1";
        public void ShowSettingsUI() => Console.WriteLine("[settings] the app's settings page opens");
        public AppTheme RequestedTheme => AppTheme.Light;
        public AppPackagingModel PackagingModel => AppPackagingModel.Packaged;
        public LayoutDirection RequestedLayoutDirection => LayoutDirection.LeftToRight;

        // Text to speech and browser
        public Task<IEnumerable<Locale>> GetLocalesAsync() => Task.FromResult(Enumerable.Empty<Locale>());
        /// <summary>
        /// This only prints the text and completes at once. MAUI speaks the text and completes when
        /// the speech ends.
        /// </summary>
        public Task SpeakAsync(string text, SpeechOptions options = null, CancellationToken cancelToken = default)
        {
            Console.WriteLine("[speech] " + text);
            return Task.CompletedTask;
        }
        public Task<bool> OpenAsync(Uri uri, BrowserLaunchOptions options)
        {
            Console.WriteLine("[browser] " + uri);
            return Task.FromResult(true);
        }
    }
}
