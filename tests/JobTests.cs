using System.Linq;
using BrisaTec.Core.ViewModels.Menu;
using BrisaTec.Core.Views.MasterDetailPages;
using BrisaTec.Model.Entities;
using Xamarin.Forms;
using Xunit;

namespace BrisaTec.Tests
{
    public class JobTests
    {
        [Fact]
        public void StartOpensLoginWithoutStoredUserAndTheMenuWithOne()
        {
            using (var session = new AppSession())
                session.WaitFor<ContentPage>("LoginPage");
            using (var session = new AppSession(new UserEntity { Id = 1, UserId = 1, Username = "Alice", Token = "old" }))
            {
                session.WaitFor<ContentPage>("MenuPage");
                Assert.IsType<MasterMenuPage>(session.App.MainPage);
            }
        }

        [Fact]
        public void LoginShowsTheMenuWithTheUsersCounts()
        {
            using (var session = AppSession.SignedIn())
            {
                var menu = session.VisibleModel<MenuPageViewModel>();
                Assert.Equal("Alice", menu.UserName);
                session.Until(() => menu.CountAlbums == 7, "the album count");
                Assert.Equal(3, menu.CountWishList);
                Assert.Equal(3, menu.CountSeries);
            }
        }
    }
}
