using PribeRix.Core.Entities;
using PribeRix.DataAccess.DataAccessor;
using System.Linq.Expressions;

namespace PribeRix.DataAccess.Repository
{
    /// <summary>
    /// Generic base repository class for managing and abstracting the data manipulation from Business layers.
    /// </summary>
    /// <typeparam name="TEntity">The Entity type the Repository manages.</typeparam>
    /// <typeparam name="TEntityIdType">The [implicit] type of the Entity Id field.</typeparam>
    public class SynotroTransactionalSimpleRepository<TEntity, TEntityIdType> : SynotroTransactionalRepositoryBase<TEntity, TEntity, TEntityIdType>, ISynotroTransactionalSimpleRepository<TEntity, TEntityIdType>
        where TEntity : ISynotroEntity<TEntityIdType>
    {
        /// <summary>
        /// C'tor
        /// </summary>
        /// <param name="synotroDataAccess"></param>
        public SynotroTransactionalSimpleRepository(ISynotroTransactionalSimpleDataAccessor<TEntity, TEntityIdType> synotroDataAccess) 
            : base(synotroDataAccess)
        { }
    }

    /// <summary>
    /// Generic base repository class for managing and abstracting the data manipulation from Business layers.
    /// </summary>
    /// <typeparam name="TEntity">The Entity type the Repository manages.</typeparam>
    public class SynotroTransactionalSimpleRepository<TEntity> : SynotroTransactionalSimpleRepository<TEntity, long>, ISynotroTransactionalSimpleRepository<TEntity>
        where TEntity : ISynotroEntity
    {
        /// <summary>
        /// C'tor
        /// </summary>
        /// <param name="synotroDataAccess"></param>
        public SynotroTransactionalSimpleRepository(ISynotroTransactionalSimpleDataAccessor<TEntity> synotroDataAccess) : base(synotroDataAccess) { }
    }
}
