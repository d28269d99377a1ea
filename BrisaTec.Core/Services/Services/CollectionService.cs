/*
 * Reaches the collection endpoints of the web service through ApiServiceBase and keeps a local
 * copy of the user's lists in the album, serie and timestamp repositories. DownloadData compares
 * the service's last-update stamp with the stored one. When the service is newer, it fetches
 * albums, series, wishlist and last purchases, then empties and refills the three tables.
 * GetAlbums, GetSeries, GetAlbumsForSerie, GetAlbumsByAlbumId and GetAlbumEntity read only that
 * local copy, so they return nothing until a download has stored data. Stamps are read and written
 * in LastUpdateFormat with the invariant culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using BrisaTec.Core.Common;
using BrisaTec.Core.Helper.Interfaces;
using BrisaTec.Core.Repositories.Interfaces;
using BrisaTec.Core.Services.Interfaces;
using BrisaTec.Model;
using BrisaTec.Model.ApiModel;
using BrisaTec.Model.Entities;
using BrisaTec.Model.Enums;
using BrisaTec.Model.Interfaces;

namespace BrisaTec.Core.Services.Services
{
    public class CollectionService : ApiServiceBase, ICollectionService
    {
        /// <summary>
        /// Layout of the service's last-update stamp.
        /// </summary>
        private const string LastUpdateFormat = "yyyy-MM-dd HH:mm:ss";

        private readonly IUserService _userService;
        /// <summary>
        /// These local tables are filled by DownloadData and read by the Get methods.
        /// </summary>
        private readonly IAlbumRepository _albumRepository;
        private readonly ISerieRepository _serieRepository;
        private readonly ITimestampRepository _timestampRepository;

        public CollectionService(IUriHelper uriHelper, IUserService userService, IAlbumRepository albumRepository, ISerieRepository serieRepository, ITimestampRepository timestampRepository) : base(uriHelper)
        {
            _userService = userService;
            _albumRepository = albumRepository;
            _serieRepository = serieRepository;
            _timestampRepository = timestampRepository;
        }

        /// <summary>
        /// A failed answer, or a root without Import, gives null.
        /// </summary>
        public async Task<Import> Import(List<KeyValuePair<string, string>> values) => (await GetAsync<ImportRoot>("Import", values))?.Import;

        /// <summary>
        /// Sends the signed-in user's pairs from UserPairs.
        /// </summary>
        public Task<CollectionAlbums> GetLast() => GetAsync<CollectionAlbums>("Collection/Albums/Lasts", UserPairs());

        /// <summary>
        /// The service's last change; DateTime.MinValue when it does not answer (token refused).
        /// </summary>
        public async Task<DateTime> GetLastUpdate(List<KeyValuePair<string, string>> values)
        {
            var stamp = await GetAsync<Timstamp>("Collection/LastUpdate", values);
            // ParseExact throws FormatException when the service's stamp does not follow
            // LastUpdateFormat.
            return stamp == null ? DateTime.MinValue : ParseLastUpdate(stamp.LastUpdate);
        }

        public Task<CollectionAlbum> GetAlbum(List<KeyValuePair<string, string>> values) => GetAsync<CollectionAlbum>("Collection/Album", values);

        public Task<ApiResponse> EditAlbum(List<KeyValuePair<string, string>> values) => PostAsync<ApiResponse>("Collection/Album/Edit", values);

        /// <summary>
        /// Deletion is sent as a GET, with the pairs carried in the query.
        /// </summary>
        public Task<ApiResponse> DeleteAlbum(List<KeyValuePair<string, string>> values) => GetAsync<ApiResponse>("Collection/Album/Delete", values);

        /// <summary>
        /// Returns the raw body unparsed, or null on a failed status.
        /// </summary>
        public Task<string> SetActive(List<KeyValuePair<string, string>> values) => GetStringAsync("Collection/Set", values);

        /// <summary>
        /// Collections come from the Infos call with the stored token; a refused token or a missing
        /// list gives an empty list.
        /// </summary>
        public async Task<IEnumerable<Collection>> GetCollections()
            => (await _userService.Infos(CustomConstant.User?.Token ?? ""))?.Collections ?? new List<Collection>();

        /// <summary>
        /// Replaces the local lists with the service's when the service changed since the stored
        /// stamp (or when none is stored); otherwise the local copy stays.
        /// </summary>
        public async Task DownloadData()
        {
            var serverUpdate = await GetLastUpdate(UserPairs());
            // Only the first stored stamp counts, and each download leaves exactly one stamp after
            // dropping the table.
            var stored = (await _timestampRepository.GetItemsAsync())?.FirstOrDefault();
            // When a stamp is stored and is equal to or later than the service's, nothing is
            // fetched. A silent service gives MinValue, so it also keeps the local copy. With no
            // stored stamp, everything is fetched.
            if (stored != null && ParseLastUpdate(stored.LastUpdate) >= serverUpdate)
                return;

            // Four separate requests are made, and any refused or failed one yields null.
            var albums = await GetAsync<CollectionAlbums>("Collection/Albums", UserPairs());
            var series = await GetAsync<CollectionSeries>("Collection/Series", UserPairs());
            var wishlist = await GetAsync<CollectionAlbums>("Wishlist/Albums", UserPairs());
            var lasts = await GetLast();
            // All four answers must be present before anything is dropped, so a partial failure
            // keeps the old local copy intact.
            if (albums == null || series == null || wishlist == null || lasts == null)
                return;

            // The timestamp table is emptied here but refilled only at the end. If an insert
            // throws in between, no stamp is left, and the next call downloads again.
            await _albumRepository.DropAsync(true);
            await _serieRepository.DropAsync(true);
            await _timestampRepository.DropAsync(true);
            // All three lists share one album table, and each row is tagged with the ListEnum of
            // the list it came from, which the Get methods filter on.
            await _albumRepository.InsertItemsAsync(albums.Albums.Select(a => new AlbumEntity(a, ListEnum.InCollection))
                .Concat(wishlist.Albums.Select(a => new AlbumEntity(a, ListEnum.InWishlist)))
                .Concat(lasts.Albums.Select(a => new AlbumEntity(a, ListEnum.InLastPurchase))).ToList());
            await _serieRepository.InsertItemsAsync(series.Series.Select(s => new SerieEntity(s)).ToList());
            // Stores the service's stamp, rewritten in LastUpdateFormat so ParseLastUpdate can
            // read it back on the next comparison.
            await _timestampRepository.InsertItemAsync(new TimestampEntity(serverUpdate.ToString(LastUpdateFormat, CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// Reads the local row by its key, not from the service.
        /// </summary>
        public Task<AlbumEntity> GetAlbumEntity(long id) => _albumRepository.GetItemAsync(id);

        public async Task<IEnumerable<ISerieEntity>> GetSeries() => await _serieRepository.GetItemsAsync();

        /// <summary>
        /// ListEnum.All returns every stored row; any other value returns only the rows tagged with
        /// it.
        /// </summary>
        public async Task<IEnumerable<IAlbumEntity>> GetAlbums(ListEnum listEnum)
            => listEnum == ListEnum.All ? await _albumRepository.GetItemsAsync() : await _albumRepository.GetItemsAsync(a => a.ListEnum == listEnum);

        /// <summary>
        /// Unlike in GetAlbums, ListEnum.All is not special here: it matches only rows stored with
        /// that exact tag.
        /// </summary>
        public async Task<IEnumerable<IAlbumEntity>> GetAlbumsForSerie(long id, ListEnum listEnum)
            => await _albumRepository.GetItemsAsync(a => a.SerieId == id && a.ListEnum == listEnum);

        /// <summary>
        /// The local rows of the albums whose service id (LocalId) is in the list.
        /// </summary>
        public async Task<IEnumerable<IAlbumEntity>> GetAlbumsByAlbumId(List<string> idList)
            => (await _albumRepository.GetItemsAsync()).Where(a => idList.Contains(a.LocalId.ToString()));

        /// <summary>
        /// Throws FormatException when the text is not in exactly this layout.
        /// </summary>
        private static DateTime ParseLastUpdate(string lastUpdate) => DateTime.ParseExact(lastUpdate, LastUpdateFormat, CultureInfo.InvariantCulture);
    }
}
