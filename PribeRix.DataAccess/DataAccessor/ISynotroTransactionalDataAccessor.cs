using System;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace PribeRix.DataAccess.DataAccessor
{
    /// <summary>
    /// This interface must be implmented when using Event Sourcing on an aggregate root entity.
    /// It has two groups of APIs:
    /// <br/>
    /// Firstly, Transaction Management: <see cref="BeginTransactionAsync"/>, <see cref="SaveTransactionPointAsync"/>
    /// , <see cref="CommitTransactionAsync"/>, <see cref="RollBackTransactionAsync"/>
    /// <br/><br/>
    /// The APIs comprises a EF-like approach to SQLite transaction management, allowing for rolling back changes.
    /// Use combinations of <see cref="SaveTransactionPointAsync"/> and <see cref="RollBackTransactionAsync"/> to revert to certain save points.
    /// <br/>Note: Always consider use of nested transactions when three or more save points in use. 
    /// Nested transactions are committed as part of the outer most transaction. A nested transaction is created by calling <see cref="BeginTransactionAsync"/> while a transaction exists.
    /// <br/>
    /// <br/>
    /// Secondly, CRUD execution, the <see cref="SQLiteAsyncConnection"/> APIs are wrapped to provide direct interaction with the database, but without the obligation to know about Transactions.
    /// <br/>
    /// DDL operations are considered transaction safe by the repository, but are not rolled back if <see cref="RollBackTransactionAsync"/> is called.
    /// Please ensure you firstly clean up the data before dropping the table.
    /// <br/>
    /// <br/>
    /// How do I utilise this relational data in classes (not just primitives)?
    /// <see href="https://www.nuget.org/packages/sqlite-net-extensions">Use SQLiteNetExtensions nuget package</see>
    /// <br/>
    /// <br/>
    /// How do I synchronous code?
    /// If you are desperate to use synchronous code then read the documentation at 
    /// <see href="https://github.com/praeclarum/sqlite-net/wiki/Threading"> Use SQLite-Net SQLiteConnection </see>
    /// </summary>
    /// <typeparam name="TEntity">The aggregate root</typeparam>
    /// <typeparam name="TCommonInterface">An interface common to each side of the query</typeparam>
    /// <typeparam name="TEntityIdType">Id Type</typeparam>
    public interface ISynotroTransactionalDataAccessor<TEntity, TCommonInterface, TEntityIdType> : Accessor.ISynotroDataAccessor<TEntity, TCommonInterface, TEntityIdType> where TEntity : Core.Entities.ISynotroEntity<TEntityIdType>, TCommonInterface where TCommonInterface : Core.Entities.ISynotroEntity<TEntityIdType>
    {

        /// <summary>
        /// Calling this will start a transaction if none exists. If a transaction already exists, treat this as a nested transaction and do NOT call <see cref="BeginTransactionAsync"/> on this level.
        /// </summary>
        /// <returns></returns>
        Task<(bool success, string transactionSavePoint)> BeginTransactionAsync();

        /// <summary>
        /// Calling this will create a Transaction if none exists.
        /// If a transaction exists, it means that there are nested transactions and a saved sub transaction will be created. Therefore, on the nested level, you may consider calling <see cref="SaveTransactionPointAsync"/> after calling <see cref="BeginTransactionAsync"/>.
        /// If you are not in a transaction (no other party has called <see cref="BeginTransactionAsync"/>, and you call save transaction point, it will create a transaction.
        /// </summary>
        /// <returns></returns>
        Task<(bool success, string transactionSavePoint)> SaveTransactionPointAsync();

        /// <summary>
        /// Calling this will commit any existing repository level transactions. 
        /// </summary>
        /// <returns></returns>
        Task<bool> CommitTransactionAsync();

        /// <summary>
        /// You can call this if you did not call begine a transaction at a certain point and want to undo any actions before that."/>
        /// </summary>
        /// <returns></returns>
        Task<bool> RollBackTransactionAsync(string transactionSavePoint = null);
    }

    /// <summary>
    /// The long-keyed transactional data accessor.
    /// </summary>
    public interface ISynotroTransactionalDataAccessor<TEntity, TCommonInterface> : ISynotroTransactionalDataAccessor<TEntity, TCommonInterface, long>, Accessor.ISynotroDataAccessor<TEntity, TCommonInterface> where TEntity : Core.Entities.ISynotroEntity, TCommonInterface where TCommonInterface : Core.Entities.ISynotroEntity
    {
    }
}
