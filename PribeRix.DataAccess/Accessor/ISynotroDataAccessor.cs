using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using PribeRix.Core.Entities;

namespace PribeRix.DataAccess.Accessor
{
    /// <summary>
    /// This interface must be implemented when using CQRS on an aggregate root entity. It contains all of the read api.
    /// </summary>
    /// <typeparam name="TEntity">The aggregate root</typeparam>
    /// <typeparam name="TCommonInterface">An interface common to each side of the query</typeparam>
    /// <typeparam name="TEntityIdType">Id Type</typeparam>
    public interface ISynotroDataAccessor<TEntity, TCommonInterface, TEntityIdType> where TEntity : ISynotroEntity<TEntityIdType>, TCommonInterface where TCommonInterface : ISynotroEntity<TEntityIdType>
    {
        /// <summary>
        /// Drops the table from the database
        /// </summary>
        /// <returns></returns>
        Task<bool> DropAsync(bool recreate=false);

        /// <summary>
        /// Gets all the <typeparamref name="TEntity">items</typeparamref> satisfying the <see cref="filter" />
        /// </summary>
        /// <param name="filter">The filter predicate</param>
        /// <returns></returns>
        Task<IEnumerable<TEntity>> GetItemsAsync(Expression<Func<TCommonInterface, bool>> filter=null);

        /// <summary>
        /// Gets one <typeparamref name="TEntity">item</typeparamref> using the specified id
        /// </summary>
        /// <param name="id">The id</param>
        /// <returns></returns>
        Task<TEntity> GetItemAsync(TEntityIdType id);

        /// <summary>
        /// Gets the first <typeparamref name="TEntity">item</typeparamref> satisfying the <param name="filter"></param>
        /// </summary>
        /// <param name="filter">The filter predicate</param>
        /// <returns></returns>
        Task<TEntity> GetItemAsync(Expression<Func<TCommonInterface, bool>> filter);

        /// <summary>
        /// Updates an <typeparamref name="TEntity">item</typeparamref>. If the id is not found, the item is not persisted.
        /// </summary>
        /// <param name="item">The item</param>
        /// <returns></returns>
        Task<bool> UpdateItemAsync(TEntity item);

        /// <summary>
        /// Updates the specifed <typeparamref name="TEntity">items</typeparamref>. If any ids are not found, the item is not persisted.
        /// </summary>
        /// <param name="items">The items</param>
        /// <returns></returns>
        Task<bool> UpdateItemsAsync(IEnumerable<TEntity> items);

        /// <summary>
        /// Attempts to perorm an insert, thrown <see cref="DuplicateKeyException"/> if key violation.
        /// </summary>
        /// <param name="item">The <typeparamref name="TEntity">item</typeparamref> to attempt to add.</param>
        /// <exception cref="DuplicateKeyException">Thrown if <see cref="item"/> has the same id as another item.</exception>
        /// <returns></returns>
        Task<bool> InsertItemAsync(TEntity item);

        /// <summary>
        /// Insert a <typeparamref name="TEntity">item</typeparamref>, or replace it if the id already exists in the database
        /// </summary>
        /// <param name="item">The <typeparamref name="TEntity">item</typeparamref> to insert or replace.</param>
        /// <returns></returns>
        Task<bool> InsertOrReplaceItemAsync(TEntity item);

        /// <summary>
        /// Insert <typeparamref name="TEntity">items</typeparamref>, or replace them if the id already exist in the database.
        /// </summary>
        /// <param name="items">The <typeparamref name="TEntity">items</typeparamref>.</param>
        /// <returns></returns>
        Task<bool> InsertOrReplaceItemsAsync(IEnumerable<TEntity> items);

        /// <summary>
        /// Insert a number of <typeparamref name="TEntity">items</typeparamref>.
        /// </summary>
        /// <param name="items">The <typeparamref name="TEntity">items</typeparamref> to insert.</param>
        /// <exception cref="DuplicateKeyException">Thrown if any of the items have the same id as another item.</exception>
        /// <returns></returns>
        Task<bool> InsertItemsAsync(IEnumerable<TEntity> items);

        /// <summary>
        /// Deletes an item from the database.
        /// </summary>
        /// <param name="item">The <typeparamref name="TEntity">item</typeparamref>.</param>
        /// <returns></returns>
        Task<bool> DeleteItemAsync(TEntity item);

        /// <summary>
        /// Deletes an item from the database.
        /// </summary>
        /// <param name="items">The <typeparamref name="TEntity">item</typeparamref>.</param>
        /// <returns></returns>
        Task<bool> DeleteItemsAsync(IEnumerable<TEntity> items);

        /// <summary>
        /// Deletes every item whose common-interface view satisfies the filter, unlike the
        /// overloads above that take the items themselves. The filter is built over
        /// TCommonInterface rather than TEntity, so callers write predicates only against the
        /// shared members of the query sides. There is no default value here, unlike GetItemsAsync,
        /// so a caller must always pass a filter. The result is a bool, so callers can tell success
        /// from failure but not how many rows were removed, and a filter matching nothing still
        /// completes the call.
        /// </summary>
        Task<bool> DeleteItemsAsync(Expression<Func<TCommonInterface, bool>> filter);
    }

    /// <summary>
    /// The long-keyed data accessor.
    /// </summary>
    public interface ISynotroDataAccessor<TEntity, TCommonInterface> : ISynotroDataAccessor<TEntity, TCommonInterface, long> where TEntity : ISynotroEntity, TCommonInterface where TCommonInterface : ISynotroEntity
    {
    }
}
