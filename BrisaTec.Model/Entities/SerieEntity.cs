/*
 * SQLite row for a series cached on the device. It can be copied from any ISerieEntity, for
 * example a Serie read from JSON.
 */
using BrisaTec.Model.Interfaces;
using SQLite;

namespace BrisaTec.Model.Entities
{
    public class SerieEntity : ISerieEntity
    {
        public SerieEntity()
        {
        }

        /// <summary>
        /// Assigns every value as given, including Id. No argument is checked.
        /// </summary>
        public SerieEntity(long id, long serieId, string serieName, int nbAlbums, string followed, string origin, string style, string status, string index, string letter)
        {
            Id = id;
            SerieId = serieId;
            SerieName = serieName;
            NbAlbums = nbAlbums;
            Followed = followed;
            Origin = origin;
            Style = style;
            Status = status;
            Index = index;
            Letter = letter;
        }

        /// <summary>
        /// Copies the source's Id too. When the source is a Serie, that Id comes from a field the
        /// JSON never fills, so it is whatever the caller set, 0 by default.
        /// </summary>
        public SerieEntity(ISerieEntity serieEntity) : this(serieEntity.Id, serieEntity.SerieId, serieEntity.SerieName, serieEntity.NbAlbums, serieEntity.Followed, serieEntity.Origin, serieEntity.Style, serieEntity.Status, serieEntity.Index, serieEntity.Letter)
        {
        }

        /// <summary>
        /// Auto-incremented local key, distinct from the remote SerieId.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public long Id { get; set; }

        public long SerieId { get; set; }

        public string SerieName { get; set; }

        /// <summary>
        /// The only numeric field besides the keys. Status, Followed and the other values are kept
        /// as strings.
        /// </summary>
        public int NbAlbums { get; set; }

        public string Followed { get; set; }

        public string Origin { get; set; }

        public string Style { get; set; }

        public string Status { get; set; }

        public string Index { get; set; }

        public string Letter { get; set; }
    }
}
