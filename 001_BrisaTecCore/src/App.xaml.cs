using System;
using System.Threading.Tasks;
using BrisaTec.Core.Common;
using BrisaTec.Core.Logger;
using BrisaTec.Core.Services.Interfaces;
using BrisaTec.Core.Views.Dialogs;
using BrisaTec.Model;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using PribeRix.Core.Log;
using Prism;
using Prism.DryIoc;
using Prism.Ioc;
using Prism.Navigation;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace BrisaTec.Core
{
    public partial class App : PrismApplication
    {
        public ISynotroLogger _appCenterLogger;
        public App(IPlatformInitializer initializer) : base(initializer)
        {
            _appCenterLogger = new AppCenterLogger();
        }

        protected override void OnResume()
        {
            base.OnResume();
        }

        protected override async void OnInitialized()
        {
            InitializeComponent();
            try
            {
                // Runs the first navigation on a worker thread and blocks until it ends, so any
                // failure (wrapped in an AggregateException) lands in the catch below and falls
                // back to the login page.
                Task.Run(NavigateToFirstPage).Wait();
            }
            catch (Exception e)
            {
                _appCenterLogger.Error(null, e);
                await NavigateToLoginPage();
            }
        }

        private async Task NavigateToFirstPage()
        {
            var user = await Container.Resolve<IUserService>().GetCurrentUserConnected();

            // A null user means nobody is signed in.
            if (user == null)
            {
                await NavigateToLoginPage();
                return;
            }

            // Set before navigating so the menu pages can read the current user.
            CustomConstant.User = new User(user);

            await NavigationService.NavigateAsync($"{NavigationUri.MasterMenuPage}/{NavigationUri.NavigationPage}/{NavigationUri.MenuPage}");
        }

        private Task NavigateToLoginPage() => NavigationService.NavigateAsync($"{NavigationUri.NavigationPage}/{NavigationUri.LoginPage}");

        protected override async void OnStart()
        {
            base.OnStart();
            AppCenter.LogLevel = LogLevel.Verbose;
            // The crash callbacks are set before AppCenter.Start so they are in place when stored
            // reports are handled at start.
            Crashes.ShouldAwaitUserConfirmation = AppCenterCrashUserConfirmationHandler;
            Crashes.SendingErrorReport += CrashesOnSendingErrorReport;
            Crashes.SentErrorReport += CrashesOnSentErrorReport;
            Crashes.FailedToSendErrorReport += CrashesOnFailedToSendErrorReport;
            AppCenter.Start("android={APPCENTER_ANDROID_SECRET};" + "ios={APPCENTER_IOS_SECRET};",
                typeof(Analytics), typeof(Crashes));
        }

        private void CrashesOnFailedToSendErrorReport(object sender, FailedToSendErrorReportEventArgs e)
        {
            _appCenterLogger.Error($"{e.Report}", e.Exception);
        }

        private void CrashesOnSentErrorReport(object sender, SentErrorReportEventArgs e)
        {
            _appCenterLogger.Info($"{e.Report}");
        }

        private void CrashesOnSendingErrorReport(object sender, SendingErrorReportEventArgs e)
        {
            _appCenterLogger.Info($"{e.Report}");
        }

        private bool AppCenterCrashUserConfirmationHandler()
        {
            // Returns at once. The dialog is shown on the main thread and answers later.
            Device.BeginInvokeOnMainThread(async () =>
            {
                var alertDialogService = Container.Resolve<IAlertDialogService>();
                if (alertDialogService == null) return;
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
            // Returning true makes App Center hold crash reports until NotifyUserConfirmation is
            // called with the user's answer from the dialog.
            return true;
        }
    }
}
