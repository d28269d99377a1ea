using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BrisaTec.ApiStandIn;
using BrisaTec.Core;
using BrisaTec.Core.Common;
using BrisaTec.Core.Helper;
using BrisaTec.Core.Services.Services;
using BrisaTec.Host;
using BrisaTec.Model.Entities;
using Microsoft.AspNetCore.Builder;
using PribeRix.DataAccess.SQLite.Connection;
using Plugin.Connectivity;
using Xamarin.Forms;
using Xunit;

namespace BrisaTec.Tests
{
    /// <summary>
    /// The stand-in API on a free loopback port, empty local tables, and the app started as the
    /// host starts it; alerts are recorded and answered by <see cref="Answer"/>. The stand-in keeps
    /// running until the test process ends, so that calls still under way after a test complete.
    /// </summary>
    public sealed class AppSession
    {
        public readonly WebApplication Api;
        public readonly ApiServer Server;
        public readonly ConcurrentQueue<string> Output = new ConcurrentQueue<string>();
        public Func<string, string, string[], string> Answer = (title, message, buttons) => buttons.Last();
        public App App;

        public AppSession()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", TestDb.Folder);
            Environment.SetEnvironmentVariable("BRISATEC_SCAN_CODE", null);
            Api = ApiServer.Start(new[] { "--urls", "http://127.0.0.1:0" });
            Server = (ApiServer)Api.Services.GetService(typeof(ApiServer));
            Environment.SetEnvironmentVariable("BRISATEC_API_URL", ApiServer.Address(Api));
            CrossConnectivity.Current.IsConnected = true;
            CustomConstant.User = null;
            EmptyTables().Wait();
        }

        /// <summary>
        /// Starts the app as the host does, with the user stored at an earlier login if one is given.
        /// </summary>
        public AppSession Start(UserEntity storedUser = null)
        {
            if (storedUser != null)
                new SynotroSQLiteConnection().GetAsyncConnection().InsertAsync(storedUser).Wait();
            App = BrisaTecHost.Start((title, message, buttons) =>
            {
                Alerts.Enqueue($"{title}|{message}");
                return Answer(title, message, buttons);
            }, Output.Enqueue);
            return this;
        }

        public readonly ConcurrentQueue<string> Alerts = new ConcurrentQueue<string>();

        public string WaitForAlert(string part) => Until(() => Alerts.FirstOrDefault(a => a.Contains(part)), $"the alert {part}");

        private static async Task EmptyTables()
        {
            var connection = new SynotroSQLiteConnection(new SQLiteDbFileLocator("brisatec.db3")).GetAsyncConnection();
            foreach (var table in new[] { typeof(AlbumEntity), typeof(SerieEntity), typeof(TimestampEntity), typeof(UserEntity) })
            {
                await connection.CreateTableAsync(table);
                await connection.ExecuteAsync($"DELETE FROM {table.Name}");
            }
        }

        /// <summary>
        /// Signs in as alice through the login page and waits for the menu.
        /// </summary>
        public static AppSession SignedIn()
        {
            var session = new AppSession().Start();
            var login = session.WaitFor<ContentPage>("LoginPage");
            session.Find<Entry>(login, e => e.Placeholder == "Email ou pseudo").Text = "alice";
            session.Find<Entry>(login, e => e.IsPassword).Text = "secret1";
            session.Tap(session.Find<Button>(login, b => b.Text == "Connexion"));
            session.WaitFor<ContentPage>("MenuPage");
            return session;
        }

        public Page Visible
        {
            get
            {
                var page = App.MainPage;
                while (page is MasterDetailPage || page is NavigationPage)
                    page = (page as MasterDetailPage)?.Detail ?? ((NavigationPage)page).CurrentPage;
                return page;
            }
        }

        private string Path()
        {
            var names = new List<string>();
            for (var page = App.MainPage; page != null; page = (page as MasterDetailPage)?.Detail ?? (page as NavigationPage)?.CurrentPage)
                names.Add($"{page.GetType().Name}[{string.Join(",", page.Navigation.NavigationStack.Select(p => p.GetType().Name))}]");
            return string.Join(" > ", names);
        }

        public T VisibleModel<T>() => (T)Visible.BindingContext;

        /// <summary>
        /// Polls (for at most ten seconds) until the probe gives a value that is not null / false.
        /// </summary>
        public T Until<T>(Func<T> probe, string what)
        {
            for (var deadline = DateTime.Now.AddSeconds(10); DateTime.Now < deadline; Thread.Sleep(20))
            {
                try
                {
                    var value = probe();
                    if (value != null && !Equals(value, false))
                        return value;
                }
                catch (Exception)
                {
                    // Not there yet.
                }
            }
            throw new TimeoutException($"Waited in vain for {what}. Output:\n{string.Join("\n", Output)}\nPages: {Path()}");
        }

        /// <summary>
        /// Waits until the page is in view and the host has shown it (its last page line names it).
        /// </summary>
        public T WaitFor<T>(string pageName) where T : Page
            => Until(() => Visible.GetType().Name == pageName && Output.LastOrDefault(line => line.StartsWith("Page: "))?.StartsWith($"Page: {pageName} (") == true ? (T)Visible : null, pageName);

        public string WaitForOutput(string start) => Until(() => Output.FirstOrDefault(line => line.StartsWith(start)), start);

        public T Find<T>(Element root, Func<T, bool> match) where T : Element
            => Descendants(root).OfType<T>().First(match);

        public List<T> All<T>(Element root) where T : Element => Descendants(root).OfType<T>().ToList();

        private static IEnumerable<Element> Descendants(Element element)
            => new[] { element }.Concat(((IElementController)element).LogicalChildren.SelectMany(Descendants));

        /// <summary>
        /// Runs the action with the app pointed at a closed port, as when the service can't be reached.
        /// </summary>
        public void Unreachable(Action action)
        {
            Environment.SetEnvironmentVariable("BRISATEC_API_URL", "http://127.0.0.1:1/");
            try
            {
                action();
            }
            finally
            {
                Environment.SetEnvironmentVariable("BRISATEC_API_URL", ApiServer.Address(Api));
            }
        }

        /// <summary>
        /// Taps the button once it is enabled, as a user can: a command may still be finishing.
        /// </summary>
        public void Tap(Button button)
        {
            Until(() => button.IsEnabled, $"the button {button.Text} enabled");
            ((IButtonController)button).SendClicked();
        }

        /// <summary>
        /// Taps the frame (a menu tile) that shows the given text.
        /// </summary>
        public void TapTile(Page page, string text)
        {
            var tile = Descendants(page).OfType<Frame>().First(f => f.GestureRecognizers.Count > 0 && Descendants(f).OfType<Label>().Any(l => l.Text == text));
            var tap = (TapGestureRecognizer)tile.GestureRecognizers[0];
            tap.Command.Execute(tap.CommandParameter);
        }

        /// <summary>
        /// Goes back as the platform's back button does.
        /// </summary>
        public void Back() => Visible.Navigation.PopAsync().Wait();

        /// <summary>
        /// A token of alice's, as the service gives at login.
        /// </summary>
        public string AliceToken()
            => new UserService(new UriHelper(), null).Connexion(new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("u", "alice"), new KeyValuePair<string, string>("p", "secret1"),
                new KeyValuePair<string, string>("zts", "0"), new KeyValuePair<string, string>("zzz", "")
            }).Result.Token;
    }
}
