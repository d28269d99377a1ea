/*
 * Reads the wishlist from the service and keeps a local wishlist in the album table shared with
 * the collection. Wishlist rows are told apart by ListEnum.InWishlist.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrisaTec.Core.Helper.Interfaces;
using BrisaTec.Core.Repositories.Interfaces;
using BrisaTec.Core.Services.Interfaces;
using BrisaTec.Model.ApiModel;
using BrisaTec.Model.Entities;
using BrisaTec.Model.Enums;
using BrisaTec.Model.Interfaces;

namespace BrisaTec.Core.Services.Services
{
    public class WishlistService : ApiServiceBase, IWishlistService
    {
        private readonly IAlbumRepository _albumRepository;

        public WishlistService(IUriHelper uriHelper, IAlbumRepository albumRepository) : base(uriHelper)
        {
            _albumRepository = albumRepository;
        }

        public Task<CollectionAlbums> GetAlbums() => GetAsync<CollectionAlbums>("Wishlist/Albums", UserPairs());

        /// <summary>
        /// Each given album is stored as a new AlbumEntity tagged InWishlist, whatever list it came
        /// from.
        /// </summary>
        public Task<bool> InsertOrUpdateWishListAsync(IEnumerable<IAlbumEntity> albumEntities)
            => _albumRepository.InsertOrReplaceItemsAsync(albumEntities.Select(a => new AlbumEntity(a, ListEnum.InWishlist)).ToList());

        /// <summary>
        /// Reads local rows only, so it is empty until DownloadData or InsertOrUpdateWishListAsync
        /// has stored wishlist rows.
        /// </summary>
        public async Task<IEnumerable<IAlbumEntity>> GetWishlistAsync() => await _albumRepository.GetItemsAsync(a => a.ListEnum == ListEnum.InWishlist);
    }
}
