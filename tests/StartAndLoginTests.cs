/*
 * Drives the app from startup through login with the AppSession helper, waiting for pages, alerts
 * and output lines rather than calling views directly. At startup, the login page or the menu is
 * chosen depending on whether a stored user entity is passed in. A stored user whose token is
 * refused is sent back to login. When the service cannot be reached, the menu still appears but
 * raises an alert. The login tests fill the view model, tap the button or execute commands, then
 * assert the resulting alert or page.
 */
using System.Linq;
using BrisaTec.Core.ViewModels.Login;
using BrisaTec.Core.ViewModels.Menu;
using BrisaTec.Core.Views.MasterDetailPages;
using BrisaTec.Model.Entities;
using Plugin.Connectivity;
using Xamarin.Forms;
using Xunit;

namespace BrisaTec.Tests
{
    public class StartAndLoginTests
    {
        [Fact]
        public void StartOpensLoginWithoutStoredUser()
        {
            new AppSession().Start().WaitFor<ContentPage>("LoginPage");
        }

        [Fact]
        public void StartWithAStoredUserOpensTheMenuWhoseCountsComeFromInfos()
        {
            var session = new AppSession();
            // Passing a stored user skips login.
            session.Start(new UserEntity { Id = 1, UserId = 1, Username = "Alice", Token = session.AliceToken() });
            session.WaitFor<ContentPage>("MenuPage");
            Assert.IsType<MasterMenuPage>(session.App.MainPage);
            var menu = session.VisibleModel<MenuPageViewModel>();
            // The menu counts arrive asynchronously, so the test polls with Until rather than
            // asserting immediately.
            session.Until(() => menu.CountAlbums == 7 && menu.CountWishList == 3 && menu.CountSeries == 3, "the counts from Infos");
        }

        [Fact]
        public void StartWithAStoredUserWhileTheServiceCannotBeReachedAlertsOnTheMenu()
        {
            var session = new AppSession();
            var user = new UserEntity { Id = 1, UserId = 1, Username = "Alice", Token = session.AliceToken() };
            // Both the start and the alert wait run while the service is unreachable, so the
            // failure hits the first data request; the visible page is only checked afterwards.
            session.Unreachable(() =>
            {
                session.Start(user);
                session.WaitForAlert("Une erreur est survenue");
            });
            Assert.Equal("MenuPage", session.Visible.GetType().Name);
        }

        [Fact]
        public void StoredUserWhoseTokenIsRefusedIsLoggedOut()
        {
            // A token the service refuses leads to the expired-session alert and a return to the
            // login page. That page is wrapped in a NavigationPage rather than the master menu
            // page.
            var session = new AppSession().Start(new UserEntity { Id = 1, UserId = 1, Username = "Alice", Token = "expired" });
            session.WaitForAlert("Session expirée");
            session.WaitFor<ContentPage>("LoginPage");
            Assert.IsType<NavigationPage>(session.App.MainPage);
        }

        [Fact]
        public void LoginShowsTheMenuWithTheUsersName()
        {
            var session = AppSession.SignedIn();
            Assert.Equal("Alice", session.VisibleModel<MenuPageViewModel>().UserName);
            // The output line includes the menu page's title, so it is expected only once the menu
            // is shown.
            session.WaitForOutput("Page: MenuPage (Accueil)");
        }

        [Fact]
        public void LoginRefusedOrOfflineIsAlerted()
        {
            var session = new AppSession().Start();
            var login = session.WaitFor<ContentPage>("LoginPage");
            var model = (LoginPageViewModel)login.BindingContext;
            model.Login = "alice";
            model.Password = "wrong";
            // Wrong credentials reach the service and are refused; the refusal is alerted.
            session.Tap(session.Find<Button>(login, b => b.Text == "Connexion"));
            session.WaitForAlert("Identifiants de connexion incorrects");

            // With connectivity switched off, the command is executed directly instead of tapped;
            // the offline alert appears and navigation stays on the login page.
            CrossConnectivity.Current.IsConnected = false;
            model.ToLogin.Execute();
            session.WaitForAlert("Réseau indisponible");
            Assert.Equal("LoginPage", session.Visible.GetType().Name);
        }

        [Fact]
        public void WebSiteLinkOpensItsAddress()
        {
            var session = new AppSession().Start();
            session.WaitFor<ContentPage>("LoginPage");
            session.VisibleModel<LoginPageViewModel>().GoToBrisatecOnline.Execute();
            // The returned output line must carry the website address that the command opens.
            Assert.Equal("Open: https://online.comics-collection.example/", session.WaitForOutput("Open:"));
        }
    }
}
