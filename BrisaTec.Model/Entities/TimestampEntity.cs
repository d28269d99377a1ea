/*
 * SQLite row that stores a last-update string, copied from any ITimestampEntity.
 */
using BrisaTec.Model.Interfaces;
using SQLite;

namespace BrisaTec.Model.Entities
{
    public class TimestampEntity : ITimestampEntity
    {
        public TimestampEntity()
        {
        }

        /// <summary>
        /// Copies only LastUpdate. Id keeps its default, so the source's key is not carried over.
        /// </summary>
        public TimestampEntity(ITimestampEntity timestamp) : this(timestamp.LastUpdate)
        {
        }

        public TimestampEntity(string lastUpdate)
        {
            LastUpdate = lastUpdate;
        }

        public string LastUpdate { get; set; }

        [PrimaryKey, AutoIncrement]
        public long Id { get; set; }
    }
}
