namespace PribeRix.Core.Entities
{
    /// <summary>
    /// A storage shape of TEntity: built from an entity and turned back into one.
    /// </summary>
    public interface ISynotroEntityDto<TEntity, TId>
    {
        ISynotroEntityDto<TEntity, TId> FromEntity(TEntity entity);

        TEntity ToEntity();
    }

    /// <summary>
    /// The DTO of a long-keyed entity.
    /// </summary>
    public interface ISynotroEntityDto<TEntity> : ISynotroEntityDto<TEntity, long>
    {
    }
}
