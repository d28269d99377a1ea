using System.Linq.Expressions;
using System.Threading.Tasks;
using PribeRix.Core.Entities;

namespace PribeRix.DataAccess.Repository
{
    /// <summary>
    /// Transactional variant of the repository contract, declaring the same four transaction
    /// members as the transactional data accessor. Only TEntity is constrained here, so this
    /// interface alone adds no constraint on TCommonInterface. BeginTransactionAsync and
    /// SaveTransactionPointAsync both return a pair of a success flag and a string. The only string
    /// this contract takes back is the optional save point passed to RollBackTransactionAsync, so
    /// callers that may roll back to a point should keep that returned value. Leaving it null takes
    /// the parameterless path, whose scope the shown code does not fix.
    /// </summary>
    public interface ISynotroTransactionalRepository<TEntity, TCommonInterface, TEntityIdType> : ISynotroRepository<TEntity, TCommonInterface, TEntityIdType> where TEntity : ISynotroEntity<TEntityIdType>, TCommonInterface
    {
        /// <summary>
        /// Calling this method will start a transaction if none already exists,
        /// allowing you to roll back changes if any operations fail in your transaction.
        /// </summary>
        /// <remarks>
        /// If a transaction has already been created, you will need to call <see cref="SaveTransactionPointAsync"/> to effectively create a sub-transaction.
        /// If you are unsure if a transaction has already been created and call save, it will create a transaction worst case.
        /// </remarks>
        /// <returns></returns>
        /// <seealso cref="SaveTransactionPointAsync"/>
        Task<(bool success, string transactionSavePoint)> BeginTransactionAsync();

        /// <summary>
        /// Calling this method will save a point in the transaction to allow for partial transaction commits/rollbacks,
        /// if no other transaction has been created this call will also create a transaction.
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
    /// The long-keyed transactional repository.
    /// </summary>
    public interface ISynotroTransactionalRepository<TEntity, TCommonInterface> : ISynotroTransactionalRepository<TEntity, TCommonInterface, long>, ISynotroRepository<TEntity, TCommonInterface> where TEntity : ISynotroEntity, TCommonInterface
    {
    }
}
