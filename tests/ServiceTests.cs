/*
 * Exercises service behaviour against a running app session: the Unix-seconds request timestamp
 * and the collection download that fills the local album and series lists. The download test
 * carries state across its steps. It needs a started session and a user token in
 * CustomConstant.User. It then checks album counts after a purely local deletion and again after
 * an import that changes the account on the service.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrisaTec.Core.Common;
using BrisaTec.Core.Repositories.Interfaces;
using BrisaTec.Core.Services.Interfaces;
using BrisaTec.Model;
using BrisaTec.Model.Enums;
using Prism;
using Xamarin.Forms;
using Xunit;

namespace BrisaTec.Tests
{
    public class ServiceTests
    {
        [Fact]
        public void RequestTimeStampIsTheUnixTime()
        {
            var now = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            // A five-second window on either side absorbs the gap between the two clock reads; the
            // view model is built with null arguments because only the timestamp is used.
            Assert.InRange(new BrisaTec.Core.ViewModels.ViewModelBase(null, null).GetTimeStamp(), now - 5, now + 5);
        }

        [Fact]
        public async Task DownloadDataReplacesTheLocalListsOnlyWhenTheServiceChanged()
        {
            var session = new AppSession().Start();
            // Waiting for the login page ensures the app has started before its container is used
            // to resolve the services below.
            session.WaitFor<ContentPage>("LoginPage");
            // The same token set here is later sent as the first field of the import request.
            CustomConstant.User = new User { Token = session.AliceToken() };
            var service = PrismApplicationBase.Current.Container.Resolve<ICollectionService>();
            var albums = PrismApplicationBase.Current.Container.Resolve<IAlbumRepository>();

            await service.DownloadData();
            // These counts match those the menu test reads for the same account: seven in the
            // collection, three on the wishlist and three series.
            Assert.Equal(7, (await service.GetAlbums(ListEnum.InCollection)).Count());
            Assert.Equal(3, (await service.GetAlbums(ListEnum.InWishlist)).Count());
            Assert.Equal(17, (await service.GetAlbums(ListEnum.All)).Count());
            Assert.Equal(3, (await service.GetSeries()).Count());

            // The album is removed only locally, so the next download, with nothing changed on the
            // service, is expected to leave the local list as it is, and the count drops from
            // seven to six.
            await albums.DeleteItemsAsync(a => a.Title == "L'Envol");
            await service.DownloadData();
            Assert.Equal(6, (await service.GetAlbums(ListEnum.InCollection)).Count());

            // The import changes the account on the service, so the next download is expected to
            // replace the local lists; this restores the deleted album and adds the new one,
            // taking the count from six to eight.
            await service.Import(new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("j", CustomConstant.User.Token), new KeyValuePair<string, string>("id", "1006"),
                new KeyValuePair<string, string>("zts", "0"), new KeyValuePair<string, string>("zzz", "")
            });
            await service.DownloadData();
            Assert.Equal(8, (await service.GetAlbums(ListEnum.InCollection)).Count());
            // Both sides are sorted, so the comparison ignores the order in which the series'
            // albums come back.
            Assert.Equal(new[] { "L'Envol", "Les Vents contraires", "La Cité suspendue", "Le Col des brumes", "Retour au Zénith" }.OrderBy(t => t),
                (await service.GetAlbumsForSerie(101, ListEnum.InCollection)).Select(a => a.Title).OrderBy(t => t));
        }
    }
}
