// The phone's part around the app: installs the device stand-ins, points the app at its server,
// starts the app through MauiProgram, opens its window and plays the finger on it. Each typed
// command returns what the phone printed meanwhile. It holds no app logic.
using System.Diagnostics;
using System.Reflection;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Handlers;
using ZalvaZo.Portable;
using ZalvaZo.Portable.FetchBusiness;
using ZalvaZo.Portable.Invoice;

namespace ZalvaZo.Host
{
    public sealed class Phone : IPlatformApplication, IDisposable
    {
        public static readonly string DefaultServer = $"http://127.0.0.1:{Environment.GetEnvironmentVariable("ZALVAZO_PORT") ?? "5332"}/api/";
        static readonly Tee output = new(Console.Out);
        static readonly HttpWatch http = new();

        readonly UiThread ui = new();
        readonly Device device;
        Window window;
        string answer;
        IShellContentController failed;

        /// <summary>The web service's stand-in started in this process, if the setting left the default.</summary>
        public WebApplication Server { get; }
        public IServiceProvider Services { get; private set; }
        public IApplication Application { get; private set; }

        static Phone()
        {
            Console.SetOut(output);
            // The app blocks pool threads with .Wait(); a phone's pool has room enough that its other work still starts at once.
            ThreadPool.SetMinThreads(32, 32);
            DiagnosticListener.AllListeners.Subscribe(http);
        }

        /// <param name="server">The app's web service; null reads ZALVAZO_SERVER, else the default, which is started here.</param>
        /// <param name="home">The phone's storage folder; null reads ZALVAZO_HOME, else a folder under the user's data.</param>
        public Phone(string server = null, string home = null)
        {
            server ??= Environment.GetEnvironmentVariable("ZALVAZO_SERVER");
            var root = new Uri(new Uri(server ?? DefaultServer), "/").ToString();
            if (server == null) Server = ZalvaZo.Server.Program.StartAsync(root.TrimEnd('/')).GetAwaiter().GetResult();
            server ??= DefaultServer;
            FetchData.BaseAllAddress = server;
            FetchData.BaseAllAddressHTTP = ClsUrls.callbackurl = root + "VerifyPayZarinPal";
            ClsUrls.requestUrl = root + "payment/request.json";
            ClsUrls.gateWayUrl = root + "payment/StartPay/";
            ZalvaZo.Portable.Utility.ClsUtil.TranslateAddress = root;
            ZalvaZo.Portable.Utility.ClsUtil.PathForPictures = root + "media/";
            home ??= Environment.GetEnvironmentVariable("ZALVAZO_HOME")
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ZalvaZo");
            output.Clear();
            DispatcherProvider.SetCurrent(ui);
            DependencyService.RegisterSingleton<IFontNamedSizeService>(new FontSizes());
            device = new Device(home, new Uri(server));
            device.Install();
            MonkeyCache.FileStore.Barrel.CacheRoot = device.CacheDirectory;
            CommunityToolkit.Maui.Storage.FileSaver.Folder = Path.Combine(home, "Download");
            ui.Send(_ => Start(), null);
            Settle();
        }

        void Start()
        {
            var app = MauiProgram.CreateMauiApp();
            Services = new Answers(app.Services, this);
            IPlatformApplication.Current = this;
            Application = Services.GetRequiredService<IApplication>();
            var context = new MauiContext(Services);
            var controls = (Microsoft.Maui.Controls.Application)Application;
            controls.DescendantAdded += (_, e) => Attach(e.Element, context);
            window = (Window)Application.CreateWindow(new ActivationState(context));
            Attach(window, context);
            Attach(window.Page, context);
            ((IWindow)window).Created();
            ((IWindow)window).Activated();
        }

        /// <summary>Gives a window or page a platform handler, as the phone's screen would: alerts need one.</summary>
        static void Attach(Element element, IMauiContext context)
        {
            if (element.Handler != null) return;
            // Only a Window, a Shell or a ContentPage gets a handler here, and it drives no native
            // control. On a phone MAUI gives every visible element a handler with its platform
            // view.
            IElementHandler handler = element switch
            {
                Window => new WindowHandler(),
                Shell or ContentPage => new PageHandler(),
                _ => null
            };
            if (handler == null) return;
            handler.SetMauiContext(context);
            element.Handler = handler;
        }

        /// <summary>Runs one typed command and returns what was printed meanwhile.</summary>
        public string Run(string command)
        {
            var words = command.Trim().Split(' ', 2);
            var argument = words.Length > 1 ? words[1].Trim() : "";
            try
            {
                switch (words[0])
                {
                    case "show": ui.Send(_ => Show(), null); break;
                    case "tap": ui.Send(_ => Tap(argument), null); break;
                    case "type": ui.Send(_ => Type(argument), null); break;
                    case "back": ui.Send(_ => Back(), null); break;
                    case "tab": ui.Send(_ => Tab(argument), null); break;
                    case "wait": Thread.Sleep(int.TryParse(argument, out var ms) ? ms : 1000); break;
                    case "answer": answer = argument; break;
                    case "": break;
                    default: Console.WriteLine("unknown command: " + words[0] + " (show, tap, type, back, tab, wait, answer)"); break;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("[crash] " + e);
            }
            Settle();
            return output.Clear();
        }

        /// <summary>Waits until the UI thread, the app's web requests and its background work have been quiet for a moment.</summary>
        void Settle()
        {
            var total = Stopwatch.StartNew();
            var quiet = Stopwatch.StartNew();
            while (total.ElapsedMilliseconds < 30000)
            {
                try { ui.Send(_ => Present(), null); }
                catch (Exception e) { Console.WriteLine("[crash] " + e); }
                if (ui.Pending > 0 || http.InFlight > 0 || ThreadPool.PendingWorkItemCount > 0) quiet.Restart();
                else if (quiet.ElapsedMilliseconds >= 200) return;
                Thread.Sleep(10);
            }
        }

        /// <summary>What the screen does to show the current page: the Shell builds its content when it is shown.</summary>
        void Present()
        {
            // On a phone the Shell's renderer builds a section's page when it is shown; here it is
            // built while a command settles. Content whose build threw stays in failed, so it is
            // not tried again until other content becomes current.
            if (window.Page is Shell shell && shell.CurrentItem?.CurrentItem?.CurrentItem is IShellContentController content && content.Page == null && failed != content)
            {
                failed = content;
                content.GetOrCreateContent();
                failed = null;
            }
            Attach(CurrentPage(), window.Handler.MauiContext);
        }

        Page CurrentPage()
        {
            var modals = window.Navigation.ModalStack;
            var page = modals.Count > 0 ? modals[^1] : window.Page;
            while (true)
            {
                var inner = page switch
                {
                    Shell shell => shell.CurrentPage,
                    NavigationPage navigation => navigation.CurrentPage,
                    TabbedPage tabs => tabs.CurrentPage,
                    FlyoutPage flyout => flyout.Detail,
                    _ => null
                };
                if (inner == null) return page;
                page = inner;
            }
        }

        void Show()
        {
            var page = CurrentPage();
            if (window.Page is Shell shell && window.Navigation.ModalStack.Count == 0)
            {
                Console.WriteLine("tabs: " + string.Join(" | ", shell.CurrentItem.Items.Select(t => t == shell.CurrentItem.CurrentItem ? $"*{t.Title}*" : t.Title)));
                var section = shell.CurrentItem.CurrentItem;
                if (section.Items.Count > 1)
                    Console.WriteLine("  " + string.Join(" | ", section.Items.Select(c => c == section.CurrentItem ? $"*{c.Title}*" : c.Title)));
            }
            Console.WriteLine($"== {(string.IsNullOrEmpty(page.Title) ? page.GetType().Name : page.Title)} ==");
            foreach (var line in Screen.Lines(page).Where(l => l.Printed)) Console.WriteLine(line.Text);
        }

        void Tap(string text)
        {
            var lines = Screen.Lines(CurrentPage());
            var line = lines.FirstOrDefault(l => l.Text.Trim(' ', '[', ']').Equals(text, StringComparison.OrdinalIgnoreCase))
                ?? lines.FirstOrDefault(l => l.Text.Contains(text, StringComparison.OrdinalIgnoreCase));
            if (line == null) { Console.WriteLine($"nothing on the screen reads \"{text}\""); return; }
            if (line.Element is VisualElement { IsEnabled: false } or MenuItem { IsEnabled: false }) { Console.WriteLine($"\"{line.Text.Trim()}\" is disabled"); return; }
            switch (line.Element)
            {
                // These are the events a finger gives a MAUI button, in the same order: pressed,
                // released, then clicked, so a command bound to Clicked runs last.
                case IButton button: button.Pressed(); button.Released(); button.Clicked(); return;
                case ToolbarItem item: ((IMenuItemController)item).Activate(); return;
                case RadioButton radio: radio.IsChecked = true; return;
                case CheckBox check: check.IsChecked = !check.IsChecked; return;
                case Microsoft.Maui.Controls.Switch toggle: toggle.IsToggled = !toggle.IsToggled; return;
            }
            for (var e = line.Element; e != null && e != line.Owner; e = e.Parent)
                if (e is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is { } tap)
                {
                    typeof(TapGestureRecognizer).GetMethod("SendTapped", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                        .Invoke(tap, [view, null]);
                    return;
                }
            switch (line.Owner)
            {
                case ListView list: list.NotifyRowTapped(list.ItemsSource.Cast<object>().ToList().IndexOf(line.Item), null); return;
                case CarouselView carousel: carousel.CurrentItem = line.Item; return;
                case SelectableItemsView items when items.SelectionMode != SelectionMode.None: items.SelectedItem = line.Item; return;
            }
            Console.WriteLine($"\"{line.Text.Trim()}\" does nothing when tapped");
        }

        void Type(string argument)
        {
            var inputs = Screen.Lines(CurrentPage()).Select(l => l.Element).OfType<InputView>().Distinct().ToList();
            foreach (var input in inputs.OrderByDescending(i => Screen.Name(i).Length))
            {
                var name = Screen.Name(input);
                if (name.Length > 0 && argument.StartsWith(name + " ", StringComparison.OrdinalIgnoreCase) || argument.Equals(name, StringComparison.OrdinalIgnoreCase))
                {
                    input.Text = argument.Length > name.Length ? argument[(name.Length + 1)..] : "";
                    return;
                }
            }
            Console.WriteLine("no field named so; fields: " + string.Join(", ", inputs.Select(Screen.Name)));
        }

        /// <summary>The Android back key: the top modal page first, then the page's own navigation.</summary>
        void Back()
        {
            var modals = window.Navigation.ModalStack;
            if (modals.Count > 0)
            {
                if (!modals[^1].SendBackButtonPressed()) window.Navigation.PopModalAsync();
            }
            else if (!window.Page.SendBackButtonPressed())
                Console.WriteLine("[back] the app goes to the background");
        }

        void Tab(string title)
        {
            if (window.Page is not Shell shell) { Console.WriteLine("the app has no tabs"); return; }
            bool Is(BaseShellItem item) => item.Title?.Contains(title, StringComparison.OrdinalIgnoreCase) == true;
            foreach (var section in shell.CurrentItem.Items)
            {
                var content = section.Items.FirstOrDefault(c => c.Title.Equals(title, StringComparison.OrdinalIgnoreCase)) ?? (Is(section) ? null : section.Items.FirstOrDefault(Is));
                if (!Is(section) && content == null) continue;
                if (content != null) section.CurrentItem = content;
                shell.CurrentItem = section;
                return;
            }
            Console.WriteLine($"no tab \"{title}\"");
        }

        Task<bool> Alert(Page page, AlertArguments a)
        {
            // Answers at once, where a phone waits for a tap. The result is true only when the
            // alert has an accept button and the preset answer is not its cancel text: with Yes
            // and No and answer "no" it gives false, and with no answer it gives true. The preset
            // answer serves one dialog only.
            var accept = answer == null || a.Cancel == null || !answer.Equals(a.Cancel, StringComparison.OrdinalIgnoreCase);
            Console.WriteLine($"[alert] {a.Title}: {a.Message} ({string.Join(" / ", new[] { a.Accept, a.Cancel }.Where(b => b != null))}) -> {(accept ? a.Accept ?? a.Cancel : a.Cancel)}");
            answer = null;
            return Task.FromResult(accept && a.Accept != null);
        }

        Task<string> Sheet(Page page, ActionSheetArguments a)
        {
            var buttons = a.Buttons?.ToList() ?? [];
            // Chooses at once, where a phone waits. It takes the preset answer even when that
            // names no button, else the first button, else the cancel text; the destruction button
            // is listed but never chosen unless preset.
            var choice = answer ?? buttons.FirstOrDefault() ?? a.Cancel;
            Console.WriteLine($"[sheet] {a.Title}: {string.Join(" / ", buttons.Append(a.Destruction).Append(a.Cancel).Where(b => b != null))} -> {choice}");
            answer = null;
            return Task.FromResult(choice);
        }

        Task<string> Prompt(Page page, PromptArguments a)
        {
            // Returns at once, where a phone waits. It gives null when the preset answer equals
            // the cancel text, as pressing Cancel would; otherwise it gives the answer, else the
            // initial value, else an empty string.
            var text = answer == a.Cancel && answer != null ? null : answer ?? a.InitialValue ?? "";
            Console.WriteLine($"[prompt] {a.Title}: {a.Message} -> {text ?? a.Cancel}");
            answer = null;
            return Task.FromResult(text);
        }

        public void Dispose()
        {
            ui.Stop();
            Server?.StopAsync().GetAwaiter().GetResult();
        }

        /// <summary>The app's services, plus the phone's answers to alerts, action sheets and prompts.</summary>
        sealed class Answers(IServiceProvider services, Phone phone) : IServiceProvider, IKeyedServiceProvider
        {
            public object GetService(Type serviceType) => services.GetService(serviceType);

            public object GetKeyedService(Type serviceType, object serviceKey) => serviceKey switch
            {
                "Microsoft.Maui.Controls.DisplayAlert" => new Func<Page, AlertArguments, Task<bool>>(phone.Alert),
                "Microsoft.Maui.Controls.DisplayActionSheet" => new Func<Page, ActionSheetArguments, Task<string>>(phone.Sheet),
                "Microsoft.Maui.Controls.DisplayPrompt" => new Func<Page, PromptArguments, Task<string>>(phone.Prompt),
                _ => ((IKeyedServiceProvider)services).GetKeyedService(serviceType, serviceKey)
            };

            public object GetRequiredKeyedService(Type serviceType, object serviceKey) =>
                GetKeyedService(serviceType, serviceKey) ?? throw new InvalidOperationException($"No service {serviceType} under {serviceKey}");
        }

        /// <summary>Android's named font sizes, which the app's XAML uses.</summary>
        sealed class FontSizes : IFontNamedSizeService
        {
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
            {
                NamedSize.Micro => 10, NamedSize.Small or NamedSize.Caption => 12, NamedSize.Medium or NamedSize.Subtitle => 16,
                NamedSize.Large => 22, NamedSize.Title => 24, NamedSize.Header => 14, _ => 14
            };
        }

        /// <summary>
        /// An empty mapper and a plain object as the platform element, so no window property
        /// reaches any native window, unlike MAUI's own handlers.
        /// </summary>
        sealed class WindowHandler() : ElementHandler<IWindow, object>(new PropertyMapper<IWindow>(), null)
        {
            protected override object CreatePlatformElement() => new();
        }

        /// <summary>
        /// The same for pages: a handler exists only so that alerts can be shown, with no native
        /// page behind it.
        /// </summary>
        sealed class PageHandler() : ViewHandler<IView, object>(new PropertyMapper<IView>(), null)
        {
            protected override object CreatePlatformView() => new();
        }

        /// <summary>Writes through to the console and keeps a copy for the caller of Run.</summary>
        sealed class Tee(TextWriter inner) : TextWriter
        {
            readonly System.Text.StringBuilder copy = new();
            public override System.Text.Encoding Encoding => inner.Encoding;
            public override void Write(char value) { lock (copy) { copy.Append(value); inner.Write(value); } }
            public override void Write(string value) { lock (copy) { copy.Append(value); inner.Write(value); } }
            public override void WriteLine(string value) { lock (copy) { copy.AppendLine(value); inner.WriteLine(value); } }
            public string Clear() { lock (copy) { var text = copy.ToString(); copy.Clear(); return text; } }
        }

        /// <summary>Counts the app's web requests in flight, so that a command waits for their answers.</summary>
        sealed class HttpWatch : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
        {
            int inFlight;
            public int InFlight => Volatile.Read(ref inFlight);
            public void OnNext(DiagnosticListener listener) { if (listener.Name == "HttpHandlerDiagnosticListener") listener.Subscribe(this); }
            public void OnNext(KeyValuePair<string, object> e)
            {
                if (e.Key == "System.Net.Http.HttpRequestOut.Start") Interlocked.Increment(ref inFlight);
                else if (e.Key == "System.Net.Http.HttpRequestOut.Stop") Interlocked.Decrement(ref inFlight);
            }
            public void OnCompleted() { }
            public void OnError(Exception error) { }
        }
    }
}
