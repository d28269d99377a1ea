/*
 * The Prism application for the app: it fills the DryIoc container and a second container,
 * `Synotro.IoC`, with a logger, SQLite accessors, repositories, services, navigable pages and a
 * dialog. Prism calls `RegisterTypes` before `OnInitialized`, so everything resolved at startup is
 * already registered. `OnInitialized` picks the first page by asking the user service for a
 * connected user, storing it in `CustomConstant.User` when found. `OnStart` sets up App Center
 * crash reporting and asks the user on the main thread before each crash report is sent.
 */
using System;
using System.Threading.Tasks;
using BrisaTec.Core.Common;
using BrisaTec.Core.Helper;
using BrisaTec.Core.Helper.Interfaces;
using BrisaTec.Core.Logger;
using BrisaTec.Core.Repositories.Interfaces;
using BrisaTec.Core.Repositories.Repositories;
using BrisaTec.Core.ViewModels;
using BrisaTec.Core.ViewModels.Album;
using BrisaTec.Core.ViewModels.Alert;
using BrisaTec.Core.ViewModels.Bedetheque;
using BrisaTec.Core.ViewModels.Dialog;
using BrisaTec.Core.ViewModels.LastPurchases;
using BrisaTec.Core.ViewModels.Login;
using BrisaTec.Core.ViewModels.MasterDetailPageViewModels;
using BrisaTec.Core.ViewModels.Menu;
using BrisaTec.Core.ViewModels.Parameter;
using BrisaTec.Core.ViewModels.Serie;
using BrisaTec.Core.ViewModels.Wishlist;
using BrisaTec.Core.Views;
using BrisaTec.Core.Views.Album;
using BrisaTec.Core.Views.Alert;
using BrisaTec.Core.Views.Bedetheque;
using BrisaTec.Core.Views.LastPurchases;
using BrisaTec.Core.Views.Login;
using BrisaTec.Core.Views.MasterDetailPages;
using BrisaTec.Core.Views.Menu;
using BrisaTec.Core.Views.Parameter;
using BrisaTec.Core.Views.Serie;
using BrisaTec.Core.Views.Wishlist;
using BrisaTec.Core.Services.Interfaces;
using BrisaTec.Core.Services.Services;
using BrisaTec.Core.Views.Dialog;
using BrisaTec.Model;
using BrisaTec.Model.Entities;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using PribeRix.Core;
using PribeRix.Core.Entities;
using PribeRix.Core.Log;
using PribeRix.DataAccess.Accessor;
using PribeRix.DataAccess.SQLite;
using PribeRix.DataAccess.SQLite.Connection;
using Prism;
using Prism.DryIoc;
using Prism.Ioc;
using Prism.Navigation;
using Xamarin.Forms;

namespace BrisaTec.Core
{
    public partial class App : PrismApplication
    {
        /// <summary>
        /// Built in the constructor rather than resolved, so it is separate from the container's
        /// singleton; startup errors and crash report events are logged through it.
        /// </summary>
        public ISynotroLogger _appCenterLogger;
        public App(IPlatformInitializer initializer) : base(initializer)
        {
            _appCenterLogger = new AppCenterLogger();
        }

        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Singleton in the Prism container; the next line registers a further instance in
            // `Synotro.IoC`, so the two containers hold different logger objects.
            containerRegistry.RegisterSingleton<ISynotroLogger, AppCenterLogger>();

            // The local tables, each kept by a repository over its SQLite accessor.
            Synotro.IoC.RegisterSingleton<ISynotroLogger>(new AppCenterLogger());
            // The database file locator is registered in `Synotro.IoC`, the same container that
            // receives every table accessor below.
            Synotro.IoC.RegisterSingleton<ISQLiteDbFileLocator>(new SQLiteDbFileLocator("brisatec.db3"));
            RegisterLocalTable<AlbumEntity, IAlbumRepository, AlbumRepository>(containerRegistry);
            RegisterLocalTable<SerieEntity, ISerieRepository, SerieRepository>(containerRegistry);
            RegisterLocalTable<TimestampEntity, ITimestampRepository, TimestampRepository>(containerRegistry);
            RegisterLocalTable<UserEntity, IUserRepository, UserRepository>(containerRegistry);

            containerRegistry.RegisterSingleton<IUriHelper, UriHelper>();
            // Plain `Register` gives a new service instance on each resolve, unlike the singletons
            // above.
            containerRegistry.Register<IUserService, UserService>();
            containerRegistry.Register<ICollectionService, CollectionService>();
            containerRegistry.Register<IWishlistService, WishlistService>();
            containerRegistry.Register<IBelService, BelService>();
            containerRegistry.Register<ILogoutService, LogoutService>();
            containerRegistry.Register<IAlertDialogService, AlertDialogService>();

            // Registered without a view model so it can be a segment in navigation URIs such as
            // the ones built below.
            containerRegistry.RegisterForNavigation<NavigationPage>();
            containerRegistry.RegisterForNavigation<LoginPage, LoginPageViewModel>();
            containerRegistry.RegisterForNavigation<MasterMenuPage, MasterMenuPageViewModel>();
            containerRegistry.RegisterForNavigation<MenuPage, MenuPageViewModel>();
            containerRegistry.RegisterForNavigation<SeriePage, SeriePageViewModel>();
            containerRegistry.RegisterForNavigation<SerieDetailPage, SerieDetailPageViewModel>();
            containerRegistry.RegisterForNavigation<SerieAlbumDetailPage, SerieAlbumDetailPageViewModel>();
            containerRegistry.RegisterForNavigation<AlbumPage, AlbumPageViewModel>();
            containerRegistry.RegisterForNavigation<AlbumImagePage, AlbumImagePageViewModel>();
            containerRegistry.RegisterForNavigation<WishlistPage, WishlistPageViewModel>();
            containerRegistry.RegisterForNavigation<LastPurchasesPage, LastPurchasesViewModel>();
            containerRegistry.RegisterForNavigation<AlertPage, AlertPageViewModel>();
            containerRegistry.RegisterForNavigation<ParameterPage, ParameterPageViewModel>();
            containerRegistry.RegisterForNavigation<SearchInBedethequePage, SearchInBedethequeViewModel>();
            containerRegistry.RegisterForNavigation<AlbumResultSearchPage, AlbumResultSearchPageViewModel>();
            containerRegistry.RegisterForNavigation<SearchAlbumDetailPage, SearchAlbumDetailPageViewModel>();
            containerRegistry.RegisterForNavigation<TestPage, TestViewModel>();
            // Registered for Prism's dialog service rather than for page navigation.
            containerRegistry.RegisterDialog<DialogView, DialogViewModel>();
        }

        /// <summary>
        /// Splits each table across both containers: one SQLite accessor per entity type, keyed by
        /// `long`, is a singleton in `Synotro.IoC`, while the repository is transient in the Prism
        /// container. The constraints require a class with a parameterless constructor that
        /// implements `ISynotroEntity`.
        /// </summary>
        private static void RegisterLocalTable<TEntity, TRepositoryInterface, TRepository>(IContainerRegistry containerRegistry)
            where TEntity : class, ISynotroEntity, new()
            where TRepository : TRepositoryInterface
        {
            Synotro.IoC.RegisterSingleton<ISynotroDataAccessor<TEntity, TEntity, long>, SynotroSimpleDataAccessorSQLite<TEntity>>();
            containerRegistry.Register<TRepositoryInterface, TRepository>();
        }

        protected override void OnResume()
        {
            base.OnResume();
        }

        protected override async void OnInitialized()
        {
            // Loads the XAML resources before any page is created by navigation.
            InitializeComponent();
            try
            {
                // Awaited on the starting thread, so pages are built there; any failure lands in
                // the catch below and falls back to the login page.
                await NavigateToFirstPage();
            }
            catch (Exception e)
            {
                // Logged with a null message, so only the exception carries detail.
                _appCenterLogger.Error(null, e);
                await NavigateToLoginPage();
            }
        }

        private async Task NavigateToFirstPage()
        {
            // Resolved on demand; a null result means no connected user, and the login page is
            // shown.
            var user = await Container.Resolve<IUserService>().GetCurrentUserConnected();

            if (user == null)
            {
                await NavigateToLoginPage();
                return;
            }

            // Stored before navigating so the menu pages that follow can read the current user.
            CustomConstant.User = new User(user);

            // The Prism URI `MasterMenuPage/NavigationPage/MenuPage` builds the master-detail page
            // with `MenuPage` inside a navigation page as its detail.
            await NavigationService.NavigateAsync($"{NavigationUri.MasterMenuPage}/{NavigationUri.NavigationPage}/{NavigationUri.MenuPage}");
        }

        /// <summary>
        /// Login sits inside a navigation page, so pages pushed from it get a navigation bar.
        /// </summary>
        private Task NavigateToLoginPage() => NavigationService.NavigateAsync($"{NavigationUri.NavigationPage}/{NavigationUri.LoginPage}");

        protected override async void OnStart()
        {
            base.OnStart();
            // The confirmation callback and event handlers are all set before `AppCenter.Start`,
            // so reports that Crashes processes when it starts already go through them.
            AppCenter.LogLevel = LogLevel.Verbose;
            Crashes.ShouldAwaitUserConfirmation = AppCenterCrashUserConfirmationHandler;
            Crashes.SendingErrorReport += CrashesOnSendingErrorReport;
            Crashes.SentErrorReport += CrashesOnSentErrorReport;
            Crashes.FailedToSendErrorReport += CrashesOnFailedToSendErrorReport;
            // Starts App Center with one key per platform, enabling Analytics and Crashes.
            AppCenter.Start("android={APPCENTER_ANDROID_SECRET};" + "ios={APPCENTER_IOS_SECRET};",
                typeof(Analytics), typeof(Crashes));
        }

        /// <summary>
        /// Logs the report with the exception that stopped its upload.
        /// </summary>
        private void CrashesOnFailedToSendErrorReport(object sender, FailedToSendErrorReportEventArgs e)
        {
            _appCenterLogger.Error($"{e.Report}", e.Exception);
        }

        private void CrashesOnSentErrorReport(object sender, SentErrorReportEventArgs e)
        {
            // Logs the report after App Center has sent it.
            _appCenterLogger.Info($"{e.Report}");
        }

        private void CrashesOnSendingErrorReport(object sender, SendingErrorReportEventArgs e)
        {
            // Logs the report just before App Center sends it.
            _appCenterLogger.Info($"{e.Report}");
        }

        /// <summary>
        /// Returning true tells Crashes to hold reports until `NotifyUserConfirmation` is called,
        /// which happens later on the main thread once the user answers.
        /// </summary>
        private bool AppCenterCrashUserConfirmationHandler()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                var alertDialogService = Container.Resolve<IAlertDialogService>();
                // Without the dialog service no answer is sent, and the reports stay held.
                if (alertDialogService == null) return;
                // A yes answer sends the held reports; a no answer drops them.
                if (await alertDialogService.AlertAsync(RessourceManager.AppCenterCrashConfirmation,
                    RessourceManager.Yes, RessourceManager.No))
                {
                    Crashes.NotifyUserConfirmation(UserConfirmation.Send);
                }
                else
                {
                    Crashes.NotifyUserConfirmation(UserConfirmation.DontSend);
                }
            });
            return true;
        }
    }
}
