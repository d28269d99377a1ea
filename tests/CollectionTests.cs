using System.Linq;
using BrisaTec.Core.ViewModels.LastPurchases;
using BrisaTec.Core.ViewModels.MasterDetailPageViewModels;
using BrisaTec.Core.ViewModels.Album;
using BrisaTec.Core.ViewModels.Serie;
using BrisaTec.Core.ViewModels.Wishlist;
using BrisaTec.Core.Views.MasterDetailPages;
using Xamarin.Forms;
using Xunit;

namespace BrisaTec.Tests
{
    public class CollectionTests
    {
        [Fact]
        public void EachMenuSectionOpensItsPage()
        {
            var session = AppSession.SignedIn();
            // Each pair links a tile's text with the type name of the page it must open; Back
            // returns to the menu for the next pair.
            foreach (var (tile, page) in new[] { ("Séries", "SeriePage"), ("Albums", "AlbumPage"), ("Wishlist", "WishlistPage"), ("Derniers achats", "LastPurchasesPage"), ("Bedetheque", "SearchInBedethequePage"), ("Alertes", "AlertPage") })
            {
                session.TapTile(session.WaitFor<ContentPage>("MenuPage"), tile);
                session.WaitFor<ContentPage>(page);
                session.Back();
            }
        }

        [Fact]
        public void DrawerItemOpensItsPageAndLogOutAsksFirst()
        {
            var session = AppSession.SignedIn();
            var drawer = (MasterMenuPageViewModel)session.App.MainPage.BindingContext;
            // The drawer's master is a NavigationPage around MasterMenuPageMaster.
            var master = (MasterMenuPageMaster)((NavigationPage)((MasterMenuPage)session.App.MainPage).Master).CurrentPage;
            var list = session.Find<ListView>(master, l => true);
            // The item's index in MenuItems is used as the row index, so the rows must follow the
            // order of MenuItems.
            list.NotifyRowTapped(drawer.MenuItems.IndexOf(drawer.MenuItems.First(i => i.Title == "Albums")), null);
            var albums = session.WaitFor<ContentPage>("AlbumPage").BindingContext as AlbumPageViewModel;
            session.Until(() => albums.AlbumList?.Count == 7, "my albums");

            // Answering "NON" must leave the user signed in, with MainPage still the
            // MasterMenuPage; "OUI" further down leads to the login page.
            session.Answer = (title, message, buttons) => "NON";
            drawer = (MasterMenuPageViewModel)session.App.MainPage.BindingContext;
            drawer.ToLogout.Execute();
            session.WaitForAlert("Se déconnecter ?");
            Assert.IsType<MasterMenuPage>(session.App.MainPage);

            session.Answer = (title, message, buttons) => "OUI";
            drawer.ToLogout.Execute();
            session.WaitFor<ContentPage>("LoginPage");
        }

        [Fact]
        public void SeriesListFiltersAndOpensTheSeriesAlbums()
        {
            var session = AppSession.SignedIn();
            session.TapTile(session.Visible, "Séries");
            session.WaitFor<ContentPage>("SeriePage");
            var series = session.VisibleModel<SeriePageViewModel>();
            session.Until(() => series.LstCollections?.Count == 3, "the three series");
            series.SearchText = "ECUME";
            session.Until(() => series.LstCollections.Count == 1, "the filtered list");
            series.ToSerie.Execute(series.LstCollections.Single());
            session.WaitFor<ContentPage>("SerieDetailPage");
            var detail = session.VisibleModel<SerieDetailPageViewModel>();
            // Sorting the titles makes the check independent of the order of the service's rows.
            Assert.Equal(new[] { "À l'abordage !", "Tempête en rade" }, session.Until(() => detail.AlbumList?.Count == 2 ? detail.AlbumList : null, "the series' albums").Select(a => a.Title).OrderBy(t => t));
        }

        [Fact]
        public void MyAlbumsWishlistAndLastPurchasesListTheServicesRows()
        {
            var session = AppSession.SignedIn();
            session.TapTile(session.Visible, "Albums");
            session.WaitFor<ContentPage>("AlbumPage");
            var albums = session.VisibleModel<AlbumPageViewModel>();
            session.Until(() => albums.AlbumList?.Count == 7, "my seven albums");
            albums.SearchText = "zenith";
            // Filtering on "zenith" must leave 4 of the 7 rows, read straight after the set.
            Assert.Equal(4, albums.AlbumList.Count);
            session.Back();

            session.TapTile(session.WaitFor<ContentPage>("MenuPage"), "Wishlist");
            var wishlist = session.WaitFor<ContentPage>("WishlistPage").BindingContext as WishlistPageViewModel;
            Assert.Equal(new[] { "Le Trésor de Mouillebec", "Lumière noire", "Terre promise" }.OrderBy(t => t),
                session.Until(() => wishlist.WishlistList?.Count == 3 ? wishlist.WishlistList : null, "the wishlist").Select(a => a.Title).OrderBy(t => t));
            wishlist.SearchText = "terre";
            Assert.Equal("Terre promise", Assert.Single(wishlist.WishlistList).Title);
            session.Back();

            session.TapTile(session.WaitFor<ContentPage>("MenuPage"), "Derniers achats");
            var lasts = session.WaitFor<ContentPage>("LastPurchasesPage").BindingContext as LastPurchasesViewModel;
            Assert.Equal("La Noyée du port", session.Until(() => lasts.LastPurchasesList?.Count == 7 ? lasts.LastPurchasesList : null, "the last purchases").First().Title);
            lasts.SearchText = "noyee";
            // Clearing the search must bring back all seven purchases.
            lasts.SearchText = null;
            Assert.Equal(7, lasts.LastPurchasesList.Count);
        }

        [Fact]
        public void EachListAlertsWhenItsRefreshCannotReachTheService()
        {
            var session = AppSession.SignedIn();
            // Login makes one Infos call, and each return to the menu makes one more; waiting for
            // that call before going out of reach means only the list's own refresh fails.
            var infos = 1; // the login's own call
            foreach (var (tile, page) in new[] { ("Séries", "SeriePage"), ("Albums", "AlbumPage"), ("Wishlist", "WishlistPage"), ("Derniers achats", "LastPurchasesPage"), ("Alertes", "AlertPage") })
            {
                infos++;
                session.Until(() => session.Server.Requests.Count(r => r == "Infos") >= infos, "the menu's Infos");
                // Notes the alert count so that the wait below looks for a new alert, which then
                // must be the error.
                var alerts = session.Alerts.Count;
                session.Unreachable(() =>
                {
                    session.TapTile(session.WaitFor<ContentPage>("MenuPage"), tile);
                    session.WaitFor<ContentPage>(page);
                    session.Until(() => session.Alerts.Count > alerts, $"the alert on {page}");
                });
                Assert.StartsWith("Une erreur est survenue|", session.Alerts.Last());
                session.Back();
            }
        }
    }
}
