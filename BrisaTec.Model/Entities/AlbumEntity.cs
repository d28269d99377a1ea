/*
 * SQLite row for an album cached on the device, tagged with the list it belongs to through
 * ListEnum. It can be built from any IAlbumEntity, which lets other album implementations be
 * copied into storage with a chosen list. FormattedTitle joins the number fields and the title for
 * display.
 */
using BrisaTec.Model.Enums;
using BrisaTec.Model.Interfaces;
using SQLite;

namespace BrisaTec.Model.Entities
{
    public class AlbumEntity : IAlbumEntity
    {
        public AlbumEntity()
        {
        }

        /// <summary>
        /// Copies every value as given, including Id. No argument is checked or trimmed.
        /// </summary>
        public AlbumEntity(long id, long serieId, long localId, string serie, string albumNumber, string albumAlphaNumber, string title, string editor, string originaleEdition, string legalDeposit, string releaseDate, string purchaseDate, string thumbnail, string index, ListEnum listEnum)
        {
            Id = id;
            SerieId = serieId;
            LocalId = localId;
            Serie = serie;
            AlbumNumber = albumNumber;
            AlbumAlphaNumber = albumAlphaNumber;
            Title = title;
            Editor = editor;
            OriginaleEdition = originaleEdition;
            LegalDeposit = legalDeposit;
            ReleaseDate = releaseDate;
            PurchaseDate = purchaseDate;
            Thumbnail = thumbnail;
            Index = index;
            ListEnum = listEnum;
        }

        /// <summary>
        /// Copies every field from the source except its ListEnum, which is replaced by the
        /// listEnum argument. The same album can therefore be stored once per list.
        /// </summary>
        public AlbumEntity(IAlbumEntity albumEntity, ListEnum listEnum) : this(albumEntity.Id, albumEntity.SerieId, albumEntity.LocalId, albumEntity.Serie, albumEntity.AlbumNumber, albumEntity.AlbumAlphaNumber, albumEntity.Title, albumEntity.Editor, albumEntity.OriginaleEdition, albumEntity.LegalDeposit, albumEntity.ReleaseDate, albumEntity.PurchaseDate, albumEntity.Thumbnail, albumEntity.Index, listEnum)
        {
        }

        /// <summary>
        /// sqlite-net primary key with auto-increment. Id is the local row key, separate from
        /// SerieId and LocalId.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public long Id { get; set; }

        public long SerieId { get; set; }

        public long LocalId { get; set; }

        public string Serie { get; set; }

        public string AlbumNumber { get; set; }

        public string AlbumAlphaNumber { get; set; }

        public string Title { get; set; }

        public string Editor { get; set; }

        public string OriginaleEdition { get; set; }

        public string LegalDeposit { get; set; }

        public string ReleaseDate { get; set; }

        public string PurchaseDate { get; set; }

        public string Thumbnail { get; set; }

        /// <summary>
        /// Stored as text, like the date fields above.
        /// </summary>
        public string Index { get; set; }

        public ListEnum ListEnum { get; set; }

        /// <summary>
        /// Adds the alphanumeric part only when it is non-empty. Number "3" and title "T" give "3 -
        /// T"; with suffix "a" the result is "3 a - T".
        /// </summary>
        public string FormattedTitle => string.IsNullOrEmpty(AlbumAlphaNumber)
                    ? AlbumNumber + " - " + Title
                    : AlbumNumber + " " + AlbumAlphaNumber + " - " + Title;
    }
}
