/*
 * Repository contract for SerieEntity rows keyed by long, adding no members.
 */
using BrisaTec.Model.Entities;
using PribeRix.DataAccess;

namespace BrisaTec.Core.Repositories.Interfaces
{
    public interface ISerieRepository : ISynotroRepository<SerieEntity, SerieEntity, long>
    {
    }
}
