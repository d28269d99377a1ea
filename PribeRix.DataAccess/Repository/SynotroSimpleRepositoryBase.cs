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
    public class SynotroSimpleRepositoryBase<TEntity, TEntityIdType> : SynotroRepositoryBase<TEntity, TEntity, TEntityIdType>, ISynotroSimpleRepository<TEntity, TEntityIdType>
        where TEntity : ISynotroEntity<TEntityIdType>
    {
        /// <summary>
        /// C'tor
        /// </summary>
        /// <param name="synotroDataAccess"></param>
        public SynotroSimpleRepositoryBase(ISynotroSimpleDataAccessor<TEntity, TEntityIdType> synotroDataAccess) : base(synotroDataAccess) { }
    }

    /// <summary>
    /// Generic base repository class for managing and abstracting the data manipulation from Business layers.
    /// </summary>
    /// <typeparam name="TEntity">The Entity type the Repository manages.</typeparam>
    public class SynotroSimpleRepositoryBase<TEntity> : SynotroSimpleRepositoryBase<TEntity, long>, ISynotroSimpleRepository<TEntity>
        where TEntity : ISynotroEntity
    {
        /// <summary>
        /// C'tor
        /// </summary>
        /// <param name="synotroDataAccess"></param>
        public SynotroSimpleRepositoryBase(ISynotroSimpleDataAccessor<TEntity> synotroDataAccess) : base(synotroDataAccess) { }
    }
}
