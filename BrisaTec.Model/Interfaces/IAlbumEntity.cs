/*
 * Contract for album records shared by the SQLite entity and other album types. It makes them
 * copyable into each other field by field, keyed by a long Id.
 */
using BrisaTec.Model.Enums;
using PribeRix.Core.Entities;

namespace BrisaTec.Model.Interfaces
{
    public interface IAlbumEntity : ISynotroEntity, ISynotroEntity<long>
    {
        long SerieId { get; set; }

        long LocalId { get; set; }

        string Serie { get; set; }

        string AlbumNumber { get; set; }

        string AlbumAlphaNumber { get; set; }

        string Title { get; set; }

        string Editor { get; set; }

        string OriginaleEdition { get; set; }

        /// <summary>
        /// Dates are exposed as strings here, so implementers parse them themselves.
        /// </summary>
        string LegalDeposit { get; set; }

        string ReleaseDate { get; set; }

        string PurchaseDate { get; set; }

        string Thumbnail { get; set; }

        string Index { get; set; }

        /// <summary>
        /// Says which list the album row belongs to.
        /// </summary>
        ListEnum ListEnum { get; set; }
    }
}
