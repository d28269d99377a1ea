/*
 * Narrows the SQLite data accessor to entities keyed by long, so callers give only the entity
 * type, while the logger, file locator and cipher key go straight to the base class.
 */
using PribeRix.Core.Entities;
using PribeRix.Core.Log;
using PribeRix.DataAccess.SQLite.Connection;

namespace PribeRix.DataAccess.SQLite
{
    public class SynotroSimpleDataAccessorSQLite<TEntity> 
        : SynotroSimpleDataAccessorSQLite<TEntity,long> 
        where TEntity : class, ISynotroEntity, new()
    {
        public SynotroSimpleDataAccessorSQLite(ISynotroLogger logger, ISQLiteDbFileLocator sqLiteDbFileLocator = null, ISQLiteCipherKeySetter sqLiteCipherKeySetter = null) : base(logger, sqLiteDbFileLocator, sqLiteCipherKeySetter)
        {
        }
    }
}
