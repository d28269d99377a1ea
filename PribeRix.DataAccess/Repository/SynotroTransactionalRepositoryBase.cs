using PribeRix.Core.Entities;
using PribeRix.DataAccess.DataAccessor;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace PribeRix.DataAccess.Repository
{
    /// <summary>
    /// This class is not abstract, so it can be registered and resolved directly without writing a
    /// subclass.
    /// </summary>
    public class SynotroTransactionalRepositoryBase<TEntity, TCommonInterface, TEntityIdType> : SynotroRepositoryBase<TEntity, TCommonInterface, TEntityIdType>, ISynotroTransactionalRepository<TEntity, TCommonInterface, TEntityIdType>
        where TEntity : ISynotroEntity<TEntityIdType>, TCommonInterface
        where TCommonInterface : ISynotroEntity<TEntityIdType>
    {
        #region Fields
        /// <summary>
        /// This field holds the same accessor object that the base class keeps as ISynotroDataAccessor;
        /// it is typed as the transactional interface so the transaction calls below can reach it.
        /// </summary>
        private readonly ISynotroTransactionalDataAccessor<TEntity, TCommonInterface, TEntityIdType> _synotroDataAccess;
        #endregion Fields


        #region C'tors
        public SynotroTransactionalRepositoryBase(ISynotroTransactionalDataAccessor<TEntity, TCommonInterface, TEntityIdType> synotroDataAccess) : base(synotroDataAccess)
        {
            this._synotroDataAccess = synotroDataAccess;
        }
        #endregion C'tors

        #region ISynotroTransactionalRepository
        /// <summary>
        /// Every transaction call forwards straight to the accessor, so transaction scope and state
        /// belong to the accessor instance and not to the repository.
        /// </summary>
        public Task<(bool success, string transactionSavePoint)> BeginTransactionAsync()
        {
            return _synotroDataAccess.BeginTransactionAsync();
        }

        public Task<(bool success, string transactionSavePoint)> SaveTransactionPointAsync()
        {
            return _synotroDataAccess.SaveTransactionPointAsync();
        }

        public Task<bool> CommitTransactionAsync()
        {
            return _synotroDataAccess.CommitTransactionAsync();
        }

        /// <summary>
        /// A null save point is passed on unchanged; the accessor decides what rollback target it
        /// means.
        /// </summary>
        public Task<bool> RollBackTransactionAsync(string transactionSavePoint = null)
        {
            return _synotroDataAccess.RollBackTransactionAsync(transactionSavePoint);
        }
        #endregion ISynotroTransactionalRepository
    }

    /// <summary>
    /// Generic base repository class for managing and abstracting the data manipulation from Business layers.
    /// </summary>
    /// <typeparam name="TEntity">The Entity type the Repository manages.</typeparam>
    /// <typeparam name="TCommonInterface">The common interface to map the TEntity against. Also used on the DTO object.</typeparam>
    public abstract class SynotroTransactionalRepositoryBase<TEntity, TCommonInterface> : SynotroTransactionalRepositoryBase<TEntity, TCommonInterface, long>, ISynotroTransactionalRepository<TEntity, TCommonInterface>
        where TEntity : ISynotroEntity, TCommonInterface
        where TCommonInterface : ISynotroEntity
    {
        /// <summary>
        /// C'tor
        /// </summary>
        /// <param name="synotroDataAccess"></param>
        public SynotroTransactionalRepositoryBase(ISynotroTransactionalDataAccessor<TEntity, TCommonInterface> synotroDataAccess) : base(synotroDataAccess) { }
    }
}
