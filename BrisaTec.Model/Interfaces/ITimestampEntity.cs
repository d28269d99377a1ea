/*
 * Shared contract for the JSON and SQLite last-update records.
 */
using PribeRix.Core.Entities;

namespace BrisaTec.Model.Interfaces
{
    public interface ITimestampEntity : ISynotroEntity, ISynotroEntity<long>
    {
        string LastUpdate { get; set; }
    }
}
