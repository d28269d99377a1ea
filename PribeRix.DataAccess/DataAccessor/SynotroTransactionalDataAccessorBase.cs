using PribeRix.Core;
using PribeRix.Core.Entities;
using PribeRix.Core.IoC;
using PribeRix.Core.Log;
using PribeRix.DataAccess.Accessor;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace PribeRix.DataAccess.DataAccessor
{
    /// <summary>
    /// Generic base class for managing data source persistency (using a DBMS), can be use to support TransactionScope operations on db (but dependends on the DBMS impl).
    /// Implaments ISynotroDataAccessor.
    /// </summary>
    /// <typeparam name="TEntity">The Entity type this class manages.</typeparam>
    /// <typeparam name="TEntityDTO">The DTO type this class manages.</typeparam>
    /// <typeparam name="TCommonInterface">The common interface type to map the TEntity and TEntityDTO against.</typeparam>
    /// <typeparam name="TEntityIdType">The [implicit] type of the Entity Id field.</typeparam>
    public abstract class SynotroTransactionalDataAccessorBase<TEntity, TEntityDTO, TCommonInterface, TEntityIdType> : ISynotroTransactionalDataAccessor<TEntity, TCommonInterface, TEntityIdType>
        where TEntity : ISynotroEntity<TEntityIdType>, TCommonInterface
        where TEntityDTO : ISynotroEntityDto<TEntity, TEntityIdType>, ISynotroEntity<TEntityIdType>, TCommonInterface
        where TCommonInterface : ISynotroEntity<TEntityIdType>
    {
        #region Fields
        /// <summary>
        /// Used for dependency resolution via PuxityContainer IoC implamentation.
        /// If null will set to default <see><cref>PuxityContainer</cref></see>.
        /// </summary>
        protected readonly ISynotroIoCContainer _iocContainer;

        /// <summary>
        /// The logger for this object.
        /// </summary>
        protected readonly ISynotroLogger _logger;
        #endregion Fields


        #region C'tors
        /// <summary>
        /// C'tor
        /// </summary>
        /// <param name="iocContainer">Used for dependency resolution via PuxityContainer IoC implamentation. If null will set to default <see><cref>PuxityContainer</cref></see>.</param>
        /// <param name="logger">The logger for this object.</param>
        protected SynotroTransactionalDataAccessorBase(ISynotroLogger logger, ISynotroIoCContainer iocContainer = null)
        {
            _logger = logger;
            // When no container is passed, the shared Synotro.IoC container is used, so DTO mappings
            // must be registered there.
            _iocContainer = iocContainer ?? Synotro.IoC;
        }
        #endregion C'tors

        #region ISynotroDataAccessor<TEntity, TEntityDto, TEntityIdType>
        /// <summary>
        /// The CRUD members below are abstract; whether operations can join a TransactionScope
        /// depends on the storage implementation.
        /// </summary>
        public abstract Task<bool> DropAsync(bool recreate = false);
        public abstract Task<IEnumerable<TEntity>> GetItemsAsync(Expression<Func<TCommonInterface, bool>> filter = null);
        public abstract Task<TEntity> GetItemAsync(TEntityIdType id);
        public abstract Task<TEntity> GetItemAsync(Expression<Func<TCommonInterface, bool>> filter);
        public abstract Task<bool> UpdateItemAsync(TEntity item);
        public abstract Task<bool> UpdateItemsAsync(IEnumerable<TEntity> items);
        public abstract Task<bool> InsertItemAsync(TEntity item);
        public abstract Task<bool> InsertOrReplaceItemAsync(TEntity item);
        public abstract Task<bool> InsertOrReplaceItemsAsync(IEnumerable<TEntity> items);
        public abstract Task<bool> InsertItemsAsync(IEnumerable<TEntity> items);
        public abstract Task<bool> DeleteItemAsync(TEntity item);
        public abstract Task<bool> DeleteItemsAsync(IEnumerable<TEntity> items);
        public abstract Task<bool> DeleteItemsAsync(Expression<Func<TCommonInterface, bool>> filter);
        #endregion ISynotroDataAccessor


        #region ISynotroTransactionalDataAccessor
        /// <summary>
        /// Transaction state lives in the accessor instance, so the accessor's registration
        /// lifetime decides which callers share a transaction.
        /// </summary>
        public abstract Task<(bool success, string transactionSavePoint)> BeginTransactionAsync();
        public abstract Task<(bool success, string transactionSavePoint)> SaveTransactionPointAsync();
        public abstract Task<bool> CommitTransactionAsync();
        /// <summary>
        /// The save point passed here should be one returned by BeginTransactionAsync or
        /// SaveTransactionPointAsync on this same accessor.
        /// </summary>
        public abstract Task<bool> RollBackTransactionAsync(string transactionSavePoint = null);
        #endregion ISynotroTransactionalDataAccessor

        #region Protected Methods
        /// <summary>
        /// Gets a new DTO from the entity.
        /// </summary>
        /// <param name="entity">The entity value.</param>
        /// <returns>A new TEntityDTO</returns>
        protected virtual TEntityDTO GetNewDTOFromEntity(TEntity entity)
        {
            try
            {
                // Resolves the two-argument DTO registration and converts the entity through
                // FromEntity; the cast fails if the resolved type is not TEntityDTO.
                return (TEntityDTO)_iocContainer.Resolve<ISynotroEntityDto<TEntity, TEntityIdType>>().FromEntity(entity);
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so callers receive default(TEntityDTO) instead
                // of an exception; a null entity still throws here at entity.GetType().
                _logger.Warning($"Couldn't resolve and create DTO type for {entity.GetType()} please make sure to have registered it with IoC." + ex);
				return default(TEntityDTO);
            }
        }
		#endregion
	}
	
    /// <summary>
    /// Generic base class for managing DataAccess using TransactionScopes changes. 
    /// </summary>
    /// <typeparam name="TEntity">The Entity type this class manages. Object mutable for changes etc. See <see cref="ISynotroEntity"/></typeparam>
    /// <typeparam name="TEntityDTO">The DTO type this class manages, always immutable(readonly)</typeparam>
    /// <typeparam name="TCommonInterface">The common interface type to map the TEntity and TEntityDTO against.</typeparam>
    public abstract class SynotroTransactionalDataAccessorBase<TEntity, TEntityDTO, TCommonInterface> : SynotroTransactionalDataAccessorBase<TEntity, TEntityDTO, TCommonInterface, long>, ISynotroTransactionalDataAccessor<TEntity, TCommonInterface, long>
        where TEntity : ISynotroEntity, TCommonInterface
        where TEntityDTO : ISynotroEntityDto<TEntity>, ISynotroEntity, TCommonInterface
        where TCommonInterface : ISynotroEntity
    {
        #region C'tors
        /// <summary>
        /// C'tor
        /// </summary>
        /// <param name="iocContainer">Used for dependency resolution via PuxityContainer IoC implamentation. If null will set to default <see><cref>PuxityContainer</cref></see>.</param>
        /// <param name="logger">The logger for this object.</param>
        public SynotroTransactionalDataAccessorBase(ISynotroLogger logger, ISynotroIoCContainer iocContainer = null) : base(logger, iocContainer) { }
        #endregion C'tors


        #region Protected

        /// <summary>
        /// Gets a new DTO from the entity.
        /// </summary>
        /// <param name="entity">The entity value.</param>
        /// <returns>A new TEntityDTO</returns>
        protected override TEntityDTO GetNewDTOFromEntity(TEntity entity)
        {
            try
            {
                // The long-keyed variant resolves ISynotroEntityDto<TEntity>, so that registration
                // must exist for this path.
                return (TEntityDTO)_iocContainer.Resolve<ISynotroEntityDto<TEntity>>().FromEntity(entity);
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed here, as in the base method.
                _logger.Warning($"Couldn't resolve and create DTO type for {entity.GetType()} please make sure to have registered it with IoC." + ex);
				return default(TEntityDTO);
            }
        }
        #endregion
    }
}
