/*
 * Contract for wish-list data: fetching albums, saving album entities with an insert-or-update
 * call that returns a bool, and reading the stored wish list back.
 */
using BrisaTec.Model.ApiModel;
using BrisaTec.Model.Interfaces;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BrisaTec.Core.Services.Interfaces
{
    public interface IWishlistService
    {
        Task<CollectionAlbums> GetAlbums();
        Task<bool> InsertOrUpdateWishListAsync(IEnumerable<IAlbumEntity> albumEntities);

        Task<IEnumerable<IAlbumEntity>> GetWishlistAsync();
    }
}
