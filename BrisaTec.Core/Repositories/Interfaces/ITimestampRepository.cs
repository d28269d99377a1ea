/*
 * Repository contract for TimestampEntity rows keyed by long, adding no members.
 */
using BrisaTec.Model.Entities;
using PribeRix.DataAccess;

namespace BrisaTec.Core.Repositories.Interfaces
{
    public interface ITimestampRepository : ISynotroRepository<TimestampEntity, TimestampEntity, long>
    {
    }
}
