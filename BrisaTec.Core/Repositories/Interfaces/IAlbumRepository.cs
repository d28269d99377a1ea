using BrisaTec.Model.Entities;
using BrisaTec.Model.Interfaces;
using PribeRix.DataAccess;
using System.Linq.Expressions;

namespace BrisaTec.Core.Repositories.Interfaces
{
    /// <summary>
    /// Albums are keyed by long; queries come from the PribeRix base interface.
    /// </summary>
    public interface IAlbumRepository : ISynotroRepository<AlbumEntity, AlbumEntity, long>
    {
    }
}
