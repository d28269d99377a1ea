using System.Linq;
using BrisaTec.Core.ViewModels.Album;
using BrisaTec.Core.ViewModels.Serie;
using BrisaTec.Core.ViewModels.Wishlist;
using Xamarin.Forms;
using Xunit;

namespace BrisaTec.Tests
{
    public class AlbumTests
    {
        /// <summary>
        /// Returns the detail view model of the album with the given title, after its Album,
        /// CollectionAlbum and Cover have all been filled in.
        /// </summary>
        private static SerieAlbumDetailPageViewModel OpenMyAlbum(AppSession session, string title)
        {
            session.TapTile(session.Visible, "Albums");
            var albums = (AlbumPageViewModel)session.WaitFor<ContentPage>("AlbumPage").BindingContext;
            // AlbumList is null until it loads, and the ?. keeps the probe null so Until keeps
            // polling; if the title never appears, the timeout message names it.
            albums.ToAlbumDetail.Execute(session.Until(() => albums.AlbumList?.FirstOrDefault(a => a.Title == title), title));
            var detail = (SerieAlbumDetailPageViewModel)session.WaitFor<ContentPage>("SerieAlbumDetailPage").BindingContext;
            // The three properties are set separately, so reading the page before all of them are
            // set could find empty fields; the image test needs Cover.
            session.Until(() => detail.Album != null && detail.CollectionAlbum != null && detail.Cover != null, "the album's details");
            return detail;
        }

        [Fact]
        public void OwnedAlbumIsShownModifiedAndDeleted()
        {
            var session = AppSession.SignedIn();
            var detail = OpenMyAlbum(session, "L'Envol");
            var page = session.Visible;
            // The page has one editor, the copy's comment, so the first editor found is enough.
            Assert.Equal("Premier tome", session.Find<Editor>(page, e => true).Text);
            Assert.Equal("Couleurs : Inès Roy", session.Find<Label>(page, l => l.Text?.StartsWith("Couleurs") == true).Text);
            Assert.False(session.Find<Button>(page, b => b.Text == "Acheter").IsVisible);

            session.Find<Editor>(page, e => true).Text = "Relu en 2025";
            session.Tap(session.Find<Button>(page, b => b.Text == "Modifier"));
            session.WaitForAlert("L'album a bien été modifié");
            Assert.Equal("Relu en 2025", session.Server.Data.Users[0].Copies.Single(c => c.LocalId == "1").Comment);

            // Answers every prompt with its first button instead of the default last one; the
            // later successful delete shows this button lets the delete go on.
            session.Answer = (title, message, buttons) => buttons[0];
            // With the service out of reach the delete fails with the error alert, and the copy
            // must still be on the server afterwards.
            session.Unreachable(() =>
            {
                session.Tap(session.Find<Button>(page, b => b.Text == "Supprimer"));
                session.WaitForAlert("Une erreur est survenue");
            });
            Assert.Contains(session.Server.Data.Users[0].Copies, c => c.LocalId == "1");
            session.Tap(session.Find<Button>(page, b => b.Text == "Supprimer"));
            session.WaitForAlert("L'album a bien été supprimé");
            session.WaitFor<ContentPage>("MenuPage");
            Assert.DoesNotContain(session.Server.Data.Users[0].Copies, c => c.LocalId == "1");
        }

        [Fact]
        public void ImageOpensTheViewerWithTheThreeImages()
        {
            var session = AppSession.SignedIn();
            OpenMyAlbum(session, "L'Envol");
            // Finds the cover by its URI. Its tap recognizer is run directly, because no renderer
            // turns a tap into a gesture.
            var cover = session.Find<Image>(session.Visible, i => (i.Source as UriImageSource)?.Uri.ToString().Contains("Couvertures") == true);
            var tap = (TapGestureRecognizer)cover.GestureRecognizers[0];
            tap.Command.Execute(tap.CommandParameter);
            var viewer = (AlbumImagePageViewModel)session.WaitFor<ContentPage>("AlbumImagePage").BindingContext;
            // Cuts each source after "media/" (6 characters), so
            // ".../media/Couvertures/Couv_1001.jpg" becomes "Couvertures/Couv_1001.jpg" whatever
            // the host address is; the order must be cover, back, plate.
            Assert.Equal(new[] { "Couvertures/Couv_1001.jpg", "Versos/Verso_1001.jpg", "Planches/Planche_1001.jpg" }, viewer.ImageSources.Select(s => s.Substring(s.IndexOf("media/") + 6)));
        }

        [Fact]
        public void WishedAlbumIsBoughtOrMovedIntoTheCollection()
        {
            var session = AppSession.SignedIn();
            session.TapTile(session.Visible, "Wishlist");
            var wishlist = (WishlistPageViewModel)session.WaitFor<ContentPage>("WishlistPage").BindingContext;
            wishlist.ToAlbumDetail.Execute(session.Until(() => wishlist.WishlistList?.FirstOrDefault(a => a.Title == "Terre promise"), "the wished album"));
            var detail = (SerieAlbumDetailPageViewModel)session.WaitFor<ContentPage>("SerieAlbumDetailPage").BindingContext;
            session.Until(() => detail.Album != null && detail.CollectionAlbum != null, "the album's details");
            var page = session.Visible;

            session.Tap(session.Find<Button>(page, b => b.Text == "Acheter"));
            session.TapTile(page, "Amazon");
            // Choosing a shop makes the host write an "Open: <url>" line to Output.
            Assert.Equal("Open: https://www.comics-base.example/achat/amazon?IdAlbum=1005&s=mobile&r=app", session.WaitForOutput("Open:"));
            session.Tap(session.Find<Button>(page, b => b.Text == "Acheter"));
            session.TapTile(page, "BDFugue");
            // The longer prefix is needed because FirstOrDefault with plain "Open:" would return
            // the earlier Amazon line again.
            Assert.Equal("Open: https://www.comics-base.example/achat/bdfugue?IdBDFugue=81005&s=mobile&r=app", session.WaitForOutput("Open: https://www.comics-base.example/achat/bdfugue"));

            session.Tap(session.Find<Button>(page, b => b.Text == "Ajouter à la collection"));
            session.WaitForAlert("Terre promise ajouté à votre collection");
            session.WaitFor<ContentPage>("MenuPage");
            // Once the album is moved into the collection, the server copy's ToBuy flag reads "0".
            Assert.Equal("0", session.Server.Data.Users[0].Copies.Single(c => c.AlbumId == "1005").ToBuy);
        }
    }
}
