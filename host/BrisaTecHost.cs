// The host's platform part: Forms services, pages shown as a renderer would, alerts answered.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BrisaTec.Core;
using BrisaTec.Core.Helper.Interfaces;
using Prism;
using Prism.Ioc;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BrisaTec.Host
{
    /// <summary>
    /// What a phone platform does for the app, without a screen: it runs the Forms services,
    /// shows pages as a renderer would (enables them and raises Appearing / Disappearing), and
    /// hands alerts and action sheets to the given answer (title, message, buttons → pressed button).
    /// </summary>
    public static class BrisaTecHost
    {
        /// <summary>
        /// Serves only as the subscriber key for both alert signals, so the unsubscribes below
        /// remove handlers left by an earlier Start and a second call leaves one handler per signal
        /// instead of two.
        /// </summary>
        private static readonly object Platform = new object();

        /// <summary>
        /// The services and alert handlers are set before the App is built, so whatever the App's
        /// constructor or start does finds them. The answer function gets the title, the message
        /// (null for action sheets) and the buttons offered, and returns the label pressed.
        /// </summary>
        public static App Start(Func<string, string, string[], string> answer, Action<string> output)
        {
            Device.PlatformServices = new PlatformServices(output);
            // Forms looks this service up through DependencyService for its system resources; here
            // they are always an empty dictionary.
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            MessagingCenter.Unsubscribe<Page, AlertArguments>(Platform, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(Platform, Page.ActionSheetSignalName);
            // The handler moves to the thread pool so a blocking answer, such as a console read,
            // does not hold the thread that raised the alert; the page's awaited result completes
            // only at SetResult.
            MessagingCenter.Subscribe<Page, AlertArguments>(Platform, Page.AlertSignalName, (page, alert) => Task.Run(() =>
            {
                output($"Alert: {alert.Title} | {alert.Message}");
                // Accept comes first and Cancel last, with missing buttons dropped: Accept "Oui"
                // and Cancel "Non" give ["Oui", "Non"], while an alert with no Accept offers only
                // its Cancel.
                var pressed = answer(alert.Title, alert.Message, new[] { alert.Accept, alert.Cancel }.Where(b => b != null).ToArray());
                // Only the Accept label gives true; any other text, including one not offered,
                // counts as cancel, and the null check keeps a null answer from matching a null
                // Accept.
                alert.SetResult(alert.Accept != null && pressed == alert.Accept);
            }));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(Platform, Page.ActionSheetSignalName, (page, sheet) => Task.Run(() =>
            {
                output($"Action sheet: {sheet.Title}");
                // The order is destruction, the other buttons, then cancel, without nulls: no
                // destruction, Buttons ["A", "B"] and Cancel "Annuler" give ["A", "B", "Annuler"].
                var buttons = new[] { sheet.Destruction }.Concat(sheet.Buttons ?? new string[0]).Append(sheet.Cancel).Where(b => b != null).ToArray();
                var pressed = answer(sheet.Title, null, buttons);
                // An answer not in the list is taken as the cancel button, which may itself be
                // null.
                sheet.SetResult(buttons.Contains(pressed) ? pressed : sheet.Cancel);
            }));

            var screen = new Screen(output);
            var app = new App(new PlatformInitializer());
            // Application raises PropertyChanged when MainPage is replaced, so a new root page is
            // followed from here.
            app.PropertyChanged += (sender, e) => screen.Refresh(app);
            // The constructor may already have set a main page before this handler existed, so it
            // is shown once by hand before start.
            screen.Refresh(app);
            app.SendStart();
            return app;
        }

        private class PlatformInitializer : IPlatformInitializer
        {
            public void RegisterTypes(IContainerRegistry containerRegistry) => containerRegistry.RegisterInstance<IApplicationHelper>(new ApplicationHelper());
        }

        private class ApplicationHelper : IApplicationHelper
        {
            /// <summary>
            /// The version of the assembly holding App, in four-part form such as 1.2.0.0.
            /// </summary>
            public string GetAppVersion() => typeof(App).Assembly.GetName().Version.ToString();
        }

        private class SystemResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        /// <summary>
        /// Follows the page in view: whenever the main page, a navigation stack or a detail
        /// changes, the newly visible page (and the pages holding it) is enabled and appears, and
        /// the one hidden disappears.
        /// </summary>
        private class Screen
        {
            /// <summary>
            /// Looked up once with both public and non-public flags; if Forms had no such property,
            /// this would be null and every Refresh would throw.
            /// </summary>
            private static readonly PropertyInfo IsPlatformEnabled = typeof(VisualElement).GetProperty("IsPlatformEnabled", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            private readonly Action<string> _output;
            /// <summary>
            /// Pages whose events are already hooked, so each page is hooked once; entries are
            /// never removed.
            /// </summary>
            private readonly HashSet<Page> _watched = new HashSet<Page>();
            /// <summary>
            /// The page that last got Appearing, or null.
            /// </summary>
            private Page _visible;

            public Screen(Action<string> output) => _output = output;

            public void Refresh(Application app)
            {
                // Refresh runs from navigation and property events, which may fire on timer or
                // thread-pool threads because BeginInvokeOnMainThread here runs the action inline.
                lock (this)
                {
                    var path = new List<Page>();
                    // The walk goes into a master-detail's Detail or a navigation page's
                    // CurrentPage and stops at any other page. A MasterDetailPage whose Detail is
                    // a NavigationPage showing page X gives [MasterDetailPage, NavigationPage, X],
                    // with X visible; the master page is never on the path.
                    for (var page = app.MainPage; page != null; page = (page as MasterDetailPage)?.Detail ?? (page as NavigationPage)?.CurrentPage)
                    {
                        path.Add(page);
                        IsPlatformEnabled.SetValue(page, true);
                        if (_watched.Add(page))
                            Watch(app, page);
                    }
                    var visible = path.LastOrDefault();
                    // The holding pages are only enabled; Appearing and Disappearing go to the
                    // innermost page alone, and only when it changes.
                    if (visible == _visible)
                        return;
                    // The old page disappears before the new one appears.
                    _visible?.SendDisappearing();
                    _visible = visible;
                    // With no main page, the old page still disappears and nothing appears.
                    if (visible == null)
                        return;
                    _output($"Page: {visible.GetType().Name} ({visible.Title})");
                    visible.SendAppearing();
                }
            }

            /// <summary>
            /// Only these two kinds of page can change which page is visible beneath them; the
            /// handlers are never removed.
            /// </summary>
            private void Watch(Application app, Page page)
            {
                if (page is NavigationPage navigationPage)
                {
                    navigationPage.Pushed += (s, e) => Refresh(app);
                    navigationPage.Popped += (s, e) => Refresh(app);
                    navigationPage.PoppedToRoot += (s, e) => Refresh(app);
                }
                else if (page is MasterDetailPage masterDetailPage)
                {
                    masterDetailPage.PropertyChanged += (s, e) =>
                    {
                        if (e.PropertyName == nameof(MasterDetailPage.Detail))
                            Refresh(app);
                    };
                }
            }
        }

        private class PlatformServices : IPlatformServices
        {
            private static readonly HttpClient Client = new HttpClient();
            private readonly Action<string> _output;

            public PlatformServices(Action<string> output) => _output = output;

            /// <summary>
            /// Together with the inline BeginInvokeOnMainThread, every "main thread" call runs on
            /// whichever thread asks.
            /// </summary>
            public bool IsInvokeRequired => false;
            public OSAppTheme RequestedTheme => OSAppTheme.Light;
            /// <summary>
            /// Reports Android, so the app's checks of Device.RuntimePlatform take their Android
            /// branches.
            /// </summary>
            public string RuntimePlatform => Device.Android;

            public void BeginInvokeOnMainThread(Action action) => action();
            public Ticker CreateTicker() => new TimerTicker();
            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
            public string GetHash(string input) => GetMD5Hash(input);
            /// <summary>
            /// Lower-case hex of the MD5 of the UTF-8 bytes, always 32 characters.
            /// </summary>
            public string GetMD5Hash(string input) => string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
            /// <summary>
            /// Default gives 14 and any other size 10 plus twice its enum value, so a size whose
            /// value is 3 gets 16.
            /// </summary>
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size == NamedSize.Default ? 14 : 10 + 2 * (int)size;
            public Color GetNamedColor(string name) => Color.Default;
            /// <summary>
            /// Every stream comes from one shared HttpClient.
            /// </summary>
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => Client.GetStreamAsync(uri);
            /// <summary>
            /// Each call makes a new StorageFile, but all of them share the one static Root folder.
            /// </summary>
            public IIsolatedStorageFile GetUserStoreForApplication() => new StorageFile();
            public void OpenUriAction(Uri uri) => _output($"Open: {uri}");
            public void QuitApplication() => Environment.Exit(0);
            /// <summary>
            /// Every native view measures 100 by 40 whatever the constraints.
            /// </summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(100, 40));

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                // The first call comes one interval after the start and then every interval on a
                // thread-pool thread, until the callback returns false and the timer is disposed.
                timer = new Timer(_ =>
                {
                    if (!callback())
                        timer.Dispose();
                }, null, interval, interval);
            }
        }

        /// <summary>
        /// The app's own storage (the image cache), in a folder of the temporary directory.
        /// </summary>
        private class StorageFile : IIsolatedStorageFile
        {
            /// <summary>
            /// Created once per process, as a new uniquely named folder under the temporary
            /// directory, so the store starts empty on each run.
            /// </summary>
            private static readonly string Root = Directory.CreateTempSubdirectory("brisatec-store").FullName;

            private static string Full(string path) => Path.Combine(Root, path);
            public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));
            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult((DateTimeOffset)File.GetLastWriteTime(Full(path)));
            /// <summary>
            /// Without a share mode given, other readers may still open the file.
            /// </summary>
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }

        private class TimerTicker : Ticker
        {
            private Timer _timer;

            /// <summary>
            /// Signals every 16 milliseconds, starting 16 milliseconds after enabling, which is
            /// about 60 per second.
            /// </summary>
            protected override void EnableTimer() => _timer = new Timer(_ => SendSignals(), null, 16, 16);

            /// <summary>
            /// The disposed timer stays in the field until the next EnableTimer replaces it.
            /// </summary>
            protected override void DisableTimer() => _timer?.Dispose();
        }
    }
}
