using PribeRix.Core.Entities;
using PribeRix.DataAccess.Accessor;

namespace PribeRix.DataAccess.DataAccessor
{
    /// <summary>
    /// A data accessor whose entity is its own common interface, so filters are written on the entity.
    /// </summary>
    public interface ISynotroSimpleDataAccessor<TEntity, TEntityIdType> : ISynotroDataAccessor<TEntity, TEntity, TEntityIdType> where TEntity : ISynotroEntity<TEntityIdType>
    {
    }

    public interface ISynotroSimpleDataAccessor<TEntity> : ISynotroSimpleDataAccessor<TEntity, long>, ISynotroDataAccessor<TEntity, TEntity> where TEntity : ISynotroEntity
    {
    }

    /// <summary>
    /// The simple data accessor with transactions.
    /// </summary>
    public interface ISynotroTransactionalSimpleDataAccessor<TEntity, TEntityIdType> : ISynotroTransactionalDataAccessor<TEntity, TEntity, TEntityIdType>, ISynotroSimpleDataAccessor<TEntity, TEntityIdType> where TEntity : ISynotroEntity<TEntityIdType>
    {
    }

    public interface ISynotroTransactionalSimpleDataAccessor<TEntity> : ISynotroTransactionalSimpleDataAccessor<TEntity, long>, ISynotroSimpleDataAccessor<TEntity> where TEntity : ISynotroEntity
    {
    }
}
