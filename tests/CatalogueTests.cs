using System;
using System.Linq;
using BrisaTec.Core.ViewModels;
using BrisaTec.Core.ViewModels.Album;
using BrisaTec.Core.ViewModels.Alert;
using BrisaTec.Core.ViewModels.Bedetheque;
using BrisaTec.Core.ViewModels.MasterDetailPageViewModels;
using BrisaTec.Core.ViewModels.Parameter;
using BrisaTec.Core.ViewModels.Serie;
using Prism;
using Prism.Navigation;
using Xamarin.Forms;
using Xunit;

namespace BrisaTec.Tests
{
    public class CatalogueTests
    {
        /// <summary>
        /// Opens the catalogue search from the menu and searches by series name alone.
        /// </summary>
        private static AlbumResultSearchPageViewModel SearchBySerie(AppSession session, string serie)
        {
            session.TapTile(session.WaitFor<ContentPage>("MenuPage"), "Bedetheque");
            var form = session.WaitFor<ContentPage>("SearchInBedethequePage");
            // The series field is the second Entry in logical-tree order, so reordering the form's
            // entries breaks this.
            session.All<Entry>(form)[1].Text = serie;
            session.Tap(session.Find<Button>(form, b => b.Text == "Rechercher"));
            return (AlbumResultSearchPageViewModel)session.WaitFor<ContentPage>("AlbumResultSearchPage").BindingContext;
        }

        [Fact]
        public void SearchBySeriesListsTheResultsOrAlertsPastTheLimit()
        {
            var session = AppSession.SignedIn();
            var results = SearchBySerie(session, "Kerlaz");
            // The expected ids are compared in order, so the results must keep the service's
            // order.
            Assert.Equal(new[] { "3001", "3002", "3003", "3004", "3102" }, session.Until(() => results.AlbumList, "the results").Select(a => a.AlbumId));

            // The limit applies only while the second session is created and signed in. The
            // finally block clears it even if sign-in fails, so later sessions search without a
            // limit.
            Environment.SetEnvironmentVariable("BRISATEC_API_SEARCH_LIMIT", "3");
            try
            {
                session = AppSession.SignedIn();
            }
            finally
            {
                Environment.SetEnvironmentVariable("BRISATEC_API_SEARCH_LIMIT", null);
            }
            SearchBySerie(session, "Kerlaz");
            // With a limit of 3 against the five Kerlaz albums, the search ends in the "plus de
            // 1000 albums" alert and goes back to the menu.
            session.WaitForAlert("plus de 1000 albums");
            session.WaitFor<ContentPage>("MenuPage");
        }

        [Fact]
        public void CatalogueAlbumIsAddedToTheCollectionAndTheWishlist()
        {
            var session = AppSession.SignedIn();
            var results = SearchBySerie(session, "Phare");
            // Single throws while 4004 is missing, and Until treats a throw as "not yet", so this
            // waits for the list to contain it.
            results.ToAlbumDetailCommand.Execute(session.Until(() => results.AlbumList?.Single(a => a.AlbumId == "4004"), "Le Gardien"));
            var detail = (SearchAlbumDetailPageViewModel)session.WaitFor<ContentPage>("SearchAlbumDetailPage").BindingContext;
            session.Until(() => detail.SelectedAlbum?.Title == "Le Gardien" && detail.BelAlbum != null, "the catalogue album");
            Assert.Equal("Couleurs : Paul Garnier", session.Find<Label>(session.Visible, l => l.Text?.StartsWith("Couleurs") == true).Text);
            // Keeps the current list object so that its replacement after the wishlist add can be
            // detected.
            var listed = results.AlbumList;
            session.Tap(session.Find<Button>(session.Visible, b => b.Text == "Ajouter à la wishlist"));
            session.WaitForAlert("Le Gardien ajouté à votre wishlist");
            session.WaitFor<ContentPage>("AlbumResultSearchPage");
            // A wished copy has ToBuy "1", while the collection add further down gives "0".
            Assert.Equal("1", session.Server.Data.Users[0].Copies.Single(c => c.AlbumId == "4004").ToBuy);
            // Adding re-runs the search, so the request log must show a second Bel/Recherche.
            session.Until(() => session.Server.Requests.Count(r => r == "Bel/Recherche") == 2, "the search again");
            // Waits until AlbumList is a different object, then requires the same ids as before.
            Assert.Equal(listed.Select(a => a.AlbumId), session.Until(() => results.AlbumList != listed ? results.AlbumList : null, "the new results").Select(a => a.AlbumId));

            results.ToAlbumDetailCommand.Execute(results.AlbumList.Single(a => a.AlbumId == "4005"));
            detail = (SearchAlbumDetailPageViewModel)session.WaitFor<ContentPage>("SearchAlbumDetailPage").BindingContext;
            session.Until(() => detail.SelectedAlbum?.Title == "Extinction", "the catalogue album");
            session.Tap(session.Find<Button>(session.Visible, b => b.Text == "Ajouter à la collection"));
            session.WaitForAlert("Extinction ajouté à votre collection");
            // SingleOrDefault stays null until the server stores the copy, which keeps Until
            // polling.
            Assert.Equal("0", session.Until(() => session.Server.Data.Users[0].Copies.SingleOrDefault(c => c.AlbumId == "4005"), "the new copy").ToBuy);
        }

        [Fact]
        public void CatalogueAlbumWithNoEditionOfItsIsbnOpensNoImageBuysTheFirstEditionAndOutlivesAFailedReload()
        {
            var session = AppSession.SignedIn();
            var results = SearchBySerie(session, "Kerlaz");
            var album = session.Until(() => results.AlbumList?.SingleOrDefault(a => a.AlbumId == "3002"), "Le Sémaphore");
            // An ISBN that matches none of the album's editions leaves SelectedAlbum null once the
            // two editions load.
            album.ISBN = "000";
            results.ToAlbumDetailCommand.Execute(album);
            var detail = (SearchAlbumDetailPageViewModel)session.WaitFor<ContentPage>("SearchAlbumDetailPage").BindingContext;
            session.Until(() => detail.BelAlbum != null && detail.AlbumList?.Count == 2, "the two editions");
            Assert.Null(detail.SelectedAlbum);

            // With no selected edition, opening an image does nothing: the command stays runnable
            // and the page does not change.
            detail.OpenImageCommand.Execute("cover");
            Assert.True(detail.CanExecute);
            Assert.Equal("SearchAlbumDetailPage", session.Visible.GetType().Name);

            session.Tap(session.Find<Button>(session.Visible, b => b.Text == "Acheter"));
            session.TapTile(session.Visible, "Amazon");
            // With no edition selected, buying uses the first edition's AlbumId.
            Assert.Equal($"Open: https://www.comics-catalog.example/achat/amazon?IdAlbum={detail.AlbumList[0].AlbumId}&s=mobile&r=app", session.WaitForOutput("Open:"));

            // Counts album loads so far. A selection that fails while the service is out of reach
            // must not stop the next selection from loading again.
            var reloads = session.Server.Requests.Count(r => r == "Bel/Album");
            session.Unreachable(() => detail.SelectedAlbum = detail.AlbumList[1]);
            detail.SelectedAlbum = detail.AlbumList[0];
            session.Until(() => session.Server.Requests.Count(r => r == "Bel/Album") > reloads, "the album reloaded");
        }

        [Fact]
        public void AlertsAreListedFilteredAndOpened()
        {
            var session = AppSession.SignedIn();
            session.TapTile(session.Visible, "Alertes");
            var alerts = (AlertPageViewModel)session.WaitFor<ContentPage>("AlertPage").BindingContext;
            // Waits for the three alerts before filtering. The filter applies as soon as
            // SearchText is set, so Assert.Single can check it at once.
            session.Until(() => alerts.AlbumList?.Count == 3, "the three alerts");
            alerts.SearchText = "kerlaz";
            var album = Assert.Single(alerts.AlbumList);
            alerts.ToAlbumDetailCommand.Execute(album);
            var detail = (SearchAlbumDetailPageViewModel)session.WaitFor<ContentPage>("SearchAlbumDetailPage").BindingContext;
            Assert.Equal("Marée basse", session.Until(() => detail.SelectedAlbum, "the album").Title);
        }

        [Fact]
        public void ScanOpensTheHeldAlbumOrTheCatalogueAndNothingWhenCancelled()
        {
            var session = AppSession.SignedIn();
            session.TapTile(session.Visible, "Albums");
            var albums = (AlbumPageViewModel)session.WaitFor<ContentPage>("AlbumPage").BindingContext;
            // Opens Albums and waits for its seven rows before going back to scan from the menu.
            session.Until(() => albums.AlbumList?.Count == 7, "the local albums");
            session.Back();
            var menu = session.WaitFor<ContentPage>("MenuPage");

            session.TapTile(menu, "Scanner");
            // The scan code was cleared when the session was built, which acts as a cancelled
            // scan. With nothing to wait for, a fixed pause is used, and afterwards the menu must
            // still show with no alert.
            System.Threading.Thread.Sleep(300);
            Assert.Same(menu, session.Visible);
            Assert.Empty(session.Alerts);

            // A code of an album alice holds opens her copy page.
            Environment.SetEnvironmentVariable("BRISATEC_SCAN_CODE", "978-2-8000-2001-1");
            session.TapTile(menu, "Scanner");
            var held = (SerieAlbumDetailPageViewModel)session.WaitFor<ContentPage>("SerieAlbumDetailPage").BindingContext;
            Assert.Equal("L'Envol", held.CurrentAlbum.Title);
            session.Until(() => held.CollectionAlbum, "the copy");
            session.Back();

            // A code of an album she does not hold opens the catalogue detail instead, with
            // scanning still allowed.
            Environment.SetEnvironmentVariable("BRISATEC_SCAN_CODE", "978-2-8005-2006-6");
            session.TapTile(session.WaitFor<ContentPage>("MenuPage"), "Scanner");
            var catalogue = (SearchAlbumDetailPageViewModel)session.WaitFor<ContentPage>("SearchAlbumDetailPage").BindingContext;
            Assert.Equal("Retour au Zénith", session.Until(() => catalogue.SelectedAlbum, "the scanned album").Title);
            Assert.True(catalogue.CanScan);
        }

        [Fact]
        public void SettingsShowTheAccountAndSaveTheActiveCollection()
        {
            var session = AppSession.SignedIn();
            ((MasterMenuPageViewModel)session.App.MainPage.BindingContext).ToParameter.Execute();
            var settings = (ParameterPageViewModel)session.WaitFor<ContentPage>("ParameterPage").BindingContext;
            session.Until(() => settings.SelectedCollection?.CollectionName == "Principale", "the account");
            Assert.Equal("ALICE", settings.Username);
            Assert.Equal("2", settings.NbCollections);
            Assert.Equal("Abonnement jusqu'au 31/12/2027", session.Find<Label>(session.Visible, l => l.Text?.StartsWith("Abonnement") == true).Text);
            // Saving with no collection selected must end in the error alert.
            settings.SelectedCollection = null;
            session.Tap(session.Find<Button>(session.Visible, b => b.Text == "Enregistrer"));
            session.WaitForAlert("Une erreur est survenue");
            // The save must reach the server profile (collection "2") and update the static
            // CustomConstant values, which later sessions share.
            settings.SelectedCollection = settings.LstCollections.Single(c => c.CollectionName == "Prêts");
            settings.IsLegalDepositChecked = true;
            session.Tap(session.Find<Button>(session.Visible, b => b.Text == "Enregistrer"));
            session.WaitForAlert("Vos préférences ont été sauvegardées");
            Assert.Equal("2", session.Server.Data.Users[0].Profile.CollectionId);
            Assert.True(BrisaTec.Core.Common.CustomConstant.ByLegalDeposit);
            Assert.Equal(2, BrisaTec.Core.Common.CustomConstant.User.NbAlbums);
        }

        [Fact]
        public void TestPageButtonsReachTheService()
        {
            // The test page is reached by Prism navigation from the login page, without signing
            // in.
            var session = new AppSession().Start();
            session.WaitFor<ContentPage>("LoginPage");
            PrismApplicationBase.Current.Container.Resolve<INavigationService>().NavigateAsync("NavigationPage/TestPage").Wait();
            var page = session.WaitFor<ContentPage>("TestPage");
            var model = (TestViewModel)page.BindingContext;
            model.Login = "alice";
            model.Password = "secret1";
            foreach (var button in new[] { "Connexion", "Infos", "Bel/Recherche", "Bel/Album", "Wishlist/Albums", "Collection/Set", "Collection/Album/Delete", "Collection/Album/Edit", "Collection/Album", "Collection/LastUpdate", "Collection/Albums/Lasts", "Import", "Deconnexion" })
            {
                session.Tap(session.Find<Button>(page, b => b.Text == button));
                session.Until(() => session.Server.Requests.Contains(button), button);
            }
            session.WaitFor<ContentPage>("LoginPage");
        }
    }
}
