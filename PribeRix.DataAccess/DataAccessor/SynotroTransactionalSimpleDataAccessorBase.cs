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
    /// Generic base class for managing data source persistency (using a DBMS), with transaction operations for db changes. 
    /// </summary>
    /// <typeparam name="TEntity">The Entity type this class manages.</typeparam>
    /// <typeparam name="TEntityIdType">The [implicit] type of the Entity Id field.</typeparam>
    public abstract class SynotroTransactionalSimpleDataAccessorBase<TEntity, TEntityIdType> : ISynotroTransactionalSimpleDataAccessor<TEntity, TEntityIdType>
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
        public SynotroTransactionalSimpleDataAccessorBase(ISynotroLogger logger)
		{
            // Unlike the DTO-based accessors, this class takes no IoC container and keeps only a
            // logger.
            _logger = logger;
        }
		#endregion C'tors


        #region ISynotroDataAccessor
        /// <summary>
        /// The CRUD members below are abstract, and the same contract as the simple accessor
        /// applies to them.
        /// </summary>
        public abstract Task<bool> DropAsync(bool recreate = false);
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
        public abstract Task<bool> DeleteItemsAsync(Expression<Func<TEntity, bool>> filter);
        #endregion ISynotroDataAccessor


        #region ISynotroTransactionalDataAccessor
        /// <summary>
        /// Begin and save-point calls return the save point name alongside a success flag, and the
        /// caller keeps that name to roll back to it later.
        /// </summary>
        public abstract Task<(bool success, string transactionSavePoint)> BeginTransactionAsync();
        public abstract Task<(bool success, string transactionSavePoint)> SaveTransactionPointAsync();
        public abstract Task<bool> CommitTransactionAsync();
        /// <summary>
        /// With a null save point, the rollback target is chosen by the implementation, typically
        /// the start of the transaction.
        /// </summary>
        public abstract Task<bool> RollBackTransactionAsync(string transactionSavePoint = null);
        #endregion ISynotroTransactionalDataAccessor
    }

    /// <summary>
    /// Generic base class for managing data source persistency (using a DBMS), with transaction operations for db changes. 
    /// </summary>
    /// <typeparam name="TEntity">The Entity type this class manages.</typeparam>
    public abstract class SynotroTransactionalSimpleDataAccessorBase<TEntity> : SynotroTransactionalSimpleDataAccessorBase<TEntity, long>, ISynotroSimpleDataAccessor<TEntity>
        where TEntity : ISynotroEntity
    {
        #region C'tors
        /// <summary>
        /// C'tor
        /// </summary>
        /// <param name="logger">The logger for this object.</param>
        public SynotroTransactionalSimpleDataAccessorBase(ISynotroLogger logger) : base(logger) { }
        #endregion C'tors
    }
}
