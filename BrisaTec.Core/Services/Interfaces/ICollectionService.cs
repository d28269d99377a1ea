/*
 * Contract for collection operations. Some calls take key-value request parameters: import,
 * last-update date, getting, editing and deleting an album, and setting one active. Others take no
 * parameters or typed arguments: they list collections, download data, and return album and series
 * entities, filtered by a ListEnum, a series id or a list of album ids.
 */
using BrisaTec.Model;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrisaTec.Model.ApiModel;
using BrisaTec.Model.Entities;
using BrisaTec.Model.Enums;
using BrisaTec.Model.Interfaces;

namespace BrisaTec.Core.Services.Interfaces
{
    public interface ICollectionService
    {
        Task<Import> Import(List<KeyValuePair<string, string>> values);

        Task<CollectionAlbums> GetLast();
        
        /// <summary>
        /// The last-update time comes back as a DateTime for the given parameters.
        /// </summary>
        Task<DateTime> GetLastUpdate (List<KeyValuePair<string, string>> values);
        
        Task<CollectionAlbum> GetAlbum(List<KeyValuePair<string, string>> values);
        
        Task<ApiResponse> EditAlbum(List<KeyValuePair<string, string>> values);
        
        Task <ApiResponse> DeleteAlbum(List<KeyValuePair<string, string>> values);
        
        Task<String> SetActive(List<KeyValuePair<string, string>> values);

        Task<IEnumerable<Collection>> GetCollections();
        
        Task DownloadData();

        Task<AlbumEntity> GetAlbumEntity(long id);

        Task<IEnumerable<ISerieEntity>> GetSeries();
        
        /// <summary>
        /// The ListEnum argument selects which list of albums is returned.
        /// </summary>
        Task<IEnumerable<IAlbumEntity>> GetAlbums(ListEnum listEnum);

        Task<IEnumerable<IAlbumEntity>> GetAlbumsForSerie(long id, ListEnum listEnum);

        Task<IEnumerable<IAlbumEntity>> GetAlbumsByAlbumId(List<string> idList);
    }
}
