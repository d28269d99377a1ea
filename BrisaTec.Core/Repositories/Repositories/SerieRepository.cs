/*
 * SerieEntity repository keyed by long, with all its behaviour taken from SynotroRepository.
 */
using BrisaTec.Core.Repositories.Interfaces;
using BrisaTec.Model.Entities;
using PribeRix.DataAccess;

namespace BrisaTec.Core.Repositories.Repositories
{
    public class SerieRepository : SynotroRepository<SerieEntity, SerieEntity, long>, ISerieRepository
    {
    }
}
