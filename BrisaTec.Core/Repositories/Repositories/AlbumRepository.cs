using BrisaTec.Model.Entities;
using BrisaTec.Model.Interfaces;
using PribeRix.DataAccess;
using System.Linq.Expressions;
using BrisaTec.Core.Repositories.Interfaces;
using BrisaTec.Model.Enums;

namespace BrisaTec.Core.Repositories.Repositories
{
    /// <summary>
    /// Adds nothing of its own; all storage behaviour is inherited from SynotroRepository.
    /// </summary>
    public class AlbumRepository : SynotroRepository<AlbumEntity, AlbumEntity, long>, IAlbumRepository
    {
    }
}
