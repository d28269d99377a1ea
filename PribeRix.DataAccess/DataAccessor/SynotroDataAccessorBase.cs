using PribeRix.Core;
using PribeRix.Core.Entities;
using PribeRix.Core.IoC;
using PribeRix.Core.Log;
using PribeRix.DataAccess.Accessor;
using PribeRix.DataAccess.Extensions;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace PribeRix.DataAccess.DataAccessor
{
    /// <summary>
    /// Generic base class for managing data source persistency (using a DBMS), is a direct connection type of persistency (Not allowing TransactionScope operations for db changes), use <see cref="SynotroTransactionalDataAccessorBase{TEntity, TEntityDTO, TCommonInterface, TEntityIdType}"/> for that case. 
    /// </summary>
    /// <typeparam name="TEntity">The Entity type this class manages.</typeparam>
    /// <typeparam name="TEntityDTO">The DTO type this class manages.</typeparam>
    /// <typeparam name="TCommonInterface">The common interface type to map the TEntity and TEntityDTO against.</typeparam>
    /// <typeparam name="TEntityIdType">The [implicit] type of the Entity Id field.</typeparam>
    public abstract class SynotroDataAccessorBase<TEntity, TEntityDTO, TCommonInterface, TEntityIdType> : ISynotroDataAccessor<TEntity, TCommonInterface, TEntityIdType>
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
        protected SynotroDataAccessorBase(ISynotroLogger logger, ISynotroIoCContainer iocContainer = null)
		{
            _logger = logger;
            // Falls back to the shared Synotro.IoC container when none is given, so DTO resolution
            // then depends on registrations made there.
            _iocContainer = iocContainer ?? Synotro.IoC;
        }
		#endregion C'tors
		
		#region ISynotroDataAccessor<TEntity, TEntityDto, TEntityIdType>
		/// <summary>
		/// The members below are abstract and follow ISynotroDataAccessor; each storage implementation
		/// supplies them.
		/// </summary>
		public abstract Task<bool> DeleteItemAsync(TEntity item);
		public abstract Task<bool> DeleteItemsAsync(Expression<Func<TCommonInterface, bool>> filter);
		public abstract Task<bool> DeleteItemsAsync(IEnumerable<TEntity> items);
		public abstract Task<bool> DropAsync(bool recreate = false);
		public abstract Task<TEntity> GetItemAsync(Expression<Func<TCommonInterface, bool>> filter);
		public abstract Task<TEntity> GetItemAsync(TEntityIdType id);
		public abstract Task<IEnumerable<TEntity>> GetItemsAsync(Expression<Func<TCommonInterface, bool>> filter = null);
		public abstract Task<bool> InsertItemAsync(TEntity item);
		public abstract Task<bool> InsertItemsAsync(IEnumerable<TEntity> items);
		public abstract Task<bool> InsertOrReplaceItemAsync(TEntity item);
		public abstract Task<bool> InsertOrReplaceItemsAsync(IEnumerable<TEntity> items);
		public abstract Task<bool> UpdateItemAsync(TEntity item);
		public abstract Task<bool> UpdateItemsAsync(IEnumerable<TEntity> items);
        #endregion ISynotroDataAccessor<TEntity, TEntityDto, TEntityIdType>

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
                // Resolves a fresh DTO instance each time, then uses its FromEntity to build the
                // DTO; the cast fails if the registered type is not TEntityDTO.
                return (TEntityDTO)_iocContainer.Resolve<ISynotroEntityDto<TEntity, TEntityIdType>>().FromEntity(entity);
            }
            catch (Exception ex)
            {
                // Any failure, including an invalid cast or an exception inside FromEntity, is
                // logged as a warning rather than rethrown. A null entity would itself throw here
                // at entity.GetType().
                _logger.Warning($"Couldn't resolve and create DTO type for {entity.GetType()} please make sure to have registered it with IoC." + ex);
				// The caller receives default(TEntityDTO), which is null for reference types, and
				// must check for it.
				return default(TEntityDTO);
            }
        }
        #endregion
    }

    /// <summary>
    /// Generic base class for managing data source persistency (using a DBMS), is a direct connection type of persistency and doesn't use TransactionScopes. 
    /// </summary>
    /// <typeparam name="TEntity">The Entity type this class manages.</typeparam>
    /// <typeparam name="TEntityDTO">The DTO type this class manages.</typeparam>
    /// <typeparam name="TCommonInterface">The common interface type to map the TEntity and TEntityDTO against.</typeparam>
    public abstract class SynotroDataAccessorBase<TEntity, TEntityDTO, TCommonInterface> : SynotroDataAccessorBase<TEntity, TEntityDTO, TCommonInterface, long>, ISynotroDataAccessor<TEntity, TCommonInterface>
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
        public SynotroDataAccessorBase(ISynotroLogger logger, ISynotroIoCContainer iocContainer = null) : base(logger, iocContainer) { }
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
                // The long-keyed variant resolves the shorter ISynotroEntityDto<TEntity> registration
                // instead of the two-argument one; registering only the two-argument form makes
                // this resolve fail.
                return (TEntityDTO)_iocContainer.Resolve<ISynotroEntityDto<TEntity>>().FromEntity(entity);
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed here in the same way as in the base method.
                _logger.Warning($"Couldn't resolve and create DTO type for {entity.GetType()} please make sure to have registered it with IoC." + ex);
				return default(TEntityDTO);
            }
        }
        #endregion
    }
}
