using PribeRix.Core.Entities;
using PribeRix.DataAccess.Accessor;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace PribeRix.DataAccess
{
    /// <summary>
    /// Generic base repository class for managing and abstracting the data manipulation from business layers.
    /// </summary>
    /// <typeparam name="TEntity">The Entity type the Repository manages.</typeparam>
    /// <typeparam name="TCommonInterface">The common interface to map the TEntity against. But also used on the DTO object.</typeparam>
    /// <typeparam name="TEntityIdType">The [implicit] type of the Entity Id field.</typeparam>
    public abstract class SynotroRepositoryBase<TEntity, TCommonInterface, TEntityIdType> : ISynotroRepository<TEntity, TCommonInterface, TEntityIdType>
        where TEntity : ISynotroEntity<TEntityIdType>, TCommonInterface
        where TCommonInterface : ISynotroEntity<TEntityIdType>
    {
        #region Fields
        /// <summary>
        /// The <see cref="ISynotroDataAccessor{TEntity, TCommonInterface, TEntityIdType}"/> implamantation for this repository.
        /// </summary>
        private readonly ISynotroDataAccessor<TEntity, TCommonInterface, TEntityIdType> _synotroDataAccess;

        #endregion Fields


        #region C'tors

        /// <summary>
        /// C'tor
        /// </summary>
        /// <param name="synotroDataAccess"></param>
        protected SynotroRepositoryBase(ISynotroDataAccessor<TEntity, TCommonInterface, TEntityIdType> synotroDataAccess)
        {
            // The accessor is stored as given and never null-checked, so a null here only surfaces
            // later as a NullReferenceException on the first repository call.
            this._synotroDataAccess = synotroDataAccess;
        }
        #endregion C'tors


        #region ISynotroRepository<TEntity, TCommonInterface, TEntityIdType>

        /// <summary>
        /// Every member below forwards straight to the accessor and returns its task unchanged, so
        /// results, exceptions and cancellation come from the accessor; the members are virtual so
        /// a derived repository can add checks or caching around one call.
        /// </summary>
        public virtual Task<bool> DropAsync(bool recreate = false)
        {
            // The default of false is declared here and again on the accessor; a caller going
            // through the interface must pass the value, since ISynotroRepository declares no default
            // for it.
            return _synotroDataAccess.DropAsync(recreate);
        }

        /// <summary>
        /// A null filter is passed on as is; what it returns (all items or nothing) is left to the
        /// accessor.
        /// </summary>
        public virtual Task<IEnumerable<TEntity>> GetItemsAsync(Expression<Func<TCommonInterface, bool>> filter = null)
        {
            return _synotroDataAccess.GetItemsAsync(filter);
        }

        public virtual Task<TEntity> GetItemAsync(TEntityIdType id)
        {
            return _synotroDataAccess.GetItemAsync(id);
        }

        /// <summary>
        /// The filter is written against TCommonInterface rather than TEntity, so it can be applied
        /// to the DTO type as well as the entity.
        /// </summary>
        public virtual Task<TEntity> GetItemAsync(Expression<Func<TCommonInterface, bool>> filter)
        {
            return _synotroDataAccess.GetItemAsync(filter);
        }

        public virtual Task<bool> UpdateItemAsync(TEntity item)
        {
            return _synotroDataAccess.UpdateItemAsync(item);
        }

        public virtual Task<bool> UpdateItemsAsync(IEnumerable<TEntity> items)
        {
            return _synotroDataAccess.UpdateItemsAsync(items);
        }

        public virtual Task<bool> InsertItemAsync(TEntity item)
        {
            return _synotroDataAccess.InsertItemAsync(item);
        }

        public virtual Task<bool> InsertOrReplaceItemAsync(TEntity item)
        {
            return _synotroDataAccess.InsertOrReplaceItemAsync(item);
        }

        public virtual Task<bool> InsertOrReplaceItemsAsync(IEnumerable<TEntity> items)
        {
            return _synotroDataAccess.InsertOrReplaceItemsAsync(items);
        }

        public virtual Task<bool> InsertItemsAsync(IEnumerable<TEntity> items)
        {
            return _synotroDataAccess.InsertItemsAsync(items);
        }

        public virtual Task<bool> DeleteItemAsync(TEntity item)
        {
            return _synotroDataAccess.DeleteItemAsync(item);
        }

        public virtual Task<bool> DeleteItemsAsync(IEnumerable<TEntity> items)
        {
            return _synotroDataAccess.DeleteItemsAsync(items);
        }

        /// <summary>
        /// This overload and the one taking a collection differ only by parameter type; passing
        /// null needs a cast to pick one, or the call is ambiguous.
        /// </summary>
        public virtual Task<bool> DeleteItemsAsync(Expression<Func<TCommonInterface, bool>> filter)
        {
            return _synotroDataAccess.DeleteItemsAsync(filter);
        }

        #endregion ISynotroRepository<TEntity, TCommonInterface, TEntityIdType>
    }

    /// <summary>
    /// Generic base repository class for managing and abstracting the data manipulation from business layers.
    /// </summary>
    /// <remarks>This base type does not support TransactionScope type of operations, since it uses direct connection type operations (when using a DBMS).
    /// Use <see cref="Repository.SynotroTransactionalRepositoryBase{TEntity, TCommonInterface}"/> to support TransactionScope (when using a DBMS).</remarks>
    /// <typeparam name="TEntity">The Entity type the Repository manages.</typeparam>
    /// <typeparam name="TCommonInterface">The common interface to map the TEntity against. But also used on the DTO object.</typeparam>
    public abstract class SynotroRepositoryBase<TEntity, TCommonInterface> : SynotroRepositoryBase<TEntity, TCommonInterface, long>, ISynotroRepository<TEntity, TCommonInterface>
        where TEntity : ISynotroEntity, TCommonInterface
        where TCommonInterface : ISynotroEntity
    {
        /// <summary>
        /// C'tor
        /// </summary>
        /// <param name="synotroDataAccess"></param>
        public SynotroRepositoryBase(ISynotroDataAccessor<TEntity, TCommonInterface> synotroDataAccess) : base(synotroDataAccess) { }
    }
}
