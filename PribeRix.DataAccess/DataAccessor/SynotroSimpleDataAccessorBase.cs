using PribeRix.Core.Entities;
using PribeRix.Core.Log;
using PribeRix.DataAccess.Accessor;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace PribeRix.DataAccess.DataAccessor
{
    /// <summary>
    /// Generic base class for managing data source persistency (using a DBMS), is a direct connection type of persistency (Not allowing TransactionScope operations for db changes), use <see cref="SynotroTransactionalSimpleDataAccessorBase{TEntity, TEntityIdType}"/> for that case. 
    /// </summary>
    /// <typeparam name="TEntity">The Entity type this class manages.</typeparam>
    /// <typeparam name="TEntityIdType">The [implicit] type of the Entity Id field.</typeparam>
    public abstract class SynotroSimpleDataAccessorBase<TEntity, TEntityIdType> : ISynotroSimpleDataAccessor<TEntity, TEntityIdType>
        where TEntity : ISynotroEntity<TEntityIdType>
    {
        #region Fields
        /// <summary>
        /// The logger for this object.
        /// </summary>
        protected readonly ISynotroLogger _logger;
        #endregion Fields


        #region C'tors
        /// <summary>
        /// C'tor
        /// </summary>
        /// <param name="logger">The logger for this object.</param>
        public SynotroSimpleDataAccessorBase(ISynotroLogger logger)
        {
            // There is no DTO mapping and no container here: entities are stored and filtered as
            // they are, so filters are written against TEntity itself.
            _logger = logger;
        }
        #endregion C'tors


        #region ISynotroDataAccessor
        /// <summary>
        /// The members below are abstract; the storage implementation supplies each of them.
        /// </summary>
        public abstract Task<bool> DropAsync(bool recreate = false);
        /// <summary>
        /// A null filter reaches the implementation unchanged; how it is treated is up to that
        /// implementation.
        /// </summary>
        public abstract Task<IEnumerable<TEntity>> GetItemsAsync(Expression<Func<TEntity, bool>> filter = null);
        public abstract Task<TEntity> GetItemAsync(TEntityIdType id);
        public abstract Task<TEntity> GetItemAsync(Expression<Func<TEntity, bool>> filter);
        public abstract Task<bool> UpdateItemAsync(TEntity item);
        public abstract Task<bool> UpdateItemsAsync(IEnumerable<TEntity> items);
        public abstract Task<bool> InsertItemAsync(TEntity item);
        public abstract Task<bool> InsertOrReplaceItemAsync(TEntity item);
        public abstract Task<bool> InsertOrReplaceItemsAsync(IEnumerable<TEntity> items);
        public abstract Task<bool> InsertItemsAsync(IEnumerable<TEntity> items);
        public abstract Task<bool> DeleteItemAsync(TEntity item);
        public abstract Task<bool> DeleteItemsAsync(IEnumerable<TEntity> items);
        /// <summary>
        /// Deleting by filter may remove any number of rows, including none; what the returned bool
        /// reports in each case is defined by the implementation.
        /// </summary>
        public abstract Task<bool> DeleteItemsAsync(Expression<Func<TEntity, bool>> filter);
        #endregion ISynotroDataAccessor
    }

    /// <summary>
    /// Generic base class for managing data source persistency (using a DBMS), is a direct connection type of persistency and doesn't use TransactionScopes. 
    /// </summary>
    /// <typeparam name="TEntity">The Entity type this class manages.</typeparam>
    public abstract class SynotroSimpleDataAccessorBase<TEntity> : SynotroSimpleDataAccessorBase<TEntity, long>, ISynotroSimpleDataAccessor<TEntity>
        where TEntity : ISynotroEntity
    {
        #region C'tors
        /// <summary>
        /// C'tor
        /// </summary>
        /// <param name="logger">The logger for this object.</param>
        public SynotroSimpleDataAccessorBase(ISynotroLogger logger) : base(logger) { }
        #endregion C'tors
    }
}
