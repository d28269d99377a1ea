/*
 * Contract shared by the JSON Serie and the SQLite SerieEntity, so either can be built from the
 * other through their copy constructors.
 */
using PribeRix.Core.Entities;

namespace BrisaTec.Model.Interfaces
{
    public interface ISerieEntity : ISynotroEntity, ISynotroEntity<long>
    {
        long SerieId { get; set; }

        string SerieName { get; set; }

        int NbAlbums { get; set; }

        string Followed { get; set; }

        string Origin { get; set; }

        string Style { get; set; }

        string Status { get; set; }

        string Index { get; set; }

        string Letter { get; set; }
    }
}
