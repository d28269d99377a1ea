using PribeRix.Core.Entities;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace PribeRix.DataAccess
{
    /// <summary>
    /// Defines the base methods,properties for a specific Puxity type Repository, where specific entity Repositories extends my doing an interface alias. 
    /// </summary>
    /// <typeparam name="TEntity">The Entity type this class manages.</typeparam>
    /// <typeparam name="TCommonInterface">The common interface type to map the TEntity and TEntityDTO against.</typeparam>
    /// <typeparam name="TEntityIdType">The [implicit] type of the Entity Id field.</typeparam>
    public interface ISynotroRepository<TEntity, TCommonInterface, TEntityIdType> 
        where TEntity : ISynotroEntity<TEntityIdType>, TCommonInterface
    {
        #region ISynotroRepository
        /// <summary>
        /// No default is given for recreate here, although the implementations default it to false,
        /// so callers typed as this interface must pass the value.
        /// </summary>
        Task<bool> DropAsync(bool recreate);

        /// <summary>
        /// Filters are expressions over TCommonInterface, so they can be applied to the stored DTO
        /// type as well as the entity.
        /// </summary>
        Task<IEnumerable<TEntity>> GetItemsAsync(Expression<Func<TCommonInterface, bool>> filter = null);
        Task<TEntity> GetItemAsync(TEntityIdType id);
        Task<TEntity> GetItemAsync(Expression<Func<TCommonInterface, bool>> filter);
        Task<bool> UpdateItemAsync(TEntity item);
        Task<bool> UpdateItemsAsync(IEnumerable<TEntity> items);
        Task<bool> InsertItemAsync(TEntity item);
        Task<bool> InsertOrReplaceItemAsync(TEntity item);
        Task<bool> InsertOrReplaceItemsAsync(IEnumerable<TEntity> items);
        Task<bool> InsertItemsAsync(IEnumerable<TEntity> items);
        Task<bool> DeleteItemAsync(TEntity item);
        Task<bool> DeleteItemsAsync(IEnumerable<TEntity> items);
        /// <summary>
        /// Overloaded with the collection form; a null argument is ambiguous between the two
        /// without a cast.
        /// </summary>
        Task<bool> DeleteItemsAsync(Expression<Func<TCommonInterface, bool>> filter);
        #endregion ISynotroRepository
    }

    /// <summary>
    /// The long-keyed repository.
    /// </summary>
    public interface ISynotroRepository<TEntity, TCommonInterface> : ISynotroRepository<TEntity, TCommonInterface, long> where TEntity : ISynotroEntity, TCommonInterface
    {
    }
}
