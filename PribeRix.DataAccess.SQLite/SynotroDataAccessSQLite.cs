/*
 * Specialises the SQLite data accessor to entities keyed by long. It inherits all behaviour from
 * the four-parameter base and only declares that it meets the plain and transactional accessor
 * interfaces, in both keyless and long-keyed forms.
 */
using PribeRix.Core.Entities;
using PribeRix.Core.IoC;
using PribeRix.Core.Log;
using PribeRix.DataAccess.Accessor;
using PribeRix.DataAccess.DataAccessor;

namespace PribeRix.DataAccess.SQLite
{
    public class SynotroDataAccessSQLite<TEntity, TEntityDTO, TCommonInterface> 
        : SynotroDataAccessSQLite<TEntity, TEntityDTO, TCommonInterface, long>,
          ISynotroDataAccessor<TEntity, TCommonInterface>,
          ISynotroDataAccessor<TEntity, TCommonInterface, long>,
          ISynotroTransactionalDataAccessor<TEntity, TCommonInterface>,
          ISynotroTransactionalDataAccessor<TEntity, TCommonInterface, long>
        where TEntity : ISynotroEntity, TCommonInterface
        where TEntityDTO : class, ISynotroEntityDto<TEntity>, TEntity, TCommonInterface, new()
        where TCommonInterface : ISynotroEntity
    {
        /// <summary>
        /// Adds no setup of its own; the logger and IoC container go straight to the base
        /// constructor.
        /// </summary>
        public SynotroDataAccessSQLite(ISynotroLogger logger,
                                    ISynotroIoCContainer synotroIoCContainer)
            : base(logger, synotroIoCContainer)
        { }
    }
}
