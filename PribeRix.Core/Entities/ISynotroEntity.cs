namespace PribeRix.Core.Entities
{
    /// <summary>
    /// An entity identified by a key of type TId.
    /// </summary>
    public interface ISynotroEntity<TId>
    {
        TId Id { get; set; }
    }

    /// <summary>
    /// The long-keyed entity.
    /// </summary>
    public interface ISynotroEntity : ISynotroEntity<long>
    {
    }
}
