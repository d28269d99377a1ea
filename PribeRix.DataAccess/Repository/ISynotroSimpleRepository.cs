/*
 * Repository interfaces in which the entity type also serves as its own common interface, with
 * forms for a given id type, for long ids, and for transactions.
 */
using PribeRix.Core.Entities;

namespace PribeRix.DataAccess.Repository
{
    /// <summary>
    /// A repository whose entity is its own common interface.
    /// </summary>
    public interface ISynotroSimpleRepository<TEntity, TEntityIdType> : ISynotroRepository<TEntity, TEntity, TEntityIdType> where TEntity : ISynotroEntity<TEntityIdType>
    {
    }

    /// <summary>
    /// Fixes the id type to long and also takes the two-argument ISynotroRepository, with the
    /// entity as both of its types.
    /// </summary>
    public interface ISynotroSimpleRepository<TEntity> : ISynotroSimpleRepository<TEntity, long>, ISynotroRepository<TEntity, TEntity> where TEntity : ISynotroEntity
    {
    }

    /// <summary>
    /// The simple repository with transactions.
    /// </summary>
    public interface ISynotroTransactionalSimpleRepository<TEntity, TEntityIdType> : ISynotroTransactionalRepository<TEntity, TEntity, TEntityIdType>, ISynotroSimpleRepository<TEntity, TEntityIdType> where TEntity : ISynotroEntity<TEntityIdType>
    {
    }

    /// <summary>
    /// The same long-id form, for the transactional variant.
    /// </summary>
    public interface ISynotroTransactionalSimpleRepository<TEntity> : ISynotroTransactionalSimpleRepository<TEntity, long>, ISynotroSimpleRepository<TEntity> where TEntity : ISynotroEntity
    {
    }
}
